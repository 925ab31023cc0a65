/*
 * Drives the kernel-awareness Tasks grid by polling a target's task control blocks (TCBs) through
 * the symbol dispatcher and filling one Ka3TaskRow per task. Start resolves the list head and the
 * TCB member layout from symbol information. It then sends one-shot reads for the task count,
 * statistics flag, current-TCB pointer, structure size, clock frequency and list head. Replies
 * arrive through Update, which dispatches on the symbol name. The walk reads one TCB at a time,
 * fills the current row, chains optional name reads, and at a zero next pointer ends the pass and
 * restarts from the head. Four reply flags gate the walk, and Init must run before Start because
 * it creates the view and the Rows collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Tasks;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Tasks
{
    /// <summary>
    /// Read results reach this object through the Update override, and PropertyChanged tells the
    /// view about changes to Rows and StatisticsStatus.
    /// </summary>
    public sealed class TasksViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged
    {
        #region Symbol Names
        /// <summary>
        /// Pointer to the running task's TCB. It is asked for again after each reply, so the grid
        /// keeps marking which row is current.
        /// </summary>
        private const string OSTCBCurPtr_SymbolName = "OSTCBCurPtr";
        /// <summary>
        /// Replaces the generic missing-symbols text whenever the list head is among the missing
        /// symbols.
        /// </summary>
        private const string LinkedListPtrErrMessage = "In order to display OS variables in this screen, set the macro OS_CFG_DBG_EN to 1 in your os_cfg.h file and make sure to call the function OSStatTaskCPUUsageInit() to initialize the statistics and rebuild the ELF file.";
        /// <summary>
        /// Passed as the count for every ReadWithCounter request. Update asks again only for the
        /// count and the current-TCB pointer, so those two are polled continuously.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;
        #region Constants
        private const string EventAggregatorRequesterId = "TasksViewModel";
        #endregion

        #region Variables

        #region Awareness
        /// <summary>
        /// Task count. Its first reply after Start sizes Rows, and later replies are compared with
        /// the configured count to detect a change.
        /// </summary>
        private const string AwarenessCount_SymbolName = "OSTaskQty";
        /// <summary>
        /// Size in bytes of one TCB. It is stored in the linked list and used as the length of
        /// every structure read.
        /// </summary>
        private const string AwarenessStructureSize_SymbolName = "OSDbg_TCBSize";
        /// <summary>
        /// Head of the TCB list. It is required, and it is read again at the end of each pass to
        /// restart the walk.
        /// </summary>
        private const string AwarenessLinkedListPointer = "OSTaskDbgListPtr";
        /// <summary>
        /// Required structure whose member symbols supply the offsets, types and sizes that are
        /// reused at every TCB address.
        /// </summary>
        private const string AwarenessGenericStructure_SymbolName = "OSIdleTaskTCB";
        #endregion

        #region Generic fields
        /// <summary>
        /// Names given to the string reads built in AskForName and AskForDbgName, so their replies
        /// can be told apart in SetUpdateForStructureMembers.
        /// </summary>
        private const string ResolvedName_SymbolName = "ResolvedName";
        private const string ResolvedDbgName_SymbolName = "ResolvedDbgName";
        #endregion

        #region Resolved symbols
        /// <summary>
        /// Timestamp frequency in hertz, used when its address resolves. Otherwise the board
        /// frequency, already in MHz, is read instead.
        /// </summary>
        private const string CpuClockFreqInMhzSymbolPath = "CPU_TS_TmrFreq_Hz";
        private const string BspCpuClockFreqInMhzSymbolPath = "BSP_CPU_ClkFreq_MHz";
        #endregion
        #region StructFields
        /// <summary>
        /// Each member is looked up as OSIdleTaskTCB plus a dot and the member name. Each is
        /// optional and is only added to the linked list when it resolves.
        /// </summary>
        private const string NamePtr_SymbolName = "NamePtr";
        private const string Prio_SymbolName = "Prio";
        private const string State_SymbolName = "TaskState";
        private const string PendOn_SymbolName = "PendOn";
        private const string DbgNamePtr_SymbolName = "DbgNamePtr";
        private const string TickRemain_SymbolName = "TickRemain";
        private const string CPUUsage_SymbolName = "CPUUsage";
        private const string CPUUsageMax_SymbolName = "CPUUsageMax";
        private const string CtxSwCtr_SymbolName = "CtxSwCtr";
        private const string IntDisTimeMax_SymbolName = "IntDisTimeMax";
        private const string SchedLockTimeMax_SymbolName = "SchedLockTimeMax";
        private const string StkUsed_SymbolName = "StkUsed";
        private const string StkFree_SymbolName = "StkFree";
        private const string StkSize_SymbolName = "StkSize";
        private const string StkPtr_SymbolName = "StkPtr";
        private const string StkBasePtr_SymbolName = "StkBasePtr";
        /// <summary>
        /// Dotted paths into the message queue member. SetUpdateForStructureMembers matches these
        /// three on the bare names NbrEntries, NbrEntriesMax and NbrEntriesSize instead.
        /// </summary>
        private const string NbrEntries_SymbolName = "MsgQ.NbrEntries";
        private const string NbrEntriesMax_SymbolName = "MsgQ.NbrEntriesMax";
        private const string NbrEntriesSize_SymbolName = "MsgQ.NbrEntriesSize";
        private const string MsgQPendTime_SymbolName = "MsgQPendTime";
        private const string MsgQPendTimeMax_SymbolName = "MsgQPendTimeMax";
        private const string SemCtr_SymbolName = "SemCtr";
        private const string SemPendTime_SymbolName = "SemPendTime";
        private const string SemPendTimeMax_SymbolName = "SemPendTimeMax";
        /// <summary>
        /// Member holding the next TCB address. Each structure reply stores it as the address to
        /// read once the current row is done.
        /// </summary>
        private const string DbgNextPtr_SymbolName = "DbgNextPtr";
        #endregion
        /// <summary>
        /// Sentinel added to the missing list when the frequency symbol has no information. On its
        /// own it selects the timestamp message in ShowMessageErrorForMissingSymbols.
        /// </summary>
        private const string MISSING_SYMBOL_FREQ = "FREQUENCY";
        /// <summary>
        /// Statistics-enabled flag. A zero hides the statistics on every row and shows a warning
        /// instead.
        /// </summary>
        private const string OSDbg_StatTaskEn_SymbolName = "OSDbg_StatTaskEn";
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Registers with the naming service, whose returned name becomes AwarenessPartId. The view
        /// does not exist yet, so HideMessageError finds no TasksView and does nothing here.
        /// </summary>
        public TasksViewModel()
        {
            RegisteredName = Infrastructure.Model.Definitions.NamingService.Register(this);
            UpdateWhenVisible = true;
            HideMessageError();
        }

        #region Private members

        /// <summary>
        /// A name string is read as 32 bytes from its pointer, while the row is given a size of 4
        /// for it.
        /// </summary>
        private const int StringLengthDefaultNumChars = 32;
        private const int StringLengthDefaultNumBytes = 4;
        /// <summary>
        /// Used until a frequency reply arrives, so each row gets 1 MHz before then.
        /// </summary>
        private const float DefaultCpuClockFreqInMhz = 1;
        /// <summary>
        /// Divisor from hertz to MHz, applied only to the timestamp frequency and not to the board
        /// value.
        /// </summary>
        private const int MhzUnitConverter = 1000000;
        /// <summary>
        /// Text that a symbol's MemoryAddressInHex holds when the address did not resolve.
        /// GetCpuFreqSymbolName falls back when it sees this.
        /// </summary>
        private const string MemoryAddressZero = "N/A";
        /// <summary>
        /// Name given to each TCB structure read, so Update routes its reply to UpdateReceivedTCB.
        /// </summary>
        private const string NextTCBRequestIdentifier = "NEXT_TCB";

        /// <summary>
        /// Created in Init and rebuilt by AddRows. It holds one row per task and is indexed by
        /// currentRowIx during a pass.
        /// </summary>
        private ObservableCollection<Ka3TaskRow> rows;
        /// <summary>
        /// Holds the list head, base structure, member layout, structure size and current address.
        /// It is replaced on every Start and Stop, so earlier state is dropped.
        /// </summary>
        private GenericTargetLinkedList _genericLinkedList;
        /// <summary>
        /// True when the last Start found both required symbols. Reset only restarts in that case.
        /// </summary>
        private bool isTasksReadyToStart;
        /// <summary>
        /// Filled by InitSymbolsInGenericStructure and AskForCpuFrequency. Any entry keeps Start
        /// from running.
        /// </summary>
        private List<string> _missingSymbols;
        private float clockFreqMhzValue;
        /// <summary>
        /// Row being filled. It is reassigned from currentRowIx on every member update.
        /// </summary>
        private Ka3TaskRow currentRow;
        /// <summary>
        /// Index of the row the current TCB belongs to. It advances when a TCB and its names are
        /// done, and goes back to 0 at the end of the list, on a head reply, or when it runs past
        /// Rows.
        /// </summary>
        private int currentRowIx;
        bool _statisticsStatus = true;

        /// <summary>
        /// Last task count seen. At the end of a pass AddRows uses it when taskCountChanged is set.
        /// </summary>
        private int configuredRowsCount;
        /// <summary>
        /// False until the first count reply after Start or Stop. That first reply builds the rows,
        /// and later replies are compared against it.
        /// </summary>
        private bool isRowsCountConfigured;
        private bool taskCountChanged;

        /// <summary>
        /// These four flags are set by replies and must all be true before TCB replies are
        /// processed. InitStructureFlags clears them on both Start and Stop.
        /// </summary>
        private bool AwarenessCount_SymbolName_Configured;
        private bool AwarenessStructureSize_SymbolName_Configured;
        private bool ResolvedCPUFrequency_Configured;
        private bool AwarenessLinkedListPointer_Configured;
        /// <summary>
        /// Ensures the grid columns are auto-fitted only once, at the end of the first full pass
        /// after each Start.
        /// </summary>
        private bool autoFittedColumns;
        /// <summary>
        /// Update ignores every reply while this is false, so replies that arrive after Stop are
        /// dropped.
        /// </summary>
        private bool is_Running;
        /// <summary>
        /// When true, the debug-name reply ends each row. When false, the name reply ends it, or
        /// the TCB reply itself if no name read is started.
        /// </summary>
        private bool dbgNamePtrAvailable;
        #endregion

        /// <summary>
        /// Fixed values that identify this part as the task awareness part, with no TCP/IP part.
        /// </summary>
        public Infrastructure.Model.Definitions.KernelAwarenessPart KernelAwarenessPart
        {
            get { return Infrastructure.Model.Definitions.KernelAwarenessPart.TasksAwareness; }
        }
        public Infrastructure.Model.Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return Infrastructure.Model.Definitions.TCP_IP_Awareness_Part.None; }
        }
        public UserControl AwarenessView { get; set; }
        /// <summary>
        /// The same name the naming service returned in the constructor.
        /// </summary>
        public string AwarenessPartId { get { return RegisteredName; } }

        public bool IsEnabled { get; set; }
        public IAwarenessScreen AwarenessModel { get; set; }
        /// <summary>
        /// There is no setter. Init creates the collection, and AddRows clears and refills it and
        /// then raises a Rows change.
        /// </summary>
        public ObservableCollection<Ka3TaskRow> Rows
        {
            get {
                return rows;
            }
        }

        /// <summary>
        /// Only read by VerifyPropertyName.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        /// <summary>
        /// Kept from Start so Stop can build a fresh linked list and Reset can restart with the
        /// same settings.
        /// </summary>
        private CommunicationSettings Settings { get; set; }

        /// <summary>
        /// Stored only so Reset can pass the same value back into Start.
        /// </summary>
        private bool New_OS_Code { get; set; }

        /// <summary>
        /// DefaultValue is metadata only. The backing field starts true and is then set from the
        /// OSDbg_StatTaskEn reply.
        /// </summary>
        [DefaultValue(true)]
        public bool StatisticsStatus
        {
            get
            {
                return _statisticsStatus;
            }
            set
            {
                _statisticsStatus = value;
                OnPropertyChanged("StatisticsStatus");
            }
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods
        #region Public

        /// <summary>
        /// Executes the autofit on the grid.
        /// </summary>
        public void ExecuteAutoFit()
        {
            // Does nothing when no TasksView is set, as before Init.
            TasksView view = AwarenessView as TasksView;
            if (view != null)
                view.AutoFitView();
        }
        /// <summary>
        /// Must run before Start and before any Update. It builds the view and the empty Rows
        /// collection, and resets the clock and row-count state.
        /// </summary>
        public void Init()
        {
            // The licence flag for task features picks the TasksView constructor argument. Both
            // branches give the view a back reference to this view model.
            AwarenessView = LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES.HasFlag(LicenseDefinitions.OS_III_KA_Features.uC_OSIII_Tasks) ? (UserControl) new TasksView(true) {ViewModelReference = this} : new TasksView(false) {ViewModelReference = this};
            rows = new ObservableCollection<Ka3TaskRow>();
            clockFreqMhzValue = DefaultCpuClockFreqInMhz;
            this.configuredRowsCount = 0;
            this.isRowsCountConfigured = false;
            is_Running = false;
        }
        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            // Do nothing at the moment
        }

        /// <summary>
        /// Entry point for every read reply, handled only while running and routed by symbol name.
        /// The names are: count, structure size, clock frequency, statistics flag, current TCB
        /// pointer, list head and TCB structure, with string and member values handled last. The
        /// count and current-pointer branches ask again and so poll continuously, while the list
        /// head and TCB branches drive the walk.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            if (is_Running)
            {
                // Formatted once here for all branches, because the numeric branches parse this
                // text.
                update.FormattedValue = Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
                if (update.Symbol.Name.Equals(AwarenessCount_SymbolName))
                {
                    AwarenessCount_SymbolName_Configured = true;
                    // First count since Start builds that many rows. For example, a reply of 5
                    // creates rows numbered 0 to 4 and leaves taskCountChanged false. int.Parse
                    // throws if the formatted text is not an integer.
                    if (!isRowsCountConfigured)
                    {
                        isRowsCountConfigured = true;
                        configuredRowsCount = int.Parse(update.FormattedValue.ToString());
                        AddRows(configuredRowsCount);
                        taskCountChanged = false;
                    }
                    else
                    {
                        // A later count that differs from the rows shown restarts the screen
                        // through Reset, whose Start sends the count request again. Returning here
                        // avoids a second request.
                        int newTaskCount = int.Parse(update.FormattedValue.ToString());

                        // Example: rows were built for 5 and a reply says 6. configuredRowsCount
                        // becomes 6 and taskCountChanged is set, and because Rows.Count is 5 the
                        // Reset below runs.
                        if (newTaskCount != configuredRowsCount)
                        {
                            configuredRowsCount = newTaskCount;
                            taskCountChanged = true;
                        }

                        if (Rows.Count != newTaskCount)
                        {
                            Reset();
                            return;
                        }
                    }
                    // Asked for again so the count keeps being polled.
                    AskForAwarenessFeatureCount();
                }
                else if (update.Symbol.Name.Equals(AwarenessStructureSize_SymbolName))
                {
                    // The structure size must be known before any TCB read, as the list-head
                    // branch below relies on it.
                    _genericLinkedList.StructureSize = int.Parse(update.FormattedValue.ToString());
                    AwarenessStructureSize_SymbolName_Configured = true;
                }
                else if (update.Symbol.Name.Equals(BspCpuClockFreqInMhzSymbolPath) ||
                         update.Symbol.Name.Equals(CpuClockFreqInMhzSymbolPath))
                {
                    // The raw value is read as a little-endian 32-bit count. The timestamp value is
                    // in hertz and turned into MHz, for example 72000000 becomes 72.0; the board
                    // value is already in MHz. BitConverter throws if fewer than 4 bytes arrive.
                    clockFreqMhzValue = (float) BitConverter.ToUInt32(update.Value, 0);
                    if (update.Symbol.Name.Equals(CpuClockFreqInMhzSymbolPath))
                        clockFreqMhzValue = clockFreqMhzValue/MhzUnitConverter;
                    ResolvedCPUFrequency_Configured = true;
                }
                else if (update.Symbol.Name.Equals(OSDbg_StatTaskEn_SymbolName))
                {
                    int intValue;
                    if (int.TryParse(update.FormattedValue.ToString(), out intValue))
                    {
                        // Example: a value of 0 hides the statistics on every row, shows the
                        // warning and sets StatisticsStatus false, and any non-zero value does the
                        // reverse. A value that does not parse changes nothing, and this flag is
                        // not asked for again here.
                        var checkingStatisticsIsOn = intValue == 0 ? Visibility.Hidden : Visibility.Visible;
                        var showWarning = intValue == 0 ? Visibility.Visible : Visibility.Hidden;

                        StatisticsStatus = intValue != 0;
                        foreach (var row in Rows)
                        {
                            row.StatisticsCheckingVisibility = checkingStatisticsIsOn;
                            row.ShowWarningStatisticsMessage = showWarning;
                        }
                    }
                }
                else
                if (update.Symbol.Name.Equals(OSTCBCurPtr_SymbolName))
                {
                    // Formatted with "X", the same uppercase unpadded hex that AskForNextTCBTask
                    // stores in each row, so the string comparison below finds the running task's
                    // row. For example, 0x20001A40 becomes "20001A40".
                    var value = BitConverter.ToUInt32(update.Value, 0);
                    foreach (var tasksRow in Rows)
                    {
                        tasksRow.OSTCBCurPtr_Value = value.ToString("X");
                        // Rows not yet reached by the walk have no address and keep their marker
                        // as it was.
                        if (!string.IsNullOrEmpty(tasksRow.CurrentElementMemoryAddress))
                        {
                            tasksRow.Column_OSTCBCurPtr_Visibility = (tasksRow.CurrentElementMemoryAddress.Equals(tasksRow.OSTCBCurPtr_Value)) ? Visibility.Visible : Visibility.Hidden;
                        }
                    }
                    AskForOSTCBCurPtr_Symbol();
                }
                else if (update.Symbol.Name.Equals(AwarenessLinkedListPointer))
                {
                    // A head reply starts a pass: the row index goes back to 0 and the head value
                    // becomes the first TCB address.
                    AwarenessLinkedListPointer_Configured = true;
                    currentRowIx = 0;
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(update.Value, 0);
                    // Before the structure size is known the element would be read with size 0 and never
                    // come back, so the pointer is asked for again. Before this run's count, the pointer
                    // is a reply left over from the run before a Reset and is not repeated.
                    if (AwarenessCount_SymbolName_Configured && !AwarenessStructureSize_SymbolName_Configured)
                        AskForInitialPointer();
                    else
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                }
                else
                {
                    // Replies to TCB structure reads, dropped until count, size, frequency and
                    // head have all arrived in this run.
                    if (update.Symbol.Name.Equals(NextTCBRequestIdentifier))
                    {
                        if (IsReadyToProcessLinkedList())
                        {
                            UpdateReceivedTCB(update.Value, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                        }
                    }
                    else
                    {
                        // Here arrive the ResolvedName and ResolvedDbgName string replies. Any
                        // other name falls through the switch in SetUpdateForStructureMembers
                        // without effect.
                        if (IsReadyToProcessLinkedList())
                        {
                            SetUpdateForStructureMembers(update, update.Symbol.Device_Id, update.Symbol.Processor_Id);
                        }
                    }
                }
            }
        }

        public override string GetObjectPrefix()
        {
            return EventAggregatorRequesterId;
        }

        /// <summary>
        /// Invokes the handlers synchronously on the calling thread and does nothing when there are
        /// no subscribers.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
                return;

            var e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
        }

        public void Delete()
        {
            // Do nothing at the moment
        }


        /// <summary>
        /// Restarts only when the last Start found its required symbols. Otherwise a failed Start
        /// stays stopped with its message still shown.
        /// </summary>
        public void Reset()
        {

            if (isTasksReadyToStart)
            {
                var settings = Settings;
                Stop();
                Start(settings, New_OS_Code);
            }
        }


        #region Awareness Interface Implementation
        /// <summary>
        /// Order matters: the flags are cleared and a fresh linked list is built before symbols are
        /// resolved into it. Requests go out only when both required symbols and the frequency
        /// symbol are found.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            New_OS_Code = newOS_NetCode;

            InitStructureFlags();

            autoFittedColumns = false;

            Settings = settings;
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            _missingSymbols = new List<string>();
            InitSymbolsInGenericStructure();
            isTasksReadyToStart = !_missingSymbols.Any();
            if (isTasksReadyToStart)
            {
                HideMessageError();
                // May add the frequency sentinel to _missingSymbols, which is why the list is
                // checked a second time.
                AskForCpuFrequency();
                if (!_missingSymbols.Any())
                {
                    // Set before the requests so that Update does not drop their replies.
                    is_Running = true;
                    AskForAwarenessFeatureCount();
                    AskForStatisticsCheck();
                    AskForOSTCBCurPtr_Symbol();
                    AskForAwarenessStructureSize();
                    AskForStatisticsCheck();
                    // A head reply that arrives before the structure size is known is handled in
                    // Update by asking for the head again.
                    AskForInitialPointer();
                }
                else
                {
                    ShowMessageErrorForMissingSymbols(_missingSymbols);
                }
            }
            else
            {
                ShowMessageErrorForMissingSymbols(_missingSymbols);
            }
        }

        /// <summary>
        /// Returns to the pre-Start state but keeps Settings and the existing rows. The rows are
        /// cleared and rebuilt by the first count reply after the next Start.
        /// </summary>
        public void Stop()
        {
            is_Running = false;

            autoFittedColumns = false;

            // A fresh list drops the head, layout, size and current address, and Start builds
            // another one before use.
            _genericLinkedList = new GenericTargetLinkedList(Settings);
            configuredRowsCount = 0;
            isRowsCountConfigured = false;
            taskCountChanged = false;
            currentRowIx = 0;
            InitStructureFlags();
        }

        #endregion
        #endregion

        #region Private

        private void InitStructureFlags()
        {
            AwarenessCount_SymbolName_Configured = false;
            AwarenessStructureSize_SymbolName_Configured = false;
            ResolvedCPUFrequency_Configured = false;
            AwarenessLinkedListPointer_Configured = false;
        }

        /// <summary>
        /// All four replies must have arrived in the current run. A TCB or string reply that comes
        /// before then is discarded.
        /// </summary>
        private bool IsReadyToProcessLinkedList()
        {
            return AwarenessCount_SymbolName_Configured && AwarenessStructureSize_SymbolName_Configured &&
                   ResolvedCPUFrequency_Configured && AwarenessLinkedListPointer_Configured;
        }

        /// <summary>
        /// Resolves the list head, then the base structure, then each member by its dotted path. A
        /// missing head or base records that one name in _missingSymbols and stops there. A missing
        /// member is skipped, and the matching row fields then stay unset.
        /// </summary>
        private void InitSymbolsInGenericStructure()
        {
            ProbeSymbol initialPointer= AwarenessModel.GetSymbolInformation(AwarenessLinkedListPointer);
            if (initialPointer!= null && initialPointer.IsValid)
            {
                _genericLinkedList.InitialPointerSymbolName = AwarenessLinkedListPointer;
                _genericLinkedList.InitialPointerSymbol = initialPointer;
                ProbeSymbol baseSymbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName);
                if (baseSymbol != null && baseSymbol.IsValid)
                {
                    _genericLinkedList.BaseSymbol = baseSymbol;
                    _genericLinkedList.BaseSymboName = AwarenessGenericStructure_SymbolName;
                    ProbeSymbol symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + Prio_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, Prio_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + State_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, State_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + PendOn_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, PendOn_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + TickRemain_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, TickRemain_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + CPUUsage_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, CPUUsage_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + CPUUsageMax_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, CPUUsageMax_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + CtxSwCtr_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, CtxSwCtr_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + IntDisTimeMax_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, IntDisTimeMax_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + SchedLockTimeMax_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, SchedLockTimeMax_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + StkUsed_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, StkUsed_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + StkFree_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, StkFree_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + StkSize_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, StkSize_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + StkPtr_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, StkPtr_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + StkBasePtr_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, StkBasePtr_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + NbrEntries_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, NbrEntries_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + NbrEntriesMax_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, NbrEntriesMax_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + NbrEntriesSize_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, NbrEntriesSize_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + MsgQPendTime_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, MsgQPendTime_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + MsgQPendTimeMax_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, MsgQPendTimeMax_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + SemCtr_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, SemCtr_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + SemPendTime_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, SemPendTime_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + SemPendTimeMax_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, SemPendTimeMax_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + NamePtr_SymbolName);
                    if (symbol != null && symbol.IsValid)
                        _genericLinkedList.AddSymbol(symbol, NamePtr_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + DbgNamePtr_SymbolName);
                    // Recorded because it decides which reply ends each row, in UpdateReceivedTCB
                    // and in SetUpdateForStructureMembers.
                    dbgNamePtrAvailable = symbol != null && symbol.IsValid;
                    if (dbgNamePtrAvailable)
                        _genericLinkedList.AddSymbol(symbol, DbgNamePtr_SymbolName);

                    symbol = AwarenessModel.GetSymbolInformation(AwarenessGenericStructure_SymbolName + "." + DbgNextPtr_SymbolName);
                    if (symbol != null && symbol.IsValid)
                    {
                        // Names the member the list uses to find the following element.
                        _genericLinkedList.SymbolContainingNextElement = DbgNextPtr_SymbolName;
                        _genericLinkedList.AddSymbol(symbol, DbgNextPtr_SymbolName);
                    }

                }
                else
                {
                    _missingSymbols.Add(AwarenessGenericStructure_SymbolName);
                }
            }
            else
            {
                _missingSymbols.Add(AwarenessLinkedListPointer);
            }
        }

        /// <summary>
        /// Replaces all rows with count empty rows numbered from 0, each able to look up symbols
        /// through the awareness model. A count of 0 leaves Rows empty and currentRow null.
        /// </summary>
        private void AddRows(int count)
        {
            rows.Clear();
            for (var i = 0; i < count; i++)
            {
                rows.Add(new Ka3TaskRow
                {
                    ItemNum = i,
                    ShowWarningStatisticsMessage = Visibility.Hidden,
                    GetSymbolInformation_Command = AwarenessModel.GetSymbolInformation
                });
            }
            currentRow = Rows.Any() ? Rows.First() : null;
            OnPropertyChanged("Rows");
        }

        /// <summary>
        /// Reads the list head once, and its reply restarts the walk in Update.
        /// </summary>
        private void AskForInitialPointer()
        {
            SendSymbolsToDataSupervisor(_genericLinkedList.InitialPointerSymbol, SymbolSchedulingNumber,
                TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Reads the TCB at memoryAddress. A zero address finishes the pass instead: it rebuilds
        /// the rows if the count changed, auto-fits once, resets the index, flags the maximum rows
        /// and reads the head again. This keeps the walk looping while running.
        /// </summary>
        private void AskForNextTCBTask(uint memoryAddress, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            if (memoryAddress == 0)
            {
                if (taskCountChanged)
                {
                    AddRows(configuredRowsCount);
                    taskCountChanged = false;
                }

                if(!autoFittedColumns)
                {
                    ExecuteAutoFit();
                    autoFittedColumns = true;
                }
                
                // The next pass fills rows from the top again.
                currentRowIx = 0;

                PerformTasksOperations();
                AskForInitialPointer();
                return;
            }

            // A struct read of StructureSize bytes at the TCB address, named so that its reply
            // goes to UpdateReceivedTCB.
            var swapInformationTask =
                    new ProbeSymbol(SymbolsDefinitions.SymbolType.Generic)
                    {
                        MemoryAddressInHex = memoryAddress.ToString("X"),
                        DataType = "os_tcb",
                        SizeInBytes = _genericLinkedList.StructureSize,
                        Name = NextTCBRequestIdentifier,
                        IsStruct = true,
                        IsArray = false,
                        IsPointer = false,
                        Processor_Id = processorId,
                        Device_Id = deviceId,
                        SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface
                    };
            if (swapInformationTask.StructureMembers == null)
                swapInformationTask.StructureMembers = new List<ProbeSymbol>();
            swapInformationTask.StructureMembers.Clear();
            // Each member symbol is placed at this TCB's address plus the member's offset. For
            // example, a TCB at 0x20001000 with a member at offset 0x34 is read at 0x20001034.
            foreach (var linkedListSymbol in _genericLinkedList.Symbols)
            {
                ProbeSymbol symbol = linkedListSymbol.OriginalSymbol;
                symbol.MemoryAddress = swapInformationTask.MemoryAddress + linkedListSymbol.OffSet;
                symbol.Processor_Id = processorId;
                symbol.Device_Id = deviceId;
                symbol.SelectedInterface = _genericLinkedList.BaseSymbol.SelectedInterface;

                swapInformationTask.StructureMembers.Add(symbol);
            }
            // The read is sent only when there is a row for it. Once the walk has more TCBs than
            // rows, nothing is sent and the pass does not continue from here.
            if (Rows.Any() && currentRowIx < Rows.Count)
            {
                Rows[currentRowIx].CurrentElementMemoryAddress = swapInformationTask.MemoryAddressInHex;
                SendSymbolsToDataSupervisor(swapInformationTask, SymbolSchedulingNumber,
                   TargetTaskType.TaskType.ReadWithCounter);
            }
        }

        /// <summary>
        /// Marks at most one row each for the largest interrupt-disable time and the largest
        /// scheduler-lock time. Rows are ordered descending by the formatted value and the first is
        /// taken, so among equal maxima the earliest row wins, because OrderByDescending is stable.
        /// When every row has the same interrupt value, no row is marked for it.
        /// </summary>
        private void PerformTasksOperations()
        {
            if (Rows.Any())
            {
                foreach (var ka3TaskRow in Rows)
                {
                    ka3TaskRow.IsInterruptDisableTime_Max = false;
                    ka3TaskRow.IsSchedulerLockTime_Max = false;
                }

                var maxInterruptRow =
                    Rows.OrderByDescending(t => t.InterruptibleDisableTimeFormattedValue).First();

                bool areSameValue = Rows.All(r => r.InterruptibleDisableTimeFormattedValue == maxInterruptRow.InterruptibleDisableTimeFormattedValue);
                if (maxInterruptRow != null)
                {
                    if (!areSameValue)
                        maxInterruptRow.IsInterruptDisableTime_Max = true;
                    else
                        maxInterruptRow.IsInterruptDisableTime_Max = false;
                }

                var maxSchedulerRow =
                    Rows.OrderByDescending(t => t.SchedulerLockTimeFormattedValue).First();

                bool arSameSchedule = Rows.All(r => r.SchedulerLockTimeFormattedValue == maxInterruptRow.SchedulerLockTimeFormattedValue);
                if (maxSchedulerRow != null)
                {
                    if (!arSameSchedule)
                        maxSchedulerRow.IsSchedulerLockTime_Max = true;
                    else
                        maxSchedulerRow.IsSchedulerLockTime_Max = false;
                }
            }
        }

        /// <summary>
        /// Splits one TCB reply into member values. The next pointer is stored for later, NamePtr
        /// and DbgNamePtr start string reads, and every other value is written to the current row.
        /// </summary>
        private void UpdateReceivedTCB(byte[] structure, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            _genericLinkedList.CurrentStructureElement = structure;
            var updatedValues = _genericLinkedList.GetStructureValues();
            var nameRequested = false;

            foreach (var updatedValue in updatedValues)
            {
                var r = new ControlUpdate();
                r.Symbol = updatedValue.OriginalSymbol;
                r.Value = updatedValue.Value;
                r.FormattedValue = Infrastructure.Model.Definitions.GetFormattedValue(updatedValue.OriginalSymbol.DataType,
                    updatedValue.OriginalSymbol.SizeInBytes, updatedValue.Value, false);

                if (updatedValue.Name.Equals(DbgNextPtr_SymbolName))
                {
                    _genericLinkedList.CurrentElementMemoryAddress = BitConverter.ToUInt32(updatedValue.Value, 0);
                }
                else if (updatedValue.Name.Equals(NamePtr_SymbolName))
                {
                    nameRequested = true;
                    AskForName(r, deviceId, processorId);
                }
                else if (updatedValue.Name.Equals(DbgNamePtr_SymbolName))
                {
                    AskForDbgName(r, deviceId, processorId);
                }
                else
                {
                    SetUpdateForStructureMembers(r, deviceId, processorId);
                }
            }

            // If no string read is pending the row ends here and the next TCB is asked for.
            // Otherwise the string reply advances the walk: the debug name when available, or else
            // the name.
            if (!dbgNamePtrAvailable && !nameRequested)
            {
                currentRowIx++;
                AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
            }
        }

        /// <summary>
        /// The member value is the string's address. A 32-byte read is sent there under
        /// ResolvedName, typed like OSIdleTaskTCB.NamePtr, and its reply fills the row's name.
        /// </summary>
        private void AskForName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            var structureAddress = BitConverter.ToUInt32(update.Value, 0);

            ProbeSymbol namePtr = AwarenessModel.GetSymbolInformation("OSIdleTaskTCB.NamePtr");
            var ptrSymbol =
                new ProbeSymbol(SymbolsDefinitions.SymbolType.Generic)
                {
                    MemoryAddressInHex = structureAddress.ToString("X", System.Globalization.CultureInfo.InvariantCulture),
                    SizeInBytes = StringLengthDefaultNumChars,
                    DataType = namePtr.DataType,
                    Name = ResolvedName_SymbolName,
                    Processor_Id = processorId,
                    Device_Id = deviceId,
                    SelectedInterface = update.Symbol.SelectedInterface
                };
            SendSymbolsToDataSupervisor(ptrSymbol, SymbolSchedulingNumber,
                TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Works like AskForName for the debug name pointer. Its reply lands in the row's PendingOn
        /// fields and always ends the row.
        /// </summary>
        private void AskForDbgName(ControlUpdate update, CCES_Device_Id deviceId, CCES_Processor_Id processorId)
        {
            var structureAddress = BitConverter.ToUInt32(update.Value, 0);

            ProbeSymbol dbgNamePtrSymbol = AwarenessModel.GetSymbolInformation("OSIdleTaskTCB.DbgNamePtr");
            var ptrSymbol =
                new ProbeSymbol(SymbolsDefinitions.SymbolType.Generic)
                {
                    MemoryAddressInHex = structureAddress.ToString("X", System.Globalization.CultureInfo.InvariantCulture),
                    SizeInBytes = StringLengthDefaultNumChars,
                    DataType = dbgNamePtrSymbol.DataType,
                    Name = ResolvedDbgName_SymbolName,
                    Processor_Id = processorId,
                    Device_Id = deviceId,
                    SelectedInterface = update.Symbol.SelectedInterface
                };
            SendSymbolsToDataSupervisor(ptrSymbol, SymbolSchedulingNumber,
                TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Writes one member value into the row at currentRowIx, each case copying the size, type
        /// and raw bytes. An index past the last row is set back to 0 and the value is dropped. The
        /// latest frequency is copied to the row on every call.
        /// </summary>
        private void SetUpdateForStructureMembers(ControlUpdate update, CCES_Device_Id deviceId,
                                                  CCES_Processor_Id processorId)
        {
            if (Rows.Count > currentRowIx)
            {
                currentRow = Rows[currentRowIx];
                currentRow.CPUFrequencyInMHZ = clockFreqMhzValue;
                switch (update.Symbol.Name)
                {
                    // String read from AskForName, which ends the row only when no debug name will
                    // follow.
                    case ResolvedName_SymbolName:
                        currentRow.NameSize = StringLengthDefaultNumBytes;
                        currentRow.NameType = update.Symbol.DataType;
                        currentRow.Name = update.Value;
                        if (!dbgNamePtrAvailable)
                        {
                            currentRowIx++;
                            AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        }
                        break;
                    // The debug name is stored in the PendingOn fields and always ends the row.
                    case ResolvedDbgName_SymbolName:
                        currentRow.PendingOnSize = StringLengthDefaultNumBytes;
                        currentRow.PendingOnType = update.Symbol.DataType;
                        currentRow.PendingOn = update.Value;
                        currentRowIx++;
                        AskForNextTCBTask(_genericLinkedList.CurrentElementMemoryAddress, deviceId, processorId);
                        break;
                        case Prio_SymbolName:
                        currentRow.PrioritySize = update.Symbol.SizeInBytes;
                        currentRow.PriorityType = update.Symbol.DataType;
                        currentRow.Priority = update.Value;
                        break;
                    case State_SymbolName:
                        currentRow.StateSize = update.Symbol.SizeInBytes;
                        currentRow.StateType = update.Symbol.DataType;
                        currentRow.State = update.Value;
                        break;
                    case PendOn_SymbolName:
                        currentRow.PendingOnObjectSize = update.Symbol.SizeInBytes;
                        currentRow.PendingOnObjectType = update.Symbol.DataType;
                        currentRow.PendingOnObject = update.Value;
                        break;
                    case TickRemain_SymbolName:
                        currentRow.TicksRemainingSize = update.Symbol.SizeInBytes;
                        currentRow.TicksRemainingType = update.Symbol.DataType;
                        currentRow.TicksRemaining = update.Value;
                        break;
                    case CPUUsage_SymbolName:
                        currentRow.CpuUsageSize = update.Symbol.SizeInBytes;
                        currentRow.CpuUsageType = update.Symbol.DataType;
                        currentRow.CpuUsage = update.Value;
                        break;
                    case CPUUsageMax_SymbolName:
                        currentRow.CpuUsageMaxSize = update.Symbol.SizeInBytes;
                        currentRow.CpuUsageMaxType = update.Symbol.DataType;
                        currentRow.CpuUsageMax = update.Value;
                        break;
                    case CtxSwCtr_SymbolName:
                        currentRow.CtxSwitchCounterSize = update.Symbol.SizeInBytes;
                        currentRow.CtxSwitchCounterType = update.Symbol.DataType;
                        currentRow.CtxSwitchCounter = update.Value;
                        break;
                    case IntDisTimeMax_SymbolName:
                        currentRow.InterruptDisableTimeSize = update.Symbol.SizeInBytes;
                        currentRow.InterruptDisableTimeType = update.Symbol.DataType;
                        currentRow.InterruptibleDisableTime = update.Value;
                        break;
                    case SchedLockTimeMax_SymbolName:
                        currentRow.SchedulerLockTimeSize = update.Symbol.SizeInBytes;
                        currentRow.SchedulerLockTimeType = update.Symbol.DataType;
                        currentRow.SchedulerLockTime = update.Value;
                        break;
                    case StkUsed_SymbolName:
                        currentRow.StackUsedSize = update.Symbol.SizeInBytes;
                        currentRow.StackUsedType = update.Symbol.DataType;
                        currentRow.StackUsed = update.Value;
                        break;
                    case StkFree_SymbolName:
                        currentRow.StackFreeSize = update.Symbol.SizeInBytes;
                        currentRow.StackFreeType = update.Symbol.DataType;
                        currentRow.StackFree = update.Value;
                        break;
                    case StkSize_SymbolName:
                        currentRow.StackSizeSize = update.Symbol.SizeInBytes;
                        currentRow.StackSizeType = update.Symbol.DataType;
                        currentRow.StackSize = update.Value;
                        break;
                    case StkBasePtr_SymbolName:
                        currentRow.StkBasePtrSize = update.Symbol.SizeInBytes;
                        currentRow.StkBasePtrType = update.Symbol.DataType;
                        currentRow.StkBasePtr = update.Value;
                        break;
                    case StkPtr_SymbolName:
                        currentRow.StkPtrSize = update.Symbol.SizeInBytes;
                        currentRow.StkPtrType = update.Symbol.DataType;
                        currentRow.StkPtr = update.Value;
                        break;
                    // Matched on bare names, unlike the dotted constants used to look these
                    // members up.
                    case "NbrEntries":
                        currentRow.QueueEntriesSize = update.Symbol.SizeInBytes;
                        currentRow.QueueEntriesType = update.Symbol.DataType;
                        currentRow.QueueEntries = update.Value;
                        break;
                    case "NbrEntriesMax":
                        currentRow.QueueMaxEntriesSize = update.Symbol.SizeInBytes;
                        currentRow.QueueMaxEntriesType = update.Symbol.DataType;
                        currentRow.QueueMaxEntries = update.Value;
                        break;
                    case "NbrEntriesSize":
                        currentRow.QueueSizeSize = update.Symbol.SizeInBytes;
                        currentRow.QueueSizeType = update.Symbol.DataType;
                        currentRow.QueueSize = update.Value;
                        break;
                    case MsgQPendTime_SymbolName:
                        currentRow.QueueMessagePendTimeSize = update.Symbol.SizeInBytes;
                        currentRow.QueueMessagePendTimeType = update.Symbol.DataType;
                        currentRow.QueueMessagePendTime = update.Value;
                        break;
                    case MsgQPendTimeMax_SymbolName:
                        currentRow.QueueMessageMaxPendTimeSize = update.Symbol.SizeInBytes;
                        currentRow.QueueMessageMaxPendTimeType = update.Symbol.DataType;
                        currentRow.QueueMessageMaxPendTime = update.Value;
                        break;
                    case SemCtr_SymbolName:
                        currentRow.SemaphoreCounterSize = update.Symbol.SizeInBytes;
                        currentRow.SemaphoreCounterType = update.Symbol.DataType;
                        currentRow.SemaphoreCounter = update.Value;
                        break;
                    case SemPendTime_SymbolName:
                        currentRow.SemaphoreSignalTimeSize = update.Symbol.SizeInBytes;
                        currentRow.SemaphoreSignalTimeType = update.Symbol.DataType;
                        currentRow.SemaphoreSignalTime = update.Value;
                        break;
                    case SemPendTimeMax_SymbolName:
                        currentRow.SemaphoreMaxSignalTimeSize = update.Symbol.SizeInBytes;
                        currentRow.SemaphoreMaxSignalTimeType = update.Symbol.DataType;
                        currentRow.SemaphoreMaxSignalTime = update.Value;
                        break;
                }
            }
            else
            {
                currentRowIx = 0;
            }
        }


        /// <summary>
        /// Sent from Start. Update does not ask for it again, so the flag is only refreshed by a
        /// new Start.
        /// </summary>
        private void AskForStatisticsCheck()
        {
            ProbeSymbol deviceStatistics = AwarenessModel.GetSymbolInformation(OSDbg_StatTaskEn_SymbolName);
            SendSymbolsToDataSupervisor(deviceStatistics, SymbolSchedulingNumber,TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// A symbol with no information adds the frequency sentinel instead of sending a read, and
        /// Start checks for that before running.
        /// </summary>
        private void AskForCpuFrequency()
        {
            var cpuFrequencyInMHZSymbolName = GetCpuFreqSymbolName();

            ProbeSymbol deviceCpuFrequency = AwarenessModel.GetSymbolInformation(cpuFrequencyInMHZSymbolName);

            if (deviceCpuFrequency != null)
            {
                SendSymbolsToDataSupervisor(deviceCpuFrequency, SymbolSchedulingNumber,
                    TargetTaskType.TaskType.ReadWithCounter);
            }
            else
            {
                _missingSymbols.Add(MISSING_SYMBOL_FREQ);
            }
        }

        /// <summary>
        /// Sent again from Update after each reply, to keep the current-task marker up to date.
        /// </summary>
        private void AskForOSTCBCurPtr_Symbol()
        {
            ProbeSymbol device = AwarenessModel.GetSymbolInformation(OSTCBCurPtr_SymbolName);
            SendSymbolsToDataSupervisor(device, SymbolSchedulingNumber,TargetTaskType.TaskType.ReadWithCounter);
        }
        /// <summary>
        /// Uses CPU_TS_TmrFreq_Hz unless its address resolves to "N/A", in which case
        /// BSP_CPU_ClkFreq_MHz is used. Only the first is scaled from hertz in Update.
        /// </summary>
        private string GetCpuFreqSymbolName()
        {
            var cpuFrequencyInMHZSymbolName = CpuClockFreqInMhzSymbolPath;
            var deviceCpuFrequency = AwarenessModel.GetSymbolInformation(CpuClockFreqInMhzSymbolPath);
            if (deviceCpuFrequency.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                cpuFrequencyInMHZSymbolName = BspCpuClockFreqInMhzSymbolPath;
            }

            return cpuFrequencyInMHZSymbolName;
        }

        /// <summary>
        /// Sent from Start and again after each count reply.
        /// </summary>
        private void AskForAwarenessFeatureCount()
        {
            ProbeSymbol deviceCount = AwarenessModel.GetSymbolInformation(AwarenessCount_SymbolName);
            SendSymbolsToDataSupervisor(deviceCount, SymbolSchedulingNumber,
                TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Sent only from Start, and Update does not ask for it again.
        /// </summary>
        private void AskForAwarenessStructureSize()
        {
            ProbeSymbol deviceStructureSize = AwarenessModel.GetSymbolInformation(AwarenessStructureSize_SymbolName);
            SendSymbolsToDataSupervisor(deviceStructureSize, SymbolSchedulingNumber,
                TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Every request is keyed by the screen id plus "_Tasks" and names this object as the one
        /// that receives the reply.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count,TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this,
                AwarenessModel.ScreenId + "_Tasks" , task, count);
        }

        /// <summary>
        /// Compiled only in DEBUG builds, where the calls are otherwise removed. Even then it
        /// throws only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object. 
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Collapses the error area by setting its height to 0, while ShowMessageError opens it to
        /// 50.
        /// </summary>
        private void HideMessageError()
        {
            TasksView view = AwarenessView as TasksView;
            if (view != null) 
                view.grdError.Height = 0;
        }

        /// <summary>
        /// Picks one of three messages. Only the frequency sentinel on its own gives the timestamp
        /// message. A list containing the head pointer gives LinkedListPtrErrMessage with no names
        /// appended. Otherwise the names are joined with dashes, so a list holding only
        /// OSIdleTaskTCB gives the prefix followed by " - OSIdleTaskTCB - ".
        /// </summary>
        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string message = string.Empty;

            if (_missingSymbols.Any() && _missingSymbols.Count == 1 && _missingSymbols[0].Equals(MISSING_SYMBOL_FREQ))
            {
                message =
                    "Kernel Awareness requires CPU timestamps to calculate statistics. In os_cfg.h enable OS_CFG_TS_EN and in cpu_cfg.h enable either CPU_CFG_TS_32_EN or CPU_CFG_TS_64_EN.";
            }
            else
            {
                message = "uC/Probe was unable to find the following required symbols : ";
                var missingSymbols = string.Empty;
                foreach (var missingSymbol in _missingSymbols)
                {
                    if (missingSymbol.Equals(AwarenessLinkedListPointer))
                    {
                        message = LinkedListPtrErrMessage;
                        missingSymbols = string.Empty;
                        break;
                    }
                    missingSymbols += " - " + missingSymbol + " - ";
                }
                message += missingSymbols;
            }

            ShowMessageError(message);
        }

        /// <summary>
        /// Does nothing when no TasksView is set.
        /// </summary>
        private void ShowMessageError(string message)
        {
            TasksView view;
            if ((view = AwarenessView as TasksView) != null)
            {
                view.grdError.Height = 50;
                view.txtErrorMessage.Text = message;
            }
        }
        #endregion
        #endregion
    }
}
