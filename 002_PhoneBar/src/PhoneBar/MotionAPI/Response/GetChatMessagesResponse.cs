/*
 * List response whose rows are ChatMessageItem values, plus a count.
 */
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class GetChatMessagesResponse : MotionApiListBaseResponse<ChatMessageItem>
    {
    }
}
