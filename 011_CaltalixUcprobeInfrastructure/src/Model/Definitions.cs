namespace Caltalix.Ucprobe.Infrastructure.Model
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Common;

    /// <summary>
    /// Application-wide definitions: the states, screen, control and part kinds, the delegates the
    /// modules hand each other, and the shared services and helpers every part reads.
    /// </summary>
    [CLSCompliant(false)]
    public partial class Definitions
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

        public enum ApplicationState
        {
            NotValid,
            Starting,
            Started,
            Ready,
            Running,
            Stopped,
            STOP,
            DEBUG,
            DESIGN,
            EDIT,
            System,
            Presenting,
            FullScreenMode,
            WithControls,
            ConnectedAndClient,
            ConnectedToTarget,
            TargetNotConnected
        }

        public enum ScreenType
        {
            None,
            NONE = None,
            Undefined,
            DataScreen,
            DataInspector,
            GridView,
            LiveSpreadsheet,
            ObjectExplorer,
            MemoryDumpScreen,
            MemoryDump,
            MemDump,
            KernelAwarenssScreen,
            KernelAwarenessScreen,
            KernelAwareness,
            KernelAwarenessScreen_Simple,
            KernelAwarenessScreen_OS_V,
            Kernel_Awareness_II,
            KA_Awareness,
            ATOMIC_Awareness,
            OS2_KernelAwareness,
            OS2KernelAwareness,
            OS2KernelAwarenessScreen,
            OS2_KA_Awareness,
            OS3KernelAwareness,
            OS3TCP_IP_Awareness,
            OS_V_KernelScreen,
            OS_V_KernelAwareness,
            OSV_KernelAwareness,
            OSV_Full,
            OS_V_TCP_IP_Awareness,
            OSV_TCP_IP_Awareness,
            OSV_TCPIPStack,
            TCP_IP_Awareness,
            TCP_IP_AwarenessScreen,
            TCP_IP_AwarenessScreen_Simple,
            TCP_IP_Awareness_LPC24XX,
            TCP_IP_Awareness_STR9,
            TCP_IP_V5,
            TCPIPStack,
            Lib_Awareness,
            Lib_AwarenessScreen,
            USB_Awareness,
            USB_AwarenessScreen,
            USB,
            Oscilloscope_Screen,
            OscilloscopeScreen,
            OsciloscopeScreen,
            Oscilloscope
        }

        public enum ControlType
        {
            BitControl, Bitmap, BitmapCtrl, ButtonMatrix, CheckBoxControl, CheckboxCtrl, CommandTriggerCtrl,
            Compass, CompassControl, Cube3D, Cube3DControl, CustomGraph, CustomXYChart, CustomXyGraph, Cylinder,
            DataBoolean, DataDecimal, DataFillPalette, DataHex, DataLEDs, DataLogger, DataLoggerCtrl, DataLogging,
            DataMultipleLEDs, DataMultipleLEDsExt, DataMultipleProgressBar, DataNumericalIndicator, DataProgressBar,
            DataScale, DataText, Graph, HidControl, HIDControl = HidControl, HLinear, HalfDonut, Histogram,
            IPhoneScale, IPhoneSwitch, LEDs, LEDsControl, Linear, Numeric, NumericUpDownControl, NumericUpDownCtrl,
            Oscilloscope, PushButton, PushButtonCtrl, Quadrant, RgbPalette, RGBPalette = RgbPalette, Radial,
            RadioButtons, RadioButtonsControl, RepeatButtonCtrl, Semicircle, SliderCtrl, SliderHCtrl, Sparkline,
            Spreadsheet, SpreadsheetCtrl, TBChart, TBCharts, TargetConfig, TbGraph, TerminalWindow, TerminalWindowCtrl,
            TextButtonCtrl, TextTool, TextboxControl, Thermometer, ToggleButton, ToggleButtonCtrl, TreeView,
            TreeViewControl, TreeViewCtrl, Trigger, TriggerCtrl, XYGraph, iPhoneSliderCtrl, iPhoneSwitchCtrl
        }

        public enum ChartType
        {
            LINECHART,
            AREACHART,
            MARKERCHART,
            ChartLine,
            ChartMountain,
            Lines,
            Scatter,
            Steps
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
            Tasks, Task, TasksAwareness,
            Queues, MessageQueue, MessageQueues, Message_Queues,
            Mailbox, Mailboxes,
            Semaphore, Semaphores, Semaphones,
            Mutex, Mutexes,
            EventFlag, EventFlags, Eventflags = EventFlags,
            MemoryPartition, MemoryPartitions, MEMORY_PARTITIONS,
            Timer, Timers, TIMERS = Timers,
            Tick, TickLists,
            Constant, Constants, Os_II_Constants,
            OS2_KA_EventFlags, OS2_KA_Mutexes, OS2_KA_Timers,
            Miscellaneous, Tools, DEBUG
        }

        public enum TCP_IP_Awareness_Part
        {
            None,
            NONE = None,
            KA_NONE,
            Unknown,
            Main,
            Overview, Tcp_Ip_Overview,
            Constants,
            TCP_IP_Task,
            InterfaceStatistics, Interface_Statistics,
            IP, IP_NBR,
            ARP, NetArpCache,
            TCP, UDP,
            AllSockets, BSD_Sockets,
            Connections, CONNECTIONS = Connections,
            Timers, TIMERS = Timers,
            DHCP_Reporter,
            HTTPServer,
            CreateFrame,
            P5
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
            Hexadecimal,
            HexadecimalUpperCase0X,
            Radix16,
            BIN,
            BOOL,
            FormattedFloat,
            String,
            TIME_STAMP,
            DEBUG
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
            Create,
            Activate,
            SetActive,
            Delete
        }

        #endregion

        #region Shared services and state

        private static Window _mainWindow;

        /// <summary>
        /// Raised once the main window is known.
        /// </summary>
        public static event Action<Window> OnMainWindowDefined;

        /// <summary>
        /// The application's main window, owner of the dialogs.
        /// </summary>
        public static Window MainWindow
        {
            get { return _mainWindow; }
            set
            {
                _mainWindow = value;
                if (value != null)
                {
                    OnMainWindowDefined?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Gives every registrable object its unique name.
        /// </summary>
        public static INamingService NamingService { get; set; }

        /// <summary>
        /// The version number read from the target's OS debug symbol (0 while unknown).
        /// </summary>
        public static double OSDbg_VersionNumber { get; set; }

        public static Color GreenSolidColor = Colors.Green;
        public static Color YellowSolidColor = Colors.Yellow;
        public static Color RedSolidColor = Colors.Red;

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
    }
}
