/*
 * Defines a socket.io connection manager. It exposes the underlying Quobject socket and a
 * connection status. It raises typed events for messages about users, pauses, profiles, queues,
 * chat, mail, notifications, integrations, screen recording and voice channels. Raw access goes
 * through three methods: On registers a handler by event name, Emit sends a named object, and
 * Disconnect closes the connection. SocketStatusEnum has Connected as zero, so an unset status
 * reads as Connected.
 */
using PhoneBar.Model;
using System;
using System.Collections.Generic;

namespace PhoneBar.SocketIOManager
{
    public enum SocketStatusEnum
    {
        Connected = 0,
        Disconnected = 1,
        Connecting = 2
    }

    public interface ISocketIOManager
    {
        /// <summary>
        /// Socket can be set, so a caller can replace the connection the manager uses.
        /// </summary>
        Quobject.SocketIoClientDotNet.Client.Socket Socket { get; set; }

        SocketStatusEnum Status { get; }

        event EventHandler<UserOnlineEventArgs> UserOnlineChanged;
        /// <summary>
        /// SocketOnlineChanged carries only a bool, ProfileChanged an int and URLIntegration a
        /// plain string.
        /// </summary>
        event EventHandler<bool> SocketOnlineChanged;
        event EventHandler<User> UserSaved;
        event EventHandler<UserPauseEventArgs> UserPauseChanged;
        event EventHandler<int> ProfileChanged;
        event EventHandler<QueueCallEventArgs> QueueCall;
        event EventHandler<MailMessageEventArgs> MailMessage;
        event EventHandler<ChatMessageEventArgs> ChatMessage;
        event EventHandler<WebBrowserIntegrationEventArgs> WebBrowserIntegration;
        event EventHandler<string> URLIntegration;
        event EventHandler<WinApplicationIntegrationEventArgs> WinApplicationIntegration;
        event EventHandler<Queue> VoiceQueueCounterUpdate;
        event EventHandler<NotificationSocket> NotificationRemove;
        event EventHandler<NotificationSocket> NotificationSave;
        event EventHandler<ChatMessageItem> InternalChatMessageSave;
        event EventHandler<ChatMessageItem> InternalChatMessageUpdate;
        event EventHandler<ChatMessageItem> InternalChatMessageRemove;
        event EventHandler<ForceLogoutSocketMessage> ForceLogout;
        event EventHandler<ScreenRecordingMessage> ScreenRecording;
        event EventHandler<VoiceChannelItem> ChannelSave;
        event EventHandler<SocketVoicequeue> UserVoiceQueueSave;
        event EventHandler<SocketVoicequeue> UserVoiceQueueRemove;

        void On(string name, Action<object> callback);
        void Emit(string name, object obj);
        void Disconnect();
    }
}
