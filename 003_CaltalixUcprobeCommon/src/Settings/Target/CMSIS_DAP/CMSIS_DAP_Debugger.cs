/*
 * Holds one detected debug probe's identity and the connection settings the user picks for it, and
 * turns those settings into an options string. The constructor fills blank identity values and
 * default port and clock choices taken from the wrapper singleton's shared lists. The wrapper's
 * detection loop then sets the identity fields. GetConnectionOptions reads the selected port, SWJ
 * flag and clock to build the text.
 */
namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP
{
	/// <summary>
	/// Debugger view model
	/// </summary>
    public class CMSIS_DAP_Debugger : SettingsViewModel
    {
	    #region "Private Variables"

        /// <summary>
        /// Backing fields for the properties that raise change notifications; the auto-properties
        /// below raise none.
        /// </summary>
        private string deviceProduct;
        private string deviceSerialNumber;
        private string deviceFirmware;
        private bool useSWJ;

        /// <summary>
        /// Multipliers that GetConnectionOptions uses to express the chosen clock in Hz.
        /// </summary>
        private const int MHzToHzConverter = 1000000;
        private const int kHzToHzConverter = 1000;
	    #endregion

        
        /// <summary>
        /// If device was found, its info will be inserted into this class' properties
        /// </summary>
        public CMSIS_DAP_Debugger(string dllFilePath)
        {
            DllFilePath = dllFilePath;
            // -1 marks a debugger not tied to any detected device; the detection loop overwrites
            // it with the index it passed to the device-info query.
            DeviceIndex = -1;
            DeviceName = string.Empty;
            DeviceVendor = string.Empty;
            DeviceFirmware = string.Empty;
            DeviceProduct = string.Empty;
            DeviceSerialNumber = string.Empty;
            DeviceVendorId = string.Empty;
            UseSWJ = false;
            // Reading Instance creates the wrapper on first use, which checks for the library and
            // loads it if present. The defaults are looked up in the wrapper's cached lists, so
            // they point at those list entries rather than new objects. If no entry matched, Find
            // would return null.
            DebuggerPort = CMSIS_DAP_Wrapper.Instance.AvailablePorts.Find(x => x.Port == CMSIS_DAP_Wrapper.CMSIS_DAP_Port.SW);
            DebuggerMaxClock = CMSIS_DAP_Wrapper.Instance.AvailableSpeeds.Find(x => x.Speed == CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_1);
        }

        /// <summary>
        /// Path of a dll installed on the computer in use
        /// </summary>
        public string DllFilePath { get; set; }

        /// <summary>
        /// Index of the device in the list of devices given by wrapper
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// Name of the device
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// Vendor of the device
        /// </summary>
        public string DeviceVendor { get; set; }
        /// <summary>
        /// Firmware of the device
        /// </summary>
        public string DeviceFirmware
        {
            get { return deviceFirmware; }
            set { deviceFirmware = value; OnPropertyChanged("DeviceFirmware"); }
        }
        /// <summary>
        /// Device product name (i.e. CMSIS-DAP)
        /// </summary>
        public string DeviceProduct
        {
            get { return deviceProduct; }
            set { deviceProduct = value; OnPropertyChanged("DeviceProduct"); }
        }
        /// <summary>
        /// Serial number of the device
        /// </summary>
        public string DeviceSerialNumber
        {
            get { return deviceSerialNumber; }
            set { deviceSerialNumber = value; OnPropertyChanged("DeviceSerialNumber"); }
        }
        /// <summary>
        /// Vendor identification number
        /// </summary>
        public string DeviceVendorId { get; set; }
        /// <summary>
        /// Input is enabled while user wants to use SWJ mode
        /// </summary>
        public bool UseSWJ
        {
            get { return useSWJ; }
            set { useSWJ = value; OnPropertyChanged("UseSWJ"); }
        }
        /// <summary>
        /// Port to be used to connect the target
        /// </summary>
        public CMSIS_DAP_Wrapper.AvailablePort DebuggerPort { get; set; }
        /// <summary>
        /// Maximum communication speed
        /// </summary>
        public CMSIS_DAP_Wrapper.AvailableSpeed DebuggerMaxClock { get; set; }

        /// <summary>
        /// DebuggerPort and DebuggerMaxClock are auto-properties that raise no notification, so
        /// code that sets them must call this to refresh bindings.
        /// </summary>
        public void RaiseOnPropertyChanged()
        {
            OnPropertyChanged("DebuggerPort");
            OnPropertyChanged("DebuggerMaxClock");
        }

        /// <summary>
        /// Expects DebuggerPort and DebuggerMaxClock to be non-null, because both are dereferenced.
        /// For example, SW, SWJ off and MHz_1 give "Port=SW;SWJ=N;Clock=1000000;".
        /// </summary>
        public string GetConnectionOptions()
        {
            string communicationOptions = "Port={0};SWJ={1};Clock={2};";
            int maxClockSpeedToSet = 0;
            string port = string.Empty, swj = string.Empty;

            // Converts the chosen clock to Hz, so kHz_500 becomes 500 * 1000 = 500000. A value not
            // listed here leaves the clock at 0.
            switch (DebuggerMaxClock.Speed)
            {
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_10:
                    maxClockSpeedToSet = 10 * MHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_5:
                    maxClockSpeedToSet = 5 * MHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_2:
                    maxClockSpeedToSet = 2 * MHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_1:
                    maxClockSpeedToSet = MHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_500:
                    maxClockSpeedToSet = 500 * kHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_200:
                    maxClockSpeedToSet = 200 * kHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_100:
                    maxClockSpeedToSet = 100 * kHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_50:
                    maxClockSpeedToSet = 50 * kHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_20:
                    maxClockSpeedToSet = 20 * kHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_10:
                    maxClockSpeedToSet = 10 * kHzToHzConverter;
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_5:
                    maxClockSpeedToSet = 5 * kHzToHzConverter;
                    break;
                default:
                    break;
            }

            // A port value not listed here leaves the Port field as an empty string.
            switch (DebuggerPort.Port)
            {
                case CMSIS_DAP_Wrapper.CMSIS_DAP_Port.SW:
                    port = "SW";
                    break;
                case CMSIS_DAP_Wrapper.CMSIS_DAP_Port.JTAG:
                    port = "JTAG";
                    break;
                default :
                    break;
            }
            swj = UseSWJ ? "Y" : "N";
            // Fills the three placeholders in order, and the string always ends with a semicolon.
            communicationOptions = string.Format(communicationOptions, port, swj, maxClockSpeedToSet);
            return communicationOptions;
        }
    }
}
