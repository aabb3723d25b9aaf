using System;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {
        private void OnChatMessage(object data)
        {
            App.Logger.Debug("start");
            try
            {
                dynamic raw = Newtonsoft.Json.Linq.JObject.Parse(data.ToString());
                string msg = string.Empty;
                if (raw.websitename != null)
                {
                    string ws = raw.websitename;
                    if (ws != null)
                    {
                        msg += "• Website Name: " + (ws.Length > 29 ? ws.Substring(0, 29) + "..." : ws) + Environment.NewLine;
                    }
                }
                if (raw.websiteaddress != null)
                {
                    string ws = raw.websiteaddress;
                    if (ws != null)
                    {
                        msg += "• Website Address: " + (ws.Length > 25 ? ws.Substring(0, 25) + "..." : ws) + Environment.NewLine;
                    }
                }
                if (raw.visitorname != null)
                {
                    string ws = raw.visitorname;
                    if (ws != null)
                    {
                        msg += "• Visitor Name: " + (ws.Length > 29 ? ws.Substring(0, 29) + "..." : ws) + Environment.NewLine;
                    }
                }
                if (raw.visitoremail != null)
                {
                    string ws = raw.visitoremail;
                    if (ws != null)
                    {
                        msg += "• Visitor Email: " + (ws.Length > 27 ? ws.Substring(0, 27) + "..." : ws) + Environment.NewLine;
                    }
                }
                if (raw.queuename != null)
                {
                    string ws = raw.queuename;
                    if (ws != null)
                    {
                        msg += "• Queue: " + (ws.Length > 35 ? ws.Substring(0, 35) + "..." : ws) + Environment.NewLine;
                    }
                }

                ChatMessage?.Invoke(this, new ChatMessageEventArgs(msg));
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
            }
        }
    }
}
