/*
 * Base for the view models: subclasses call the two protected raise methods to notify bindings of
 * a changed property or to request an error popup, and nothing happens when no handler is
 * attached.
 */
using System;
using System.ComponentModel;

namespace PhoneBar.GUI.GUIModels.MVVMHelpers
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<string> OnErrorPopup;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaiseOnErrorPopup(string message)
        {
            OnErrorPopup?.Invoke(this, message);
        }
    }
}
