/*
 * Response carrying the ChatMessageItem that was added, next to the inherited Result.
 */
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class SendChatMessageResponse : BaseResponse
    {
        public ChatMessageItem MessageAdded { get; set; }
    }
}
