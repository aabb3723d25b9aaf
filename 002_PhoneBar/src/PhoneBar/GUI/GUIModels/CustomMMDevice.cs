/*
 * Wraps an NAudio audio endpoint so the GUI can list, show and compare devices. Each property
 * reads straight through to the wrapped MMDevice, and the extra identifiers come from its property
 * store. ToString supplies the display text, and two wrappers are equal when their device IDs
 * match.
 */
using NAudio.CoreAudioApi;
using System;

namespace PhoneBar.GUI.GUIModels
{
    public class CustomMMDevice : IEquatable<CustomMMDevice>
    {
        private MMDevice _mmDevice;

        public AudioEndpointVolume AudioEndpointVolume
        {
            get
            {
                return _mmDevice.AudioEndpointVolume;
            }
        }

        public string DeviceFriendlyName
        {
            get
            {
                return _mmDevice.DeviceFriendlyName;
            }
        }

        public string FriendlyName
        {
            get
            {
                return _mmDevice.FriendlyName;
            }
        }

        public string ID
        {
            get
            {
                return _mmDevice.ID;
            }
        }

        public string EndPointID
        {
            get
            {
                // "as string" gives null rather than throwing when the stored value is not a
                // string.
                return _mmDevice.Properties[PropertyKeys.PKEY_AudioEndpoint_GUID].Value as string;
            }
        }

        public string ControllerDeviceId
        {
            get
            {
                return _mmDevice.Properties[PropertyKeys.PKEY_Device_ControllerDeviceId].Value as string;
            }
        }

        public string InterfaceKey
        {
            get
            {
                return _mmDevice.Properties[PropertyKeys.PKEY_Device_InterfaceKey].Value as string;
            }
        }

        public CustomMMDevice(MMDevice mmDevice)
        {
            _mmDevice = mmDevice;
        }

        /// <summary>
        /// Identity rests on the endpoint ID alone, so wrappers around separate MMDevice instances
        /// for the same endpoint compare equal, for example after devices are enumerated again.
        /// </summary>
        public bool Equals(CustomMMDevice other)
        {
            if (other == null)
                return false;

            return _mmDevice.ID == other._mmDevice.ID;
        }

        public override string ToString()
        {
            return DeviceFriendlyName;
        }
    }
}
