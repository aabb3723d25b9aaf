/*
 * Turns a user-online socket payload into a UserOnlineChanged event, and disconnects the socket.
 * Errors are logged instead of thrown. On and Emit always throw NotSupportedException.
 */
using System;
using System.Diagnostics;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using Quobject.SocketIoClientDotNet.Client;


namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {

        private void OnUserOnlineChanged(Object data)
        {
            App.Logger.Debug("Start data:" + data);
            try
            {
                // If the payload is not a JSON object, parsing throws and the catch below logs it,
                // so no event is raised.
                dynamic obj = JObject.Parse(data.ToString());
                if (obj != null)
                {
                    // A missing field falls back to a default: id becomes 0 and online becomes
                    // true. For example, {"id":5} raises the event with id 5 and online true.
                    int id = obj.id != null ? obj.id : 0;
                    bool online = obj.online != null ? obj.online : true;
                    if (UserOnlineChanged != null)
                        UserOnlineChanged(this, new UserOnlineEventArgs(id, online));
                }
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
            }
        }

        public void On(string name, Action<object> callback)
        {
            App.Logger.Debug("start");
            throw (new NotSupportedException());
        }

        public void Emit(string name, object obj)
        {
            App.Logger.Debug("start");
            throw (new NotSupportedException());
        }


        public void Disconnect()
        {
            App.Logger.Debug("start");
            try
            {
                // Any exception from the disconnect is logged, and the caller never sees it.
                Socket.Disconnect();
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
            }
        }


    }
}
