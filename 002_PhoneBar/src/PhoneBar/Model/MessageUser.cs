/*
 * Shapes for messenger data from JSON. MessageUser is a user as seen in messaging, with online
 * state, voice queues and last message. The two small classes describe a queue and a user-to-queue
 * link sent over the socket.
 */
using Newtonsoft.Json;
using System;

namespace PhoneBar.Model
{
    public class MessageUser
    {
        /// <summary>
        /// These object-typed fields accept any JSON value without a fixed shape.
        /// </summary>
        public object transport { get; set; }
        public object nat { get; set; }
        public object allow { get; set; }
        public object insecure { get; set; }
        public object[] permissions { get; set; }
        public int id { get; set; }
        public string fullname { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        public string userpic { get; set; }
        /// <summary>
        /// "internal" is a C# keyword, so the JSON key maps to _internal through JsonProperty.
        /// </summary>
        [JsonProperty("internal")]
        public int _internal { get; set; }
        public bool online { get; set; }
        public DateTime? lastLoginAt { get; set; }
        public bool allowmessenger { get; set; }
        public int showWebBar { get; set; }
        public Voicequeue[] VoiceQueues { get; set; }
        public object[] messages { get; set; }
        public string lastMessageAt { get; set; }
        public ChatMessageItem lastMessage { get; set; }
        public object avatar { get; set; }
    }

    public class Voicequeue
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }

    public class SocketVoicequeue
    {
        public int UserId { get; set; }
        public int VoiceQueueId { get; set; }
    }
}
