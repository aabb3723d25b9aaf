/*
 * Carries the updated ChatMessageItem; its setter is internal, so only code in this assembly can
 * assign it.
 */
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;
using PhoneBar.Model;

namespace PhoneBar.MotionAPI.Response
{
    public class UpdateChatMessageResponse : BaseResponse
    {
        public ChatMessageItem MessageUpdated { get; internal set; }
    }
}
