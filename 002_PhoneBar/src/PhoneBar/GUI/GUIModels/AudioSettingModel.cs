/*
 * Keeps three audio endpoint selections, Ringing, Render and Capture, in step with the stored
 * application settings and with Windows audio device changes. The constructor builds the three
 * AudioDeviceViewModel instances over one shared MMDeviceEnumerator and hooks their device and
 * volume events. It then loads each selection from its saved device ID and volume. From then on,
 * selection and volume changes flow into Settings.Default and out through OnSettingChanged. Core
 * Audio notifications for added, removed or new default devices are queued on the UI dispatcher
 * and re-applied to the three selections.
 */
using log4net;
using Microsoft.Win32;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using PhoneBar.Audio;
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using PhoneBar.Properties;
using System;
using System.Windows.Threading;

namespace PhoneBar.GUI.GUIModels
{
    public class AudioSettingModel : BaseViewModel, IMMNotificationClient
    {
        /// <summary>
        /// Every device and volume handler below calls this before the changed value is saved.
        /// </summary>
        protected void RaiseOnSettingChanged()
        {
            OnSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler OnSettingChanged;

        /// <summary>
        /// One enumerator serves all three device view models and, when registration succeeds, also
        /// delivers the endpoint notifications handled at the end of this class.
        /// </summary>
        MMDeviceEnumerator _enumerator;
        AudioDeviceViewModel _ringing;
        AudioDeviceViewModel _render;
        AudioDeviceViewModel _capture;
        /// <summary>
        /// Both start true, but the constructor overwrites them from the saved settings.
        /// </summary>
        bool _ringBackEnabled = true;
        bool _congestionEnabled = true;

        public AudioDeviceViewModel Ringing
        {
            get { return _ringing; }
            protected set
            {
                _ringing = value;
                RaisePropertyChanged(nameof(Ringing));
            }
        }
        public AudioDeviceViewModel Render
        {
            get { return _render; }
            protected set
            {
                _render = value;
                RaisePropertyChanged(nameof(Render));
            }
        }
        public AudioDeviceViewModel Capture
        {
            get { return _capture; }
            protected set
            {
                _capture = value;
                RaisePropertyChanged(nameof(Capture));
            }
        }
        public bool RingBackEnabled
        {
            get { return _ringBackEnabled; }
            set
            {
                _ringBackEnabled = value;
                // Every assignment writes the setting and saves the whole settings store at once,
                // including the constructor's assignment that only reloads the stored value.
                Settings.Default.cfgSoundRingBackEnabled = value;
                Settings.Default.Save();
                RaisePropertyChanged(nameof(RingBackEnabled));
            }
        }
        public bool CongestionEnabled
        {
            get { return _congestionEnabled; }
            set
            {
                _congestionEnabled = value;
                Settings.Default.cfgSoundCongestionEnabled = value;
                Settings.Default.Save();
                RaisePropertyChanged(nameof(CongestionEnabled));
            }
        }

        public AudioSettingModel()
        {
            _enumerator = new MMDeviceEnumerator();
            // Endpoint notification callbacks belong to the Core Audio API, which starts at
            // Windows major version 6. Device changes are therefore only followed when this
            // registration runs.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                _enumerator.RegisterEndpointNotificationCallback(this);
            }

            // Ringing is the only selection left editable, because Render and Capture are set
            // read-only below. All three use the Multimedia role, which is also the only role
            // OnDefaultDeviceChanged reacts to.
            Ringing = new AudioDeviceViewModel(_enumerator, DataFlow.Render,
                Role.Multimedia, DeviceState.Active, false);
            Ringing.OnDeviceChanged += Ringing_OnDeviceChanged;
            Ringing.OnVolumeChanged += Ringing_OnVolumeChanged;

            Render = new AudioDeviceViewModel(_enumerator, DataFlow.Render,
                Role.Multimedia, DeviceState.Active, true);
            Render.IsReadOnly = true;
            Render.OnDeviceChanged += Render_OnDeviceChanged;
            Render.OnVolumeChanged += Render_OnVolumeChanged;

            Capture = new AudioDeviceViewModel(_enumerator, DataFlow.Capture,
                Role.Multimedia, DeviceState.Active, true);
            Capture.IsReadOnly = true;
            Capture.OnDeviceChanged += Capture_OnDeviceChanged;
            Capture.OnVolumeChanged += Capture_OnVolumeChanged;

            // These go through the property setters, so they also write back and save the values
            // they just read.
            RingBackEnabled = Settings.Default.cfgSoundRingBackEnabled;
            CongestionEnabled = Settings.Default.cfgSoundCongestionEnabled;

            // This runs after every event handler is attached, so the handlers persist any device
            // or volume change that initialization reports.
            InitializeAudioAvailableDevices();
        }

