/*
 * Holds view-model shapes for a messenger contact list. VoicequeueViewModel is a plain holder of a
 * queue's id, name and type. MessageUserViewModel raises change notification from each setter only
 * when the new value differs from the stored one. It is built from a MessageUser by an explicit
 * conversion that round-trips through JSON, so its property names must line up with the source's
 * JSON names. Two members break the setter pattern: apiUserAvatar is computed from id on every
 * read, and voiceQueues stores values without notification.
 */
using Newtonsoft.Json;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using System;

namespace PhoneBar.GUI.GUIModels
{
    public class VoicequeueViewModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }

    public class MessageUserViewModel : BaseViewModel
    {
        private int _id;
        private string _fullname;
        private string _name;
        private string _role;
        private string _userpic;
        private int _internal;
        private bool _online;
        private DateTime? _lastLoginAt;
        private bool _allowmessenger;
        private int _showWebBar;
        private object[] _messages;
        private DateTime? _lastMessageAt;
        private ChatMessageItemViewModel _lastMessage;
        private int _unreadMessageCount;
        private VoicequeueViewModel[] _voiceQueues;

        public int id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("id");
                }
            }
        }

        public string fullname
        {
            get { return _fullname; }
            set
            {
                if (_fullname != value)
                {
                    _fullname = value;
                    RaisePropertyChanged("fullname");
                }
            }
        }

        public string name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("name");
                }
            }
        }

        public string role
        {
            get { return _role; }
            set
            {
                if (_role != value)
                {
                    _role = value;
                    RaisePropertyChanged("role");
                }
            }
        }

        public string userpic
        {
            get { return _userpic; }
            set
            {
                if (_userpic != value)
                {
                    _userpic = value;
                    RaisePropertyChanged("userpic");
                }
            }
        }

        /// <summary>
        /// Declared with @ because internal is a C# keyword; the property's runtime name is
        /// internal, which is what the notification string and JSON name matching use.
        /// </summary>
        public int @internal
        {
            get { return _internal; }
            set
            {
                if (_internal != value)
                {
                    _internal = value;
                    RaisePropertyChanged("internal");
                }
            }
        }

        public bool online
        {
            get { return _online; }
            set
            {
                if (_online != value)
                {
                    _online = value;
                    RaisePropertyChanged("online");
                }
            }
        }

        public DateTime? lastLoginAt
        {
            get { return _lastLoginAt; }
            set
            {
                // Nullable comparison is lifted: going from null to a date, or back to null,
                // counts as a change, while null to null does not.
                if (_lastLoginAt != value)
                {
                    _lastLoginAt = value;
                    RaisePropertyChanged("lastLoginAt");
                }
            }
        }

        public bool allowmessenger
        {
            get { return _allowmessenger; }
            set
            {
                if (_allowmessenger != value)
                {
                    _allowmessenger = value;
                    RaisePropertyChanged("allowmessenger");
                }
            }
        }

        public int showWebBar
        {
            get { return _showWebBar; }
            set
            {
                if (_showWebBar != value)
                {
                    _showWebBar = value;
                    RaisePropertyChanged("showWebBar");
                }
            }
        }

        public object[] messages
        {
            get { return _messages; }
            set
            {
                // Arrays compare by reference here, so assigning a new array with the same items
                // still notifies, while editing elements of the current array raises nothing.
                if (_messages != value)
                {
                    _messages = value;
                    RaisePropertyChanged("messages");
                }
            }
        }

        public DateTime? lastMessageAt
        {
            get { return _lastMessageAt; }
            set
            {
                if (_lastMessageAt != value)
                {
                    _lastMessageAt = value;
                    RaisePropertyChanged("lastMessageAt");
                }
            }
        }

        public ChatMessageItemViewModel lastMessage
        {
            get { return _lastMessage; }
            set
            {
                if (_lastMessage != value)
                {
                    _lastMessage = value;
                    RaisePropertyChanged("lastMessage");
                }
            }
        }

        public int unreadMessageCount
        {
            get { return _unreadMessageCount; }
            set
            {
                if (_unreadMessageCount != value)
                {
                    _unreadMessageCount = value;
                    RaisePropertyChanged("unreadMessageCount");
                }
            }
        }

        public string apiUserAvatar
        {
            get
            {
                // Rebuilt through App.WebApi from the current id on each read. Nothing here
                // announces apiUserAvatar, so changing id raises only the id notification.
                return App.WebApi.GetAvatarUrl(id.ToString());
            }
        }

        public VoicequeueViewModel[] voiceQueues
        {
            get { return _voiceQueues; }
            // Plain store with no equality check and no notification, unlike the other setters.
            set { _voiceQueues = value; }
        }

        public static explicit operator MessageUserViewModel(MessageUser i)
        {
            if (i == null)
            {
                return null;
            }

            var json = JsonConvert.SerializeObject(i);
            // Same JSON round trip as the chat message conversion: names are matched ignoring
            // case, apiUserAvatar is skipped because it has no setter, and any nested lastMessage
            // object is deserialized straight into a ChatMessageItemViewModel.
            return JsonConvert.DeserializeObject<MessageUserViewModel>(json);
        }
    }
}
