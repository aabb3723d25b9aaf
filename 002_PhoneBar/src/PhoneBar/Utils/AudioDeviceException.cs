/*
 * Exception type that carries only a message, with no inner exception.
 */
using System;

namespace PhoneBar.Utils
{
    public class AudioDeviceException : Exception
    {
        public AudioDeviceException(string message) : base(message)
        {
        }
    }
}