        /// <summary>
        /// Re-reads the saved device IDs and volumes and applies them to all three selections. The
        /// add and remove notifications call it too, so each rescan starts again from the stored
        /// choices.
        /// </summary>
        public void InitializeAudioAvailableDevices()
        {
            Render.Initialize(Settings.Default.cfgRenderDeviceId,Settings.Default.cfgRenderVolume);
            Ringing.Initialize(Settings.Default.cfgRingingDeviceId,Settings.Default.cfgRingingVolume);
            Capture.Initialize(Settings.Default.cfgCaptureDeviceId,Settings.Default.cfgCaptureVolume);
        }

        #region events
        /// <summary>
        /// Listeners are notified before the volume is saved, so a handler reading cfgRenderVolume
        /// at that moment still sees the previous value. The other five handlers use the same
        /// order.
        /// </summary>
        private void Render_OnVolumeChanged(object sender, float e)
        {
            App.Logger.Debug("Render_OnVolumeChanged started! e:" + e.ToString());
            RaiseOnSettingChanged();
            Settings.Default.cfgRenderVolume = e;
            Settings.Default.Save();

        }

        /// <summary>
        /// A null device is still logged and still raises OnSettingChanged, but the stored device
        /// ID is not overwritten, so the last saved choice remains.
        /// </summary>
        private void Render_OnDeviceChanged(object sender, CustomMMDevice e)
        {
            string deviceInfo = string.Empty;
            if(e != null) { 
                deviceInfo = e.ToString();
            }
            App.Logger.Debug("Render_OnDeviceChanged started! e:" + deviceInfo);
            RaiseOnSettingChanged();
            if (e != null)
            {
                Settings.Default.cfgRenderDeviceId = e.ID;
                Settings.Default.Save();
            }
        }

        private void Ringing_OnVolumeChanged(object sender, float e)
        {
            App.Logger.Debug("Ringing_OnVolumeChanged started! e:" + e.ToString());
            RaiseOnSettingChanged();
            Settings.Default.cfgRingingVolume = e;
            Settings.Default.Save();

        }
        private void Ringing_OnDeviceChanged(object sender, CustomMMDevice e)
        {
            string deviceInfo = string.Empty;
            if (e != null)
            {
                deviceInfo = e.ToString();
            }
            App.Logger.Debug("Ringing_OnDeviceChanged started! e:" + deviceInfo);
            RaiseOnSettingChanged();
            if (e != null)
            {
                Settings.Default.cfgRingingDeviceId = e.ID;
                Settings.Default.Save();
            }
        }
        private void Capture_OnVolumeChanged(object sender, float e)
        {
            App.Logger.Debug("Capture_OnVolumeChanged started! e:" + e.ToString());
            RaiseOnSettingChanged();
            Settings.Default.cfgCaptureVolume = e;
            Settings.Default.Save();
        }

        private void Capture_OnDeviceChanged(object sender, CustomMMDevice e)
        {
            string deviceInfo = string.Empty;
            if (e != null)
            {
                deviceInfo = e.ToString();
            }
            App.Logger.Debug("Capture_OnDeviceChanged started! e:" + deviceInfo);
            RaiseOnSettingChanged();
            if (e != null)
            {
                Settings.Default.cfgCaptureDeviceId = e.ID;
                Settings.Default.Save();
            }
        }
        #endregion

        #region IMMNotificationClient
        /// <summary>
        /// Core Audio calls this on its own thread, so the update is queued on the WPF dispatcher
        /// with BeginInvoke and the callback returns without waiting. Changes for roles other than
        /// Multimedia are logged and then dropped.
        /// </summary>
        public void OnDefaultDeviceChanged(DataFlow dataFlow, Role deviceRole, string defaultDeviceId)
        {
            App.Logger.Debug($"dataFlow:{dataFlow}, Role deviceRole:{deviceRole}, defaultDeviceId:{defaultDeviceId}");
            if (deviceRole == Role.Multimedia)
            {
                App.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    switch (dataFlow)
                    {
                        // A new default output is applied to both Ringing and Render, and each
                        // keeps its own stored volume.
                        case DataFlow.Render:
                            Ringing.SetSelectedDevice(defaultDeviceId, Settings.Default.cfgRingingVolume);
                            Render.SetSelectedDevice(defaultDeviceId, Settings.Default.cfgRenderVolume);
                            break;
                        case DataFlow.Capture:
                            Capture.SetSelectedDevice(defaultDeviceId, Settings.Default.cfgCaptureVolume);
                            break;
                        case DataFlow.All:
                            break;
                    }
                }));
            }

        }

        /// <summary>
        /// The added device's ID is not used; all selections are rebuilt from the settings on the
        /// UI thread.
        /// </summary>
        public void OnDeviceAdded(string deviceId)
        {
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                InitializeAudioAvailableDevices();
            }));

        }

        public void OnDeviceRemoved(string deviceId)
        {
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                InitializeAudioAvailableDevices();
            }));
        }

        public void OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
        }

        /// <summary>
        /// Property changes are only written to the console and do not affect any selection.
        /// </summary>
        public void OnPropertyValueChanged(string deviceId, PropertyKey propertyKey)
        {
            Console.WriteLine("OnPropertyValueChanged: formatId --> {0}  propertyId --> {1}", propertyKey.formatId.ToString(), propertyKey.propertyId.ToString());
        }
        #endregion

    }
}
