using System;
using System.Collections.Generic;

using PhoneBar.Model;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV2 : ISocketIOManager
    {
    }

    public class UserOnlineEventArgs : EventArgs
    {
        public int UserId { get; set; }
        public bool Online { get; set; }

        public UserOnlineEventArgs(int userId, bool online)
        {
            this.UserId = userId;
            this.Online = online;
        }
    }

    public class UserPauseEventArgs : EventArgs
    {
        public int UserId { get; set; }
        public bool Paused { get; set; }
        public string Reason { get; set; }
        public Dictionary<ChannelEnum, bool> ChannelPauseStatus { get; set; }

        public UserPauseEventArgs(int userId, bool paused, string reason)
        {
            this.UserId = userId;
            this.Paused = paused;
            this.Reason = reason;

            this.ChannelPauseStatus = new Dictionary<ChannelEnum, bool>();
        }
    }

    public class WebBrowserIntegrationEventArgs : EventArgs
    {
        public string Html { get; set; }
        public string AutoClose { get; set; }
        public int DelaySecs { get; set; }
        public int DestAccountCode { get; set; }

        public WebBrowserIntegrationEventArgs(string html, string autoClose, int delyaSecs, int destAccountCode)
        {
            this.Html = html;
            this.AutoClose = autoClose;
            this.DelaySecs = delyaSecs;
            this.DestAccountCode = destAccountCode;
        }
    }

    public class WinApplicationIntegrationEventArgs : EventArgs
    {
        public string Application { get; set; }
        public string ApplicationData { get; set; }

        public WinApplicationIntegrationEventArgs(string application, string applicationData)
        {
            this.Application = application;
            this.ApplicationData = applicationData;
        }
    }
}
