/*
 * Exception type with no message or data; only its type conveys the condition.
 */
using System;

namespace PhoneBar.Model
{
    public class ServerMotionVersionException : Exception
    {
        public ServerMotionVersionException()
        {
        }
    }
}
