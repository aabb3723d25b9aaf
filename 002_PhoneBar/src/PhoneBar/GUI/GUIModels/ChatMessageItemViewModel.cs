/*
 * Wraps one chat message for data binding. Each property setter stores a new value and calls
 * RaisePropertyChanged with that property's name, but does neither when the value equals the
 * stored one. Instances are built from a ChatMessageItem by the explicit conversion, which copies
 * values through a JSON round trip rather than by hand. ToString prints the current state as JSON.
 */
using Newtonsoft.Json;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Model;
using System;

namespace PhoneBar.GUI.GUIModels
{
    public class ChatMessageItemViewModel : BaseViewModel
    {
        private int _id;
        private string _body;
        private bool _read;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int _FromId;
        private int _ToId;

        public int id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    // Each setter passes its own property name as a literal, so renaming a
                    // property means changing this string too.
                    RaisePropertyChanged("id");
                }
            }
        }

        public string body
        {
            get { return _body; }
            set
            {
                if (_body != value)
                {
                    _body = value;
                    RaisePropertyChanged("body");
                }
            }
        }

        public bool read
        {
            get { return _read; }
            set
            {
                if (_read != value)
                {
                    _read = value;
                    RaisePropertyChanged("read");
                }
            }
        }

        public DateTime createdAt
        {
            get { return _createdAt; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as unchanged and raises nothing.
                if (_createdAt != value)
                {
                    _createdAt = value;
                    RaisePropertyChanged("createdAt");
                }
            }
        }

        public DateTime updatedAt
        {
            get { return _updatedAt; }
            set
            {
                if (_updatedAt != value)
                {
                    _updatedAt = value;
                    RaisePropertyChanged("updatedAt");
                }
            }
        }

        public int FromId
        {
            get { return _FromId; }
            set
            {
                if (_FromId != value)
                {
                    _FromId = value;
                    RaisePropertyChanged("FromId");
                }
            }
        }

        public int ToId
        {
            get { return _ToId; }
            set
            {
                if (_ToId != value)
                {
                    _ToId = value;
                    RaisePropertyChanged("ToId");
                }
            }
        }

        public override string ToString()
        {
            // Serializes the public readable properties with Newtonsoft defaults, so adding a
            // property also changes this output.
            return JsonConvert.SerializeObject(this);
        }

        public static explicit operator ChatMessageItemViewModel(ChatMessageItem i)
        {
            // Null converts to null without any serialization work.
            if (i == null)
            {
                return null;
            }

            // Copies by serializing the source and reading it back, so only properties whose JSON
            // names match one here (ignoring case) carry over. For example, a source field body
            // lands in body, unmatched source fields are dropped, and properties the JSON does not
            // fill keep defaults such as 0 or DateTime.MinValue.
            var json = JsonConvert.SerializeObject(i);
            return JsonConvert.DeserializeObject<ChatMessageItemViewModel>(json);
        }
    }
}
