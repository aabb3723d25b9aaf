/*
 * Event payload wrapping one mail string, stored as given (null included) and writable afterwards.
 */
using System;

namespace PhoneBar.SocketIOManager
{
    public class MailMessageEventArgs : EventArgs
    {
        public string Content { get; set; }

        public MailMessageEventArgs(string content)
        {
            Content = content;
        }
    }
}
