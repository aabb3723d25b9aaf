/*
 * Exception type carrying no message or data; its type alone signals the condition.
 */
using System;

namespace PhoneBar.Model
{
    public class NotFoundVoiceChannelException : Exception
    {
        public NotFoundVoiceChannelException() {}
    }
}
