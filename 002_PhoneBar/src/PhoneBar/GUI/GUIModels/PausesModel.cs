/*
 * Holds the displayed status text, starting empty; every assignment raises the DisplayedStatus
 * change, even when the value is the same.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;

namespace PhoneBar.GUI.GUIModels
{
    public class PausesModel : BaseViewModel
    {
        private string _displayedStatus = string.Empty;

        public string DisplayedStatus
        {
            get { return _displayedStatus; }
            set
            {
                _displayedStatus = value;
                RaisePropertyChanged("DisplayedStatus");
            }
        }
    }
}
