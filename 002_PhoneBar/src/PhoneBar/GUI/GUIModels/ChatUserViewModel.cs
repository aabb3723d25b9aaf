/*
 * View model for one chat contact. It holds display and account details, connection state and a
 * message summary as properties that raise PropertyChanged on every assignment, even when the
 * value is unchanged. LastMessage and LastMessageAt are linked, so assigning a message also moves
 * the timestamp.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using System;

namespace PhoneBar.GUI.GUIModels
{
    public class ChatUserViewModel : BaseViewModel
    {
        int _id;
        string _displayName;
        string _accountUsername;
        string _accountExtension;
        ConnectionStatusEnum _connectionStatus;
        bool _allowSendMessage;
        /// <summary>
        /// Nullable, so a contact with no messages yet can have no time. It gets a value once
        /// LastMessage is assigned or it is set directly.
        /// </summary>
        DateTime? _lastMessageAt;
        ChatMessageViewModel _lastMessage;
        int _unreadMessageCount;

        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }
        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                RaisePropertyChanged(nameof(DisplayName));
            }
        }
        public string AccountUsername
        {
            get => _accountUsername;
            set
            {
                _accountUsername = value;
                RaisePropertyChanged(nameof(AccountUsername));
            }
        }
        public string AccountExtension
        {
            get => _accountExtension;
            set
            {
                _accountExtension = value;
                RaisePropertyChanged(nameof(AccountExtension));
            }
        }
        public ConnectionStatusEnum ConnectionStatus
        {
            get => _connectionStatus;
            set
            {
                _connectionStatus = value;
                RaisePropertyChanged(nameof(ConnectionStatus));
            }
        }
        public bool AllowSendMessage
        {
            get => _allowSendMessage;
            set
            {
                _allowSendMessage = value;
                RaisePropertyChanged(nameof(AllowSendMessage));
            }
        }
        public DateTime? LastMessageAt
        {
            get => _lastMessageAt;
            set
            {
                _lastMessageAt = value;
                RaisePropertyChanged(nameof(LastMessageAt));
            }
        }
        public ChatMessageViewModel LastMessage
        {
            get
            {
                return _lastMessage;
            }
            // After notifying for LastMessage, this copies the message's RxDate into LastMessageAt
            // so bindings on both update. A message with RxDate 10:05 sets LastMessageAt to 10:05.
            set
            {
                _lastMessage = value;
                RaisePropertyChanged(nameof(LastMessage));
                LastMessageAt = _lastMessage.RxDate;
            }
        }
        /// <summary>
        /// A plain stored count; nothing here changes it when LastMessage is set.
        /// </summary>
        public int UnreadMessageCount { get => _unreadMessageCount; 
            set
            {
                _unreadMessageCount = value;
                RaisePropertyChanged(nameof(UnreadMessageCount));
            }
        }
    }
}
