/*
 * Holds the settings for a J-Link debug probe connection and exposes them to a data-bound settings
 * view. It locates JLinkARM.dll, first next to the running assembly and then through registry
 * install paths. Through the Jlink_API wrapper it reads the probe's table of supported devices
 * into a filtered, manufacturer-grouped collection view. The user's choice of interface type,
 * clock speed and device is then turned into an XML element by Save, a comma-separated string by
 * GetSettings, and a status line pushed through the SetMessage callback by Load.
 * SetTheDefaultSeggerJLinkDllFolder must run before Set_SiLabs_Devices or SetSelectedDevice can do
 * anything, because only it fills SupportedDevices and Manufacturers.
 */
namespace Caltalix.Ucprobe.Common.Settings.Target.JLink
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.Windows;
    using Caltalix.Ucprobe.Common.Settings.Interfaces;
	using Microsoft.Win32;
	using System.Xml;
    using System.Drawing;
    using Caltalix.Ucprobe.Common.Settings.Target.JLink.API;
    using System.Runtime.InteropServices;
    using System.Windows.Data;
    using System.Linq;
    using Caltalix.Ucprobe.Common.Settings.Target.JLink.Common;
    using static Caltalix.Ucprobe.Common.Definitions.EnumToItemsSource;
    using System.Reflection;
    using System.ComponentModel;
    using System.IO;
    #endregion

    /// <summary>
    /// This class contains all the fields necessaries for a Segger J-Link settings.
    /// </summary>
    [System.CLSCompliant(false)]
    public class SeggerJLinkSettings : SettingsViewModel, ISettings
    {
        #region Fields

        #region Private fields
		/// <summary>
		/// Environment variable names read by GetProgramFilesFolder; PROCESSOR_ARCHITEW6432 is set
		/// by Windows only for a 32-bit process running on a 64-bit system.
		/// </summary>
		private const string ProgramFilesFolderx86 = "ProgramFiles(x86)";
        private const string ProcessorArchitecturex64 = "PROCESSOR_ARCHITEW6432";
        private const string StandardProgramFilesFolder = "ProgramFiles";
        private string dllPath;
        private string _selectedManufacturer;
        /// <summary>
        /// The device picked in the view; Save and Message read its Name and Manu, and both treat
        /// null as "no device".
        /// </summary>
        private JLinkSupportedDevice _selectedDevice;
        
        /// <summary>
        /// Free-text filter applied by OnFilter to device names and cores; an empty value means no
        /// text filtering.
        /// </summary>
        private string _device_Core_Filter;

        private JLinkSpeed _selectedSpeed;

		#endregion
        #endregion

        #region constructor
        /// <summary>
        /// Starts with SWD, no DLL path, the normal (non-SiLabs) filter and the automatic speed
        /// selected, so SpeedValue is 0 after construction.
        /// </summary>
        public SeggerJLinkSettings()
        {
            this.JLinkType = JLinkType.SWD;
            dllPath = string.Empty;
            SiLabs_Edition = false;
            JlinkAPI = new Jlink_API();
            InitSupportedSpeeds();
            InitAllowedModes();
        }

        /// <summary>
        /// Same initialisation as the parameterless constructor, plus the callback Load uses to
        /// publish the status line; without it Load computes the message but shows nothing.
        /// </summary>
        public SeggerJLinkSettings(AppSettings.SetMessageDelegate setMessage)
        {
            this.SetMessage = setMessage;
            this.JLinkType = JLinkType.SWD;
            dllPath = string.Empty;
            SiLabs_Edition = false;
            JlinkAPI = new Jlink_API();
            InitSupportedSpeeds();
            InitAllowedModes();
        }
        #endregion

        /// <summary>
        /// Sentinel speed values stored in the same list as the numeric speeds; GetSpeedMessage
        /// treats the automatic value 0 specially by printing no speed text.
        /// </summary>
        public const int JLINKARM_SPEED_AUTO = 0;

        public const int JLINKARM_SPEED_ADAPTIVE = 65535;

        /// <summary>
        /// Starts with a backslash because it is appended to Path.GetDirectoryName, which returns
        /// the folder without a trailing separator.
        /// </summary>
        public static string JLINK_LOCAL_LIBRARY = @"\Library\SEGGER\JLinkARM.dll";

        public List<JLinkSpeed> SupportedSpeeds { get; set; }

        public List<EnumMember> Allowed_Modes { get; set; }


        /// <summary>
        /// The setter keeps SpeedValue equal to the selected entry's Value, which is what Save and
        /// GetSettings write out; assigning SpeedValue directly does not change SelectedSpeed.
        /// </summary>
        public JLinkSpeed SelectedSpeed 
        {
            get
            {
                return _selectedSpeed;
            }
            set
            {
                _selectedSpeed = value;
                SpeedValue = _selectedSpeed.Value;
                OnPropertyChanged("SelectedSpeed");
            }
        }


		
		#region Public properties

        #region SiLabs Properties
        public bool SiLabs_Edition { get; set; }

        /// <summary>
        /// Left-aligned in the normal edition and right-aligned once SiLabs_Edition is true.
        /// </summary>
        public HorizontalAlignment Filter_Alignment
        {
            get
            {
                if (SiLabs_Edition == false)
                {
                    return System.Windows.HorizontalAlignment.Left;
                }
                else
                {
                    return System.Windows.HorizontalAlignment.Right;
                }
            }
        }
        #endregion

        #region Settings Common Properties  
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the J-Link type.
        /// </summary>
        /// <value>The type of the J-Link.</value>
        public JLinkType JLinkType { get; set; }

        /// <summary>
        /// Gets or sets the speed value.
        /// </summary>
        /// <value>The speed value.</value>
        public int SpeedValue { get; set; }
        #endregion

        #region DLL definition
        /// <summary>
        /// Gets or sets the folder where is located the Segger API .dll.
        /// </summary>
        /// <value>The folder.</value>
        public string DllFolder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is installed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is installed; otherwise, <c>false</c>.
        /// </value>
        public bool IsInstalled { get; set; }

        /// <summary>
        /// Wrapper around the native J-Link library; SetTheDefaultSeggerJLinkDllFolder points it at
        /// the DLL, reads the device table through it, then detaches and disposes it.
        /// </summary>
        public Jlink_API JlinkAPI { get; set; }



        /// <summary>
        /// Filled only by InitSupportedDevices, and only when the library reports at least one
        /// device; it stays null otherwise, which the property setters check before refreshing the
        /// view.
        /// </summary>
        public List<JLinkSupportedDevice> SupportedDevices
        {
            get;
            set;
        }

        /// <summary>
        /// Default collection view over SupportedDevices with OnFilter attached; it is created only
        /// when at least one device was read.
        /// </summary>
        public ICollectionView SupportedDevicesView
        {
            get;
            set;
        }

        /// <summary>
        /// Distinct non-empty manufacturer names taken from SupportedDevices in first-seen order;
        /// Set_SiLabs_Devices may narrow it to one entry.
        /// </summary>
        public List<string> Manufacturers
        {
            get;
            set;
        }

        public bool IsColumnDeviceHidden
        {
            get;
            set;
        }

        /// <summary>
        /// The setter also clears the text filter through the field, hides the device column when
        /// the manufacturer is "Generic", and notifies all three bound properties. It then
        /// refreshes the view so OnFilter re-runs against the new manufacturer.
        /// </summary>
        public string SelectedManufacturer
        {
            get
            {
                return this._selectedManufacturer;
            }
            set
            {
                this._selectedManufacturer = value;

                this._device_Core_Filter = string.Empty;

                if (this._selectedManufacturer.Equals("Generic"))
                {
                    this.IsColumnDeviceHidden = true;
                }
                else
                {
                    this.IsColumnDeviceHidden = false;
                }

                this.OnPropertyChanged("IsColumnDeviceHidden");
                this.OnPropertyChanged("SelectedManufacturer");
                this.OnPropertyChanged("Device_Core_Filter");

                if (this.SupportedDevices != null)
                {
                    this.SupportedDevicesView.Refresh();
                }
            }
        }

        /// <summary>
        /// Each change re-runs OnFilter over every device by refreshing the view once devices are
        /// loaded.
        /// </summary>
        public string Device_Core_Filter
        {
            get
            {
                return this._device_Core_Filter;
            }
            set
            {
                this._device_Core_Filter = value;
                this.OnPropertyChanged("Device_Core_Filter");
                if (this.SupportedDevices != null)
                {
                    this.SupportedDevicesView.Refresh();
                }
            }
        }

        public JLinkSupportedDevice SelectedDevice
        {
            get
            {
                return this._selectedDevice;
            }
            set
            {
                    this._selectedDevice = value;

                    this.OnPropertyChanged("SelectedDevice");
            }
        }
        


        



        /// <summary>
        /// Finds a device by exact, case-sensitive name and manufacturer; if there is no match, or
        /// no devices are loaded, nothing changes. On a match, selecting the manufacturer clears
        /// the filter, and the filter is then set to the device name before the device is selected.
        /// The filter field is then emptied again and the view refreshed, so the view ends on the
        /// manufacturer's full list with the device selected. Load finally republishes the status
        /// line.
        /// </summary>
        public void SetSelectedDevice(string deviceValue, string manufacturerValue)
        {
            if (this.SupportedDevices != null)
            {
                if (this.SupportedDevices.Any())
                {
                    JLinkSupportedDevice selectedDevice = this.SupportedDevices.Find(delegate(JLinkSupportedDevice d)
                    {
                        return d.Name.Equals(deviceValue) && (d.Manu.Equals(manufacturerValue));
                    });

                    if (selectedDevice != null)
                    {
                        this.SelectedManufacturer = manufacturerValue;
                        this.Device_Core_Filter = deviceValue;

                        this.SelectedDevice = selectedDevice;
                        this._device_Core_Filter = string.Empty;
                        this.OnPropertyChanged("Device_Core_Filter");
                        this.SupportedDevicesView.Refresh();
                        this.Load();
                    }
                }
            }
        }

        #endregion



        private AppSettings.SetMessageDelegate SetMessage { get; set; }
		#endregion

		#region ISettings Members

		/// <summary>
		/// Empty; settings are produced on demand by Save rather than written here.
		/// </summary>
		public void PerformSavingProcess()
		{
		}

		/// <summary>
		/// Loads this instance.
		/// </summary>
		public void Load()
		{
			// Only a selected interface publishes a message; the final argument passed with the
			// Settings position is always true here.
			string message = string.Empty;

			if (this.IsSelected)
            {
                message = this.Message();
                if (this.SetMessage != null)
                {
                    this.SetMessage(AppSettings.MessagePosition.Settings, message, true);
                }
			}
		}

		/// <summary>
		/// Messages this instance.
		/// </summary>
		/// <returns></returns>
		private string Message()
		{
			// Builds text such as "J-Link (SWD) - <speed label> - Device : <name>". With the
			// automatic speed the label part is empty, leaving "J-Link (SWD) - ". The NONE case
			// has no dash separator.
			string message = string.Empty;
            string speedMessage = this.GetSpeedMessage();
            switch (JLinkType)
			{
				case JLinkType.JTAG:
                    message = "J-Link (JTAG) - " + speedMessage;
					break;
				case JLinkType.NONE:
                    message = "J-Link " + speedMessage;
					break;
				case JLinkType.SWD:
                    message = "J-Link (SWD) - " + speedMessage;
					break;
                case JLinkType.FINE:
                    message = "J-Link (FINE) - " + speedMessage;
					break;
                case JLinkType.ICSP:
                    message = "J-Link (ICSP) - " + speedMessage;
					break;
                case JLinkType.SPI:
                    message = "J-Link (SP1) - " + speedMessage;
					break;
                case JLinkType.C2:
                    message = "J-Link (C2) - " + speedMessage;
					break;
			}

            if (this.SelectedDevice != null)
            {
                message += " - Device : " + this.SelectedDevice.Name;
            }
			return message;
		}

		/// <summary>
		/// Saves this instance.
		/// </summary>
		/// <returns></returns>
		public XElement Save()
		{
			// Produces an interface element with type "segger-jlink" and a selected attribute,
			// wrapping configuration/type, speed, path, device and manufacturer. The speed is
			// written with the invariant culture so it reads back the same on any locale. Device
			// and manufacturer are written as empty elements when no device is selected.
			XElement settings = new XElement("interface");
			XElement configuration = new XElement("configuration");

			XElement jLinkType = new XElement("type", GetJLinkType());
            XElement jLinkSpeed = new XElement("speed", SpeedValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
			XElement path = new XElement("path", DllFolder);

            // Device strings come from the native table, so characters that XML cannot hold are
            // stripped before they go into the element.
            XElement device = new XElement("device", this.SelectedDevice != null ? RemoveInvalidXmlChars(this.SelectedDevice.Name) : string.Empty);
            XElement manufacturer = new XElement("manufacturer", this.SelectedDevice != null ? RemoveInvalidXmlChars(this.SelectedDevice.Manu) : string.Empty);

			settings.SetAttributeValue("type", "segger-jlink");
			settings.SetAttributeValue("selected", IsSelected);

			configuration.Add(jLinkType);
            configuration.Add(jLinkSpeed);
			configuration.Add(path);
            configuration.Add(device);
            configuration.Add(manufacturer);

			settings.Add(configuration);

			return settings;
		}

		/// <summary>
		/// Refreshes this instance.
		/// </summary>
		public void Refresh()
		{
		}

		/// <summary>
		/// Gets the type of the settings.
		/// </summary>
		/// <returns></returns>
		public SettingsType GetSettingsType()
		{
			return SettingsType.SeggerJLinkSettings;
		}

		/// <summary>
		/// Gets the settings.
		/// </summary>
		/// <returns></returns>
		public string GetSettings()
		{
            // Example: SWD at SpeedValue 4000 with DllFolder "D" gives "segger-jlink,swd-4000,D";
            // with the automatic speed the middle part is "swd-0".
            return "segger-jlink" + ',' + this.GetJLinkType().ToLower() + '-' + this.SpeedValue + ',' + this.DllFolder;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Order matters here: the path is found first, the wrapper is pointed at it, the device
		/// table is read while the library is loaded, and only then is the wrapper detached and
		/// disposed. The detail and label outputs of SetDllPath are not used. When no DLL is found,
		/// DllFolder is empty and no devices are read, and any exception is rethrown to the caller.
		/// </summary>
		public void SetTheDefaultSeggerJLinkDllFolder()
		{
            try
            {
                this.DllFolder = this.GetJlinkDllPath() ?? string.Empty;
                if (!string.IsNullOrEmpty(this.DllFolder))
                {
                    string detail, label;  

                    this.JlinkAPI.SetDllPath(this.DllFolder, out detail, out label);
                    this.InitSupportedDevices();

                    if (this.JlinkAPI != null)
                    {
                        this.JlinkAPI.Detach();
                        this.JlinkAPI.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
		}


        /// <summary>
        /// Offers every JLinkType value, each described by its Description attribute or else its
        /// name.
        /// </summary>
        private void InitAllowedModes()
        {
            this.Allowed_Modes = new List<EnumMember>();
            
            this.Allowed_Modes.AddRange(this.Get_AllModes());
        }

        /// <summary>
        /// Replaces the offered modes with the filtered list from Get_AllModes_Pelrebex, dropping
        /// the previous list instance.
        /// </summary>
        public void Set_CustomModes_Pelrebex()
        {
            this.Allowed_Modes = new List<EnumMember>();

            this.Allowed_Modes.AddRange(this.Get_AllModes_Pelrebex());
        }

        /// <summary>
        /// Turns on the SiLabs filter and narrows Manufacturers to the single "Silicon Labs" entry;
        /// selecting it refreshes the view through the SelectedManufacturer setter. If devices were
        /// never loaded, Manufacturers is null and only the flag changes.
        /// </summary>
        public void Set_SiLabs_Devices()
        {
            this.SiLabs_Edition = true;

            if (this.Manufacturers != null)
            {
                this.Manufacturers = this.Manufacturers.Where(manu => manu.Equals("Silicon Labs")).ToList();

                if (this.Manufacturers.Any())
                {
                    this.SelectedManufacturer = this.Manufacturers.First();
                }

                if (this.SupportedDevices != null)
                {                    
                    this.SupportedDevicesView.Refresh();
                }
            }
        }

        private IEnumerable<EnumMember> Get_AllModes()
        {
            // this will select all modes
            return Enum.GetValues(typeof(JLinkType)).Cast<JLinkType>().Select(enumValue => new EnumMember { Value = enumValue, Description = this.GetDescription(enumValue) });
        }

        /// <summary>
        /// Removes NONE, C2, FINE, ICSP and SPI; every other JLinkType value, such as JTAG and SWD,
        /// is kept with its description.
        /// </summary>
        private IEnumerable<EnumMember> Get_AllModes_Pelrebex()
        {
            // this will filter the the modes
            return Enum.GetValues(typeof(JLinkType)).Cast<JLinkType>().Select(enumValue =>
                new { enumValue, condition = !(enumValue == JLinkType.NONE || enumValue == JLinkType.C2 || enumValue == JLinkType.FINE || enumValue == JLinkType.ICSP || enumValue == JLinkType.SPI) }).Where(d => d.condition).Select(d => new EnumMember { Value = d.enumValue, Description = this.GetDescription(d.enumValue) });
        }

        /// <summary>
        /// Reads a DescriptionAttribute from the enum field; a value without one falls back to its
        /// plain name.
        /// </summary>
        private string GetDescription(Enum value)
        {
            return value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() is DescriptionAttribute attribute ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// The result of calling GetInfo_Command with index -1 and a null pointer is taken as the
        /// number of devices; zero or a negative value leaves SupportedDevices unchanged.
        /// </summary>
        private void InitSupportedDevices()
        {
            if (this.JlinkAPI.GetInfo_Command != null)
            {
                int devicesCount = this.JlinkAPI.GetInfo_Command(-1, (IntPtr)0);

                if(devicesCount > 0)
                {
                    this.SupportedDevices = new List<JLinkSupportedDevice>();

                    for (int i = 0; i < devicesCount; i++)
                    {
                        try
                        {
                            // For each index an unmanaged buffer of the struct's size is
                            // allocated, SizeOfStruct is set to that size and copied in, the
                            // native call fills it, and the struct is copied back before the
                            // buffer is freed.
                            Jlink_API.JLINKARM_DEVICE_INFO dev = new Jlink_API.JLINKARM_DEVICE_INFO();
                            int structSize = Marshal.SizeOf(dev);
                            IntPtr jdev = Marshal.AllocHGlobal(structSize);
                            dev.SizeOfStruct = (uint)structSize;
                            Marshal.StructureToPtr(dev, jdev, false);
                            this.JlinkAPI.GetInfo_Command(i, jdev);
                            dev = (Jlink_API.JLINKARM_DEVICE_INFO)Marshal.PtrToStructure(jdev, typeof(Jlink_API.JLINKARM_DEVICE_INFO));

                            // Entries whose manufacturer string came back null are skipped.
                            if (dev.sManu != null)
                            {
                                this.SupportedDevices.Add(new JLinkSupportedDevice(dev));
                            }

                            Marshal.FreeHGlobal(jdev);
                            jdev = (IntPtr)0;
                        }
                        catch
                        {
                            // Any exception ends the enumeration, keeping the devices already
                            // read.
                            i = devicesCount;
                            break;
                        }
                    }
                    if (this.SupportedDevices.Any()) 
                    {
                        this.SupportedDevicesView = CollectionViewSource.GetDefaultView(this.SupportedDevices);

                        this.SupportedDevicesView.Filter = this.OnFilter;

                        this.CreateDevicesTree();
                    }
                }
            }
        }

        /// <summary>
        /// Groups by manufacturer to get distinct names, drops null or empty ones, and selects the
        /// first. Through the SelectedManufacturer setter this also sets the initial filtered view.
        /// </summary>
        private void CreateDevicesTree()
        {
            this.Manufacturers = this.SupportedDevices.GroupBy(d => d.Manu).Select(group => group.Key).ToList();
            this.Manufacturers = this.Manufacturers.Where(manu => !string.IsNullOrEmpty(manu)).ToList();

            if (this.Manufacturers.Any())
            {
                this.SelectedManufacturer = this.Manufacturers.First();
            }
        }

        /// <summary>
        /// In the normal edition a device passes only if its manufacturer equals
        /// SelectedManufacturer. If the text filter is non-empty, its name or FormattedCore must
        /// also contain the filter, compared in lower case. For example, filter "M4" matches a
        /// FormattedCore containing "cortex-m4". In the SiLabs edition the decision is made by
        /// Check_SiLabs_CustomFilter.
        /// </summary>
        private bool OnFilter(object obj)
        {
            JLinkSupportedDevice item = obj as JLinkSupportedDevice;

            if (item != null)
            {
                if (!SiLabs_Edition)
                {
                    if (string.IsNullOrEmpty(this.Device_Core_Filter))
                    {
                        if (item.Manu.Equals(this.SelectedManufacturer))
                        {
                            return true;
                        }
                    }
                    else if (item.Manu.Equals(this.SelectedManufacturer) && !string.IsNullOrEmpty(item.Name))
                    {
                        if (item.Name.ToLower().Contains(this.Device_Core_Filter.ToLower()) || item.FormattedCore.ToLower().Contains(this.Device_Core_Filter.ToLower()))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return Check_SiLabs_CustomFilter(item);
                }                
            }

            return false;
        }

        /// <summary>
        /// Devices of the selected manufacturer pass unless their name starts with "c8051" or
        /// "efm8", matched case-insensitively. A non-empty filter also requires a name or core
        /// match. Devices of the "Generic" manufacturer pass only when named exactly Cortex-M0,
        /// Cortex-M3 or Cortex-M4, whatever the filter text, unless "Generic" is itself the
        /// selected manufacturer. Devices with an empty name never pass.
        /// </summary>
        private bool Check_SiLabs_CustomFilter(JLinkSupportedDevice item)
        {
            if (string.IsNullOrEmpty(this.Device_Core_Filter))
            {
                if (item.Manu.Equals(this.SelectedManufacturer))
                {
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        if (item.Name.ToLower().StartsWith("c8051") || item.Name.ToLower().StartsWith("efm8"))
                        {
                            return false;
                        }
                        return true;
                    } 
                }
                else if (item.Manu.Equals("Generic") && !string.IsNullOrEmpty(item.Name))
                {
                    if (item.Name.Equals("Cortex-M0") || item.Name.Equals("Cortex-M3") || item.Name.Equals("Cortex-M4"))
                    {
                        return true;
                    }
                    return false;                    
                }
            }
            else if (item.Manu.Equals(this.SelectedManufacturer))
            {
                if (!string.IsNullOrEmpty(item.Name))
                {
                    if (item.Name.ToLower().StartsWith("c8051") || item.Name.ToLower().StartsWith("efm8"))
                    {
                        return false;
                    }
                    if (item.Name.ToLower().Contains(this.Device_Core_Filter.ToLower()) || item.FormattedCore.ToLower().Contains(this.Device_Core_Filter.ToLower()))
                    {
                        return true;
                    }
                }                
            }
            else if (item.Manu.Equals("Generic") && !string.IsNullOrEmpty(item.Name))
            {
                if (item.Name.Equals("Cortex-M0") || item.Name.Equals("Cortex-M3") || item.Name.Equals("Cortex-M4"))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// A 64-bit process, or a 32-bit process on 64-bit Windows, reads the x86 Program Files
        /// variable; otherwise it reads the standard one.
        /// </summary>
        private string GetProgramFilesFolder()
		{
			string programFiles;

			if (IntPtr.Size == 8 || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable(ProcessorArchitecturex64))))
			{
				programFiles = Environment.GetEnvironmentVariable(ProgramFilesFolderx86);
			}
			else
			{
				programFiles = Environment.GetEnvironmentVariable(StandardProgramFilesFolder);
			}

			return programFiles;
		}

		/// <summary>
		/// Gets the type of the J link.
		/// </summary>
		/// <returns></returns>
		private string GetJLinkType()
		{
			// Gives the upper-case name written into Save's type element; GetSettings lowercases
			// it.
			string type = null;
			switch (JLinkType)
			{
				case JLinkType.JTAG:
					type = "JTAG";
					break;
				case JLinkType.NONE:
					type = "NONE";
					break;
				case JLinkType.SWD:
					type = "SWD";
					break;
                case JLinkType.FINE:
                    type = "FINE";
					break;
                case JLinkType.ICSP:
                    type = "ICSP";
                    break;
                case JLinkType.SPI:
                    type = "SPI";
                    break;
                case JLinkType.C2:
                    type = "C2";
                    break;
			}

			return type;
		}

		/// <summary>
		/// Determines whether Segger J-Link software is installed.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is J link installed]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsJLinkInstalled()
		{
			// Reports the flag set by the last GetJlinkDllPath call; it is false until that method
			// has run.
			return this.IsInstalled;
		}

		/// <summary>
		/// Gets the J-Link dll path.
		/// </summary>
		/// <returns></returns>
		public string GetJlinkDllPath()
		{
            // A JLinkARM.dll under Library\SEGGER beside the running assembly takes priority over
            // any installed copy. Either way, DllFolder ends up holding the full path of the DLL
            // file, not a folder. IsInstalled is updated as a side effect.
            string localLibrary = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + JLINK_LOCAL_LIBRARY;

            if (File.Exists(localLibrary))
            {
                this.IsInstalled = true;
                this.DllFolder = localLibrary;
            }
            else
            {
                string installPath = this.GetApplictionInstallPath("J-Link");

                installPath = RemoveInvalidXmlChars(installPath);

                this.IsInstalled = !string.IsNullOrEmpty(installPath);

                if (this.IsInstalled)
                {
                    // The install path is joined to the file name with no separator added, so a
                    // registry value ending in a backslash yields a complete file path.
                    this.DllFolder = installPath + "JLinkARM.dll";
                }
                else
                {
                    this.DllFolder = string.Empty;
                }
            }

			return this.DllFolder;
		}

        /// <summary>
        /// Removes the invalid XML chars.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        static string RemoveInvalidXmlChars(string text)
        {
            // Keeps only characters that XmlConvert.IsXmlChar accepts, preserving their order.
            return new string(text.Where(ch => XmlConvert.IsXmlChar(ch)).ToArray());
        }


        /// <summary>
        /// Returns true when XmlConvert.VerifyXmlChars accepts every character and false when it
        /// throws.
        /// </summary>
        private static bool IsValidXmlString(string text)
        {
            try
            {
                XmlConvert.VerifyXmlChars(text);
                return true;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Gets the installed path for the application.
		/// </summary>
		/// <param name="nameOfAppToFind">The name of app to find.</param>
		/// <returns></returns>
		private string GetApplictionInstallPath(string nameOfAppToFind)
		{
			// Tries the current user's key, then the machine key, then the machine's Wow6432Node
			// key spelled "JLink", and returns the first non-empty InstallPath found, or an empty
			// string.
			string installPathDir = string.Empty;
            string subKey;
			string attributeName = "InstallPath";

			subKey = @"SOFTWARE\SEGGER\J-Link";

			installPathDir = ExistsInSubKey(Registry.CurrentUser, subKey, attributeName, nameOfAppToFind);

			if (!string.IsNullOrEmpty(installPathDir))
			{
				return installPathDir;
			}

            /* Current User must be check prior to local machine */
            subKey = @"SOFTWARE\SEGGER\J-Link";

            installPathDir = ExistsInSubKey(Registry.LocalMachine, subKey, attributeName, nameOfAppToFind);

            if (!string.IsNullOrEmpty(installPathDir))
            {
                return installPathDir;
            }

            subKey = @"SOFTWARE\Wow6432Node\SEGGER\JLink";

            installPathDir = ExistsInSubKey(Registry.LocalMachine, subKey, attributeName, nameOfAppToFind);

			if (!string.IsNullOrEmpty(installPathDir))
			{			
				return installPathDir;			
			}
			
			return string.Empty;
		}

		/// <summary>
		/// Exists in sub key.
		/// </summary>
		/// <param name="root">The root.</param>
		/// <param name="subKeyName">Name of the sub key.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="nameOfAppToFind">The name of app to find.</param>
		/// <returns></returns>
        private string ExistsInSubKey(RegistryKey root, string subKeyName, string attributeName, string nameOfAppToFind)
		{
			// A missing key gives an empty string. Value names are compared exactly,
			// case-sensitively, and the first matching non-null value is returned as text.
			using (RegistryKey subKey = root.OpenSubKey(subKeyName))
			{
				if (subKey != null)
				{
					string[] valueNames = subKey.GetValueNames();

					foreach (string valueName in valueNames)
					{
						if (valueName.Equals(attributeName))
						{
							object tempValue = subKey.GetValue(valueName);

							if (tempValue != null)
							{
								return tempValue.ToString();
							}
						}
					}
				}
			}

			return string.Empty;
		}

        /// <summary>
        /// The automatic and adaptive sentinels come first, followed by the numeric speeds in
        /// ascending order. The automatic entry is then selected, so a fresh instance reports
        /// SpeedValue 0.
        /// </summary>
        private void InitSupportedSpeeds()
        {
            this.SupportedSpeeds = new List<JLinkSpeed>();

            this.SupportedSpeeds.Add(new JLinkSpeed { Value = JLINKARM_SPEED_AUTO });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = SeggerJLinkSettings.JLINKARM_SPEED_ADAPTIVE });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 5 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 10 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 20 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 30 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 50 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 100 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 200 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 300 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 400 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 500 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 600 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 750 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 900 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 1000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 1334 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 1600 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 2000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 2667 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 3200 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 4000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 4800 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 5334 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 6000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 8000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 9600 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 12000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 15000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 20000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 25000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 30000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 40000 });
            this.SupportedSpeeds.Add(new JLinkSpeed { Value = 50000 });

            this.SelectedSpeed = this.SupportedSpeeds.FirstOrDefault(s => s.Value == JLINKARM_SPEED_AUTO);

            if (this.SelectedSpeed == null)
            {
                this.SelectedSpeed = this.SupportedSpeeds[0];
            }

            this.SpeedValue = this.SelectedSpeed.Value;
        }

        /// <summary>
        /// The value is looked up by exact match in SupportedSpeeds; a value not in that list
        /// selects the first entry.
        /// </summary>
        public void SetSpeed(int value)
        {
            this.SelectedSpeed = this.SupportedSpeeds.FirstOrDefault(s => s.Value == value) ?? this.SupportedSpeeds[0];

            if (this.SelectedSpeed == null)
            {
                this.SelectedSpeed = this.SupportedSpeeds[0];
            }

            this.SpeedValue = this.SelectedSpeed.Value;
        }

        /// <summary>
        /// The automatic speed contributes no text to the status line; any other speed uses the
        /// entry's Label.
        /// </summary>
        private string GetSpeedMessage()
        {
            if (this.SelectedSpeed.Value == JLINKARM_SPEED_AUTO)
            {
                return string.Empty;
            }

            return this.SelectedSpeed.Label;
        }
		#endregion
    }
}
