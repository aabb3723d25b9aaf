/*
 * Holds the queue name filter entered by the user and exposes commands that report filtering
 * through events. FilterCommand raises OnExecuteFilter with this instance. ResetFilterCommand
 * raises OnResetFilter, clears Name, then raises OnExecuteFilter so listeners reapply an empty
 * filter.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using System;

namespace PhoneBar.GUI.GUIModels
{ 
    public class QueueStatusFilterModel : BaseViewModel
    {
        private string _name;
        private RelayCommand _filterCommand;
        private RelayCommand _resetFilterCommand;
        /// <summary>
        /// Listeners receive this same instance as the argument and read Name from it.
        /// </summary>
        public event EventHandler<QueueStatusFilterModel> OnExecuteFilter;

        protected void RaiseOnExecuteFilter(QueueStatusFilterModel filterToApply)
        {
            if (OnExecuteFilter != null)
                OnExecuteFilter(this, filterToApply);
        }

        public event EventHandler OnResetFilter;

        protected void RaiseOnResetFilter()
        {
            if (OnResetFilter != null)
                OnResetFilter(this, EventArgs.Empty);
        }

    
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Notifies bound views, so the field follows changes made in code such as Reset.
                RaisePropertyChanged("Name");
            }
        }

       
        public QueueStatusFilterModel()
        {

            // Starts Name as an empty string rather than null for listeners that read it before
            // anything is typed.
            Reset();

        }

        public RelayCommand FilterCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _filterCommand ?? (_filterCommand = new RelayCommand(DoFilterInternal));
            }
        }

        public RelayCommand ResetFilterCommand
        {
            get
            {
                return _resetFilterCommand ?? (_resetFilterCommand = new RelayCommand(
                    DoResetFilterInternal));
            }
        }

        private void DoFilterInternal()
        {
            RaiseOnExecuteFilter(this);
        }

        private void DoResetFilterInternal()
        {
            // Order matters: reset listeners run first, then Name is cleared, and the filter event
            // fires last so listeners apply the empty name.
            RaiseOnResetFilter();
            Reset();
            RaiseOnExecuteFilter(this);
        }
    
        public void Reset()
        {
            Name = string.Empty;
        }

    }
}
