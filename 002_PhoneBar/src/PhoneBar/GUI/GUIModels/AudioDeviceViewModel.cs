/*
 * Holds the list of audio endpoints for one data flow and device state for the view, and tracks
 * the selected one. Initialize fills AvailableDevices, chooses the default endpoint for the role
 * or the one whose ID matches the configured ID, selects it, applies a volume and subscribes to
 * its volume notifications. Selecting a device looks up a matching WaveOut index and raises
 * OnDeviceChanged. When volume sync is on, VolumeLevel and IsMute read and write the endpoint's
 * own OS volume and mute; when it is off, they use local fields. Dispose removes the notification
 * handler from the current device, and Initialize calls it before switching devices.
 */
using NAudio.CoreAudioApi;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PhoneBar.GUI.GUIModels
{
    public class AudioDeviceViewModel : BaseViewModel, IDisposable
    {
        public event EventHandler<CustomMMDevice> OnDeviceChanged;

        public void RaiseOnDeviceChanged(CustomMMDevice device)
        {
            OnDeviceChanged?.Invoke(this, device);
        }

        public event EventHandler<float> OnVolumeChanged;

        public void RaiseOnVolumeChanged(float volume)
        {
            OnVolumeChanged?.Invoke(this, volume);
        }

        public ObservableCollection<CustomMMDevice> AvailableDevices { get; private set; }
        private CustomMMDevice _selectedDevice;
        public CustomMMDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                // No event is suppressed when nothing was selected before, so the first assignment
                // always notifies.
                bool raiseEvent = true; //if has someone set
                if (_selectedDevice != null)
                {
                    // Setting the same device again still raises PropertyChanged but skips the
                    // index lookup and OnDeviceChanged.
                    raiseEvent = !_selectedDevice.Equals(value);
                }
                _selectedDevice = value;
                RaisePropertyChanged("SelectedDevice");
                if (raiseEvent)
                {
                    _deviceIndexSelected = -1;
                    if (_selectedDevice != null)
                    {
                        int indexSelected = -1;
                        // Takes the first WaveOut device whose ProductName appears inside the
                        // endpoint's FriendlyName. If none matches, the index stays -1. Setting
                        // null also leaves it at -1.
                        for (int n = 0; n < NAudio.Wave.WaveOut.DeviceCount; n++)
                        {
                            var caps = NAudio.Wave.WaveOut.GetCapabilities(n);
                            if (_selectedDevice.FriendlyName.Contains(caps.ProductName))
                            {
                                indexSelected = n;
                                break;
                            }
                        }
                        _deviceIndexSelected = indexSelected;
                    }
                    // With a null device the name becomes empty rather than going back to "UNK".
                    _nameDeviceSelected = _selectedDevice != null ?
                        _selectedDevice.DeviceFriendlyName :
                        string.Empty;
                    RaiseOnDeviceChanged(_selectedDevice);
                }
            }
        }


        private float _volumeLevel = -1;
        public float VolumeLevel
        {
            get
            {
                // Sync mode needs SelectedDevice to be set, because it reads the endpoint
                // directly.
                if(_volumeSyncWithOS)
                {
                    return SelectedDevice.AudioEndpointVolume.MasterVolumeLevelScalar;
                }
                return _volumeLevel;
            }
            set
            {
                // Compares against the getter, so in sync mode the new value is checked against
                // the live OS level and not the cached field.
                if (value != VolumeLevel)
                {
                    _volumeLevel = value;
                    if (_volumeSyncWithOS)
                    {
                        SelectedDevice.AudioEndpointVolume.MasterVolumeLevelScalar = _volumeLevel;
                    }
                    RaisePropertyChanged("VolumeLevel");
                    RaiseOnVolumeChanged(value);
                }
            }
        }

        private bool _isMute = false;
        public bool IsMute
        {
            get
            {
                // Like VolumeLevel, in sync mode this reads the endpoint's live mute state.
                if (_volumeSyncWithOS)
                {
                    return SelectedDevice.AudioEndpointVolume.Mute;
                }
                return _isMute;
            }
            set
            {
                if (value != IsMute)
                {
                    _isMute = value;
                    if (_volumeSyncWithOS)
                    {
                        SelectedDevice.AudioEndpointVolume.Mute = _isMute;
                    }
                    RaisePropertyChanged("IsMute");
                }
            }
        }

        private bool _volumeSyncWithOS = true;


        private MMDeviceEnumerator _enumerator = null;
        private DataFlow? _defaultDataflow = null;
        private Role _role;
        private DeviceState? _deviceState = null;

        /// <summary>
        /// Only stores settings. Initialize must run before VolumeLevel or IsMute is used in sync
        /// mode.
        /// </summary>
        public AudioDeviceViewModel(MMDeviceEnumerator enumerator, DataFlow defaultDataflow, Role role = Role.Multimedia, DeviceState deviceState = DeviceState.Active, bool volumeSyncWithOS = true)
        {
            _enumerator = enumerator;
            _defaultDataflow = defaultDataflow;
            _role = role;
            _deviceState = deviceState;
            AvailableDevices = new ObservableCollection<CustomMMDevice>();
            _volumeSyncWithOS = volumeSyncWithOS;
        }

        public void Initialize(string cfgDeviceID = "", float volumeDefault = -1)
        {
            if (_defaultDataflow == null)
                throw new NullReferenceException("AudioDeviceViewModel - defaultDataflow not initialize");

            if (_deviceState == null)
                throw new NullReferenceException("AudioDeviceViewModel - deviceState not initialize");

            // Clears first so repeated calls rebuild the list instead of appending duplicates.
            AvailableDevices.Clear();
            IEnumerable<MMDevice> mmDevLst = _enumerator.EnumerateAudioEndPoints(_defaultDataflow.Value, _deviceState.Value);
            foreach (var item in mmDevLst)
            {
                AvailableDevices.Add(new CustomMMDevice(item));
            }
            try
            {
                var defaultPlayBackDevice = new CustomMMDevice(_enumerator.GetDefaultAudioEndpoint(_defaultDataflow.Value, _role));
                if (!string.IsNullOrEmpty(cfgDeviceID))
                {
                    // A configured ID wins over the OS default only if it matches an enumerated
                    // endpoint, ignoring case. An unknown ID falls back to the default.
                    var selectedByConfig = AvailableDevices.FirstOrDefault(e => e.ID.Equals(cfgDeviceID, StringComparison.InvariantCultureIgnoreCase));
                    if (selectedByConfig != null)
                    {
                        defaultPlayBackDevice = selectedByConfig;
                    }
                }
                // Unhooks the notification from the previously selected device before replacing
                // it, so the old endpoint stops calling this handler.
                Dispose();
                SelectedDevice = defaultPlayBackDevice;
                // -1 means keep the device's current scalar. For example, an OS level of 0.4 is
                // applied back as 0.4.
                if(volumeDefault == -1)
                {
                    volumeDefault = defaultPlayBackDevice.AudioEndpointVolume.MasterVolumeLevelScalar;
                }
                VolumeLevel = volumeDefault;
                SelectedDevice.AudioEndpointVolume.OnVolumeNotification += AudioEndpointVolume_OnVolumeNotification;
                return;
            }
            catch (Exception ex)
            {
                var str = "Default MEDIA " + _defaultDataflow.Value.ToString() + " not found!";
                App.Logger.Error(str, ex);
                throw new AudioDeviceException(str);
            }
        }

        /// <summary>
        /// Runs when the endpoint's volume or mute changes. With sync off, the cached level is left
        /// unchanged, but OnVolumeChanged still reports the OS value.
        /// </summary>
        private void AudioEndpointVolume_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            App.Logger.Debug("started! data:" + data.MasterVolume.ToString() + " " + data.Guid.ToString());
            if (_volumeLevel != data.MasterVolume)
            {
                if (_volumeSyncWithOS)
                {
                    _volumeLevel = data.MasterVolume;
                }
                RaiseOnVolumeChanged(data.MasterVolume);
            }            
            // Raised every time so bindings re-read the getters. This also covers notifications
            // where only mute changed.
            RaisePropertyChanged("IsMute");
            RaisePropertyChanged("VolumeLevel");
        }

        /// <summary>
        /// Makes sure the handler is removed even if Dispose is never called explicitly.
        /// </summary>
        ~AudioDeviceViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (SelectedDevice != null)
            {
                SelectedDevice.AudioEndpointVolume.OnVolumeNotification -= AudioEndpointVolume_OnVolumeNotification;
            }
        }

        private bool _isReadOnly = false;

        public bool IsReadOnly { 
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                RaisePropertyChanged("IsReadOnly");
            }
        }
        /// <summary>
        /// -1 until a device is selected, or when no WaveOut device matches its name.
        /// </summary>
        private int _deviceIndexSelected = -1;
        public int DeviceIndexSelected
        {
            get { return _deviceIndexSelected; }
        }
        /// <summary>
        /// "UNK" until the first selection that raises the device event.
        /// </summary>
        private string _nameDeviceSelected = "UNK";
        public string NameDeviceSelected
        {
            get { return _nameDeviceSelected; }
        }


        /// <summary>
        /// Re-runs the whole Initialize, so the device list is enumerated again and the
        /// subscription is moved to the new device.
        /// </summary>
        internal void SetSelectedDevice(string defaultDeviceId, float volume = -1)
        {
            Initialize(defaultDeviceId, volume);
        }
    }
}
