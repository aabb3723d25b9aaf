/*
 * Wraps one Socket.IO connection for the agent. The constructor builds the authenticated
 * connection and maps the library's connect, reconnect and disconnect callbacks onto Status and
 * SocketOnlineChanged. It also routes named server events to handlers in other parts of the class,
 * which raise the public events. Status moves to Connecting while a reconnect is in progress, and
 * to Connected or Disconnected on each connection callback. The file also holds event argument
 * classes for several of those events.
 */
using System;
using System.Collections.Generic;

using PhoneBar.Model;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV2 : ISocketIOManager
    {
        public event EventHandler<UserOnlineEventArgs> UserOnlineChanged;
        public event EventHandler<bool> SocketOnlineChanged;
        public event EventHandler<User> UserSaved;
        public event EventHandler<UserPauseEventArgs> UserPauseChanged;
        public event EventHandler<int> ProfileChanged;
        public event EventHandler<QueueCallEventArgs> QueueCall;
        public event EventHandler<MailMessageEventArgs> MailMessage;
        public event EventHandler<ChatMessageEventArgs> ChatMessage;
        public event EventHandler<WebBrowserIntegrationEventArgs> WebBrowserIntegration;
        public event EventHandler<string> URLIntegration;
        public event EventHandler<WinApplicationIntegrationEventArgs> WinApplicationIntegration;
        public event EventHandler<Queue> VoiceQueueCounterUpdate;
        public event EventHandler<NotificationSocket> NotificationRemove;
        public event EventHandler<NotificationSocket> NotificationSave;
        public event EventHandler<ChatMessageItem> InternalChatMessageSave;
        public event EventHandler<ChatMessageItem> InternalChatMessageUpdate;
        public event EventHandler<ChatMessageItem> InternalChatMessageRemove;
        public event EventHandler<ForceLogoutSocketMessage> ForceLogout;
        public event EventHandler<ScreenRecordingMessage> ScreenRecording;
        public event EventHandler<VoiceChannelItem> ChannelSave;
        public event EventHandler<SocketVoicequeue> UserVoiceQueueSave;
        public event EventHandler<SocketVoicequeue> UserVoiceQueueRemove;

        /// <summary>
        /// Stays null if the constructor fails before the socket is created.
        /// </summary>
        public Quobject.SocketIoClientDotNet.Client.Socket Socket { get; set; }

        /// <summary>
        /// Starts as Disconnected and is set only by the connection callbacks or by a failed
        /// constructor.
        /// </summary>
        public SocketStatusEnum Status { get; private set; } = SocketStatusEnum.Disconnected;

        public SocketIOManagerV2(string Domain, string UserId, string Token, string UserName)
        {
            App.Logger.Debug("start");
            try
            {
                var ops = new Quobject.SocketIoClientDotNet.Client.IO.Options();
                // Identity and token travel in the query string with fixed role and source values.
                // The user name is percent-escaped so that spaces or an ampersand in it cannot
                // split into extra parameters.
                ops.QueryString = string.Format("token={0}&userId={1}&name={2}&role=agent&source=phonebar", Token, UserId, Uri.EscapeDataString(UserName));
                // Replaces the default Socket.IO path, so the server has to serve the endpoint
                // under this path.
                ops.Path = "/socket.io-client";

                // This is set before the socket is created. It is process-wide and affects every
                // ServicePointManager-based connection, not only this one.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                Socket = Quobject.SocketIoClientDotNet.Client.IO.Socket(string.Format("https://{0}", Domain), ops);

                // A first connect and a successful reconnect both report online, while a
                // disconnect or a connect error reports offline. Plain errors and reconnect errors
                // are only logged and leave Status unchanged.
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_CONNECT, () => OnSocketConnect(true));
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_ERROR, (err) => App.Logger.Error(string.Format("[SOCKET ERROR] {0}", err)));
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_RECONNECT_ERROR, (err) => App.Logger.Error(string.Format("[SOCKET ERROR] {0}", err)));
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_RECONNECTING, () => OnSocketReconnecting());
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_RECONNECT, () => OnSocketConnect(true));
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_DISCONNECT, () => OnSocketConnect(false));
                Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_CONNECT_ERROR, () => OnSocketConnect(false));

                // A single user:update payload goes to four handlers in this fixed order, and each
                // one receives the same raw data.
                Socket.On("user:update", (data) =>
                {
                    OnUserPauseChanged(data);
                    OnUserOnlineChanged(data);
                    OnProfileChanged(data);
                    OnUserUpdate(data);
                });
                Socket.On("user:called", (data) => OnQueueCall(data));
                Socket.On("trigger:motionbar:popup", (data) => OnWebBrowserIntegration(data));
                Socket.On("voice_channel:save", (data) => OnChannelSave(data));
                Socket.On("user_voice_queue:save", (data) => OnUserVoiceQueueSave(data));
                Socket.On("user_voice_queue:remove", (data) => OnUserVoiceQueueRemove(data));
            }
            catch (Exception ex)
            {
                // After a failed setup the object still exists, reports Disconnected and may have
                // a null Socket, so later code that touches Socket has to allow for null.
                App.Logger.Error(ex);
                Status = SocketStatusEnum.Disconnected;
            }
        }

        /// <summary>
        /// Marks Connecting without raising SocketOnlineChanged; subscribers hear only the true or
        /// false that OnSocketConnect raises afterwards.
        /// </summary>
        void OnSocketReconnecting()
        {
            App.Logger.Debug("Trying to reconnect to server...");
            Status = SocketStatusEnum.Connecting;
        }

        /// <summary>
        /// Raises SocketOnlineChanged on every callback, even when the value has not changed; for
        /// example, a disconnect followed by a connect error raises false twice.
        /// </summary>
        void OnSocketConnect(bool online)
        {
            App.Logger.Debug(string.Format("[SOCKET] Socket is connected: {0}", online));
            Status = online ? SocketStatusEnum.Connected : SocketStatusEnum.Disconnected;
            SocketOnlineChanged?.Invoke(this, online);
        }
    }

    /// <summary>
    /// Pairs a user id with that user's online flag for UserOnlineChanged subscribers.
    /// </summary>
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

            // Starts as an empty dictionary, so callers can add per-channel entries without a null
            // check.
            this.ChannelPauseStatus = new Dictionary<ChannelEnum, bool>();
        }
    }

    public class WebBrowserIntegrationEventArgs : EventArgs
    {
        public string Html { get; set; }
        public string AutoClose { get; set; }
        public int DelaySecs { get; set; }
        public int DestAccountCode { get; set; }

        public WebBrowserIntegrationEventArgs(string html, string autoClose, int delaySecs, int destAccountCode)
        {
            this.Html = html;
            this.AutoClose = autoClose;
            this.DelaySecs = delaySecs;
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
