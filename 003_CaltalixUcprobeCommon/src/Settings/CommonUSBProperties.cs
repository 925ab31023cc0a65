using Caltalix.Ucprobe.Common.Target.USB.Library;
using Microsoft.Win32.SafeHandles;
using System;
using static Caltalix.Ucprobe.Common.Target.USB.Library.WinUsbCommunications;

namespace Caltalix.Ucprobe.Common.Settings {
    
    /// <summary>
    /// Shared object between the USB Connection and the Firmware Upload
    /// class realted to USB connection
    /// </summary>
    public class CommonUSBProperties {
        // ----------- USB properties for connection, disconnection and so on ------------
        public static string PROBE_DEVICE_GUID_STRING = "{324DF00B-571C-4B61-9139-CF6C151916E4}";
        /// <summary>
        /// Default USB timeout, in milliseconds if it is passed to WinUSB calls: 2000 means two
        /// seconds.
        /// </summary>
        public static UInt32 USB_DEFAULT_TIMEOUT = 2000;

        // Handles used for usb connections
        public static SafeWinUsbHandle WinUsbHandle = new SafeWinUsbHandle();
        /// <summary>
        /// These handles are static, so every connection and firmware upload shares one device at a
        /// time.
        /// </summary>
        public static DeviceInfo MyDeviceInfo = new DeviceInfo();

        // Any changes made on probe are shown through this handle. Otherwise
        // every single change on the interface will raise a new USB connection
        public static SafeFileHandle DeviceHandle;

        private static DeviceManagement _probeDeviceMgmt = null;
        /// <summary>
        /// The lazy getters are not locked, so two threads reading at the same time can each create
        /// an instance.
        /// </summary>
        public static DeviceManagement ProbeDeviceMgmt {
            get {
                if (_probeDeviceMgmt == null) 
                    _probeDeviceMgmt = new DeviceManagement();
                return _probeDeviceMgmt;
            }
        }

        private static WinUsbCommunications _probeDevice = null;
        public static WinUsbCommunications ProbeDevice {
            get {
                if (_probeDevice == null)
                    _probeDevice = new WinUsbCommunications();
                return _probeDevice;
            }
        }
    }
}
