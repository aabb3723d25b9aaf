/*
 * Handles the socket's queue-call payload. It parses the payload as JSON, reads the call id,
 * caller number and name, the queue and an optional nested extra variable, and passes them to
 * QueueCall subscribers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PhoneBar.SocketIOManager {
    public partial class SocketIOManagerV2: ISocketIOManager {

        private void OnQueueCall(object data) {
            App.Logger.Debug("start");
            try {
                App.Logger.Debug(string.Format("Queue Call Response: {0}", data));
                // Dynamic member access on a JObject returns null for a missing key, which each
                // line below turns into an empty string.
                dynamic jsondata = JObject.Parse(data.ToString());
                string uniqueid = jsondata.uniqueid != null ? jsondata.uniqueid : string.Empty;
                string callerNumber = jsondata.calleridnum != null ? jsondata.calleridnum : string.Empty;
                string callerName = jsondata.calleridname != null ? jsondata.calleridname : string.Empty;
                string queueName = jsondata.queue != null ? jsondata.queue : string.Empty;
                // Both variables and variables.extravar must be present; if either is missing,
                // extravars is empty.
                string extravars = jsondata.variables != null ? jsondata.variables.extravar != null ? jsondata.variables.extravar : string.Empty : string.Empty;

                if (QueueCall != null) {
                    QueueCall(this, new QueueCallEventArgs(uniqueid, queueName, callerName, callerNumber, extravars));
                }
            } catch (Exception ex) {
                // Bad JSON or a throwing subscriber is logged here and not rethrown into the
                // socket callback.
                App.Logger.Error(ex);
            }
        }
    }
}
