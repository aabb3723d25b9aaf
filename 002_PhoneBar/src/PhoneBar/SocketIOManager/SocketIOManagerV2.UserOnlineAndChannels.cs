/*
 * Turns incoming socket payloads into typed values and raises the matching events of this manager,
 * so subscribers never handle raw JSON. Each handler reads the payload through its string form,
 * deserializes or parses it, and raises its event only when a result exists and someone is
 * subscribed. Disconnect acts on the Socket shared with the rest of the class.
 */
namespace PhoneBar.SocketIOManager
{
    using log4net;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using PhoneBar.Model;
    using PhoneBar.Utils;
    using Quobject.SocketIoClientDotNet.Client;
    using System;
    using System.Diagnostics;
    using System.Windows;

    public partial class SocketIOManagerV2 : ISocketIOManager
    {

        void OnUserOnlineChanged(dynamic data)
        {
            App.Logger.Debug("Start - data:" + data.ToString());
            // Any parse or conversion error is logged here and no event is raised.
            try
            {
                var payload = JObject.Parse(data.ToString());
                

                if (payload != null)
                {
                    // A payload lacking "online" raises no event, so no status is ever inferred.
                    if (!CommonUtils.Instance.DynamicHasProperty(payload, "online")) { return; }
                    // Null fields fall back to defaults: {"online":false} with no id yields id 0,
                    // online false.
                    int id = payload.id != null ? payload.id : 0;
                    bool online = payload.online != null ? payload.online : true;
                    if (this.UserOnlineChanged != null) { this.UserOnlineChanged(this, new UserOnlineEventArgs(id, online)); }
                }

            }
            catch (Exception e) { App.Logger.Error(e); }
        }

        void OnChannelSave(dynamic data)
        {
            // A JSON text of "null" deserializes to null, which the check below skips.
            var channelItem = JsonConvert.DeserializeObject<VoiceChannelItem>(data.ToString());
            if (channelItem != null)
            {
                ChannelSave?.Invoke(this, channelItem);
            }
            
        }



        void OnUserVoiceQueueSave(dynamic data)
        {
            var voiceQueue = JsonConvert.DeserializeObject<SocketVoicequeue>(data.ToString());
            if (voiceQueue != null)
            {
                UserVoiceQueueSave?.Invoke(this, voiceQueue);
            }
        }

        void OnUserVoiceQueueRemove(dynamic data)
        {
            var voiceQueue = JsonConvert.DeserializeObject<SocketVoicequeue>(data.ToString());
            if (voiceQueue != null)
            {
                UserVoiceQueueRemove?.Invoke(this, voiceQueue);
            }
        }

        public void On(string name, Action<dynamic> callback)
        {
            App.Logger.Debug("start");
        }

        public void Emit(string name, dynamic obj)
        {
            App.Logger.Debug("start");
        }
        public void Disconnect()
        {
            App.Logger.Debug("start");
            // Errors from closing the socket are logged, not rethrown to the caller.
            try
            {
                this.Socket.Disconnect();
            }
            catch (Exception e) { App.Logger.Error(e); }

        }

    }

}
