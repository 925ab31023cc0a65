/*
 * Holds the USB target connection settings and finds out whether a probe device is present by
 * querying device management each time USBDevicesList is read. The probe objects and the device
 * handle live in CommonUSBProperties, so reading the list replaces the handle held there. Refresh
 * raises change notifications for the bound properties. Save writes the device path and timeout
 * values as an XML interface element, and Load reports the device path through the optional
 * message delegate.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Target.USB.Library;

namespace Caltalix.Ucprobe.Common.Settings.Target
{
    public class USBSettings : SettingsViewModel, ISettings
    {
        #region Constants
        private const int DefaultUsbRequestDelay = 0;
        private const uint DefaultTimeOutValue = 1;
        #endregion

        #region Private attributes
        private string devicePath;
        #endregion

        #region Constructors
        public USBSettings()
        {
            TimeOutValue = DefaultTimeOutValue;
            IsTimeOutEnabled = true;
            // DevicePath is assigned through its setter, so construction already raises a
            // DevicePath change notification.
            DevicePath = string.Empty;
            ProbeDeviceDetected = false;
            ProbeDeviceConnectedPathName = String.Empty;
        }

        public USBSettings(AppSettings.SetMessageDelegate setMessage)
        {
            this.SetMessage = setMessage;
            TimeOutValue = DefaultTimeOutValue;
            IsTimeOutEnabled = true;
            DevicePath = string.Empty;
            ProbeDeviceDetected = false;
            ProbeDeviceConnectedPathName = String.Empty;
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Both accessors return the shared objects in CommonUSBProperties rather than per-instance
        /// ones.
        /// </summary>
        WinUsbCommunications ProbeDevice
        {
            get { return CommonUSBProperties.ProbeDevice; }
        }

        DeviceManagement ProbeDeviceMgmt
        {
            get { return CommonUSBProperties.ProbeDeviceMgmt; }
        }

        #endregion

        #region Public Properties
        public bool IsSelected { set; get; }

        public uint TimeOutValue
        {
            set;
            get;
        }

         /// <summary>
         /// Set to true by the USBDevicesList getter when an opened handle is valid; after
         /// construction nothing here sets it back to false.
         /// </summary>
         public bool ProbeDeviceDetected { set; get; }

         public string ProbeDeviceConnectedPathName { set; get; }

         public string DevicePath
         {
            get
             {
                 return devicePath;
             }
             // Raises a change notification on every assignment, even when the value has not
             // changed.
             set
             {
                 this.devicePath = value;
                 this.OnPropertyChanged("DevicePath");
             }
         }


        /// <summary>
        /// Each read runs a fresh search for the probe GUID and returns at most one name. The list
        /// is empty when no device is found or its handle is invalid; otherwise it holds the
        /// device's full path name.
        /// </summary>
        public List<string> USBDevicesList
        {
            get
            {
                // Filled by FindDeviceFromGuid through the ref argument when a device is found.
                String deviceName = string.Empty;
                List<string> list = new List<string>();

                Guid ProbeDeviceGuidObject = new Guid(CommonUSBProperties.PROBE_DEVICE_GUID_STRING);

                // Search for device with specified guid
                if (ProbeDeviceMgmt.FindDeviceFromGuid(ProbeDeviceGuidObject, ref deviceName))
                {
                    // If device is found, the device handle is filled with it value
                    CommonUSBProperties.DeviceHandle = ProbeDevice.GetDeviceHandle(deviceName);
                    // When IsInvalid is true the list stays empty, but the invalid handle still
                    // remains in CommonUSBProperties.DeviceHandle until the next read.
                    if (!CommonUSBProperties.DeviceHandle.IsInvalid)
                    {
                        // The "dev_name" is filled with the default device full path name
                        list.Add(deviceName);

                        // Device is detected and openned
                        ProbeDeviceDetected = true;
                    }
                }
                return list;

            }
        }

        public bool IsTimeOutEnabled { set; get; }
        #endregion

        #region Private Properties
        private AppSettings.SetMessageDelegate SetMessage { set; get; }
        #endregion

        #region Public methods
        public void PerformSavingProcess()
            {
            }

        /// <summary>
        /// When selected, Load reports "USB - " followed by the device path; with an empty path the
        /// message is just that prefix.
        /// </summary>
        public void Load()
        {
            if (IsSelected)
            {
                string usbMessage = "USB - " + DevicePath;
                if (SetMessage != null)
                {
                    SetMessage(AppSettings.MessagePosition.Settings, usbMessage, true); 
                }
            }
         }

         /// <summary>
         /// The interface element carries type usb and selected attributes. Its configuration
         /// children are devicePath, timeout and timeOutEnabled; ProbeDeviceDetected and
         /// ProbeDeviceConnectedPathName are not written.
         /// </summary>
         public XElement Save()
         {
             XElement xIface = new XElement("interface");
             XElement xConfig = new XElement("configuration");
             XElement xTime = new XElement("timeout", TimeOutValue);
             XElement xEnabled = new XElement("timeOutEnabled", IsTimeOutEnabled);
             XElement xDevice = new XElement("devicePath", DevicePath);
             xIface.SetAttributeValue("type", "usb");
             xIface.SetAttributeValue("selected", IsSelected);

             xConfig.Add(xDevice);
             xConfig.Add(xTime);
             xConfig.Add(xEnabled);
             xIface.Add(xConfig);

             return xIface;
         }

         /// <summary>
         /// The USBDevicesList notification lets listeners re-read that getter, which repeats the
         /// device search and can replace the shared handle.
         /// </summary>
         public void Refresh()
         {
             this.OnPropertyChanged("TimeOutValue");
             this.OnPropertyChanged("IsTimeOutEnabled");
             this.OnPropertyChanged("USBDevicesList");
             this.OnPropertyChanged("DevicePath");
         }

         public SettingsType GetSettingsType()
         {
             return SettingsType.USBSettings;
         }

        /// <summary>
        /// USB has no summary string, so callers get an empty string.
        /// </summary>
        public string GetSettings()
        {
            return string.Empty;
        }
        #endregion
    }
}
