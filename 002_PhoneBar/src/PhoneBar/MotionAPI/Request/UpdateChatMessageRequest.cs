/*
 * Targets one chat message by its id and sets its read flag.
 */
using Newtonsoft.Json;

namespace PhoneBar.MotionAPI.Request
{
    public class UpdateChatMessageRequest : BaseRequest
    {
        public int MessageId { set; get; }

        public bool Read { set; get; }
    }
}
