/*
 * Shows a fixed table of kernel status values read from the target: CPU usage, counters,
 * message-pool use, maximum execution times, interrupt and scheduler state, and kernel object
 * counts. Init looks up each known symbol through AwarenessModel, keeps those with a usable
 * address in AddedSymbols, and builds DataSource as header rows, value rows and spacer rows. Start
 * hands AddedSymbols to the symbol dispatcher, and each later Update replaces the matching
 * DataSource row with a freshly formatted value. The CPU frequency symbol has no row of its own;
 * it only feeds a divisor that turns the maximum-time cycle counts into a time column.
 * AwarenessModel must be set before Init, and Init must run before Start or Update.
 */
namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Miscellaneous
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;

    using Caltalix.Ucprobe.Common;
    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Common.Settings.Application;

    using Caltalix.Ucprobe.Infrastructure.License;
    using Caltalix.Ucprobe.Infrastructure.Model;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using Caltalix.Ucprobe.Infrastructure.View.Screen;

    using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
    using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Miscellaneous;

    using Caltalix.Ucprobe.Symbols.Common.Definition;
    #endregion

    public sealed class MiscellaneousViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Constants

        private const string EventAggregatorRequesterId = "MiscellaneousViewModel1";

        /// <summary>
        /// A symbol whose MemoryAddressInHex equals this text is treated as unreadable. It is not
        /// added to AddedSymbols, and its row gets IsSymbolOnDataSource false.
        /// </summary>
        private const string MemoryAddressZero = "N/A";
        /// <summary>
        /// Text put in FormattedAuxValue when no time can be derived from a cycle count.
        /// </summary>
        private const string NotApplied = "N/A";
        /// <summary>
        /// Divisor that turns the Hz-based frequency symbol into MHz, for example 72000000 /
        /// 1000000 = 72.
        /// </summary>
        private const int MhzUnitConverter = 1000000;
        /// <summary>
        /// A frequency of 0 means "unknown": SetValuesBasedOnFrequencySymbol then shows NotApplied
        /// instead of dividing.
        /// </summary>
        private const int DefaultCpuFrequency = 0;

        #region Symbol Names from µC/OS-III and µC/OS-III

        /// <summary>
        /// These names serve as both the lookup key for GetSymbolInformation and the SymbolPath
        /// that FindDataObject and GetFormattedValue match against.
        /// </summary>
        private const string OsStatTaskCpuUsageName = "OSStatTaskCPUUsage";
        private const string OsRunningName = "OSRunning";
        private const string OsIdleTaskCtrName = "OSIdleTaskCtr";
        private const string OsStatTaskCtrName = "OSStatTaskCtr";
        private const string OsTickCtrName = "OSTickCtr";
        private const string OsTmrTickCtrName = "OSTmrTickCtr";
        private const string OsTaskCtxSwCtrName = "OSTaskCtxSwCtr";
        private const string OsMsgPoolNbrFreeName = "OSMsgPool.NbrFree";
        private const string OsMsgPoolNbrUsedName = "OSMsgPool.NbrUsed";
        private const string OsMsgPoolNbrUsedMaxName = "OSMsgPool.NbrUsedMax";
        private const string OsTickTaskTimeMaxName = "OSTickTaskTimeMax";
        private const string OsTmrTaskTimeMaxName = "OSTmrTaskTimeMax";
        private const string OsStatTaskTimeMaxName = "OSStatTaskTimeMax";
        private const string OsIntNestingCtrName = "OSIntNestingCtr";
        private const string OsIntDisTimeMaxName = "OSIntDisTimeMax";
        private const string OsSchedRoundRobinEnName = "OSSchedRoundRobinEn";
        private const string OsSchedLockNestingCtrName = "OSSchedLockNestingCtr";
        private const string OsSchedLockTimeMaxName = "OSSchedLockTimeMax";
        private const string OsTaskQtyName = "OSTaskQty";
        private const string OsFlagQtyName = "OSFlagQty";
        private const string OsSemQtyName = "OSSemQty";
        private const string OsqQtyName = "OSQQty";
        private const string OsMemQtyName = "OSMemQty";
        private const string OsMutexQtyName = "OSMutexQty";
        private const string OsTmrQtyName = "OSTmrQty";

        #endregion Symbol Names from µC/OS-III and µC/OS-III

        #region Frequency Symbol Reference

        /// <summary>
        /// Preferred frequency source, read in Hz and divided by MhzUnitConverter in
        /// SetCpuFrequencyValue.
        /// </summary>
        private const string CpuClockFreqInMhzSymbolName = "CPU_TS_TmrFreq_Hz";
        /// <summary>
        /// Fallback frequency source, used only when the Hz symbol reports MemoryAddressZero; its
        /// value is used as MHz without scaling.
        /// </summary>
        private const string BspcpuClockFreqInMhzSymbolName = "BSP_CPU_ClkFreq_MHz";

        #endregion Frequency Symbol Reference

        #region Miscellaneous Headers Constants

        private const string MiscellaneousHeader = "Miscellaneous";
        private const string MiscellaneousCpuUsageHeader = "CPU Usage (%)";
        private const string MiscellaneousOsRunningHeader = "OS Running";
        private const string MiscellaneousIdleTaskCounterHeader = "Idle Task Counter";
        private const string MiscellaneousStcTaskCounterHeader = "Statistic Task Counter";
        private const string MiscellaneousTickTaskCounterHeader = "Tick Task Counter";
        private const string MiscellaneousTimerTaskCounterHeader = "Timer Task Counter";
        private const string MiscellaneousCtxSwitchHeader = "#Context Switches";

        #endregion Miscellaneous Headers Constants

        #region MessageQueuePool Headers Constants

        private const string MessageQueuePoolHeader = "Message Queue Pool";
        private const string MiscellaneousFreeMessageHeader = "#Free Messages";
        private const string MiscellaneousUsedMessageHeader = "#Used Messages";
        private const string MiscellaneousUsedMessageMaxHeader = "#Used Messages (Max)";

        #endregion MessageQueuePool Headers Constants

        #region Task Execution Headers Constants

        /// <summary>
        /// Chosen when the screen is not the OS_V screen type, or when AwarenessModel is not a
        /// KernelAwarenessScreenViewModel.
        /// </summary>
        private const string TaskExecutionHeader = "µC/OS-III Task Execution Times";
        private const string TaskExecutionHeader_OSV = "Task Execution Times";
        private const string MiscellaneousTickTaskHeader = "Tick Task";
        private const string MiscellaneousTimerTaskHeader = "Timer Task";
        private const string MiscellaneousStcTaskHeader = "Statistics Task";

        #endregion Headers Constants

        #region Interrupt Headers Constants

        private const string InterruptsHeader = "Interrupts";
        private const string MiscellaneousNestingCounterHeader = "Nesting Counter";
        private const string MiscellaneousMaxIntpDisableHeader = "Maximum Interrupt Disable Time";

        #endregion Interrupt Headers Constants

        #region InterruptQueue Headers Constants

        private const string InterruptQueueHeader = "Interrupt Queue";

        private const string MiscellaneousEntriesIntpHeader = "#Entries";
        private const string MiscellaneousEntriesMaxIntpHeader = "#Entries (Max)";
        private const string MiscellaneousOverflowIntpHeader = "#Overflows";

        #endregion InterruptQueue Headers Constants

        #region Scheduler Headers Constants

        private const string SchedulerHeader = "Scheduler";
        private const string MiscellaneousRoundRobinEnabledHeader = "Round Robin Enabled?";
        private const string MiscellaneousLockNestingCounterHeader = "Lock Nesting Counter";
        private const string MiscellaneousMaxLockTimeHeader = "Maximum Lock Time";

        #endregion Scheduler Headers Constants

        #region KernelObject Headers Constants

        private const string KernelObjectsHeader = "#Kernel Objects";
        private const string MiscellaneousTasksHeader = "#Tasks";
        private const string MiscellaneousEventFlagGroupsHeader = "#Event Flag Groups";
        private const string MiscellaneousSemaphoresHeader = "#Semaphores";
        private const string MiscellaneousMessageQueuesHeader = "#Message Queues";
        private const string MiscellaneousMemoryPartitionHeader = "#Memory Partitions";
        private const string MiscellaneousMutexesHeader = "#Mutexes";
        private const string MiscellaneousTimersHeader = "#Timers";

        #endregion KernelObject Headers Constants

        #endregion Constants

        #region Fields

        /// <summary>
        /// Name of the frequency symbol picked by GetCpuFreqSymbolName. It is empty until
        /// CreateCommonSymbols runs, and PerformUpdate compares every incoming symbol name against
        /// it.
        /// </summary>
        private string assignedCpuFreqSymbolName;
        /// <summary>
        /// Last frequency in MHz taken from the frequency symbol. It is reset to
        /// DefaultCpuFrequency on every InitMiscellaneous and on any value that fails to parse.
        /// </summary>
        private float cpuFrequencyInMHz;

        // Common
        private ProbeSymbol cPuFrequencySymbol;

        // Miscellaneous
        private ProbeSymbol oSStatTaskCpuUsageSymbol;
        /// <summary>
        /// Symbols from AwarenessModel.GetSymbolInformation, one per table row. Each is kept even
        /// when unreadable, so that its row still has a name and path.
        /// </summary>
        private ProbeSymbol oSRunningSymbol;
        private ProbeSymbol oSIdleTaskCtrSymbol;
        private ProbeSymbol oSStatTaskCtrSymbol;
        private ProbeSymbol oSTickCtrSymbol;
        private ProbeSymbol oSTmrTickCtrSymbol;
        private ProbeSymbol oSTaskCtxSwCtrSymbol;
        private ProbeSymbol oSMsgPoolNbrFreeSymbol;
        private ProbeSymbol oSMsgPoolNbrUsedSymbol;
        private ProbeSymbol oSMsgPoolNbrUsedMaxSymbol;

        // Exectution Times
        private ProbeSymbol oSTickTaskTimeMaxSymbol;
        private ProbeSymbol oSTmrTaskTimeMaxSymbol;
        private ProbeSymbol oSStatTaskTimeMaxSymbol;

        // Interrupts
        private ProbeSymbol oSIntNestingCtrSymbol;
        private ProbeSymbol oSIntDisTimeMaxSymbol;

        // Scheduler
        private ProbeSymbol oSSchedRoundRobinEnSymbol;
        private ProbeSymbol oSSchedLockNestingCtrSymbol;
        private ProbeSymbol oSSchedLockTimeMaxSymbol;

        // Kernel Objects
        private ProbeSymbol oSTaskQtySymbol;
        private ProbeSymbol oSFlagQtySymbol;
        private ProbeSymbol oSSemQtySymbol;
        private ProbeSymbol oSqQtySymbol;
        private ProbeSymbol oSMemQtySymbol;
        private ProbeSymbol oSMutexQtySymbol;
        private ProbeSymbol oSTmrQtySymbol;

        // Common
        private bool cPuFrequencyInMhzAdded;

        // Miscellaneous
        private bool oSStatTaskCpuUsageSymbolAdded;
        /// <summary>
        /// Each flag records whether its symbol passed the address check and went into
        /// AddedSymbols. SetSymbolInformation copies the flag into the row's IsSymbolOnDataSource.
        /// </summary>
        private bool oSRunningSymbolAdded;
        private bool oSIdleTaskCtrSymbolAdded;
        private bool oSStatTaskCtrSymbolAdded;
        private bool oSTickCtrSymbolAdded;
        private bool oSTmrTickCtrSymbolAdded;
        private bool oSTaskCtxSwCtrSymbolAdded;
        private bool oSMsgPoolNbrFreeSymbolAdded;
        private bool oSMsgPoolNbrUsedSymbolAdded;
        private bool oSMsgPoolNbrUsedMaxSymbolAdded;

        // Exectution Times
        private bool oSTickTaskTimeMaxSymbolAdded;
        private bool oSTmrTaskTimeMaxSymbolAdded;
        private bool oSStatTaskTimeMaxSymbolAdded;

        // Interrupts
        private bool oSIntNestingCtrSymbolAdded;
        private bool oSIntDisTimeMaxSymbolAdded;

        // Scheduler
        private bool oSSchedRoundRobinEnSymbolAdded;
        private bool oSSchedLockNestingCtrSymbolAdded;
        private bool oSSchedLockTimeMaxSymbolAdded;

        // Kernel Objects
        private bool oSTaskQtySymbolAdded;
        private bool oSFlagQtySymbolAdded;
        private bool oSSemQtySymbolAdded;
        private bool oSqQtySymbolAdded;
        private bool oSMemQtySymbolAdded;
        private bool oSMutexQtySymbolAdded;
        private bool oSTmrQtySymbolAdded;

        #endregion FIelds

        #region IAwarenessScreenPart

        /// <summary>
        /// Identifies this part as the Miscellaneous section of the kernel awareness screen.
        /// </summary>
        public Caltalix.Ucprobe.Infrastructure.Model.Definitions.KernelAwarenessPart KernelAwarenessPart
        {
            get
            {
                return Caltalix.Ucprobe.Infrastructure.Model.Definitions.KernelAwarenessPart.Miscellaneous;
            }
        }

        /// <summary>
        /// This part has no TCP/IP role, so it reports None.
        /// </summary>
        public Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get
            {
                return Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part.None;
            }
        }

        /// <summary>
        /// Set in Init to a MiscellaneousView whose ViewModelReference points back here. GetView
        /// returns it.
        /// </summary>
        public System.Windows.Controls.UserControl AwarenessView { get; set; }

        /// <summary>
        /// The name given by the naming service in the constructor, so each instance has its own
        /// id.
        /// </summary>
        public string AwarenessPartId
        {
            get
            {
                return this.RegisteredName;
            }
        }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Supplies symbol lookups and ScreenId. Init, Start and OnChangedFilepaths dereference it,
        /// so it must be assigned first.
        /// </summary>
        public IAwarenessScreen AwarenessModel { get; set; }

        /// <summary>
        /// Null when AwarenessModel is a different IAwarenessScreen implementation.
        /// InitDataSourceForExecutionsTimesSymbols checks for that before reading the screen type.
        /// </summary>
        private KernelAwarenessScreenViewModel KA_VM
        {
            get
            {
                return AwarenessModel as KernelAwarenessScreenViewModel;
            }
        }

        /// <summary>
        /// Rows bound by the view. It is replaced, not cleared, on every InitMiscellaneous, which
        /// is why a DataSource change notification is raised afterwards.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> DataSource { get; set; }

        /// <summary>
        /// Only returned by GetUsedSymbols. Nothing shown here fills it, so callers get an empty
        /// list while it stays null.
        /// </summary>
        public List<string> StaticSymbolIds { get; set; }

        /// <summary>
        /// Symbols that passed the address check, in creation order. AddExpressionsToDataSupervisor
        /// sends exactly this list.
        /// </summary>
        private List<ProbeSymbol> AddedSymbols { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Read only by VerifyPropertyName. When false, a bad property name is detected but not
        /// thrown.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }

        private CommunicationSettings CommSettings { get; set; }

        /// <summary>
        /// Records the flag passed to Start.
        /// </summary>
        public bool New_Code { get; private set; }

        /// <summary>
        /// Gate for Update: values are processed only between Start and Stop. Init sets it back to
        /// false.
        /// </summary>
        private bool is_Running;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MiscellaneousViewModel"/> class.
        /// </summary>
        public MiscellaneousViewModel()
        {
            // The registered name becomes RegisteredName, which AwarenessPartId returns.
            this.RegisteredName = Definitions.NamingService.Register(this);
            // Inherited setting that asks for updates while the view is visible.
            this.UpdateWhenVisible = true;
        }

        #endregion

        #region IScreenPart

        /// <summary>
        /// No columns need sizing here, so the method does nothing.
        /// </summary>
        public void ExecuteAutoFit()
        {
        }

        public void Init()
        {
            // The uC_OSIII_Miscellaneous license flag only selects the view variant. The data handling is the
            // same in both cases.
            if (!LicenseDefinitions.LicenseObjects.OS_III_KA_FEATURES.HasFlag(LicenseDefinitions.OS_III_KA_Features.uC_OSIII_Miscellaneous))
            {
                this.AwarenessView = new MiscellaneousView(false) { ViewModelReference = this };
            }
            else
            {
                this.AwarenessView = new MiscellaneousView(true) { ViewModelReference = this };
            }

            // Builds symbols and rows after the view exists, so the DataSource notification
            // reaches a view that already has its ViewModelReference.
            this.InitMiscellaneous();
            // Makes sure a re-initialised part ignores updates until Start is called again.
            this.is_Running = false;
        }

        /// <summary>
        /// Rebuilds all per-target state: the symbol list, the rows and the frequency. It is shared
        /// by Init and OnChangedFilepaths.
        /// </summary>
        private void InitMiscellaneous()
        {
            // Fresh lists are needed because the Create methods only append. Reusing the old list
            // would send every symbol again on the next Start.
            this.AddedSymbols = new List<ProbeSymbol>();
            this.DataSource = new ObservableCollection<AwarenessDataObject>();

            // Cleared before InitSymbols, which sets it again through GetCpuFreqSymbolName.
            this.assignedCpuFreqSymbolName = string.Empty;
            this.cpuFrequencyInMHz = DefaultCpuFrequency;

            // Must come before InitDataSource, which reads the symbol fields and their Added
            // flags.
            this.InitSymbols();
            this.InitDataSource();
            // DataSource was replaced with a new collection, so bindings to the old instance must
            // be told to re-read the property.
            this.OnPropertyChanged("DataSource");
        }

        /// <summary>
        /// No state needs resetting; InitMiscellaneous does the rebuilding.
        /// </summary>
        public void Reset()
        {
        }

        public UserControl GetView()
        {
            return this.AwarenessView;
        }

        /// <summary>
        /// Falls back to an empty list so callers never get null.
        /// </summary>
        public IEnumerable<string> GetUsedSymbols()
        {
            return this.StaticSymbolIds ?? new List<string>();
        }

        /// <summary>
        /// Symbol files changed, so addresses may differ. Symbols and rows are rebuilt, but new
        /// symbols reach the dispatcher only on the next Start.
        /// </summary>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            this.InitMiscellaneous();
        }

        #endregion IScreenPart

        #region IUpdate

        /// <summary>
        /// Entry point for values read from the target. Updates that arrive while not running are
        /// dropped.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            if (this.is_Running)
            {
                // Converts the raw value using the symbol's own data type and size. PerformUpdate
                // treats this text as the raw reading.
                update.FormattedValue =
                    Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
                this.PerformUpdate(update);
            }
        }

        /// <summary>
        /// Routes one reading either to the frequency divisor or to the table row whose SymbolPath
        /// matches the symbol's Path. Readings that match neither are ignored.
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            // The frequency symbol has no row, so its reading takes the else branch.
            if (!this.assignedCpuFreqSymbolName.Equals(update.Symbol.Name))
            {
                // Null when no row has this path; the update is then dropped.
                var dataObject = FindDataObject(update.Symbol.Path);
                // A new object is built instead of editing the old one. Assigning it into
                // DataSource raises a Replace notification that the bound view sees.
                var updatedObject = new AwarenessDataObject();
                if (dataObject != null)
                {
                    updatedObject.IsSymbolOnDataSource = dataObject.IsSymbolOnDataSource;
                    updatedObject.DataObjectValue = update.FormattedValue;
                    updatedObject.DataObjectAuxValue = dataObject.DataObjectAuxValue;
                    updatedObject.Header = dataObject.Header;
                    updatedObject.SymbolId = dataObject.SymbolId;
                    updatedObject.SymbolName = dataObject.SymbolName;
                    updatedObject.SymbolPath = dataObject.SymbolPath;
                    updatedObject.IsStyleEnabled = dataObject.IsStyleEnabled;
                    // Applies the per-symbol display format from GetFormattedValue. Paths not
                    // listed there give an empty string.
                    updatedObject.FormattedValue = this.GetFormattedValue(dataObject.SymbolPath, update.FormattedValue);

                    // The CPU usage row gets a custom format that replaces the three-decimal text
                    // from GetFormattedValue whenever the raw text parses as a double. If it does
                    // not parse, that text stays.
                    if (dataObject.SymbolPath.Contains(OsStatTaskCpuUsageName))
                    {
                        double temp;
                        var inputValue = update.FormattedValue.ToString();
                        if (double.TryParse(inputValue, out temp))
                        {
                            // The raw reading is in hundredths of a percent here. For example,
                            // 4523 becomes 45.23.
                            temp = temp / 100;

                            // A version number of 0 skips this step. For non-zero versions below
                            // 30201 the division is undone, so 4523 is shown as 4,523.00.
                            if (Definitions.OSDbg_VersionNumber != 0 && Definitions.OSDbg_VersionNumber < 30201)
                            {
                                temp = temp * 100;
                            }

                            // Grouped, with exactly two decimals, for example "45.23" or
                            // "4,523.00".
                            updatedObject.FormattedValue = temp.ToString("#,0.00");
                        }
                    }

                    // Fills the time column for the five maximum-time rows. It must run after
                    // DataObjectValue is set, because it parses that value.
                    this.SetValuesBasedOnFrequencySymbol(ref updatedObject);

                    // Same instance that FindDataObject returned, so the index points at the row
                    // being replaced.
                    var index = this.DataSource.IndexOf(dataObject);
                    // Compares raw text only, which skips needless collection notifications. A
                    // frequency change alone does not refresh a time row until its cycle count
                    // changes.
                    if (!update.FormattedValue.ToString().Equals(dataObject.DataObjectValue.ToString()))
                    {
                        this.DataSource[index] = updatedObject;
                    }
                }
            }
            else
            {
                // Stores the new divisor. Later readings of the maximum-time rows pick it up.
                this.SetCpuFrequencyValue(update.FormattedValue);
            }
        }
        #endregion


        /// <summary>
        /// Prefix this control reports through the inherited GetObjectPrefix.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "MiscellaneousView";
        }

        #region Notify property changes

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local first, so a subscriber leaving between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
        #region Obsolete methods

        /// <summary>
        /// Kept for its interface and does nothing.
        /// </summary>
        public void Delete()
        {
        }
        #endregion
        #region  Runnable methods

        /// <summary>
        /// Records the settings and flag, opens the gate for Update, then asks for every readable
        /// symbol to be read.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            this.CommSettings = settings;
            this.New_Code = newOS_NetCode;
            // Set before the symbols are sent, so readings that arrive at once are not dropped.
            this.is_Running = true;
            this.AddExpressionsToDataSupervisor();
        }

        /// <summary>
        /// Only closes the Update gate. The symbols sent in Start are not withdrawn here.
        /// </summary>
        public void Stop()
        {
            this.is_Running = false;
        }
        #endregion

        #region InitSymbols and AddSymblos to CommSupervisor

        /// <summary>
        /// CreateCommonSymbols runs first, so the frequency symbol leads AddedSymbols and
        /// cPuFrequencyInMhzAdded is known before any row is built.
        /// </summary>
        private void InitSymbols()
        {
            this.CreateCommonSymbols();
            this.CreateMiscellaneousSymbols();
            this.CreateExecutionTimesSymbols();
            this.CreateInterruptSymbols();
            this.CreateSchedulerSymbols();
            this.CreateKernelObjectsSymbols();
        }

        /// <summary>
        /// Order here is the row order in the view: Miscellaneous, message pool, execution times,
        /// interrupts, scheduler, kernel objects.
        /// </summary>
        private void InitDataSource()
        {
            this.InitDataSourceForMiscellaneousSymbols();
            this.InitDataSourceForMessageQueuePoolSymbols();
            this.InitDataSourceForExecutionsTimesSymbols();
            this.InitDataSourceForInterruptsSymbols();
            this.InitDataSourceForSchedulerSymbols();
            this.InitDataSourceForKernelObjectsSymbols();
        }

        /// <summary>
        /// Each symbol is sent as a Read task under a group id of ScreenId plus "_Miscellaneous".
        /// Readings then come back through Update with this object as the receiver.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (var symbol in this.AddedSymbols)
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                    symbol, this, this.AwarenessModel.ScreenId + "_Miscellaneous", TargetTaskType.TaskType.Read);
            }
        }

        #endregion InitSymbols and AddSymblos to CommSupervisor

        #region Aux_Methods

        /// <summary>
        /// Chooses a display format by exact SymbolPath and returns the formatted value. Any other
        /// path, such as a frequency symbol, yields an empty string.
        /// </summary>
        private object GetFormattedValue(string path, object value)
        {
            switch (path)
            {
                case OsStatTaskCpuUsageName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.THREE_DECIMAL, value);
                    }

                case OsRunningName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.BOOL, value);
                    }

                case OsIdleTaskCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsStatTaskCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsTickCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsTmrTickCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsTaskCtxSwCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                // The free-message count is the only pool value formatted as HEX; the used counts
                // use DEC.
                case OsMsgPoolNbrFreeName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.HEX, value);
                    }

                case OsMsgPoolNbrUsedName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsMsgPoolNbrUsedMaxName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsTickTaskTimeMaxName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsTmrTaskTimeMaxName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsStatTaskTimeMaxName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                // Both nesting counters use BIN formatting, unlike the other counters.
                case OsIntNestingCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.BIN, value);
                    }

                case OsIntDisTimeMaxName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                case OsSchedRoundRobinEnName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.BOOL, value);
                    }

                case OsSchedLockNestingCtrName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.BIN, value);
                    }

                case OsSchedLockTimeMaxName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.DEC, value);
                    }

                // All kernel object counts share the four-digit decimal format.
                case OsTaskQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                case OsFlagQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                case OsSemQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                case OsqQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                case OsMemQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                case OsMutexQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                case OsTmrQtyName:
                    {
                        return Definitions.GetFormattedValue(Definitions.Format.FOUR_DIGITS_DEC, value);
                    }

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Prefers the Hz timer-frequency symbol and falls back to the MHz symbol when the first
        /// has no address. It records the choice so PerformUpdate and SetCpuFrequencyValue can
        /// recognise and scale it.
        /// </summary>
        private string GetCpuFreqSymbolName()
        {
            string symbolName = CpuClockFreqInMhzSymbolName;
            // GetSymbolInformation is called here and again in CreateCommonSymbols for the chosen
            // name.
            if (this.AwarenessModel.GetSymbolInformation(CpuClockFreqInMhzSymbolName).MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                symbolName = BspcpuClockFreqInMhzSymbolName;
            }

            // Sets the shared name before any update can arrive, since PerformUpdate compares
            // against it.
            this.assignedCpuFreqSymbolName = symbolName;
            return symbolName;
        }

        /// <summary>
        /// Turns the frequency reading into MHz, or 0 when it cannot be parsed.
        /// </summary>
        private void SetCpuFrequencyValue(object value)
        {
            // TryParse writes into the field directly. On success the field holds the raw reading
            // in whichever unit the chosen symbol uses.
            if (float.TryParse(value.ToString(), out this.cpuFrequencyInMHz))
            {
                // Only the Hz symbol is scaled: 72000000 becomes 72. A reading from the MHz
                // symbol, such as 72, is kept as it is.
                if (this.assignedCpuFreqSymbolName.Equals(CpuClockFreqInMhzSymbolName))
                {
                    this.cpuFrequencyInMHz = this.cpuFrequencyInMHz / MhzUnitConverter;
                }
            }
            else
            {
                // A zero frequency makes every time cell show NotApplied until a parsable reading
                // arrives.
                this.cpuFrequencyInMHz = DefaultCpuFrequency;
            }
        }

        /// <summary>
        /// For the five maximum-time rows, turns the cycle count into cycles divided by MHz, which
        /// gives microseconds. Other rows pass through unchanged.
        /// </summary>
        private void SetValuesBasedOnFrequencySymbol(ref AwarenessDataObject updatedObject)
        {
            var symbolPath = updatedObject.SymbolPath;

            // Matches paths exactly, so only these five rows get a time column.
            if (symbolPath == OsTickTaskTimeMaxName
                || symbolPath == OsTmrTaskTimeMaxName
                || symbolPath == OsStatTaskTimeMaxName
                || symbolPath == OsIntDisTimeMaxName
                || symbolPath == OsSchedLockTimeMaxName)
            {
                // Parses the display text as an unsigned integer with the invariant culture. Text
                // that is not a plain unsigned number makes uint.Parse throw.
                var cpuCyclesQty = uint.Parse(updatedObject.DataObjectValue.ToString(), CultureInfo.InvariantCulture);

                // Without a readable frequency symbol there is no divisor, so the time column is
                // marked NotApplied.
                if (this.cPuFrequencyInMhzAdded)
                {
                    if (this.cpuFrequencyInMHz != DefaultCpuFrequency)
                    {
                        // For example, 7200 cycles at 72 MHz gives 100.
                        updatedObject.DataObjectAuxValue = cpuCyclesQty / this.cpuFrequencyInMHz;

                        // Grouped with two decimals: 100 becomes "100.00" and 12345.6 becomes
                        // "12,345.60".
                        updatedObject.FormattedAuxValue = string.Format("{0:#,###,###,###0.00}", updatedObject.DataObjectAuxValue);
                    }
                    else
                    {
                        // The frequency symbol exists, but no usable value has arrived yet, or its
                        // last reading failed to parse.
                        updatedObject.DataObjectAuxValue = string.Empty;
                        updatedObject.FormattedAuxValue = NotApplied;
                    }
                }
                else
                {
                    updatedObject.DataObjectAuxValue = string.Empty;
                    updatedObject.FormattedAuxValue = NotApplied;
                }
            }
        }

        /// <summary>
        /// Compiled into calls only in DEBUG builds. It checks propertyName against this object's
        /// properties through TypeDescriptor.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // A bad name is only reported by throwing when the flag is set; otherwise it is
                // silently ignored.
                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        /// <summary>
        /// Linear search returning the first row whose SymbolPath equals the id exactly, or null.
        /// </summary>
        private AwarenessDataObject FindDataObject(string indicatorId)
        {
            return this.DataSource.FirstOrDefault(dataObject => dataObject.SymbolPath.Equals(indicatorId));
        }

        #region Create Symbols

        /// <summary>
        /// Picks the frequency symbol, adds it to AddedSymbols when its address is known, and sets
        /// the flag that decides whether time columns can be filled.
        /// </summary>
        private void CreateCommonSymbols()
        {
            string symbolName = this.GetCpuFreqSymbolName();
            this.cPuFrequencySymbol = this.AwarenessModel.GetSymbolInformation(symbolName);

            // Here "N/A" means no frequency source at all, since GetCpuFreqSymbolName already
            // tried both names.
            if (!this.cPuFrequencySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.cPuFrequencySymbol);
                this.cPuFrequencyInMhzAdded = true;
            }
            else
            {
                this.cPuFrequencyInMhzAdded = false;
            }
        }

        /// <summary>
        /// Looks up the seven general counters and three message-pool counters. Only those with a
        /// known address are added to AddedSymbols, and each one's result is recorded in its Added
        /// flag.
        /// </summary>
        private void CreateMiscellaneousSymbols()
        {
            this.oSStatTaskCpuUsageSymbol = this.AwarenessModel.GetSymbolInformation(OsStatTaskCpuUsageName);
            this.oSRunningSymbol = this.AwarenessModel.GetSymbolInformation(OsRunningName);
            this.oSIdleTaskCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsIdleTaskCtrName);
            this.oSStatTaskCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsStatTaskCtrName);
            this.oSTickCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsTickCtrName);
            this.oSTmrTickCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsTmrTickCtrName);
            this.oSTaskCtxSwCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsTaskCtxSwCtrName);
            this.oSMsgPoolNbrFreeSymbol = this.AwarenessModel.GetSymbolInformation(OsMsgPoolNbrFreeName);
            this.oSMsgPoolNbrUsedSymbol = this.AwarenessModel.GetSymbolInformation(OsMsgPoolNbrUsedName);
            this.oSMsgPoolNbrUsedMaxSymbol = this.AwarenessModel.GetSymbolInformation(OsMsgPoolNbrUsedMaxName);

            // Every flag is assigned in both branches, so a rebuild after OnChangedFilepaths
            // cannot keep a stale true.
            if (!this.oSStatTaskCpuUsageSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSStatTaskCpuUsageSymbol);
                this.oSStatTaskCpuUsageSymbolAdded = true;
            }
            else
            {
                this.oSStatTaskCpuUsageSymbolAdded = false;
            }

            if (!this.oSRunningSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSRunningSymbol);
                this.oSRunningSymbolAdded = true;
            }
            else
            {
                this.oSRunningSymbolAdded = false;
            }

            if (!this.oSIdleTaskCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSIdleTaskCtrSymbol);
                this.oSIdleTaskCtrSymbolAdded = true;
            }
            else
            {
                this.oSIdleTaskCtrSymbolAdded = false;
            }

            if (!this.oSStatTaskCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSStatTaskCtrSymbol);
                this.oSStatTaskCtrSymbolAdded = true;
            }
            else
            {
                this.oSStatTaskCtrSymbolAdded = false;
            }

            if (!this.oSTickCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTickCtrSymbol);
                this.oSTickCtrSymbolAdded = true;
            }
            else
            {
                this.oSTickCtrSymbolAdded = false;
            }

            if (!this.oSTmrTickCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTmrTickCtrSymbol);
                this.oSTmrTickCtrSymbolAdded = true;
            }
            else
            {
                this.oSTmrTickCtrSymbolAdded = false;
            }

            if (!this.oSTaskCtxSwCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTaskCtxSwCtrSymbol);
                this.oSTaskCtxSwCtrSymbolAdded = true;
            }
            else
            {
                this.oSTaskCtxSwCtrSymbolAdded = false;
            }

            if (!this.oSMsgPoolNbrFreeSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSMsgPoolNbrFreeSymbol);
                this.oSMsgPoolNbrFreeSymbolAdded = true;
            }
            else
            {
                this.oSMsgPoolNbrFreeSymbolAdded = false;
            }

            if (!this.oSMsgPoolNbrUsedSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSMsgPoolNbrUsedSymbol);
                this.oSMsgPoolNbrUsedSymbolAdded = true;
            }
            else
            {
                this.oSMsgPoolNbrUsedSymbolAdded = false;
            }

            if (!this.oSMsgPoolNbrUsedMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSMsgPoolNbrUsedMaxSymbol);
                this.oSMsgPoolNbrUsedMaxSymbolAdded = true;
            }
            else
            {
                this.oSMsgPoolNbrUsedMaxSymbolAdded = false;
            }
        }

        /// <summary>
        /// Looks up the three maximum task-time symbols. Their readings are cycle counts that
        /// SetValuesBasedOnFrequencySymbol converts.
        /// </summary>
        private void CreateExecutionTimesSymbols()
        {
            this.oSTickTaskTimeMaxSymbol = this.AwarenessModel.GetSymbolInformation(OsTickTaskTimeMaxName);
            this.oSTmrTaskTimeMaxSymbol = this.AwarenessModel.GetSymbolInformation(OsTmrTaskTimeMaxName);
            this.oSStatTaskTimeMaxSymbol = this.AwarenessModel.GetSymbolInformation(OsStatTaskTimeMaxName);

            if (!this.oSTickTaskTimeMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTickTaskTimeMaxSymbol);
                this.oSTickTaskTimeMaxSymbolAdded = true;
            }
            else
            {
                this.oSTickTaskTimeMaxSymbolAdded = false;
            }

            if (!this.oSTmrTaskTimeMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTmrTaskTimeMaxSymbol);
                this.oSTmrTaskTimeMaxSymbolAdded = true;
            }
            else
            {
                this.oSTmrTaskTimeMaxSymbolAdded = false;
            }

            if (!this.oSStatTaskTimeMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSStatTaskTimeMaxSymbol);
                this.oSStatTaskTimeMaxSymbolAdded = true;
            }
            else
            {
                this.oSStatTaskTimeMaxSymbolAdded = false;
            }
        }

        /// <summary>
        /// Looks up the interrupt nesting counter and the maximum interrupt-disable time; the
        /// latter is one of the cycle-count rows.
        /// </summary>
        private void CreateInterruptSymbols()
        {
            this.oSIntNestingCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsIntNestingCtrName);
            this.oSIntDisTimeMaxSymbol = this.AwarenessModel.GetSymbolInformation(OsIntDisTimeMaxName);

            if (!this.oSIntNestingCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSIntNestingCtrSymbol);
                this.oSIntNestingCtrSymbolAdded = true;
            }
            else
            {
                this.oSIntNestingCtrSymbolAdded = false;
            }

            if (!this.oSIntDisTimeMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSIntDisTimeMaxSymbol);
                this.oSIntDisTimeMaxSymbolAdded = true;
            }
            else
            {
                this.oSIntDisTimeMaxSymbolAdded = false;
            }
        }

        /// <summary>
        /// Looks up the round-robin flag, the lock nesting counter and the maximum lock time; the
        /// last is also a cycle-count row.
        /// </summary>
        private void CreateSchedulerSymbols()
        {
            this.oSSchedRoundRobinEnSymbol = this.AwarenessModel.GetSymbolInformation(OsSchedRoundRobinEnName);
            this.oSSchedLockNestingCtrSymbol = this.AwarenessModel.GetSymbolInformation(OsSchedLockNestingCtrName);
            this.oSSchedLockTimeMaxSymbol = this.AwarenessModel.GetSymbolInformation(OsSchedLockTimeMaxName);

            if (!this.oSSchedRoundRobinEnSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSSchedRoundRobinEnSymbol);
                this.oSSchedRoundRobinEnSymbolAdded = true;
            }
            else
            {
                this.oSSchedRoundRobinEnSymbolAdded = false;
            }

            if (!this.oSSchedLockNestingCtrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSSchedLockNestingCtrSymbol);
                this.oSSchedLockNestingCtrSymbolAdded = true;
            }
            else
            {
                this.oSSchedLockNestingCtrSymbolAdded = false;
            }

            if (!this.oSSchedLockTimeMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSSchedLockTimeMaxSymbol);
                this.oSSchedLockTimeMaxSymbolAdded = true;
            }
            else
            {
                this.oSSchedLockTimeMaxSymbolAdded = false;
            }
        }

        /// <summary>
        /// Looks up the seven object counts, each added only when its address is known.
        /// </summary>
        private void CreateKernelObjectsSymbols()
        {
            this.oSTaskQtySymbol = this.AwarenessModel.GetSymbolInformation(OsTaskQtyName);
            this.oSFlagQtySymbol = this.AwarenessModel.GetSymbolInformation(OsFlagQtyName);
            this.oSSemQtySymbol = this.AwarenessModel.GetSymbolInformation(OsSemQtyName);
            this.oSqQtySymbol = this.AwarenessModel.GetSymbolInformation(OsqQtyName);
            this.oSMemQtySymbol = this.AwarenessModel.GetSymbolInformation(OsMemQtyName);
            this.oSMutexQtySymbol = this.AwarenessModel.GetSymbolInformation(OsMutexQtyName);
            this.oSTmrQtySymbol = this.AwarenessModel.GetSymbolInformation(OsTmrQtyName);

            if (!this.oSTaskQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTaskQtySymbol);
                this.oSTaskQtySymbolAdded = true;
            }
            else
            {
                this.oSTaskQtySymbolAdded = false;
            }

            if (!this.oSFlagQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSFlagQtySymbol);
                this.oSFlagQtySymbolAdded = true;
            }
            else
            {
                this.oSFlagQtySymbolAdded = false;
            }

            if (!this.oSSemQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSSemQtySymbol);
                this.oSSemQtySymbolAdded = true;
            }
            else
            {
                this.oSSemQtySymbolAdded = false;
            }

            if (!this.oSqQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSqQtySymbol);
                this.oSqQtySymbolAdded = true;
            }
            else
            {
                this.oSqQtySymbolAdded = false;
            }

            if (!this.oSMemQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSMemQtySymbol);
                this.oSMemQtySymbolAdded = true;
            }
            else
            {
                this.oSMemQtySymbolAdded = false;
            }

            if (!this.oSMutexQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSMutexQtySymbol);
                this.oSMutexQtySymbolAdded = true;
            }
            else
            {
                this.oSMutexQtySymbolAdded = false;
            }

            if (!this.oSTmrQtySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.AddedSymbols.Add(this.oSTmrQtySymbol);
                this.oSTmrQtySymbolAdded = true;
            }
            else
            {
                this.oSTmrQtySymbolAdded = false;
            }
        }

        #endregion Create Symbols

        #region Init DataSource Methods

        /// <summary>
        /// Copies name, path, style flag and the readable flag onto a row. Unreadable symbols still
        /// get a row, marked with IsSymbolOnDataSource false.
        /// </summary>
        private void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject, bool styleEnabled, bool isSymbolAdded)
        {
            dataObject.SymbolName = symbol.Name;
            dataObject.SymbolPath = symbol.Path;
            dataObject.IsStyleEnabled = styleEnabled;
            dataObject.IsSymbolOnDataSource = isSymbolAdded;
        }

        /// <summary>
        /// Builds the first section: a leading row with no header, the section header, seven value
        /// rows and a trailing spacer.
        /// </summary>
        private void InitDataSourceForMiscellaneousSymbols()
        {
            // Built with the true constructor argument and no header, so it sits above the first
            // section header.
            var dataObject = new AwarenessDataObject(true);
            this.DataSource.Add(dataObject);

            // Section header rows use the true constructor argument, have IsStyleEnabled set and
            // carry no symbol path.
            dataObject = new AwarenessDataObject(
                true)
                {
                    Header = MiscellaneousHeader,
                    IsStyleEnabled = true
                };
            this.DataSource.Add(dataObject);

            // Value rows are created with a header and then tied to their symbol, so
            // FindDataObject can find them by SymbolPath.
            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousCpuUsageHeader
                };

            this.SetSymbolInformation(this.oSStatTaskCpuUsageSymbol, ref dataObject, false, this.oSStatTaskCpuUsageSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousOsRunningHeader
                };

            this.SetSymbolInformation(this.oSRunningSymbol, ref dataObject, false, this.oSRunningSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousIdleTaskCounterHeader
                };

            this.SetSymbolInformation(this.oSIdleTaskCtrSymbol, ref dataObject, false, this.oSIdleTaskCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousStcTaskCounterHeader
                };

            this.SetSymbolInformation(this.oSStatTaskCtrSymbol, ref dataObject, false, this.oSStatTaskCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousTickTaskCounterHeader
                };

            this.SetSymbolInformation(this.oSTickCtrSymbol, ref dataObject, false, this.oSTickCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousTimerTaskCounterHeader
                };

            this.SetSymbolInformation(this.oSTmrTickCtrSymbol, ref dataObject, false, this.oSTmrTickCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousCtxSwitchHeader
                };

            this.SetSymbolInformation(this.oSTaskCtxSwCtrSymbol, ref dataObject, false, this.oSTaskCtxSwCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            // Trailing row that ends the section; the following sections end the same way, except
            // kernel objects.
            dataObject = new AwarenessDataObject(true);
            this.DataSource.Add(dataObject);
        }

        /// <summary>
        /// Header plus free, used and maximum-used message counts, then a spacer row.
        /// </summary>
        private void InitDataSourceForMessageQueuePoolSymbols()
        {
            var dataObject = new AwarenessDataObject(
                true)
                {
                    Header = MessageQueuePoolHeader,
                    IsStyleEnabled =
                        true
                };
            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousFreeMessageHeader,
                };

            this.SetSymbolInformation(this.oSMsgPoolNbrFreeSymbol, ref dataObject, false, this.oSMsgPoolNbrFreeSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousUsedMessageHeader,
                };

            this.SetSymbolInformation(this.oSMsgPoolNbrUsedSymbol, ref dataObject, false, this.oSMsgPoolNbrUsedSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousUsedMessageMaxHeader,
                };

            this.SetSymbolInformation(this.oSMsgPoolNbrUsedMaxSymbol, ref dataObject, false, this.oSMsgPoolNbrUsedMaxSymbolAdded);

            this.DataSource.Add(dataObject);

            // Ends the message pool section before the execution-time header.
            dataObject = new AwarenessDataObject(true);
            this.DataSource.Add(dataObject);
        }

        private void InitDataSourceForExecutionsTimesSymbols()
        {
            // The header text depends on the parent screen type, because the same part is also
            // used on the OS_V screen.
            var dataObject = new AwarenessDataObject(true)
            {
                Header = KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == Definitions.ScreenType.KernelAwarenessScreen_OS_V ? TaskExecutionHeader_OSV : TaskExecutionHeader,
                IsStyleEnabled = true
            };
            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousTickTaskHeader,
                };

            this.SetSymbolInformation(this.oSTickTaskTimeMaxSymbol, ref dataObject, false, this.oSTickTaskTimeMaxSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousTimerTaskHeader,
                };

            this.SetSymbolInformation(this.oSTmrTaskTimeMaxSymbol, ref dataObject, false, this.oSTmrTaskTimeMaxSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousStcTaskHeader,
                };

            this.SetSymbolInformation(this.oSStatTaskTimeMaxSymbol, ref dataObject, false, this.oSStatTaskTimeMaxSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(true);
            this.DataSource.Add(dataObject);
        }

        /// <summary>
        /// Header, nesting counter and maximum interrupt-disable time, then a spacer row.
        /// </summary>
        private void InitDataSourceForInterruptsSymbols()
        {
            var dataObject = new AwarenessDataObject(
                true)
                {
                    Header = InterruptsHeader,
                    IsStyleEnabled = true
                };
            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousNestingCounterHeader,
                };

            this.SetSymbolInformation(this.oSIntNestingCtrSymbol, ref dataObject, false, this.oSIntNestingCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousMaxIntpDisableHeader,
                };

            this.SetSymbolInformation(this.oSIntDisTimeMaxSymbol, ref dataObject, false, this.oSIntDisTimeMaxSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(true);
            this.DataSource.Add(dataObject);
        }

        /// <summary>
        /// Header, round-robin flag, lock nesting counter and maximum lock time, then a spacer row.
        /// </summary>
        private void InitDataSourceForSchedulerSymbols()
        {
            var dataObject = new AwarenessDataObject(
                true)
                {
                    Header = SchedulerHeader,
                    IsStyleEnabled = true
                };
            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousRoundRobinEnabledHeader,
                };

            this.SetSymbolInformation(this.oSSchedRoundRobinEnSymbol, ref dataObject, false, this.oSSchedRoundRobinEnSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousLockNestingCounterHeader,
                };

            this.SetSymbolInformation(this.oSSchedLockNestingCtrSymbol, ref dataObject, false, this.oSSchedLockNestingCtrSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousMaxLockTimeHeader,
                };

            this.SetSymbolInformation(this.oSSchedLockTimeMaxSymbol, ref dataObject, false, this.oSSchedLockTimeMaxSymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(true);
            this.DataSource.Add(dataObject);
        }

        /// <summary>
        /// Last section: a header and seven count rows, without a trailing spacer.
        /// </summary>
        private void InitDataSourceForKernelObjectsSymbols()
        {
            var dataObject = new AwarenessDataObject(
                true)
                {
                    Header = KernelObjectsHeader,
                    IsStyleEnabled = true
                };
            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousTasksHeader,
                };

            this.SetSymbolInformation(this.oSTaskQtySymbol, ref dataObject, false, this.oSTaskQtySymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousEventFlagGroupsHeader,
                };

            this.SetSymbolInformation(this.oSFlagQtySymbol, ref dataObject, false, this.oSFlagQtySymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousSemaphoresHeader,
                };

            this.SetSymbolInformation(this.oSSemQtySymbol, ref dataObject, false, this.oSSemQtySymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousMessageQueuesHeader,
                };

            this.SetSymbolInformation(this.oSqQtySymbol, ref dataObject, false, this.oSqQtySymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousMemoryPartitionHeader,
                };

            this.SetSymbolInformation(this.oSMemQtySymbol, ref dataObject, false, this.oSMemQtySymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousMutexesHeader,
                };

            this.SetSymbolInformation(this.oSMutexQtySymbol, ref dataObject, false, this.oSMutexQtySymbolAdded);

            this.DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject
                {
                    Header = MiscellaneousTimersHeader,
                };

            this.SetSymbolInformation(this.oSTmrQtySymbol, ref dataObject, false, this.oSTmrQtySymbolAdded);

            // The timer count is the final row of DataSource.
            this.DataSource.Add(dataObject);
        }

        #endregion Init DataSource Methods

        #endregion Aux_Methods
    }
}
