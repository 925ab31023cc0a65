using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP;

namespace Caltalix.Ucprobe.Common.Settings.Target {
    public class CMSIS_DAPSettings : SettingsViewModel, ISettings {
        public CMSIS_DAPSettings() {
            SelectedDebugger = new CMSIS_DAP_Debugger(CMSIS_DAP_Wrapper.CMSIS_DAP_LIBRARY);
        }

        public CMSIS_DAPSettings(AppSettings.SetMessageDelegate setMessage) {
            SetMessage = setMessage;
            SelectedDebugger = new CMSIS_DAP_Debugger(CMSIS_DAP_Wrapper.CMSIS_DAP_LIBRARY);
        }

        /// <summary>
        /// Visible when CMSIS DAP is selected
        /// </summary>
        public CMSIS_DAP_Wrapper Wrapper {
            get {
                return CMSIS_DAP_Wrapper.Instance;
            }
        }

        /// <summary>
        /// Is selected
        /// </summary>
        public bool IsSelected { get; set; }
        private AppSettings.SetMessageDelegate SetMessage { get; set; }

        /// <summary>
        /// List of connected debuggers that support CMSIS DAP interface
        /// uses Info of debugger to match with last connected element as possible
        /// The idea if to always preserve the user selected option during USB
        /// connect and disconnect. Connect and Disconnect will result in a new
        /// List of connected debuggers and to compare both lists we compare the
        /// serial number of all debuggers inside both lists
        /// </summary>
        public ObservableCollection<CMSIS_DAP_Debugger> ConnectedDebuggers {
            get {
                // Returns the list of all known debuggers connected
                // Always update in case of new connected debuggers
                var debuggers = Wrapper.GetListOfConnectedDebuggers();

                // If we do not have a debugger and we have at least
                // one debugger connected we select the first one
                if (SelectedDebugger != null) {
                    // The user's SWJ, port and clock choices are captured before the lookup
                    // because the matched debugger is a fresh object from the new list and would
                    // otherwise lose them.
                    var useSWJ = SelectedDebugger.UseSWJ;
                    var DebuggerPort = SelectedDebugger.DebuggerPort;
                    var DebuggerMaxClock = SelectedDebugger.DebuggerMaxClock;

                    // Find returns null when no newly listed debugger matches every one of these
                    // fields, so an unplugged probe clears the selection. Each field is compared
                    // with Equals on the stored value, so a stored null field throws here.
                    SelectedDebugger = debuggers.ToList().Find(d =>
                        d.DeviceFirmware.Equals(SelectedDebugger.DeviceFirmware) &&
                        d.DeviceName.Equals(SelectedDebugger.DeviceName) &&
                        d.DeviceProduct.Equals(SelectedDebugger.DeviceProduct) &&
                        d.DeviceSerialNumber.Equals(SelectedDebugger.DeviceSerialNumber) &&
                        d.DeviceVendor.Equals(SelectedDebugger.DeviceVendor) &&
                        d.DeviceVendorId.Equals(SelectedDebugger.DeviceVendorId));

                    // The saved choices are restored only when the same probe was found again.
                    if (SelectedDebugger != null) {
                        SelectedDebugger.UseSWJ = useSWJ;
                        SelectedDebugger.DebuggerPort = DebuggerPort;
                        SelectedDebugger.DebuggerMaxClock = DebuggerMaxClock;
                    }
                } else {
                    // With nothing selected, the first connected probe becomes the default; with
                    // no probes connected, the selection stays null.
                    SelectedDebugger = debuggers.FirstOrDefault();
                    if (SelectedDebugger != null)
                        OnPropertyChanged("SelectedDebugger");
                }

                // Every read asks the wrapper for a new list, so binding to this property
                // re-enumerates the probes and may change SelectedDebugger as a side effect.
                return debuggers;
            }
        }

        private CMSIS_DAP_Debugger _selectedDebugger = null;
        public CMSIS_DAP_Debugger SelectedDebugger {
            get {
                return _selectedDebugger;
            }
            set {
                // Every assignment raises the change notification, even when the value is the same
                // object or null.
                _selectedDebugger = value;

                // Overrides the old debugger pointed to
                // This MUST be moved to be here because of the id between each
                // element of CMSIS_DAP_Debugger that we do not know who id they
                // match
                OnPropertyChanged("SelectedDebugger");
            }
        }

