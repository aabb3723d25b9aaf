/*
 * A selectable pause type, bindable, whose display name marks booked pauses.
 */
using System;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.MotionAPI.Interfaces;
using Newtonsoft.Json;

namespace PhoneBar.Model
{
    public class Pause : BaseViewModel, IInfoPauseResponse, IEquatable<Pause>
    {
        private bool _isBookedPause;

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Setting this raises a notification for DisplayName, the text that depends on it. For
        /// example, Name "Lunch" shows as "#Lunch" once booked.
        /// </summary>
        public bool IsBookedPause
        {
            get => _isBookedPause;
            set
            {
                _isBookedPause = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        public string DisplayName => !IsBookedPause ? Name : "#" + Name;

        #region IEquatable

        /// <summary>
        /// Equal when Id matches and the names match, with null names counted as empty.
        /// </summary>
        public bool Equals(Pause other)
        {
            if (other == null)
            {
                return false;
            }

            return this.Id == other.Id
                   && (this.Name ?? string.Empty).Equals(other.Name ?? string.Empty);
        }

        #endregion
    }
}
