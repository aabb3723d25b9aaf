/*
 * Plain shapes for chat data read from JSON: Chat describes a chat record, and ChatMessageItem
 * describes one message with its sender id, receiver id and optional group id.
 */
using System;
using PhoneBar.Helpers;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class Chat
    {
        public int id { get; set;}
        public string uniqueid { get; set; }
        public string sorting { get; set;}
        public int timeslot { get; set; }
        public string createdAt { get; set; }
        public string updatedAt { get; set; }
    }

    public class ChatMessageItem
    {
        public int id { get; set;}
        public string body { get; set; }
        /// <summary>
        /// read goes through JsonBoolConverter instead of Json.NET's default boolean handling.
        /// </summary>
        [JsonConverter(typeof(JsonBoolConverter))]
        public bool read { get; set; }
        public DateTime createdAt { get; set; }
        public DateTime updatedAt { get; set; }
        public int FromId { get; set; }
        public int ToId { get; set; }
        public int? ChatGroupId { get; set; }
    }
}