        /// <summary>
        /// Perform the saving process 
        /// </summary>
        public void PerformSavingProcess() {
        }

        /// <summary>
        /// Show the selected interface in the settings message
        /// </summary>
        public void Load() {
            if (IsSelected) {
                String messageOnSettings = "CMSIS-DAP";
                if (SelectedDebugger != null) 
                    messageOnSettings += " - " + SelectedDebugger.DeviceProduct;

                SetMessage?.Invoke(AppSettings.MessagePosition.Settings, messageOnSettings, isSelected: true);
            }
        }

        /// <summary>
        /// Save the settings to XML
        /// </summary>
        public XElement Save() {
            XElement interface_Tag = new XElement("interface");
            XElement configuration_Tag = new XElement("configuration");
            // With no probe selected, defaults of 1 MHz, SW, an empty identity and SWJ off are
            // written, so the configuration element always holds all ten children.
            XElement DebuggerMaxClock_Tag = (SelectedDebugger != null) ? new XElement("DebuggerMaxClock", SelectedDebugger.DebuggerMaxClock.Speed) : new XElement("DebuggerMaxClock", "MHz_1");
            XElement DebuggerPort_Tag = (SelectedDebugger != null) ? new XElement("DebuggerPort", SelectedDebugger.DebuggerPort.Port) : new XElement("DebuggerPort", "SW");
            XElement DeviceFirmware_Tag = (SelectedDebugger != null) ? new XElement("DeviceFirmware", SelectedDebugger.DeviceFirmware) : new XElement("DeviceFirmware", string.Empty);
            XElement DeviceIndex_Tag = (SelectedDebugger != null) ? new XElement("DeviceIndex", SelectedDebugger.DeviceIndex) : new XElement("DeviceIndex", string.Empty);
            XElement DeviceName_Tag = (SelectedDebugger != null) ? new XElement("DeviceName", SelectedDebugger.DeviceName) : new XElement("DeviceName", string.Empty);
            XElement DeviceProduct_Tag = (SelectedDebugger != null) ? new XElement("DeviceProduct", SelectedDebugger.DeviceProduct) : new XElement("DeviceProduct", string.Empty);
            XElement DeviceSerialNumber_Tag = (SelectedDebugger != null) ? new XElement("DeviceSerialNumber", SelectedDebugger.DeviceSerialNumber) : new XElement("DeviceSerialNumber", string.Empty);
            XElement DeviceVendor_Tag = (SelectedDebugger != null) ? new XElement("DeviceVendor", SelectedDebugger.DeviceVendor) : new XElement("DeviceVendor", string.Empty);
            XElement DeviceVendorId_Tag = (SelectedDebugger != null) ? new XElement("DeviceVendorId", SelectedDebugger.DeviceVendorId) : new XElement("DeviceVendorId", string.Empty);
            XElement UseSWJ_Tag = (SelectedDebugger != null) ? new XElement("UseSWJ", SelectedDebugger.UseSWJ) : new XElement("UseSWJ", false);
            interface_Tag.SetAttributeValue("type", "cmsis_dap");                       // Save interface type                
            interface_Tag.SetAttributeValue("selected", IsSelected);                    // Save if selected
            configuration_Tag.Add(DebuggerMaxClock_Tag);
            configuration_Tag.Add(DebuggerPort_Tag);
            configuration_Tag.Add(DeviceFirmware_Tag);
            configuration_Tag.Add(DeviceIndex_Tag);
            configuration_Tag.Add(DeviceName_Tag);
            configuration_Tag.Add(DeviceProduct_Tag);
            configuration_Tag.Add(DeviceSerialNumber_Tag);
            configuration_Tag.Add(DeviceVendor_Tag);
            configuration_Tag.Add(DeviceVendorId_Tag);
            configuration_Tag.Add(UseSWJ_Tag);
            interface_Tag.Add(configuration_Tag);
            return interface_Tag;
        }

