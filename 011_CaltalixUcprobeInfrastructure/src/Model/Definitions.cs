namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Common;
    using ComponentArt.Win.DataVisualization.Gauges;
    using Caltalix.Ucprobe.Infrastructure.License;
    using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces;
    using Caltalix.Ucprobe.Licensing.Shared.Data;

    /// <summary>
    /// Application-wide definitions: the states, screen, control and part kinds, the delegates the
    /// modules hand each other, and the shared services and helpers every part reads.
    /// </summary>
    [CLSCompliant(false)]
    public static partial class Definitions
    {
        #region Delegates

        /// <summary>
        /// Pastes the serialized objects of a screen at the location.
        /// </summary>
        public delegate void Paste_ScreenObjectsDelegate(XElement root, PersistanceOperation operation, Point location);

        /// <summary>
        /// Applies an action (add, activate, delete...) to a screen.
        /// </summary>
        public delegate void Set_ScreenActionDelegate(UserControl screen, ScreenAction action);

        /// <summary>
        /// Returns the unique id of the first screen.
        /// </summary>
        public delegate string GetFirstScreenUniqueIdDelegate();

        #endregion

        #region Enums

        /// <summary>
        /// The application only ever runs (Started) or is stopped for editing (Stopped); the other
        /// names are those the modules compare the same two states under.
        /// </summary>
        public enum ApplicationState
        {
            NotValid,
            Started,
            Starting = Started,
            Running = Started,
            STOP = Started,
            DESIGN = Started,
            FullScreenMode = Started,
            ConnectedToTarget = Started,
            Stopped,
            Ready = Stopped,
            DEBUG = Stopped,
            EDIT = Stopped,
            System = Stopped,
            Presenting = Stopped,
            WithControls = Stopped,
            ConnectedAndClient = Stopped,
            TargetNotConnected = Stopped
        }

        /// <summary>
        /// The kinds of screen. The first name of each kind is the one the workspace reader
        /// expects; the others are the names parts create or compare the same kind under. A saved
        /// ScreenType is written with ToString, which may give any name of the kind.
        /// </summary>
        public enum ScreenType
        {
            None,
            NONE = None,
            Undefined,
            DataScreen,
            DataInspector = DataScreen,
            GridView = DataScreen,
            ObjectExplorer = DataScreen,
            LiveSpreadsheet,
            MemoryDumpScreen,
            MemoryDump = MemoryDumpScreen,
            MemDump = MemoryDumpScreen,
            KernelAwarenssScreen,
            KernelAwarenessScreen = KernelAwarenssScreen,
            KernelAwareness = KernelAwarenssScreen,
            OS3KernelAwareness = KernelAwarenssScreen,
            KA_Awareness = KernelAwarenssScreen,
            OS_V_KernelScreen,
            OS_V_KernelAwareness = OS_V_KernelScreen,
            OSV_KernelAwareness = OS_V_KernelScreen,
            KernelAwarenessScreen_OS_V = OS_V_KernelScreen,
            KernelAwarenessScreen_Simple = OS_V_KernelScreen,
            Kernel_Awareness_II = OS_V_KernelScreen,
            OSV_Full = OS_V_KernelScreen,
            ATOMIC_Awareness = OS_V_KernelScreen,
            OS2_KernelAwareness,
            OS2KernelAwarenessScreen = OS2_KernelAwareness,
            OS2KernelAwareness = OS2_KernelAwareness,
            OS2_KA_Awareness = OS2_KernelAwareness,
            TCP_IP_Awareness,
            TCP_IP_AwarenessScreen = TCP_IP_Awareness,
            OS3TCP_IP_Awareness = TCP_IP_Awareness,
            TCPIPStack = TCP_IP_Awareness,
            TCP_IP_Awareness_STR9 = TCP_IP_Awareness,
            OS_V_TCP_IP_Awareness,
            OSV_TCP_IP_Awareness = OS_V_TCP_IP_Awareness,
            OSV_TCPIPStack = OS_V_TCP_IP_Awareness,
            TCP_IP_AwarenessScreen_Simple = OS_V_TCP_IP_Awareness,
            TCP_IP_Awareness_LPC24XX = OS_V_TCP_IP_Awareness,
            TCP_IP_V5 = OS_V_TCP_IP_Awareness,
            USB_Awareness,
            USB_AwarenessScreen = USB_Awareness,
            USB = USB_Awareness,
            Lib_Awareness,
            Lib_AwarenessScreen = Lib_Awareness,
            Oscilloscope_Screen,
            OscilloscopeScreen = Oscilloscope_Screen,
            OsciloscopeScreen = Oscilloscope_Screen,
            Oscilloscope = Oscilloscope_Screen
        }

        /// <summary>
        /// The kinds of control. The first name of each kind is the one its control dispatcher
        /// creates it under; the others are the names the screens and nodes compare it with.
        /// </summary>
        public enum ControlType
        {
            BitControl, BitmapCtrl, Bitmap = BitmapCtrl, CheckboxCtrl, CheckBoxControl = CheckboxCtrl, CommandTriggerCtrl,
            CompassControl, Compass = CompassControl, Cube3DControl, Cube3D = Cube3DControl,
            CustomXyGraph, CustomGraph = CustomXyGraph, CustomXYChart = CustomXyGraph, Cylinder,
            DataBoolean, DataDecimal, DataHex, DataLEDs, DataMultipleLEDs, DataMultipleLEDsExt, DataMultipleProgressBar,
            DataProgressBar, DataLoggerCtrl, DataLogger = DataLoggerCtrl, DataLogging = DataLoggerCtrl,
            Graph, XYGraph = Graph, HidControl, HIDControl = HidControl, HLinear, HalfDonut, Histogram,
            iPhoneSliderCtrl, IPhoneScale = iPhoneSliderCtrl, iPhoneSwitchCtrl, IPhoneSwitch = iPhoneSwitchCtrl,
            LEDsControl, LEDs = LEDsControl, Linear, Numeric, DataNumericalIndicator = Numeric,
            NumericUpDownCtrl, NumericUpDownControl = NumericUpDownCtrl, Oscilloscope, PushButtonCtrl, PushButton = PushButtonCtrl,
            Quadrant, RgbPalette, RGBPalette = RgbPalette, Radial, RadioButtonsControl, RadioButtons = RadioButtonsControl,
            RepeatButtonCtrl, ButtonMatrix = RepeatButtonCtrl, Semicircle, SliderCtrl, DataScale = SliderCtrl,
            SliderHCtrl, DataFillPalette = SliderHCtrl, Sparkline, SpreadsheetCtrl, Spreadsheet = SpreadsheetCtrl,
            TbGraph, TBChart = TbGraph, TBCharts = TbGraph, TargetConfig, TerminalWindowCtrl, TerminalWindow = TerminalWindowCtrl,
            TextButtonCtrl, TextTool = TextButtonCtrl, DataText = TextButtonCtrl, TextboxControl, Thermometer,
            ToggleButtonCtrl, ToggleButton = ToggleButtonCtrl, TreeViewCtrl, TreeView = TreeViewCtrl, TreeViewControl = TreeViewCtrl,
            TriggerCtrl, Trigger = TriggerCtrl
        }

        /// <summary>
        /// The three graph kinds: line (Graph2), area drawn as a mountain (Graph4) and marker
        /// drawn as a scatter (Graph3), under the names graphs are created, drawn and edited by.
        /// </summary>
        public enum ChartType
        {
            LINECHART,
            ChartLine = LINECHART,
            Lines = LINECHART,
            AREACHART,
            ChartMountain = AREACHART,
            Steps = AREACHART,
            MARKERCHART,
            Scatter = MARKERCHART
        }

        public enum PersistanceOperation
        {
            Load,
            LOAD = Load,
            ONLOADING,
            Duplicate,
            DUPLICATE = Duplicate,
            PASTE,
            Import
        }

        public enum InterfaceType
        {
            APPLICATION_INTERFACE,
            Analog_Devices,
            CCES,
            CMSIS_DAP,
            Cypress,
            CYPRESS = Cypress,
            CloudOnly,
            HEWTargetServer,
            JLINK,
            SeggerJLink,
            JtagUART,
            RS232,
            Serial,
            TCPIP,
            TcpIp = TCPIP,
            USB,
            uVision
        }

        public enum AwarenessType
        {
            Kernel,
            KernelAwarenessScreen,
            TCP_IP,
            Lib_Awareness,
            Analysis
        }

        public enum KernelAwarenessPart
        {
            None,
            NONE = None,
            Part_0,
            Tasks, Task = Tasks, TasksAwareness = Tasks,
            Queues, MessageQueues, MessageQueue = MessageQueues, Message_Queues = MessageQueues,
            Mailboxes, Mailbox = Mailboxes, Tools = Mailboxes,
            Semaphores, Semaphore = Semaphores, Semaphones = Semaphores,
            Mutexes, Mutex = Mutexes, OS2_KA_Mutexes = Mutexes,
            EventFlags, EventFlag = EventFlags, Eventflags = EventFlags, OS2_KA_EventFlags = EventFlags,
            MemoryPartitions, MemoryPartition = MemoryPartitions, MEMORY_PARTITIONS = MemoryPartitions,
            Timers, Timer = Timers, TIMERS = Timers, OS2_KA_Timers = Timers,
            TickLists, Tick = TickLists,
            Constants, Constant = Constants, Os_II_Constants = Constants,
            Miscellaneous, DEBUG
        }

        public enum TCP_IP_Awareness_Part
        {
            None,
            NONE = None,
            KA_NONE,
            Unknown,
            Main,
            Overview, Tcp_Ip_Overview = Overview,
            Constants,
            TCP_IP_Task,
            InterfaceStatistics, Interface_Statistics = InterfaceStatistics, P5 = InterfaceStatistics,
            IP, IP_NBR,
            ARP, NetArpCache,
            TCP, UDP,
            AllSockets, BSD_Sockets,
            Connections, CONNECTIONS = Connections,
            Timers, TIMERS = Timers,
            DHCP_Reporter,
            HTTPServer,
            CreateFrame
        }

        public enum NodeType
        {
            Project,
            Screen,
            OSVScreen,
            DataNode,
            Data
        }

        /// <summary>
        /// The formats GetFormattedValue turns a value into.
        /// </summary>
        public enum Format
        {
            DEC,
            Decimal,
            FOUR_DIGITS_DEC,
            THREE_DECIMAL,
            UInt,
            Unsigned_Integer,
            Hex,
            HEX = Hex,
            HexadecimalUpperCase0X,
            Radix16,
            BIN,
            BOOL,
            FormattedFloat,
            String,
            TIME_STAMP,
            DEBUG,
            // The tick list reads the values it shows under this name back as decimal numbers.
            Hexadecimal = DEC
        }

        public enum ObjectEvent
        {
            Selected,
            UnSelected
        }

        /// <summary>
        /// The help documents shipped in the Help folder beside the program.
        /// </summary>
        public enum HelpPdfs
        {
            USERS_MANUAL,
            Users = USERS_MANUAL,
            TARGET_SETUP,
            TargetManual = TARGET_SETUP,
            ClientGeneralErrors
        }

        public enum ScreenAction
        {
            Add,
            Create = Add,
            Activate,
            SetActive = Activate,
            Delete
        }


        public enum ApplicationVersion
        {
            Full
        }

        /// <summary>
        /// The drawing tool a diagram shape was made with.
        /// </summary>
        public enum DrawingRibbonTool
        {
            None,
            NONE = None,
            Text,
            TEXT = Text,
            Image,
            IMAGE = Image,
            Rectangle,
            RECTANGLE = Rectangle,
            Ellipse,
            ELLIPSE = Ellipse
        }

        /// <summary>
        /// The shapes a drawing node is made as, under the names the screen's drawing tools and
        /// the toolbox's drawing entries give (each a path in SfDiagram's BasicShapes).
        /// </summary>
        public enum DrawingShapeType
        {
            None,
            Rectangle,
            Ellipse
        }

        /// <summary>
        /// The brush of the selected objects a picked colour goes to.
        /// </summary>
        public enum CurrentBrush
        {
            None,
            Fill,
            Stroke,
            LabelForeground,
            LabelBackground
        }

        /// <summary>
        /// How a connector is routed.
        /// </summary>
        public enum ConnectType
        {
            Straight,
            Orthogonal,
            Bezier
        }
        #endregion

        #region Shared services and state

        // The main window and its event are held untyped so that this class loads where WPF's
        // types are not at hand (the tests under Mono); they are typed where they are read.
        private static object _mainWindow;

        private static Delegate _onMainWindowDefined;

        /// <summary>
        /// Raised once the main window is known.
        /// </summary>
        public static event Action<Window> OnMainWindowDefined
        {
            add { _onMainWindowDefined = Delegate.Combine(_onMainWindowDefined, value); }
            remove { _onMainWindowDefined = Delegate.Remove(_onMainWindowDefined, value); }
        }

        /// <summary>
        /// The application's main window, owner of the dialogs.
        /// </summary>
        public static Window MainWindow
        {
            get { return (Window)_mainWindow; }
            set
            {
                _mainWindow = value;
                if (value != null)
                {
                    (_onMainWindowDefined as Action<Window>)?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Gives every registrable object its unique name.
        /// </summary>
        public static INamingService NamingService { get; set; }

        /// <summary>
        /// Carries the messages between the modules.
        /// </summary>
        public static IDispatcherEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// The version number read from the target's OS debug symbol (0 while unknown).
        /// </summary>
        public static double OSDbg_VersionNumber { get; set; }

        public static Color GreenSolidColor => Colors.Green;
        public static Color YellowSolidColor => Colors.Yellow;
        public static Color RedSolidColor => Colors.Red;

        #endregion

        #region Helpers

        /// <summary>
        /// Parses an enum member from its name (case ignored).
        /// </summary>
        public static T StrToEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// The font families installed on the machine, sorted by name.
        /// </summary>
        public static RegisteredFonts GetRegisteredFonts()
        {
            var result = new RegisteredFonts();
            result.AddRange(Fonts.SystemFontFamilies.OrderBy(f => f.Source));
            return result;
        }

        /// <summary>
        /// Opens a help document at the page.
        /// </summary>
        public static void OpenPdf(HelpPdfs pdf, int page)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", pdf + ".pdf");
            // If the document is not installed, nothing happens, as for the user manual.
            if (File.Exists(path))
                Process.Start(new Uri(path).AbsoluteUri + "#page=" + page);
        }

        /// <summary>
        /// Makes the path relative to the folder of the reference file.
        /// </summary>
        public static string ToRelativePath(string referenceFile, string path)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(referenceFile) || !Path.IsPathRooted(path))
            {
                return path;
            }

            var baseUri = new Uri(Path.GetFullPath(referenceFile));
            var relative = baseUri.MakeRelativeUri(new Uri(Path.GetFullPath(path)));
            return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Resolves a path relative to the folder of the reference file.
        /// </summary>
        public static string ToAbsolutePath(string referenceFile, string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
            {
                return path;
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(referenceFile)) ?? string.Empty;
            return Path.GetFullPath(Path.Combine(folder, path));
        }

        /// <summary>
        /// When the file is missing where the path says, looks for it by name beside the workspace
        /// file; true with the path found there.
        /// </summary>
        public static bool GetRelativePathToLookAt(string path, string workspaceFilePath, out string fileToLook)
        {
            fileToLook = path;
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(workspaceFilePath) || File.Exists(path))
            {
                return false;
            }

            string candidate = ToAbsolutePath(workspaceFilePath, Path.GetFileName(path));
            if (!File.Exists(candidate))
            {
                return false;
            }

            fileToLook = candidate;
            return true;
        }

        #endregion

        #region Value formatting

        /// <summary>
        /// Decodes the raw bytes of a target value (little-endian) by its C data type and size:
        /// float and double as IEEE numbers, types whose name says "unsigned" (and pointers or
        /// unknown types) as unsigned integers, other integer types as signed ones. The text is
        /// invariant, so callers can parse it back; hexadecimal gives "0x" and upper-case digits.
        /// </summary>
        public static object GetFormattedValue(this string dataType, int size, byte[] value, bool hexadecimal = false)
        {
            if (value == null || value.Length == 0 || size <= 0)
            {
                return string.Empty;
            }

            string type = (dataType ?? string.Empty).ToLowerInvariant();
            var bytes = new byte[8];
            Array.Copy(value, bytes, Math.Min(Math.Min(size, value.Length), 8));

            if (!hexadecimal && type.Contains("float") && size == 4)
            {
                return BitConverter.ToSingle(bytes, 0).ToString(CultureInfo.InvariantCulture);
            }

            if (!hexadecimal && type.Contains("double") && size == 8)
            {
                return BitConverter.ToDouble(bytes, 0).ToString(CultureInfo.InvariantCulture);
            }

            ulong raw = BitConverter.ToUInt64(bytes, 0);
            if (hexadecimal)
            {
                return "0x" + raw.ToString("X" + (Math.Min(size, 8) * 2), CultureInfo.InvariantCulture);
            }

            bool signed = !type.Contains("unsigned") && !type.Contains("*") &&
                          (type.Contains("int") || type.Contains("short") || type.Contains("long") ||
                           type.Contains("char") || type.Contains("signed"));
            if (signed && size < 8)
            {
                int shift = 64 - size * 8;
                return ((long)(raw << shift) >> shift).ToString(CultureInfo.InvariantCulture);
            }

            return signed ? ((long)raw).ToString(CultureInfo.InvariantCulture) : raw.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats a number (or its text) in the given format; text that is not a number comes
        /// back as it is.
        /// </summary>
        public static object GetFormattedValue(Format format, object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var inv = CultureInfo.InvariantCulture;
            if (format == Format.String || format == Format.DEBUG)
            {
                return Convert.ToString(value, inv);
            }

            double number;
            if (!double.TryParse(Convert.ToString(value, inv), NumberStyles.Any, inv, out number))
            {
                return Convert.ToString(value, inv);
            }

            long integer = number < 0 ? (long)number : (long)(ulong)number;
            switch (format)
            {
                case Format.DEC:
                case Format.Decimal:
                    return number == Math.Truncate(number) ? integer.ToString(inv) : number.ToString(inv);
                case Format.UInt:
                case Format.Unsigned_Integer:
                    return unchecked((ulong)integer).ToString(inv);
                case Format.FOUR_DIGITS_DEC:
                    return integer.ToString("D4", inv);
                case Format.THREE_DECIMAL:
                    return number.ToString("F3", inv);
                case Format.Hex:
                case Format.Radix16:
                    return integer.ToString("X", inv);
                case Format.HexadecimalUpperCase0X:
                    return "0x" + integer.ToString("X", inv);
                case Format.BIN:
                    return Convert.ToString(integer, 2);
                case Format.BOOL:
                    return (number != 0).ToString(inv);
                case Format.FormattedFloat:
                    return number.ToString("0.######", inv);
                case Format.TIME_STAMP:
                    return integer.ToString("N0", inv);
                default:
                    return number.ToString(inv);
            }
        }

        /// <summary>
        /// Formats the number in the text with a composite format such as "{0:#,##0.00}"; text that
        /// is not a number comes back as it is.
        /// </summary>
        public static string GetFormattedDoubleValue(string format, string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out number))
            {
                return value;
            }

            return string.Format(CultureInfo.CurrentCulture, format, number);
        }

        /// <summary>
        /// Two upper-case hexadecimal digits of the byte.
        /// </summary>
        public static string ConvertToHex(byte value)
        {
            return value.ToString("X2", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Saved settings to values

        public static UpdateStyle GetTypeOfUpdateStyle(string value)
        {
            return StrToEnum<UpdateStyle>(value);
        }

        public static ColorStopTransition GetTransitionMode(string value)
        {
            return StrToEnum<ColorStopTransition>(value);
        }

        public static ColorStopMappingMode GetMappingMode(string value)
        {
            return StrToEnum<ColorStopMappingMode>(value);
        }

        public static ComparisonType GetComparison(string value)
        {
            return StrToEnum<ComparisonType>(value);
        }

        public static ChartType GetChartType(string value)
        {
            return StrToEnum<ChartType>(value);
        }

        public static HorizontalAlignment GetHorizontalAlignment(string value)
        {
            return StrToEnum<HorizontalAlignment>(value);
        }

        public static VerticalAlignment GetVerticalAlignment(string value)
        {
            return StrToEnum<VerticalAlignment>(value);
        }

        public static TextAlignment GetTextAlignment(string value)
        {
            return StrToEnum<TextAlignment>(value);
        }

        #endregion

        #region Machine and edition

        /// <summary>
        /// What the error reports tell about this machine.
        /// </summary>
        public static Computer GetComputerInfo()
        {
            return new Computer
            {
                ComputerName = Environment.MachineName,
                WindowsVersion = Environment.OSVersion.VersionString,
                Culture = CultureInfo.CurrentCulture.Name,
                TimeZone = TimeZoneInfo.Local.Id,
                HasInternet = NetworkInterface.GetIsNetworkAvailable(),
                DateComputer = DateTime.Now
            };
        }

        /// <summary>
        /// The edition's name as the messages show it (Evaluation_Educational as
        /// "Evaluation/Educational").
        /// </summary>
        public static string GetVersion(this LicenseDefinitions.Version version)
        {
            return version.ToString().Replace('_', '/');
        }

        #endregion
    }
}
