/*
 * Carries filter and paging values for a chat message query: sender and recipient id lists, read
 * state, limit or nolimit, offset, sort order and an optional chat group.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;

namespace PhoneBar.MotionAPI.Request
{
    public class GetChatMessagesRequest : BaseRequest
    {
        /// <summary>
        /// The id lists start empty rather than null and offset starts at 0, so callers can add ids
        /// directly; read and ChatGroupId stay null until set.
        /// </summary>
        public GetChatMessagesRequest()
        {
            FromId = new List<int>();
            ToId = new List<int>();
            offset = 0;
            ChatGroupId = null;
        }

        public List<int> FromId { set; get; }

        public List<int> ToId { set; get; }

        public bool? read { get; set; }

        public int limit { set; get; }

        public bool nolimit { set; get; }

        public int offset { get; set; }

        public string sort { get; set; }

        public int? ChatGroupId  { get; set; }
    }
}
