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
            try
            {
                var cvModel = JObject.Parse(data.ToString());
                

                if (cvModel != null)
                {
                    if (!CommonUtils.Instance.DynamicHasProperty(cvModel, "online")) { return; }
                    int id = cvModel.id != null ? cvModel.id : 0;
                    bool online = cvModel.online != null ? cvModel.online : true;
                    if (this.UserOnlineChanged != null) { this.UserOnlineChanged(this, new UserOnlineEventArgs(id, online)); }
                }

            }
            catch (Exception e) { App.Logger.Error(e); }
        }

        void OnChannelSave(dynamic data)
        {
            var channelItem = JsonConvert.DeserializeObject<VoiceChannelItem>(data.ToString());
            if (channelItem != null)
            {
                ChannelSave?.Invoke(this, channelItem);
            }
            
        }



        void OnUserVoiceQueueSave(dynamic data)
        {
            var channelItem = JsonConvert.DeserializeObject<SocketVoicequeue>(data.ToString());
            if (channelItem != null)
            {
                UserVoiceQueueSave?.Invoke(this, channelItem);
            }
        }

        void OnUserVoiceQueueRemove(dynamic data)
        {
            var channelItem = JsonConvert.DeserializeObject<SocketVoicequeue>(data.ToString());
            if (channelItem != null)
            {
                UserVoiceQueueRemove?.Invoke(this, channelItem);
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
            try
            {
                this.Socket.Disconnect();
            }
            catch (Exception e) { App.Logger.Error(e); }

        }

    }

}
