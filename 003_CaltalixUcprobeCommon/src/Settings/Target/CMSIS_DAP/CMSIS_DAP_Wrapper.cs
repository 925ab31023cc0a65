using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;
using Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP.API;
using System;

namespace Caltalix.Ucprobe.Common.Settings.Target.CMSIS_DAP
{
    #region Wrapper class
    /// <summary>
    /// Wrapper class to handle CMSIS_DAP API calls
    /// </summary>
    public class CMSIS_DAP_Wrapper : SettingsViewModel
    {
        #region Variables
        /// <summary>
        /// String path of CMSIS_DAP library
        /// </summary>
        public static string CMSIS_DAP_LIBRARY = "\\Library\\CMSIS_DAP.dll";
        /// <summary>
        /// Instance of singleton pattern
        /// </summary>
        private static CMSIS_DAP_Wrapper _instance;
        /// <summary>
        /// List of available ports
        /// </summary>
        private List<AvailablePort> _availablePorts;
        /// <summary>
        /// List of available speeds
        /// </summary>
        private List<AvailableSpeed> _availableSpeeds;
        /// <summary>
        /// List of detected debuggers connected to the computer in use
        /// </summary>
        private ObservableCollection<CMSIS_DAP_Debugger> _availableDebuggers;
        #endregion
        #region Enums
        /// <summary>
        /// List of maximum clock speeds supported
        /// </summary>
        public enum CMSIS_DAP_MaxClock
        {
            MHz_10,
            MHz_5,
            MHz_2,
            MHz_1,
            kHz_500,
            kHz_200,
            kHz_100,
            kHz_50,
            kHz_20,
            kHz_10,
            kHz_5,
        };
        /// <summary>
        /// List of ports that can be used in communication interface
        /// </summary>
        public enum CMSIS_DAP_Port
        {
            SW,
            JTAG
        };
        #endregion
        #region Class
        /// <summary>
        /// Creates the API and loads the library when it is installed
        /// </summary>
        public CMSIS_DAP_Wrapper()
        {
            CMSIS_API = new CMSIS_DAP_API();
            // The library is looked up next to the executing assembly. CMSIS_DAP_LIBRARY begins
            // with a backslash, so it is joined by plain concatenation rather than Path.Combine.
            string libPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + CMSIS_DAP_LIBRARY;
            // When the file is absent, InitLibrary is never called. Detection then returns an
            // empty list, and ReleaseLibrary does nothing.
            IsLibraryInstalled = File.Exists(libPath);
            if (IsLibraryInstalled)
            {
                CMSIS_API.InitLibrary(libPath);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Instance of singleton pattern
        /// </summary>
        public static CMSIS_DAP_Wrapper Instance
        {
            // Created lazily on first access with no locking, so concurrent first access from
            // several threads could build more than one wrapper.
            get { return _instance ?? (_instance = new CMSIS_DAP_Wrapper()); }
        }
        /// <summary>
        /// List of interface types available
        /// </summary>
        public List<AvailablePort> AvailablePorts
        {
            // Built once and then reused. The constructor of every CMSIS_DAP_Debugger searches
            // this same list.
            get
            {
                if (_availablePorts == null)
                {
                    _availablePorts = new List<AvailablePort>();
                    foreach (var value in Enum.GetValues(typeof(CMSIS_DAP_Port)))
                    {
                        // Casting the enum value to int and using it as an array position assumes
                        // CMSIS_DAP_Port values run 0, 1, … with no gaps. Giving a member an
                        // explicit value would break this.
                        CMSIS_DAP_Port port = (CMSIS_DAP_Port)Enum.GetValues(typeof(CMSIS_DAP_Port)).GetValue((int)value);
                        _availablePorts.Add(new AvailablePort(port));
                    }
                }
                return _availablePorts;
            }
        }
        /// <summary>
        /// List of speeds available
        /// </summary>
        public List<AvailableSpeed> AvailableSpeeds
        {
            get 
            {
                if (_availableSpeeds == null)
                {
                    _availableSpeeds = new List<AvailableSpeed>();
                    foreach (var value in Enum.GetValues(typeof(CMSIS_DAP_MaxClock)))
                    {
                        // The same position rule applies here: CMSIS_DAP_MaxClock members must
                        // stay numbered from 0 with no gaps. The list order is the enum order,
                        // from fastest to slowest.
                        CMSIS_DAP_MaxClock speed = (CMSIS_DAP_MaxClock)Enum.GetValues(typeof(CMSIS_DAP_MaxClock)).GetValue((int)value);
                        _availableSpeeds.Add(new AvailableSpeed(speed));
                    }
                }
                return _availableSpeeds; 
            }
        }
        /// <summary>
        /// Enabled in case wrapper could access DLL library
        /// </summary>
        public bool IsLibraryInstalled { get; set; }
        /// <summary>
        /// Instance of CMSIS-DAP API
        /// </summary>
        private CMSIS_DAP_API CMSIS_API { get; set; }
        #endregion
        #region Functions
        /// <summary>
        /// Function that checks if the API was successful performing its task
        /// </summary>
        /// <param name="code">Response code</param>
        /// <returns>True when the code indicates success</returns>
        public bool SUCCEDED(API_Definitions.RDDI_DAP_ERROR_CODE code)
        {
            return code == API_Definitions.RDDI_DAP_ERROR_CODE.RDDI_SUCCESS ? true : false;
        }
        /// <summary>
        /// Return list of debuggers finded, internal method calls API functions
        /// </summary>
        /// <returns>Collection of debug information</returns>
        public ObservableCollection<CMSIS_DAP_Debugger> GetListOfConnectedDebuggers()
        {
            // Each call builds a new collection, so earlier results are not updated in place and
            // any bindings must be pointed at the returned object.
            InitConnectedDebuggers();
            return _availableDebuggers;
        }
        /// <summary>
        /// Raises the on property changed for related properties when change them manually from outside the class
        /// </summary>
        public void RaiseOnPropertyChanged()
        {
            OnPropertyChanged("AvailablePorts");
            OnPropertyChanged("AvailableSpeeds");
        }
        /// <summary>
        /// Initializes the list of debuggers connected to computer and adds to a collection
        /// </summary>
        private void InitConnectedDebuggers()
        {
            // Replaced before the library check, so the result is an empty collection rather than
            // null when no library is installed.
            _availableDebuggers = new ObservableCollection<CMSIS_DAP_Debugger>();
            if (IsLibraryInstalled)
            {
                SetListOfConnectedDebuggers();
            }
        }
        /// <summary>
        /// Find all connected debuggers, checks if they are valid CMSIS DAP debuggers creating
        /// an entry in the debugger settings calling API functions
        /// </summary>
        private void SetListOfConnectedDebuggers()
        {
            // The port is opened only for detection and is closed in finally on every path,
            // including after an exception that the empty catch discards. Probes found before a
            // failure stay in the list.
            try
            {
                API_Definitions.RDDI_DAP_ERROR_CODE code = CMSIS_API.OpenPort();
                if (SUCCEDED(code))
                {
                    int detectedDebuggers = 0; // Amount of detected CMSIS DAP 
                    code = CMSIS_API.Detect(out detectedDebuggers);
                    if (SUCCEDED(code))
                    {
                        for (int deviceIndex = 0; deviceIndex < detectedDebuggers; deviceIndex++)
                        {
                            // Only indices whose device info could be read produce an entry, so
                            // list position and DeviceIndex can differ when an index is skipped.
                            DeviceInfoObject deviceInfo;
                            if (CMSIS_API.RDDI_GetDeviceInfo(out deviceInfo, deviceIndex))
                            {
                                // The debugger keeps the relative library path constant, not the
                                // full path used to load the library.
                                CMSIS_DAP_Debugger cmsisDAP = new CMSIS_DAP_Debugger(CMSIS_DAP_LIBRARY);
                                cmsisDAP.DeviceName = deviceInfo.DeviceName;
                                cmsisDAP.DeviceVendor = deviceInfo.DeviceVendor;
                                cmsisDAP.DeviceFirmware = deviceInfo.FirmwareVersion;
                                cmsisDAP.DeviceProduct = deviceInfo.Product;
                                cmsisDAP.DeviceSerialNumber = deviceInfo.SerialNumber;
                                cmsisDAP.DeviceVendorId = deviceInfo.Vendor;
                                cmsisDAP.DeviceIndex = deviceIndex;
                                _availableDebuggers.Add(cmsisDAP);
                            }
                        }
                    }
                }
            }
            catch { }
            finally
            {
                CMSIS_API.ClosePort();
            }
        }

        /// <summary>
        /// Release library calling API functions
        /// </summary>
        public void ReleaseLibrary()
        {
            if (IsLibraryInstalled)
            {
                // The port is closed before the library is released so that no call is made into
                // an unloaded library.
                CMSIS_API.ClosePort();
                CMSIS_API.ReleaseLibrary();
            }
        }

        /// <summary>
        /// Opens target using CMSIS DAP API
        /// </summary>
        /// <param name="code">Response code of the API</param>
        /// <returns>True if the port was opened, false otherwise</returns>
        public bool OpenTarget(out API_Definitions.RDDI_DAP_ERROR_CODE code)
        {
            code = CMSIS_API.OpenPort();
            bool result = SUCCEDED(code);
            if (!result)
            {
                // On failure the port is closed here, so callers need no cleanup of their own.
                CMSIS_API.ClosePort();
            }
            return result;
        }

        /// <summary>
        /// Configure and connect target checking configuration sucess
        /// </summary>
        /// <param name="deviceIndex">Index of the device to connect</param>
        /// <param name="connectionConfiguration">Connection options string</param>
        /// <param name="implementorName">Name of the implementor returned by the API</param>
        /// <param name="connectionDescription">Description of the connection returned by the API</param>
        /// <param name="code">Response code of the API</param>
        /// <returns>True when the connection succeeded, false otherwise</returns>
        public bool ConnectToTarget(int deviceIndex, string connectionConfiguration, out string implementorName, out string connectionDescription, out API_Definitions.RDDI_DAP_ERROR_CODE code)
        {
            connectionDescription = string.Empty;
            implementorName = string.Empty;
            // Configure CMSIS DAP        
            code = CMSIS_API.Configure(deviceIndex, connectionConfiguration);
            if (SUCCEDED(code))
            {
                code = CMSIS_API.Connect(out implementorName, out connectionDescription);
                if (SUCCEDED(code))
                {
                    int amountDap = 0;
                    int[] dapIx = null;
                    code = CMSIS_API.GetDAPList(out amountDap, out dapIx);
                    if (SUCCEDED(code))
                    {
                        // DAP_Ix is set to the probe index, while only the first entry of dapIx is
                        // powered up. Any further DAPs on the target are not used.
                        CMSIS_API.DAP_Ix = deviceIndex;
                        if (amountDap > 0)
                        {
                            code = CMSIS_API.PowerUpTheDAP(dapIx[0]);
                            if (SUCCEDED(code))
                            {
                                CMSIS_API.InitDebuggingVariables();
                                return true; // Connection success
                            }
                        }
                    }
                }
            }
            // Reached on any failing step, including a successful DAP list with zero DAPs. In that
            // last case code still holds RDDI_SUCCESS even though the method returns false.
            CMSIS_API.Disconnect();
            CMSIS_API.ClosePort();
            return false;
        }

        /// <summary>
        /// Disconnects from target and closes the port
        /// </summary>
        /// <param name="code">Response code of the API</param>
        /// <returns>True when disconnection succeeded, false otherwise</returns>
        public bool DisconnectFromTarget(out API_Definitions.RDDI_DAP_ERROR_CODE code)
        {
            // Disconnect
            code = CMSIS_API.Disconnect();
            if (SUCCEDED(code))
            {
                code = CMSIS_API.ClosePort();
                if (SUCCEDED(code))
                {
                    return true;
                }
            }
            // Runs after a failed Disconnect or a failed close. The close is attempted again while
            // code keeps the first failure.
            CMSIS_API.ClosePort();
            return false;
        }

        /// <summary>
        /// Read from target using CMSIS DAP API
        /// </summary>
        /// <param name="alignmedMemoryAddress">Address aligned by 4</param>
        /// <returns>True when success, false otherwise</returns>
        public bool ReadFromTarget(uint alignmedMemoryAddress, out List<byte> dataFromTarget, out API_Definitions.RDDI_DAP_ERROR_CODE errorCode)
        {
            // Reads exactly 4 bytes at the address. On failure the connection is torn down, so the
            // caller has to connect again before the next access.
            errorCode = CMSIS_API.RDDI_DAP_ReadARMMem(alignmedMemoryAddress, out dataFromTarget, 4);
            if (SUCCEDED(errorCode))
            {
                return true;
            }
            CMSIS_API.Disconnect();
            CMSIS_API.ClosePort();
            // Replaced with an empty list on failure, so the caller never gets null from a failed
            // read.
            dataFromTarget = new List<byte>();
            return false;
        }
        /// <summary>
        /// Write into target using CMSIS DAP API
        /// </summary>
        /// <param name="alignmedMemoryAddress">Address aligned by 4</param>
        /// <param name="valueToWrite">Value to write into target address</param>
        /// <returns>True when success, false otherwise</returns>
        public bool WriteIntoTarget(uint alignmedMemoryAddress, uint valueToWrite, out API_Definitions.RDDI_DAP_ERROR_CODE errorCode)
        {
            // Writes 4 bytes. As with reads, a failure disconnects and closes the port.
            errorCode = CMSIS_API.RDDI_DAP_WriteARMMem(alignmedMemoryAddress, valueToWrite, 4);
            if (SUCCEDED(errorCode))
            {
                return true;
            }
            CMSIS_API.Disconnect();
            CMSIS_API.ClosePort();
            return false;
        }
        #endregion Functions
        #region Internal Selection Class
        /// <summary>
        /// Class that contains port for each user option
        /// </summary>
        public class AvailablePort
        {
            public AvailablePort(CMSIS_DAP_Port port)
            {
                Port = port;
                string name = string.Empty;
                switch (port)
                {
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_Port.SW:
                        name = "SW";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_Port.JTAG:
                        name = "JTAG";
                        break;
                    default:
                        break;
                }
                // A port without a case gets an empty display name.
                Name = name;
            }
            /// <summary>
            /// String that represents users available ports
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Available ports for CMSIS DAP API
            /// </summary>
            public CMSIS_DAP_Port Port { get; set; }
        }
        /// <summary>
        /// Class that contains speed for each user option
        /// </summary>
        public class AvailableSpeed
        {
            public AvailableSpeed(CMSIS_DAP_MaxClock speed)
            {
                Speed = speed;
                string name = string.Empty;
                switch (speed)
                {
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_10:
                        name = "10 MHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_5:
                        name = "5 MHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_2:
                        name = "2 MHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.MHz_1:
                        name = "1 MHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_500:
                        name = "500 kHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_200:
                        name = "200 kHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_100:
                        name = "100 kHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_50:
                        name = "50 kHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_20:
                        name = "20 kHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_10:
                        name = "10 kHz";
                        break;
                    case CMSIS_DAP_Wrapper.CMSIS_DAP_MaxClock.kHz_5:
                        name = "5 kHz";
                        break;
                    default:
                        break;
                }
                // A speed without a case gets an empty display name. Keep the text in step with
                // the Hz values in CMSIS_DAP_Debugger.GetConnectionOptions.
                Name = name;
            }

            /// <summary>
            /// String that represents users available speeds
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Available speeds for CMSIS DAP API
            /// </summary>
            public CMSIS_DAP_MaxClock Speed { get; set; }
        }
        #endregion Internal Selection Class
    }
    #endregion Wrapper class
}
