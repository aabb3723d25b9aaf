/*
 * Holds one account's connection and login settings as plain properties behind IAccount and
 * INotifyPropertyChanged. Only RegState raises PropertyChanged, through OnPropertyChanged and only
 * when the value actually changes, so bound views refresh for registration state but not for the
 * other settings. DisplayName stores the full name and shortens long names only when they are
 * read.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Utils;
using Sipek.Common;
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PhoneBar.Model
{
    public class Account : IAccount, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty so the DisplayName getter can read Length before anything is assigned.
        /// </summary>
        private string _displayName = string.Empty;
        private string _proxyAddress = string.Empty;

        public Account()
        {
        }

        public bool Enabled
        {
            get => true;
            set { App.Logger.Warn("Enabled"); throw new NotImplementedException(); }
        }

        public string AccountName { set; get; }
        public NotifyTaskCompletion<BitmapImage> Avatar { set; get; }
        public int AccountCode { get; set; }

        public string DisplayName
        {
            get
            {
                // Names of up to 17 characters pass through unchanged. Longer ones keep their
                // first 15 characters plus "...", so a 20-character name reads back as 18
                // characters.
                if (_displayName.Length <= 17)
                {
                    return _displayName;
                }

                return string.Format("{0}...", _displayName.Substring(0, 15));
            }
            set
            {
                _displayName = value;
            }
        }

        public string DomainName
        {
            get => "*";
            set { App.Logger.Warn("DomainName"); throw new NotImplementedException(); }
        }

        public string RalverexHostName { set; get; }

        public int RalverexHostPort { set; get; }

        public string Id { get; set; }

        public int Index
        {
            get => 0;
            set => App.Logger.Warn("Account Index:" + value);
        }

        public string Password { set; get; }

        public string ProxyAddress
        {
            get => _proxyAddress;

            set => _proxyAddress = value;
        }

        private int _regState;

        public int RegState
        {
            get => _regState;

            set
            {
                // Assigning the current value again raises no event, so reassigning the same state
                // causes no extra refresh.
                if (_regState != value)
                {
                    _regState = value;
                    OnPropertyChanged("RegState");
                }
            }
        }

        private ETransportMode _transportMode;

        public ETransportMode TransportMode
        {
            get => _transportMode;

            set => _transportMode = value;
        }

        public string UserName { set; get; }

        public string HostName { set; get; }

        public int HostPort { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
