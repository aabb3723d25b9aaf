/*
 * Presents one chat contact to the WPF views, raising property-change notifications whenever a
 * bound value or a value derived from it changes. Instances are built from a User through the
 * explicit cast, which copies identity and presence fields and starts avatar generation in the
 * background. Messages is watched so that the unread count, the unread flag and the
 * last-interaction time are re-announced on every collection change, while those values themselves
 * are computed on read. Equality compares only Id.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using PhoneBar.Utils;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;

namespace PhoneBar.GUI.GUIModels
{
    public class UserChatViewModel : BaseViewModel, IEquatable<UserChatViewModel>
    {
        private int _id;
        private string _fullname;
        private bool _online;
        private bool _allowmessenger;
        private string _contactId;
        private string _sipName;
        private string _accountCode;
        private ChatMessageItemViewModel _lastInteraction;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public string Fullname
        {
            get
            {
                return _fullname;
            }
            set
            {
                _fullname = value;
                this.RaisePropertyChanged("Fullname");
                this.RaisePropertyChanged("DisplayName");
            }
        }

        public bool Online
        {
            get
            {
                return _online;
            }
            set
            {
                _online = value;
                this.RaisePropertyChanged("Online");
            }
        }
        public bool AllowMessenger
        {
            get
            {
                return _allowmessenger;
            }
            set
            {
                _allowmessenger = value;
                this.RaisePropertyChanged("AllowMessenger");
            }
        }

        public string ContactId
        {
            get
            {
                return _contactId;
            }
            set
            {
                _contactId = value;
                this.RaisePropertyChanged("ContactId");
            }
        }

        public string SipName
        {
            get
            {
                return _sipName;
            }
            set
            {
                _sipName = value;
                this.RaisePropertyChanged("SipName");
                this.RaisePropertyChanged("DisplayName");
            }
        }

        public string AccountCode
        {
            get
            {
                return _accountCode;
            }
            set
            {
                _accountCode = value;
                this.RaisePropertyChanged("AccountCode");
                this.RaisePropertyChanged("DisplayName");
            }
        }

        public string DisplayName
        {
            get
            {
                // For Fullname "Ana Silva" and AccountCode "204" this gives "Ana Silva (204)"; a
                // null part renders as empty text, giving " (204)".
                return $"{Fullname} ({AccountCode})";
            }
        }

        public NotifyTaskCompletion<BitmapImage> Avatar { get; private set; }

        public int UnreadMessagesCount
        {
            get
            {
                // Counts messages that are unread and not of native origin, rescanning the whole
                // list on every read; its change notice fires only when Messages itself changes,
                // not when a message's Read flag flips.
                return this.Messages.Count(e => !e.Read && !e.IsOriginNative);
            }
        }

        public bool HasUnreadMessage
        {
            get
            {
                return this.UnreadMessagesCount > 0;
            }
        }

        public ChatMessageItemViewModel LastInteraction
        {
            get
            {
                return this._lastInteraction;
            }
            set
            {
                this._lastInteraction = value;
                this.RaisePropertyChanged("LastInteraction");
                this.RaisePropertyChanged("LastInteractionAt");
            }
        }

        public DateTime? LastInteractionAt
        {
            get
            {
                // Yields null when there is no last interaction or its CreatedAt is
                // DateTime.MinValue, so an unset default date is shown as no date.
                DateTime? result = null;
                if (LastInteraction != null)
                {
                    result = LastInteraction.CreatedAt;
                }
                if(result != null && result == DateTime.MinValue)
                {
                    result = null;
                }

                return result;
            }
        }

        /// <summary>
        /// The change handler is attached only to the collection created in the constructor; a
        /// collection assigned through this setter does not raise the derived notifications.
        /// </summary>
        public ObservableCollection<ChatMessageItemViewModel> Messages { get; set; }
        public ObservableCollection<QueueModel> LoggedQueues { get; internal set; }

        public UserChatViewModel()
        {
            this.Messages = new ObservableCollection<ChatMessageItemViewModel>();
            this.Messages.CollectionChanged += Messages_CollectionChanged;
            this.LoggedQueues = new ObservableCollection<QueueModel>();
        }

        /// <summary>
        /// Any add, remove, replace, move or reset computes nothing here; it only tells bindings to
        /// re-read the three derived properties.
        /// </summary>
        private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RaisePropertyChanged("UnreadMessagesCount");
            this.RaisePropertyChanged("HasUnreadMessage");
            this.RaisePropertyChanged("LastInteractionAt");
        }

        public bool Equals(UserChatViewModel other)
        {
            if (other == null)
            {
                return false;
            }
            // Two view models with the same Id are equal even if their names, presence or messages
            // differ.
            return this.Id == other.Id;
        }

        public static explicit operator UserChatViewModel(User u)
        {
            // A null User maps to a null view model rather than throwing.
            if (u == null)
            {
                return null;
            }
            // Both AccountCode and ContactId take the user's account code as text.
            UserChatViewModel ucvm = new UserChatViewModel()
            {
                Id = u.id,
                Fullname = u.fullname,
                SipName = u.name,
                AccountCode = u.accountcode.ToString(),
                Online = u.online,
				ContactId = u.accountcode.ToString(),
                AllowMessenger = u.allowmessenger
            };
            // Set after the initializer because it needs the already-assigned Id and Fullname;
            // generation runs asynchronously and bindings observe its completion through the
            // wrapper.
            ucvm.Avatar = new NotifyTaskCompletion<BitmapImage>(AvatarGenerator.Instance.GenerateAvatarAsync(ucvm.Id.ToString(), ucvm.Fullname));

            return ucvm;
        }

    }
}
