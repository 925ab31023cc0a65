using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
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

        private static void LoadInterface(ISettings @interface, XElement configuration)
        {
            if (configuration == null)
                return;
            // A host never set is saved empty, and the host setter refuses an empty value.
            if (@interface is TCPIPSettings tcp && !string.IsNullOrEmpty((string)configuration.Element("host")))
            {
                tcp.RemoteHost = (string)configuration.Element("host");
                tcp.RemotePort = (string)configuration.Element("port");
            }
            else if (@interface.GetSettingsType() == SettingsType.RS232Settings)
            {
                LoadSerialPort(@interface, configuration);
            }
        }

        private static void LoadSerialPort(ISettings @interface, XElement configuration)
        {
            var rs232 = (RS232Settings)@interface;
            rs232.COMPort = (string)configuration.Element("com");
            rs232.BaudRate = (int?)configuration.Element("baud") ?? rs232.BaudRate;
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
