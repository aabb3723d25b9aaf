/*
 * Backs a call button that lets the user choose a dialing prefix. The constructor starts loading
 * the user's prefixes from the web API into PrefixesAvailables, adding a "Default call" entry with
 * an empty prefix when prefixes are optional. Running CallCommand opens the combo box whenever any
 * prefixes exist; picking one raises ExecuteCall with that prefix and clears the selection. With
 * no prefixes it shows an error popup if a prefix is required, otherwise raises ExecuteCall with
 * an empty string.
 */
namespace PhoneBar.GUI.GUIModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using MVVMHelpers;
    using Model;

    public class ucCallButtonModel : BaseViewModel
    {
        private readonly User _userLogged;
        public ObservableCollection<Prefix> PrefixesAvailables { get; private set; }

        private Prefix _prefixSelected;
        private bool _comboBoxIsOpen;
        private RelayCommand _callCommand;

        #region + Events +

        /// <summary>
        /// Private and subscribed only by the constructor, so it serves to turn a selection into a
        /// call.
        /// </summary>
        private event EventHandler<Prefix> PrefixSelectedChanged;
        
        #region Raise Events. -
        
        private void RaisePrefixSelectedChanged(Prefix prefix)
        {
            if ( PrefixSelectedChanged != null )
            {
                PrefixSelectedChanged(this, prefix);
            }
        }

        #endregion Raise Events. -
        #endregion Events

        #region + Props +

        public Prefix PrefixSelected
        {
            get { return _prefixSelected; }
            set
            {
                // Compares references, so assigning the same object again neither notifies nor
                // places a call.
                if ( _prefixSelected != value )
                {
                    _prefixSelected = value;
                    RaisePropertyChanged("PrefixSelected");
                    RaisePrefixSelectedChanged(_prefixSelected);
                }
            }
        }

        public bool ComboBoxIsOpen
        {
            get { return _comboBoxIsOpen; }

            set
            {
                if ( _comboBoxIsOpen != value )
                {
                    _comboBoxIsOpen = value;
                    RaisePropertyChanged("ComboBoxIsOpen");
                }
            }
        }
        public bool CboVisibility { get { return PrefixesAvailables.Count > 0; } }

        #endregion Props

        #region + Commands +

        public RelayCommand CallCommand
        {
            // Has no can-execute predicate, so the command is always enabled and DoCall decides
            // what happens.
            get { return _callCommand ?? (_callCommand = new RelayCommand(DoCall)); }
        }

        #region + Events +
        public event EventHandler<string> ExecuteCall;

        private void RaiseDoCall(string prefixToAdd)
        {
            if ( ExecuteCall != null )
                ExecuteCall(this, prefixToAdd);
        }
        #endregion Events
        #endregion Commands

        public ucCallButtonModel(User userLogged)
        {
            _userLogged = userLogged;

            PrefixesAvailables = new ObservableCollection<Prefix>();
            // Both handlers are attached before Initialize, so prefixes added later notify
            // CboVisibility.
            PrefixSelectedChanged += UcCallButtonModel_PrefixSelectedChanged;
            PrefixesAvailables.CollectionChanged += PrefixesAvailables_CollectionChanged;
            Initialize();
        }

        private void PrefixesAvailables_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // CboVisibility has no setter, so its notification is raised here on every add or
            // insert.
            RaisePropertyChanged("CboVisibility");
        }

        private void UcCallButtonModel_PrefixSelectedChanged(object sender, Prefix e)
        {
            if ( e != null )
            {
                RaiseDoCall(e.prefix);
                // Setting null re-enters the setter and raises PrefixSelectedChanged with null,
                // which the check above ignores; it also lets the same prefix be picked again next
                // time.
                PrefixSelected = null;
            }
        }

        /// <summary>
        /// Started from the constructor without being awaited, so the collection stays empty until
        /// the API call returns.
        /// </summary>
        private async void Initialize()
        {
            var getUserPrefixResponse = await App.WebApi.GetUserPrefix();

            if ( getUserPrefixResponse.Result.IsSuccessful())
            {
                foreach (var prefix in getUserPrefixResponse.rows)
                {
                    PrefixesAvailables.Add(prefix);
                }
            }

            // Only when a prefix is optional and at least one was loaded; index 0 puts it first,
            // e.g. [A, B] becomes [Default call, A, B].
            if (_userLogged.phoneBarPrefixRequired == false && PrefixesAvailables.Count > 0)
            {
                PrefixesAvailables.Insert(0, new Prefix {id = -1, name = "Default call", prefix = ""});
            }
        }

        private void DoCall()
        {
            if ( PrefixesAvailables.Count > 0 )
            {
                ComboBoxIsOpen = true;
                return;
            }

            // Reached only with no prefixes loaded; an empty-prefix call is allowed only when a
            // prefix is not required.
            if ( _userLogged.phoneBarPrefixRequired )
            {
                RaiseOnErrorPopup("No prefix found, please contact admin.");
                return;
            }

            RaiseDoCall("");
        }
    }
}
