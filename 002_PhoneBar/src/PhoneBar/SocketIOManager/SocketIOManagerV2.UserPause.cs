/*
 * Turns a socket.io user-pause payload into a UserPauseChanged event. The JSON must carry all
 * seven per-channel pause flags. From them it derives whether any channel is paused and a
 * pause-type label, which gets a leading '*' when only some channels are paused. It then passes
 * the agent id, that result and a per-channel map to subscribers.
 */
using Newtonsoft.Json.Linq;
using PhoneBar.Model;
using PhoneBar.Utils;
using Quobject.SocketIoClientDotNet.Client;
using System;
using System.Diagnostics;
using System.Net.Sockets;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV2 : ISocketIOManager
    {
        private void OnUserPauseChanged(object data)
        {
            App.Logger.Debug("start");
            var anyPauseActive = false;
            var anyChannelPauseActive = false;
            var pauseType = "READY";
            try
            {
                dynamic dataobj = JObject.Parse(data.ToString());
                // If any of the seven keys is absent, the method returns without raising an event.
                // A key that is present but null is accepted and read as false below.
                if (!CommonUtils.Instance.DynamicHasProperty(dataobj, "voicePause")
                    || !CommonUtils.Instance.DynamicHasProperty(dataobj, "mailPause")
                    || !CommonUtils.Instance.DynamicHasProperty(dataobj, "chatPause")
                    || !CommonUtils.Instance.DynamicHasProperty(dataobj, "faxPause")
                    || !CommonUtils.Instance.DynamicHasProperty(dataobj, "smsPause")
                    || !CommonUtils.Instance.DynamicHasProperty(dataobj, "openchannelPause")
                    || !CommonUtils.Instance.DynamicHasProperty(dataobj, "whatsappPause"))
                {
                    return;
                }
                // A missing or null id becomes agent 0.
                int agentId = dataobj.id != null ? dataobj.id : 0;
                bool voicePause = dataobj.voicePause != null ? dataobj.voicePause : false;
                bool mailPause = dataobj.mailPause != null ? dataobj.mailPause : false;
                bool chatPause = dataobj.chatPause != null ? dataobj.chatPause : false;
                bool faxPause = dataobj.faxPause != null ? dataobj.faxPause : false;
                bool smsPause = dataobj.smsPause != null ? dataobj.smsPause : false;
                bool openchannelPause = dataobj.openchannelPause != null ? dataobj.openchannelPause : false;
                bool whatsappPause = dataobj.whatsappPause != null ? dataobj.whatsappPause : false;
                anyPauseActive = voicePause || mailPause || chatPause || faxPause || smsPause || openchannelPause || whatsappPause;
                // This is true when at least one channel is not paused, i.e. a partial pause. For
                // example, voice paused and the rest open gives anyPauseActive true and this true.
                // All seven paused makes it false.
                anyChannelPauseActive = !(voicePause && mailPause && chatPause && faxPause && smsPause && openchannelPause && whatsappPause);

                if (!anyPauseActive)
                {
                    pauseType = "READY";
                } else
                {
                    string pt = dataobj.pauseType;
                    // pauseType may be missing, use current status as substitute
                    if (string.IsNullOrEmpty(pt))
                    {
                        // When the payload has no pauseType, the label currently shown in the top
                        // bar is reused.
                        pt = App.TopbarWindow.TopbarModel.PausesModel.DisplayedStatus;
                        // The leading '*' is stripped so the prefix added below is not doubled.
                        // For example, "*Lunch" becomes "Lunch", then "*Lunch" again if the pause
                        // is still partial.
                        pt = pt.TrimStart(new[] { '*' });
                    }
                    if (anyChannelPauseActive && !string.IsNullOrEmpty(pt))
                    {
                        pt = "*" + pt;
                    }
                    pauseType = pt;
                }
               
                // Without subscribers nothing is built or raised.
                if (UserPauseChanged != null)
                {
                    var ev = new UserPauseEventArgs(agentId, anyPauseActive, pauseType);
                    ev.ChannelPauseStatus.Add(ChannelEnum.Chat, chatPause);
                    ev.ChannelPauseStatus.Add(ChannelEnum.Fax, faxPause);
                    ev.ChannelPauseStatus.Add(ChannelEnum.Mail, mailPause);
                    ev.ChannelPauseStatus.Add(ChannelEnum.Openchannel, openchannelPause);
                    ev.ChannelPauseStatus.Add(ChannelEnum.Sms, smsPause);
                    ev.ChannelPauseStatus.Add(ChannelEnum.Voice, voicePause);
                    ev.ChannelPauseStatus.Add(ChannelEnum.WhatsApp, whatsappPause);
                    UserPauseChanged(this, ev);
                }
            } catch (Exception e)
            {
                // JSON parse errors and dynamic conversion errors end here: they are logged and no
                // event is raised.
                App.Logger.Error(e);
            }
        }
    }
}
