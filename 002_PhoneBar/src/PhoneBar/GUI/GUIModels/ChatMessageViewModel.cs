/*
 * View model for one chat message that exposes its fields as change-notifying properties. It is
 * built from a ChatMessageItem through an explicit conversion.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using System;

namespace PhoneBar.GUI.GUIModels
{
    public class ChatMessageViewModel : BaseViewModel
    {
        int _id;
        int _fromId;
        int _toId;
        string _message;
        DateTime _rxDate;
        bool _readStatus;

        public int Id { get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }
        public int FromId
        {
            get => _fromId;
            set
            {
                _fromId = value;
                RaisePropertyChanged(nameof(FromId));
            }
        }
        public int ToId
        {
            get => _toId;
            set
            {
                _toId = value;
                RaisePropertyChanged(nameof(ToId));
            }
        }
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }
        public DateTime RxDate
        {
            get => _rxDate;
            set
            {
                _rxDate = value;
                RaisePropertyChanged(nameof(RxDate));
            }
        }
        public bool ReadStatus
        {
            get => _readStatus;
            set
            {
                _readStatus = value;
                RaisePropertyChanged(nameof(ReadStatus));
            }
        }
        /// <summary>
        /// Copies the item's fields across. RxDate falls back to createdAt when updatedAt is
        /// DateTime.MinValue, the default DateTime value. An item with updatedAt unset and
        /// createdAt 10:00 gets RxDate 10:00, while one updated at 10:05 gets 10:05.
        /// </summary>
        public static explicit operator ChatMessageViewModel(ChatMessageItem i)
        {
            return new ChatMessageViewModel
            {
                Id = i.id,
                Message = i.body,
                ReadStatus = i.read,
                RxDate = i.updatedAt == DateTime.MinValue ? i.createdAt : i.updatedAt,
                FromId = i.FromId,
                ToId = i.ToId
            };
        }
    }
}
