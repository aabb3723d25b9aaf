using System.Linq;

namespace PhoneBar.ComponentsHelpers
{
    /// <summary>
    /// Each value equals its name, so senders and receivers must match these strings exactly.
    /// </summary>
    public static class MessageBrokerMessages
    {       
        /// <summary>
        /// COMMAND: stop video recording from outside main window
        /// </summary>
        public const string STOP_VIDEO_RECORDING = "STOP_VIDEO_RECORDING";

        /// <summary>
        /// COMMAND: start video recording from outside main window
        /// </summary>
        public const string START_VIDEO_RECORDING = "START_VIDEO_RECORDING";
        public const string PAUSE_VIDEO_RECORDING = "PAUSE_VIDEO_RECORDING";
    }
}
