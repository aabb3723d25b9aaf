/*
 * Turns a queue-call socket message into a QueueCall event. The payload's string form is parsed as
 * JSON, five fields are read with empty-string defaults, and the event is raised with them.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {
        private void OnQueueCall(Object data)
        {
            App.Logger.Debug("start");
            try
            {
                dynamic json = JObject.Parse(data.ToString());

                // A missing property reads as null on the dynamic JObject, so each field falls
                // back to empty.
                string uniqueid = json.uniqueid != null ? json.uniqueid : string.Empty;
                string callerIdNum = json.calleridnum != null ? json.calleridnum : string.Empty;
                string callerIdname = json.calleridname != null ? json.calleridname : string.Empty;
                string queue = json.queue != null ? json.queue : string.Empty;
                string extravar = json.extravar != null ? json.extravar : string.Empty;

                // Checking for subscribers first avoids a NullReferenceException when nothing is
                // listening.
                if (QueueCall != null) QueueCall(this, new QueueCallEventArgs(uniqueid, queue, callerIdname, callerIdNum, extravar));
            }
            catch (Exception ex)
            {
                // Parse failures and exceptions thrown by handlers are logged here and not
                // rethrown.
                App.Logger.Error(ex);
            }
        }
    }
}
