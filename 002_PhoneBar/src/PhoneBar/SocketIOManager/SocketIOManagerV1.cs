/*
 * Holds one Socket.IO client connection for an agent and turns its traffic into .NET events. The
 * constructor builds an HTTPS URL and a query string from the domain and credentials. It then maps
 * library connection events and named server messages to handler methods of this partial class.
 * Connection events update Status and raise SocketOnlineChanged. Server messages go to handlers
 * that parse the payload and raise the matching typed events. Status starts as Disconnected.
 */
using PhoneBar.Model;
using Quobject.SocketIoClientDotNet.Client;
using System;
using System.Collections.Generic;

namespace PhoneBar.SocketIOManager
{
    public partial class SocketIOManagerV1 : ISocketIOManager
    {
        #region [ Events ]

        public event EventHandler<UserOnlineEventArgs> UserOnlineChanged;
        /// <summary>
        /// Carries true after a connect or reconnect, and false after a disconnect or connect
        /// error.
        /// </summary>
        public event EventHandler<bool> SocketOnlineChanged;
        public event EventHandler<User> UserSaved;
        public event EventHandler<UserPauseEventArgs> UserPauseChanged;
        public event EventHandler<int> ProfileChanged;
        public event EventHandler<QueueCallEventArgs> QueueCall;
        public event EventHandler<ChatMessageEventArgs> ChatMessage;
        public event EventHandler<MailMessageEventArgs> MailMessage;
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
        #endregion


        public Quobject.SocketIoClientDotNet.Client.Socket Socket { get; set; }

        /// <summary>
        /// Set to Connecting while a reconnect is attempted and to Connected or Disconnected by
        /// OnSocketConnect; left Disconnected if the constructor fails.
        /// </summary>
        public SocketStatusEnum Status { get; private set; } = SocketStatusEnum.Disconnected;


        public SocketIOManagerV1(string Domain, string UserId, string Token, string UserName)
        {
            App.Logger.Debug("start");
            try
            {
                // connect to the remote host
                Quobject.SocketIoClientDotNet.Client.IO.Options ops = new Quobject.SocketIoClientDotNet.Client.IO.Options();
                // Only UserName is escaped, so a name like "Ann Lee" is sent as "Ann%20Lee". Token
                // and UserId are inserted as given. role and source are fixed values.
                ops.QueryString = string.Format("token={0}&userId={1}&name={2}&role=agent&source=phonebar", Token, UserId, Uri.EscapeDataString(UserName));
                ops.Path = "/socket.io-client";

                // This sets TLS 1.2 for the whole process, not just this socket, because
                // ServicePointManager is global.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                this.Socket = Quobject.SocketIoClientDotNet.Client.IO.Socket(string.Format("https://{0}", Domain), ops);

                // An initial connect and a later reconnect go through the same handler with true.
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_CONNECT, () => this.OnSocketConnect(true));
                // Socket and reconnect errors are only logged; they do not change Status or raise
                // events.
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_ERROR, (err) =>
                {
                    App.Logger.Error(string.Format("[SOCKET ERROR] {0}", err));
                });


                // on reconnect error
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_RECONNECT_ERROR, (err) =>
                {
                    App.Logger.Error(string.Format("[SOCKET ERROR] {0}", err));
                });

                // on reconnecting
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_RECONNECTING, () => this.OnSocketReconnecting());

                // on reconnect
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_RECONNECT, () => this.OnSocketConnect(true));

                // on disconnect
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_DISCONNECT, () => this.OnSocketConnect(false));

                // on connect error
                this.Socket.On(Quobject.SocketIoClientDotNet.Client.Socket.EVENT_CONNECT_ERROR, () => this.OnSocketConnect(false));

                // One agent:save payload feeds two handlers, pause state first and then online
                // state.
                this.Socket.On("agent:save", (data) => {
                    this.OnUserPauseChanged(data);
                    this.OnUserOnlineChanged(data);
                });

                // Each report message is handled by a single method that parses the payload and
                // raises its own event.
                this.Socket.On("report_agent:save", (data) =>
                {
                    this.OnQueueCall(data);
                });

                this.Socket.On("report_mail:save", (data) =>
                {
                    this.OnMailMessage(data);
                });

                this.Socket.On("report_chat:save", (data) =>
                {
                    this.OnChatMessage(data);
                });

                this.Socket.On("report_integration:motionbar", (data) =>
                {
                    this.OnIntegration(data);
                });
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                // Status keeps its Disconnected value; setting it again makes that explicit on
                // failure.
                Status = SocketStatusEnum.Disconnected;
            }


        }

        void OnSocketReconnecting()
        {
            Console.WriteLine("Trying to reconnect to server...");
            // The state stays Connecting until a reconnect, disconnect or connect-error event
            // calls OnSocketConnect.
            this.Status = SocketStatusEnum.Connecting;
        }

        void OnSocketConnect(bool online)
        {
            App.Logger.Debug(string.Format("[SOCKET] Socket is connected: {0}", online));

            this.Status = online ? SocketStatusEnum.Connected : SocketStatusEnum.Disconnected;

            // The null check skips raising the event when nothing is subscribed.
            if (this.SocketOnlineChanged != null)
            {
                this.SocketOnlineChanged(this, online);
            }
        }

    }
}