        /// <summary>
        /// Restores the saved probe and its choices from the elements Save writes. The probe is
        /// matched against the connected ones when ConnectedDebuggers is next read, which keeps the
        /// choices only when the same probe is found. With no probe saved, nothing changes.
        /// </summary>
        public void Load(XElement deviceFirmware_Tag, XElement deviceIndex_Tag, XElement deviceName_Tag, XElement deviceProduct_Tag, XElement deviceSerialNumber_Tag, XElement deviceVendor_Tag, XElement deviceVendorId_Tag, XElement useSWJ_Tag, XElement debuggerMaxClockTag, XElement debuggerPortTag) {
            if (String.IsNullOrEmpty((string)deviceName_Tag))
                return;
            SelectedDebugger = new CMSIS_DAP_Debugger(CMSIS_DAP_Wrapper.CMSIS_DAP_LIBRARY) {
                DeviceFirmware = (string)deviceFirmware_Tag,
                DeviceIndex = (int?)deviceIndex_Tag ?? -1,
                DeviceName = (string)deviceName_Tag,
                DeviceProduct = (string)deviceProduct_Tag,
                DeviceSerialNumber = (string)deviceSerialNumber_Tag,
                DeviceVendor = (string)deviceVendor_Tag,
                DeviceVendorId = (string)deviceVendorId_Tag,
                UseSWJ = (bool?)useSWJ_Tag ?? false,
                DebuggerMaxClock = GetMaxClock((string)debuggerMaxClockTag),
                DebuggerPort = GetPort((string)debuggerPortTag)
            };
        }

        /// <summary>
        /// Refresh the wrapper and the list of connected debuggers after USB connect and disconnect
        /// </summary>
        public void Refresh() {
            // The next read of ConnectedDebuggers matches the selected probe in the refreshed list,
            // keeping its choices, and takes the first probe only when it is gone.
            OnPropertyChanged("ConnectedDebuggers");
            OnPropertyChanged("SelectedDebugger");

            if (Wrapper != null) Wrapper.RaiseOnPropertyChanged();
            // SelectedDebugger is read again after the notifications because a bound view may have
            // re-read ConnectedDebuggers and set a new selection.
            if (SelectedDebugger != null) SelectedDebugger.RaiseOnPropertyChanged();
        }

        /// <summary>
        /// Get settings type
        /// </summary>
        /// <returns>Settings type</returns>
        public SettingsType GetSettingsType() {
            return SettingsType.CMSISDAPSettings;
        }

        public string GetSettings() {
            return "cmsis-dap";
        }

        // Utility function
        private CMSIS_DAP_Wrapper.AvailableSpeed GetMaxClock(String currentClock) {
            // Any unrecognized string, including null, falls back to 1 MHz.
            var clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_1;
            switch (currentClock) {
                case "MHz_10":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_10;
                    break;
                case "MHz_5":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_5;
                    break;
                case "MHz_2":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_2;
                    break;
                case "MHz_1":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_1;
                    break;
                case "kHz_500":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_500;
                    break;
                case "kHz_200":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_200;
                    break;
                case "kHz_100":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_100;
                    break;
                case "kHz_50":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_50;
                    break;
                case "kHz_20":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_20;
                    break;
                case "kHz_10":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_10;
                    break;
                case "kHz_5":
                    clock = CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_5;
                    break;
            }
            // Returns null when the wrapper offers no entry with this speed.
            return Wrapper.AvailableSpeeds.Find(s => s.Speed == clock);
        }

        private CMSIS_DAP_Wrapper.AvailablePort GetPort(String currentPort) {
            // Unknown port names fall back to SW, and the result is null when the wrapper lists no
            // such port.
            var port = CMSIS_DAP_Wrapper.CMSIS_DAP_Port.SW;
            switch (currentPort) {
                case "SW":
                    port = CMSIS_DAP_Wrapper.CMSIS_DAP_Port.SW;
                    break;
                case "JTAG":
                    port = CMSIS_DAP_Wrapper.CMSIS_DAP_Port.JTAG;
                    break;
            }
            return Wrapper.AvailablePorts.Find(p => p.Port == port);
        }
    }
}
