/*
 * Carries a chat message body together with the sender and recipient user ids as integers.
 */
using Newtonsoft.Json;
using PhoneBar.Utils;

namespace PhoneBar.MotionAPI.Request
{
    public class SendChatMessageRequest : BaseRequest
    {
        public string body { get; set; }
        public int FromId { set; get; }

        public int ToId { set; get; }
    }
}
