/*
 * Event payload wrapping one chat string, stored as given (null included) and writable afterwards.
 */
using System;

namespace PhoneBar.SocketIOManager
{
    public class ChatMessageEventArgs : EventArgs
    {
        public string Content { get; set; }

        public ChatMessageEventArgs(string content)
        {
            Content = content;
        }
    }
}
