using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.PathManager;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Common.Settings.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Target;
using Caltalix.Ucprobe.Common.Settings.Target.AnalogDevices;
using Caltalix.Ucprobe.Common.Settings.Target.JLink;
using Caltalix.Ucprobe.Common.Settings.Target.JLink.Common;
using Caltalix.Ucprobe.Common.Settings.Target.uVision;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.Settings;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Commands.StatusBar;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Infrastructure.Settings.Common
{
    /// <summary>
    /// Owns the application settings: the general options and the communication interfaces. They
    /// are kept in one XML file ("settings" holding the "general" and "communication" elements that
    /// the settings groups save) in the application data folder, and are handed to and taken back
    /// from the options dialog through SettingsRequestCommand / SettingsResponseCommand.
    /// </summary>
    public class SettingsDispatcher
    {
        private const string EventAggregatorRequesterId = "SettingsDispatcher";
        private const string SettingsFileName = "settings.xml";

        public SettingsDispatcher(Action<SettingsType> setMainWindowLayout, CommunicationSettings.OnSelectedInterfaceDelegate onSelectedInterfaceChanged)
            : this(setMainWindowLayout, onSelectedInterfaceChanged, CreateInterfaces())
        {
        }

        /// <summary>
        /// Takes the interfaces that the communication settings hold, the first being the one
        /// selected when none was saved.
        /// </summary>
        public SettingsDispatcher(Action<SettingsType> setMainWindowLayout, CommunicationSettings.OnSelectedInterfaceDelegate onSelectedInterfaceChanged, IList<ISettings> interfaces)
        {
            this.SetMainWindowLayout = setMainWindowLayout;
            this.ApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Caltalix");
            this.GeneralSettings = new GeneralSettings();
            this.CommSettings = new CommunicationSettings(onSelectedInterfaceChanged) { Interfaces = interfaces };
            SetPaths(null);

            EventAggregator?.Unsubscribe<SettingsRequestCommand>(OnSettingsRequestCommand);
            EventAggregator?.Subscribe<SettingsRequestCommand>(OnSettingsRequestCommand);
        }

        public CommunicationSettings CommSettings { get; private set; }

        public GeneralSettings GeneralSettings { get; private set; }

        public string ApplicationDataFolder { get; private set; }

        public string SettingsFilePath { get { return Path.Combine(ApplicationDataFolder, SettingsFileName); } }

        private Action<SettingsType> SetMainWindowLayout { get; set; }

        /// <summary>
        /// Reads the general options: update check, hardware acceleration, remembered folders,
        /// logging and the proxy used to reach the internet.
        /// </summary>
        public void LoadInternetSettings()
        {
            XElement general = ReadSettingsFile()?.Element("general");
            if (general == null)
                return;

            GeneralSettings.IsCheckForUpdatesEnabled = (bool?)general.Attribute("checkForUpdates") ?? true;
            GeneralSettings.EnableHardwareAcceleration = (bool?)general.Attribute("enableHardwareAcceleration") ?? true;
            SetPaths(general.Element("paths"));

            XElement logging = general.Element("logging");
            if (logging != null)
            {
                GeneralSettings.IsLoggingEnabled = (bool?)logging.Attribute("enabled") ?? false;
                GeneralSettings.LoggingType = logging.Descendants("loggingType")
                    .Aggregate((LogTypes)0, (types, t) => types | (LogTypes)Enum.Parse(typeof(LogTypes), (string)t.Attribute("type")));
            }

            XElement proxy = general.Element("proxy");
            XElement proxySettings = proxy?.Element("settings");
            if (proxySettings != null)
            {
                GeneralSettings.Proxy.SetMode((string)proxy.Attribute("mode"));
                GeneralSettings.Proxy.SetType((string)proxySettings.Attribute("type"));
                GeneralSettings.Proxy.SetServer((string)proxySettings.Attribute("server"));
                GeneralSettings.Proxy.SetPort((string)proxySettings.Attribute("port"));
                GeneralSettings.Proxy.SetUsername((string)proxySettings.Attribute("username"));
                GeneralSettings.Proxy.SetPasswordRequired((string)proxySettings.Attribute("passwordRequired"));
                GeneralSettings.Proxy.SetPassword((string)proxySettings.Attribute("password"));
            }
        }

        /// <summary>
        /// Reads the communication options and the selected interface, then lets each interface
        /// announce itself. Without a saved selection the first interface (J-Link) is selected.
        /// </summary>
        public void LoadCommunicationSettings()
        {
            XElement communication = ReadSettingsFile()?.Element("communication");
            ISettings selected = null;
            // The J-Link device list comes from the library at its default place; it is filled
            // whenever it is still empty, settings file or not, so that a saved device or one given
            // on the command line (-d) can be selected.
            foreach (var @interface in CommSettings.Interfaces.Where(i => i.GetSettingsType() == SettingsType.SeggerJLinkSettings))
                FillJLinkDevices(@interface);
            if (communication != null)
            {
                CommSettings.EndianMode = (string)communication.Attribute("endianMode") == "Big" ? EndiannessMode.BigEndian : EndiannessMode.LittleEndian;
                CommSettings.StatisticsMode = (string)communication.Attribute("updateMode") == "symbols" ? StatisticsMode.SymbolsPerSecond : StatisticsMode.BytesPerSecond;
                CommSettings.SampleSpeed = (int?)communication.Attribute("sampleSpeed") ?? CommSettings.SampleSpeed;

                var saved = communication.Element("interfaces")?.Elements().ToList() ?? new List<XElement>();
                foreach (var @interface in CommSettings.Interfaces)
                {
                    // Each interface is matched to its saved element by the element's type name;
                    // one that saves nothing (JTAG UART) has none.
                    string type = (string)@interface.Save()?.Attribute("type");
                    XElement element = saved.FirstOrDefault(e => type != null && (string)e.Attribute("type") == type);
                    if (element == null)
                        continue;
                    LoadInterface(@interface, element.Element("configuration"));
                    if ((bool?)element.Attribute("selected") == true)
                        selected = @interface;
                }
            }

            CommSettings.SelectedInterface = selected ?? CommSettings.Interfaces.First();
            CommSettings.Load();
        }

        /// <summary>
        /// Lets every settings group finish its changes and writes them all to the settings file.
        /// </summary>
        public void PerformSavingProcess()
        {
            GeneralSettings.PerformSavingProcess();
            foreach (var @interface in CommSettings.Interfaces)
            {
                @interface.PerformSavingProcess();
            }

            Directory.CreateDirectory(ApplicationDataFolder);
            new XDocument(new XElement("settings", GeneralSettings.Save(), CommSettings.Save())).Save(SettingsFilePath);
        }

        /// <summary>
        /// Turns a J-Link interface name ("JTAG", "SWD", ...) into its type; an unknown name gives
        /// NONE, which leaves the interface unchanged.
        /// </summary>
        public JLinkType GetJLinkType(string value)
        {
            JLinkType type;
            return Enum.TryParse(value, true, out type) && Enum.IsDefined(typeof(JLinkType), type) ? type : JLinkType.NONE;
        }

        private void OnSettingsRequestCommand(SettingsRequestCommand command)
        {
            switch (command.Action)
            {
                case SettingsRequestCommand.CommandAction.RequestToSettings:
                    EventAggregator.SendMessage(new SettingsResponseCommand(command.GetInvokerId())
                    {
                        CommunicationSettings = CommSettings,
                        GeneralSettings = GeneralSettings
                    });
                    break;
                case SettingsRequestCommand.CommandAction.SaveSettings:
                    // The dialog edits the objects it was given, so saving them saves its changes.
                    PerformSavingProcess();
                    CommSettings.Load();
                    SetMainWindowLayout?.Invoke(CommSettings.SelectedInterface.GetSettingsType());
                    break;
                case SettingsRequestCommand.CommandAction.LoadSettings:
                    LoadInternetSettings();
                    LoadCommunicationSettings();
                    break;
            }
        }

        /// <summary>
        /// Reads back what the interface's Save wrote, through its own setters. Each kind is read
        /// in a method of its own, so reading one loads no other interface's class.
        /// </summary>
        private void LoadInterface(ISettings @interface, XElement configuration)
        {
            if (configuration == null)
                return;
            switch (@interface.GetSettingsType())
            {
                case SettingsType.SeggerJLinkSettings:
                    LoadJLink(@interface, configuration);
                    break;
                case SettingsType.TCPIPSettings:
                    LoadTcpIp(@interface, configuration);
                    break;
                case SettingsType.RS232Settings:
                    LoadSerialPort(@interface, configuration);
                    break;
                case SettingsType.USBSettings:
                    LoadUsb(@interface, configuration);
                    break;
                case SettingsType.CypressSettings:
                    LoadCypress(@interface, configuration);
                    break;
                case SettingsType.CMSISDAPSettings:
                    LoadCmsisDap(@interface, configuration);
                    break;
                case SettingsType.uVisionSettings:
                    LoadUVision(@interface, configuration);
                    break;
            }
        }

        private void LoadJLink(ISettings @interface, XElement configuration)
        {
            var jlink = (SeggerJLinkSettings)@interface;
            jlink.JLinkType = GetJLinkType((string)configuration.Element("type"));
            jlink.SetSpeed((int?)configuration.Element("speed") ?? jlink.SpeedValue);

            // The device is looked up in the list filled before; without the library no device is
            // selected.
            string device = (string)configuration.Element("device");
            if (!string.IsNullOrEmpty(device))
                jlink.SetSelectedDevice(device, (string)configuration.Element("manufacturer"));
            string path = (string)configuration.Element("path");
            if (!string.IsNullOrEmpty(path))
                jlink.DllFolder = path;
        }

        /// <summary>
        /// Reads the device list from the library at its default place, which also sets that place
        /// as the folder (a saved folder is read after this).
        /// </summary>
        private static void FillJLinkDevices(ISettings @interface)
        {
            var jlink = (SeggerJLinkSettings)@interface;
            if (jlink.SupportedDevices == null || !jlink.SupportedDevices.Any())
                jlink.SetTheDefaultSeggerJLinkDllFolder();
        }

        private static void LoadTcpIp(ISettings @interface, XElement configuration)
        {
            var tcp = (TCPIPSettings)@interface;
            // A host never set is saved empty, and the host setter refuses an empty value.
            if (!string.IsNullOrEmpty((string)configuration.Element("host")))
            {
                tcp.RemoteHost = (string)configuration.Element("host");
                tcp.RemotePort = (string)configuration.Element("port");
            }
            tcp.TimeOutValue = (int?)configuration.Element("timeout") ?? tcp.TimeOutValue;
            tcp.IsTimeOutEnabled = (bool?)configuration.Element("timeOutEnabled") ?? tcp.IsTimeOutEnabled;
            tcp.IsRunningInSafeMode = (bool?)configuration.Element("isRunningInSafeMode") ?? tcp.IsRunningInSafeMode;
            tcp.ErrorTimeIndex = (int?)configuration.Element("errorTimeIndex") ?? tcp.ErrorTimeIndex;
        }

        private static void LoadSerialPort(ISettings @interface, XElement configuration)
        {
            var rs232 = (RS232Settings)@interface;
            rs232.COMPort = (string)configuration.Element("com");
            rs232.BaudRate = (int?)configuration.Element("baud") ?? rs232.BaudRate;
            rs232.SetDataBits((string)configuration.Element("dataBits"));
            rs232.SetStopBits((string)configuration.Element("stopBits"));
            rs232.SetHandShake((string)configuration.Element("handshake"));
            rs232.SetParity((string)configuration.Element("parity"));
            rs232.SetDtrEnabled((string)configuration.Element("dtrEnabled"));
            rs232.SetRtsEnabled((string)configuration.Element("rtsEnabled"));
            rs232.TimeOutValue = (int?)configuration.Element("timeout") ?? rs232.TimeOutValue;
            rs232.IsTimeOutEnabled = (bool?)configuration.Element("timeOutEnabled") ?? rs232.IsTimeOutEnabled;
            rs232.IsRunningInSafeMode = (bool?)configuration.Element("isRunningInSafeMode") ?? rs232.IsRunningInSafeMode;
            rs232.ErrorTimeIndex = (int?)configuration.Element("errorTimeIndex") ?? rs232.ErrorTimeIndex;
            rs232.IsCheckSum_Enabled = (bool?)configuration.Element("isCheckSum_Enabled") ?? rs232.IsCheckSum_Enabled;
            rs232.Is_CustomBaudRate = (bool?)configuration.Element("is_CustomBaudRate") ?? rs232.Is_CustomBaudRate;
            rs232.CustomBaudRate = (int?)configuration.Element("customBaudRate") ?? rs232.CustomBaudRate;
        }

        private static void LoadUsb(ISettings @interface, XElement configuration)
        {
            var usb = (USBSettings)@interface;
            usb.DevicePath = (string)configuration.Element("devicePath") ?? usb.DevicePath;
            usb.TimeOutValue = (uint?)configuration.Element("timeout") ?? usb.TimeOutValue;
            usb.IsTimeOutEnabled = (bool?)configuration.Element("timeOutEnabled") ?? usb.IsTimeOutEnabled;
        }

        private static void LoadCypress(ISettings @interface, XElement configuration)
        {
            var cypress = (CypressSettings)@interface;
            PSoCFamily family;
            if (Enum.TryParse((string)configuration.Element("TargetFamily"), out family))
                cypress.TargetFamily = family;
            // The port comes first: choosing a port resets the interface and voltage for it.
            cypress.SelectedPort = (string)configuration.Element("SelectedPort") ?? cypress.SelectedPort;
            XElement debugger = configuration.Element("Debugger");
            cypress.SetFrequency((string)debugger?.Element("Frequency"));
            cypress.SetInterface((string)debugger?.Element("Interface"));
            cypress.SetConnector((string)debugger?.Element("Connector"));
            cypress.SetVoltage((string)debugger?.Element("Voltage"));
        }

        private static void LoadCmsisDap(ISettings @interface, XElement configuration)
        {
            ((CMSIS_DAPSettings)@interface).Load(configuration.Element("DeviceFirmware"), configuration.Element("DeviceIndex"),
                configuration.Element("DeviceName"), configuration.Element("DeviceProduct"), configuration.Element("DeviceSerialNumber"),
                configuration.Element("DeviceVendor"), configuration.Element("DeviceVendorId"), configuration.Element("UseSWJ"),
                configuration.Element("DebuggerMaxClock"), configuration.Element("DebuggerPort"));
        }

        private static void LoadUVision(ISettings @interface, XElement configuration)
        {
            var uVision = (uVision_Settings)@interface;
            uVision.Command = (string)configuration.Element("Command") ?? uVision.Command;
            uVision.Port = (int?)configuration.Element("Port") ?? uVision.Port;
            uVision.RunMode = uVision.SetRunMode((string)configuration.Element("RunMode"));
        }

        private static IList<ISettings> CreateInterfaces()
        {
            AppSettings.SetMessageDelegate setMessage = SetStatusBarMessage;
            return new List<ISettings>
            {
                new SeggerJLinkSettings(setMessage), new RS232Settings(setMessage, false), new TCPIPSettings(setMessage),
                new USBSettings(setMessage), new CMSIS_DAPSettings(setMessage), new CypressSettings(setMessage),
                new JTAGUARTSettings(setMessage), new uVision_Settings(setMessage), new AnalogDevices_Settings(setMessage),
                new CloudOnlySettings(setMessage)
            };
        }

        /// <summary>
        /// Fills the path manager with the saved folders; a folder not saved is the application
        /// data folder.
        /// </summary>
        private void SetPaths(XElement paths)
        {
            ApplicationPathManager.Instance.ClearPaths();
            foreach (AppSettings.PathType type in Enum.GetValues(typeof(AppSettings.PathType)).Cast<AppSettings.PathType>().Distinct())
            {
                string saved = paths?.Elements("path").Where(p => Enum.Parse(typeof(AppSettings.PathType), (string)p.Attribute("type")).Equals(type))
                    .Select(p => (string)p.Attribute("value")).FirstOrDefault();
                ApplicationPathManager.Instance.AddPath(saved ?? ApplicationDataFolder, saved == null, type);
            }
        }

        private XElement ReadSettingsFile()
        {
            return File.Exists(SettingsFilePath) ? XDocument.Load(SettingsFilePath).Root : null;
        }

        private static void SetStatusBarMessage(AppSettings.MessagePosition position, string message, bool isSelected)
        {
            EventAggregator?.SendMessage(new StatusBarRequestCommand(EventAggregatorRequesterId)
            {
                Position = position,
                Message = message,
                Status = isSelected
            });
        }
    }
}
