/*
 * Event payload describing one queued call: five strings copied unchanged from the constructor,
 * each still writable afterwards.
 */
using System;

namespace PhoneBar.SocketIOManager
{
    public class QueueCallEventArgs : EventArgs
    {
        public string UniqueId { get; set; }
        public string Queue { get; set; }
        public string CallerIdName { get; set; }
        public string CallerIdNum { get; set; }
        public string ExtraVar { get; set; }

        /// <summary>
        /// Arguments map to properties by position, and all are strings, so swapping callerIdName
        /// and callerIdNum still compiles without any error.
        /// </summary>
        public QueueCallEventArgs(string uniqueId, string queue, string callerIdName, string callerIdNum,
            string extraVar)
        {
            UniqueId = uniqueId;
            Queue = queue;
            CallerIdName = callerIdName;
            CallerIdNum = callerIdNum;
            ExtraVar = extraVar;
        }
    }
}
