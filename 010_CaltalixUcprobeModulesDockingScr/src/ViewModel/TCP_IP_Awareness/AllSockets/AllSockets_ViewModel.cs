/*
 * Reads the target's socket pool statistics and its socket and connection tables over the probe
 * connection, and shows them as a statistics list, a chart and one row per socket. Start resolves
 * the symbols, builds the statistics data objects and the member offset maps, then queues periodic
 * reads. Every read result comes back through Update, which routes it by symbol path. Statistic
 * values are formatted into Sockets_DataSource, and four of them are also forwarded to the chart.
 * With the older stack the socket and connection tables are static arrays read directly; with the
 * newer stack they are pointers, so pool sizes and pointer values must arrive first, then arrays
 * are built at the pointed addresses and requested again after each read. Connection entries are
 * joined to socket rows by matching connection IDs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.AllSockets;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.OS2.KA.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets
{
    /// <summary>
    /// One part of the TCP/IP awareness screen. AwarenessModel must be set before Start, because
    /// symbol lookups and the SymbolsGroup name both use it, and the communications layer returns
    /// each queued read through Update.
    /// </summary>
    [CLSCompliant(false)]
    public class AllSockets_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Declarations
        #region Private
        /// <summary>
        /// Same feature flag that Init tests against the TCP awareness license flags.
        /// </summary>
        private const Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.TCP_AW_Features ProductAwareness = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.TCP_AW_Features.uC_TCP_AllSockets;
        private const Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part CurrentAwarenessPart = Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part.AllSockets;

        /// <summary>
        /// Appended to the screen id to form SymbolsGroup, the group under which most reads and the
        /// Reset write are queued.
        /// </summary>
        private const string AwarenessPart_PostFix = "_AllSockets";
        /// <summary>
        /// Returned by GetObjectPrefix.
        /// </summary>
        private const string AwarenessPart_PreFix = "TCP_AWARENESS_AllSockets";
        /// <summary>
        /// Text a resolved symbol carries in MemoryAddressInHex when it has no address; symbols are
        /// compared with it before they are read, written or used for offsets.
        /// </summary>
        private const string MemoryAddressZero = "N/A";
        /// <summary>
        /// Names of the target's socket and connection tables. The older stack expects them as
        /// arrays of structures (InitRows checks IsStruct and IsArray); the newer stack expects
        /// pointers (AskForInitialPointer_NewOS_Code checks IsPointer).
        /// </summary>
        private const string NetSock_Tbl_Name = "NetSock_Tbl";
        private const string NetConn_Tbl_Name = "NetConn_Tbl";
        /// <summary>
        /// Names given to the array symbols that Configure_Pointed_Symbol builds at the pointer
        /// values; Update sends reads under these paths straight to UpdateTables.
        /// </summary>
        private const string NetSock_Tbl_PointedName = "NetSock_Tbl_Pointed";
        private const string NetConn_Tbl_PointedName = "NetConn_Tbl_Pointed";
        /// <summary>
        /// Connection pool size. It is used only, through Configure_MaxConnections, as the element
        /// count of the pointed connection table, and has no row in the statistics list.
        /// </summary>
        private const string NetConn_PoolStat_EntriesInit_Name = "NetConn_PoolStat.EntriesInit";
        /// <summary>
        /// Socket pool statistic paths; each also serves as the SymbolPath key that FindDataObject
        /// matches against incoming updates, and PerformUpdate switches on some of them.
        /// </summary>
        private const string NetSock_PoolStat_EntriesInit_Name = "NetSock_PoolStat.EntriesInit";
        private const string NetSock_PoolStat_EntriesUsed_Name = "NetSock_PoolStat.EntriesUsed";
        private const string NetSock_PoolStat_EntriesAvail_Name = "NetSock_PoolStat.EntriesAvail";
        private const string NetSock_PoolStat_EntriesUsedMax_Name = "NetSock_PoolStat.EntriesUsedMax";
        private const string NetSock_PoolStat_EntriesTot_Name = "NetSock_PoolStat.EntriesTot";
        private const string NetSock_PoolStat_EntriesLostCur_Name = "NetSock_PoolStat.EntriesLostCur";
        private const string NetSock_PoolStat_EntriesLostTot_Name = "NetSock_PoolStat.EntriesLostTot";
        private const string NetSock_PoolStat_EntriesAllocCtr_Name = "NetSock_PoolStat.EntriesAllocCtr";
        private const string NetSock_PoolStat_EntriesDeallocCtr_Name = "NetSock_PoolStat.EntriesDeallocCtr";
        /// <summary>
        /// Member names inside one socket table entry that UpdateRow copies into a Socket_Row.
        /// </summary>
        private const string NetSock_Tbl_Name_ID = "ID";
        private const string NetSock_Tbl_Name_SockType = "SockType";
        private const string NetSock_Tbl_Name_State = "State";
        private const string NetSock_Tbl_Name_ID_Conn = "ID_Conn";
        private const string NetSock_Tbl_Name_Protocol = "Protocol";
        private const string NetSock_Tbl_Name_ProtocolFamily = "ProtocolFamily";
        /// <summary>
        /// Member names inside one connection table entry: ID selects the matching socket rows, and
        /// the two addresses are copied into those rows.
        /// </summary>
        private const string NetConn_Tbl_Name_ID = "ID";
        private const string NetConn_Tbl_Name_AddrLocal = "AddrLocal";
        private const string NetConn_Tbl_Name_AddrRemote = "AddrRemote";
        /// <summary>
        /// Row titles shown in the statistics list, one per socket pool statistic.
        /// </summary>
        private const string NetSock_PoolStat_EntriesInit_RowHeader = "Initial Number of Socket Conections";
        private const string NetSock_PoolStat_EntriesTot_RowHeader = "Total Number of Socket Connections";
        private const string NetSock_PoolStat_EntriesUsed_RowHeader = "Current Number of Socket Connections Used";
        private const string NetSock_PoolStat_EntriesUsedMax_RowHeader = "Maximum Number of Socket Connections Used";
        private const string NetSock_PoolStat_EntriesLostCur_RowHeader = "Current Number of Socket Connections Lost";
        private const string NetSock_PoolStat_EntriesLostTot_RowHeader = "Total Number of Socket Connections Lost";
        private const string NetSock_PoolStat_EntriesAllocCtr_RowHeader = "Allocated Sockets Count";
        private const string NetSock_PoolStat_EntriesDeallocCtr_RowHeader = "Deallocated Sockets Count";
        private const string NetSock_PoolStat_EntriesAvail_RowHeader = "Current Number of Socket Connections Available";
        #region NEW_OS_NetStack_Variables

        /// <summary>
        /// Most recent EntriesUsed value parsed by PerformUpdate; Reset writes it to the target.
        /// </summary>
        private uint lastEntriesUsed_Value = 0;
        /// <summary>
        /// Set by Start and cleared by Stop; Update ignores every value while it is false.
        /// </summary>
        private bool _appRunning = false;

        /// <summary>
        /// Table symbols as resolved from the symbol information; their structure members give the
        /// per-entry offsets.
        /// </summary>
        private ProbeSymbol NetSock_Tbl_Symbol = null;
        private ProbeSymbol NetConn_Tbl_Symbol = null;
        /// <summary>
        /// Arrays built at the addresses read from the table pointers; each stays null until its
        /// pointer value parses.
        /// </summary>
        private ProbeSymbol NetSock_Tbl_PointedSymbol = null;
        private ProbeSymbol NetConn_Tbl_PointedSymbol = null;
        /// <summary>
        /// Resolved in InitSymbols on every Start. CheckForFlags reads their MemoryAddressInHex
        /// with no null check, so the lookups must return a symbol.
        /// </summary>
        private ProbeSymbol NetConn_PoolStat_EntriesInit_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesInit_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesUsed_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesUsedMax_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesAvail_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesTot_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesLostCur_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesLostTot_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesAllocCtr_Symbol = null;
        private ProbeSymbol NetSock_PoolStat_EntriesDeallocCtr_Symbol = null;

        /// <summary>
        /// Records whether each statistic had an address and was queued for reading;
        /// InitDataSources copies these into IsSymbolOnDataSource.
        /// </summary>
        private bool NetSock_PoolStat_EntriesInit_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesTot_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesUsed_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesUsedMax_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesLostCur_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesLostTot_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesAllocCtr_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesDeallocCtr_SymbolAdded = false;
        private bool NetSock_PoolStat_EntriesAvail_SymbolAdded = false;

        /// <summary>
        /// One entry per socket table element; created by AddRows and filled in place by UpdateRow
        /// and UpdateSocketRow.
        /// </summary>
        private ObservableCollection<Socket_Row> _rows = null;

        /// <summary>
        /// Discovery state for the newer stack: the pool sizes, whether rows exist, and whether
        /// each table pointer has become a pointed symbol. Init_ConfigurationVariables clears all
        /// of these on Start and Stop.
        /// </summary>
        private bool _maxSockets_Configured = false;
        private uint _maxSocket_Nbr = 0;
        private bool _maxConnections_Configured = false;
        private uint _maxConnections_Nbr = 0;
        private bool _rowsConfigured = false;
        private bool _initialPointer_NetSock_Tbl_Configured = false;
        private bool _initialPointer_NetConn_Tbl_Configured = false;
        #endregion
        #endregion
        #endregion
        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<Socket_Row> Rows
        {
            get { return _rows; }
        }
        /// <summary>
        /// Name received from the naming service in the constructor.
        /// </summary>
        public string AwarenessPartId { get { return RegisteredName; } }
        public bool IsEnabled { get; set; }
        public Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart { get { return CurrentAwarenessPart; } }
        /// <summary>
        /// This part is not a kernel awareness part, so the enum's default value is returned.
        /// </summary>
        public Caltalix.Ucprobe.Infrastructure.Model.Definitions.KernelAwarenessPart KernelAwarenessPart { get { return default(Caltalix.Ucprobe.Infrastructure.Model.Definitions.KernelAwarenessPart); } }
        /// <summary>
        /// Statistics rows bound by the view. InitView and Init_Module replace the whole
        /// collection, then raise PropertyChanged for it.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> Sockets_DataSource { get; set; }

        /// <summary>
        /// Symbols that had an address at Start; AddExpressionsToDataSupervisor queues them for
        /// periodic reads.
        /// </summary>
        private List<ProbeSymbol> AddedSymbols { get; set; }
        /// <summary>
        /// Per-member offset, size and type within one table entry, keyed by member name and built
        /// from the table symbol's structure members.
        /// </summary>
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_NetSock_Tbl { get; set; }
        /// <summary>
        /// Member names the row update methods look for; a name with no matching offset entry is
        /// skipped.
        /// </summary>
        private List<string> AwarenessObject_RelatedSymbols_NetSock_Tbl { get; set; }
        private List<OS2_KA_Symbol_Offset> AwarenessObject_Offsets_NetConn_Tbl { get; set; }
        private List<string> AwarenessObject_RelatedSymbols_NetConn_Tbl { get; set; }
        /// <summary>
        /// Chart inside the view, or null when the view is not an AllSockets_View.
        /// </summary>
        private TCP_Entries_Chart MainChart
        {
            get
            {
                var view = AwarenessView as AllSockets_View;
                return (view != null) ? view.sock_Chart : null;
            }
        }
        /// <summary>
        /// Group name for queued symbols; for example, a screen id of TCP1 gives TCP1_AllSockets.
        /// </summary>
        private string SymbolsGroup { get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; } }
        private bool ThrowOnInvalidPropertyName { get; set; }
        /// <summary>
        /// Set by Start. When true the tables are pointers resolved at run time rather than static
        /// arrays.
        /// </summary>
        private bool New_OS_Code { get; set; }
        #endregion
        #region Methods
        #region Public
        /// <summary>
        /// Registers with the naming service and keeps the returned name as RegisteredName, which
        /// AwarenessPartId exposes; also sets the base class flag UpdateWhenVisible.
        /// </summary>
        public AllSockets_ViewModel()
        {
            RegisteredName = Caltalix.Ucprobe.Infrastructure.Model.Definitions.NamingService.Register(this);
            UpdateWhenVisible = true;

        }

        public UserControl AwarenessView { get; set; }
        public IAwarenessScreen AwarenessModel { get; set; }
        public override string GetObjectPrefix()
        {
            return AwarenessPart_PreFix;
        }

        /// <summary>
        /// Entry point for every value the communications layer reads, and the order of the checks
        /// decides the routing. Table symbols go to pointer handling on the newer stack or straight
        /// to row decoding on the older one. Pointed arrays always go to row decoding, the
        /// connection pool size is handled only until it is known, and anything else is a
        /// statistic. On the newer stack each statistic update also moves discovery forward.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            if (!_appRunning)
            {
                return;
            }

            var symbolPath = update.Symbol.Path;

            if ((symbolPath.Equals(NetSock_Tbl_Name)) || (symbolPath.Equals(NetConn_Tbl_Name)))
            {
                if (New_OS_Code)
                {
                    AskForInitialPointer_NewOS_Code(update);
                }
                else
                {
                    UpdateTables(update);
                }
                return;
            }

            // Pointed arrays exist only after newer-stack discovery, and they are decoded without
            // checking New_OS_Code.
            if ((symbolPath.Equals(NetSock_Tbl_PointedName)) || (symbolPath.Equals(NetConn_Tbl_PointedName)))
            {
                UpdateTables(update);
                return;
            }

            // The connection pool size is parsed only until Configure_MaxConnections succeeds;
            // later reads of it are dropped, and it has no row in Sockets_DataSource.
            if (symbolPath.Equals(NetConn_PoolStat_EntriesInit_Name))
            {
                if (!_maxConnections_Configured)
                {
                    update.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType,
                                                                                                               update.Symbol.SizeInBytes,
                                                                                                               update.Value, false);
                    Configure_MaxConnections(update);
                }
                return;
            }

            // Any other path is treated as a socket statistic. The formatted value must be set
            // before PerformUpdate, which parses it.
            update.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
            PerformUpdate(update);

            if (New_OS_Code)
            {
                // Example: an EntriesInit read of 10 sets _maxSockets_Configured in PerformUpdate,
                // so this same call creates 10 empty rows before asking for the table pointers.
                // Rows are created only once per Start.
                if ((!_rowsConfigured) && (_maxSockets_Configured))
                {
                    AddRows((int)_maxSocket_Nbr);
                    _rowsConfigured = true;
                }

                if (_rowsConfigured)
                {
                    // These requests repeat on later statistic updates until
                    // AskForInitialPointer_NewOS_Code has built the pointed symbol; the connection
                    // table also waits for the connection pool size.
                    if (!_initialPointer_NetSock_Tbl_Configured)
                    {
                        AskFor_NetSockTbl_Symbol();
                    }

                    if (!_initialPointer_NetConn_Tbl_Configured)
                    {
                        AskFor_NetConnTbl_Symbol();
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: discovery flags are cleared before New_OS_Code is set and before any read
        /// is queued, so no pool size or pointer from an earlier run survives. On the older stack
        /// rows are sized from the static table now; on the newer stack Update creates them later.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            _appRunning = true;
            Init_ConfigurationVariables();
            New_OS_Code = newOS_NetCode;

            if (Init_Module(newOS_NetCode))
            {
                StartChart();
                AddExpressionsToDataSupervisor();

                if (!New_OS_Code)
                {
                    InitRows();
                }
            }
        }
        /// <summary>
        /// Clears discovery state so a later Start finds pool sizes and pointers again; Update
        /// drops any further results once _appRunning is false.
        /// </summary>
        public void Stop()
        {
            _appRunning = false;
            Init_ConfigurationVariables();
            StopChart();
        }
        public void ExecuteAutoFit()
        {
        }
        /// <summary>
        /// Builds the view, passing whether the TCP awareness license includes the all-sockets
        /// feature, links the view back to this object and then builds the statistics list.
        /// </summary>
        public void Init()
        {
            if (!(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.TCP_AW_Features.uC_TCP_AllSockets)))
            {
                var view = new AllSockets_View(false);
                view.ViewModelReference = this;
                AwarenessView = view;
            }
            else
            {
                var view = new AllSockets_View(true);
                view.ViewModelReference = this;
                AwarenessView = view;
            }
            InitView();
        }
        /// <summary>
        /// Writes the last parsed EntriesUsed value into the target's EntriesUsedMax variable as a
        /// write task in SymbolsGroup, and does nothing when that variable has no address. Start
        /// must have run first, since the symbol field is null before InitSymbols.
        /// </summary>
        public void Reset()
        {
            ProbeSymbol entriesUsed_Symbol = NetSock_PoolStat_EntriesUsedMax_Symbol;

            if (entriesUsed_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                return;
            }

            // The value is turned into bytes laid out for that symbol before it is queued.
            var bytes_entriesUsed = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetByteInformation(entriesUsed_Symbol, lastEntriesUsed_Value);
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(entriesUsed_Symbol, this, SymbolsGroup,
                                                                                TargetTaskType.TaskType.Write, 0, bytes_entriesUsed, false, false, true);
            return;
        }
        public UserControl GetView()
        {
            return AwarenessView;
        }

        /// <summary>
        /// Rebuilds the statistics list from the currently resolved symbols; the symbols themselves
        /// are only looked up again by the next Start.
        /// </summary>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            InitView();
        }
        public void Delete()
        {
        }
        #endregion
        #region Private
        /// <summary>
        /// Both chart calls are skipped when the view holds no chart.
        /// </summary>
        private void StartChart()
        {
            if (MainChart != null)
            {
                MainChart.Start();
            }
        }

        private void StopChart()
        {
            if (MainChart != null)
            {
                MainChart.Stop();
            }
        }

        /// <summary>
        /// Replaces the collection rather than clearing it, then notifies the view. Before Start
        /// the symbol fields are null, so the rows get headers but no symbol name or path, and
        /// their added flags are false.
        /// </summary>
        private void InitView()
        {
            Sockets_DataSource = new ObservableCollection<AwarenessDataObject>();
            InitDataSources();
            OnPropertyChanged("Sockets_DataSource");
        }

        /// <summary>
        /// Builds all per-run state in a fixed order: fresh collections, symbol lookups, address
        /// checks that fill AddedSymbols and the added flags, the statistics rows that copy those
        /// flags, then the member offset maps and name lists used for row decoding. Creating fresh
        /// lists each time keeps repeated Starts from adding duplicates. It always returns true.
        /// </summary>
        private bool Init_Module(bool newOS_NetCode)
        {
            AddedSymbols = new List<ProbeSymbol>();
            _rows = new ObservableCollection<Socket_Row>();
            AwarenessObject_Offsets_NetSock_Tbl = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_Offsets_NetConn_Tbl = new List<OS2_KA_Symbol_Offset>();
            AwarenessObject_RelatedSymbols_NetSock_Tbl = new List<string>();
            AwarenessObject_RelatedSymbols_NetConn_Tbl = new List<string>();
            Sockets_DataSource = new ObservableCollection<AwarenessDataObject>();

            InitSymbols(newOS_NetCode);
            CheckForFlags();
            InitDataSources();
            InitAwarenessRelatedSymbolsOffsets();
            InitAwarenessRelatedSymbolsList();
            OnPropertyChanged("Sockets_DataSource");
            return true;
        }
        /// <summary>
        /// Looks up every symbol through AwarenessModel. Only on the older stack are the table
        /// arrays added to the periodic read list; on the newer stack they are requested later by
        /// AskFor_NetSockTbl_Symbol and AskFor_NetConnTbl_Symbol.
        /// </summary>
        private void InitSymbols(bool newOS_NetCode)
        {
            NetSock_Tbl_Symbol = AwarenessModel.GetSymbolInformation(NetSock_Tbl_Name, true, false);
            NetConn_Tbl_Symbol = AwarenessModel.GetSymbolInformation(NetConn_Tbl_Name, true, false);

            if (newOS_NetCode == false)
            {
                if (!NetSock_Tbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) { AddedSymbols.Add(NetSock_Tbl_Symbol); }
                if (!NetConn_Tbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) { AddedSymbols.Add(NetConn_Tbl_Symbol); }
            }

            NetSock_PoolStat_EntriesInit_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesInit_Name, true, false);
            NetSock_PoolStat_EntriesTot_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesTot_Name, true, false);
            NetSock_PoolStat_EntriesUsed_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesUsed_Name, true, false);
            NetSock_PoolStat_EntriesUsedMax_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesUsedMax_Name, true, false);
            NetSock_PoolStat_EntriesLostCur_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesLostCur_Name, true, false);
            NetSock_PoolStat_EntriesLostTot_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesLostTot_Name, true, false);
            NetSock_PoolStat_EntriesAllocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesAllocCtr_Name, true, false);
            NetSock_PoolStat_EntriesDeallocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesDeallocCtr_Name, true, false);
            NetSock_PoolStat_EntriesAvail_Symbol = AwarenessModel.GetSymbolInformation(NetSock_PoolStat_EntriesAvail_Name, true, false);

            NetConn_PoolStat_EntriesInit_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesInit_Name, true, false);
        }
        /// <summary>
        /// Each statistic with an address is queued for reading and its added flag set; a statistic
        /// without one is never read, and its row is marked as not on the data source. The
        /// connection pool size is queued the same way but has no flag.
        /// </summary>
        private void CheckForFlags()
        {
            if (!NetSock_PoolStat_EntriesInit_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesInit_Symbol);
                NetSock_PoolStat_EntriesInit_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesInit_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesTot_Symbol);
                NetSock_PoolStat_EntriesTot_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesTot_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesUsed_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesUsed_Symbol);
                NetSock_PoolStat_EntriesUsed_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesUsed_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesUsedMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesUsedMax_Symbol);
                NetSock_PoolStat_EntriesUsedMax_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesUsedMax_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesLostCur_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesLostCur_Symbol);
                NetSock_PoolStat_EntriesLostCur_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesLostCur_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesLostTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesLostTot_Symbol);
                NetSock_PoolStat_EntriesLostTot_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesLostTot_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesAllocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesAllocCtr_Symbol);
                NetSock_PoolStat_EntriesAllocCtr_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesAllocCtr_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesDeallocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesDeallocCtr_Symbol);
                NetSock_PoolStat_EntriesDeallocCtr_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesDeallocCtr_SymbolAdded = false;
            }

            if (!NetSock_PoolStat_EntriesAvail_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetSock_PoolStat_EntriesAvail_Symbol);
                NetSock_PoolStat_EntriesAvail_SymbolAdded = true;
            }
            else
            {
                NetSock_PoolStat_EntriesAvail_SymbolAdded = false;
            }

            if (!NetConn_PoolStat_EntriesInit_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesInit_Symbol);
            }
        }
        /// <summary>
        /// Creates nine statistic rows in display order. The first four take an argument from
        /// TCP_IP_Awareness_ViewModel and the rest use the default constructor. Each row's
        /// SymbolPath later lets FindDataObject route updates to it.
        /// </summary>
        private void InitDataSources()
        {
            AwarenessDataObject entriesInit = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetSock_PoolStat_EntriesInit_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesInit_Symbol, ref entriesInit, false, NetSock_PoolStat_EntriesInit_SymbolAdded);
            Sockets_DataSource.Add(entriesInit);

            AwarenessDataObject entriesUsed = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetSock_PoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesUsed_Symbol, ref entriesUsed, false, NetSock_PoolStat_EntriesUsed_SymbolAdded);
            Sockets_DataSource.Add(entriesUsed);

            AwarenessDataObject entriesAvail = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetSock_PoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesAvail_Symbol, ref entriesAvail, false, NetSock_PoolStat_EntriesAvail_SymbolAdded);
            Sockets_DataSource.Add(entriesAvail);

            AwarenessDataObject entriesUsedMax = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetSock_PoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesUsedMax_Symbol, ref entriesUsedMax, false, NetSock_PoolStat_EntriesUsedMax_SymbolAdded);
            Sockets_DataSource.Add(entriesUsedMax);

            AwarenessDataObject entriesTot = new AwarenessDataObject()
            {
                Header = NetSock_PoolStat_EntriesTot_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesTot_Symbol, ref entriesTot, false, NetSock_PoolStat_EntriesTot_SymbolAdded);
            Sockets_DataSource.Add(entriesTot);

            AwarenessDataObject entriesLostCur = new AwarenessDataObject()
            {
                Header = NetSock_PoolStat_EntriesLostCur_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesLostCur_Symbol, ref entriesLostCur, false, NetSock_PoolStat_EntriesLostCur_SymbolAdded);
            Sockets_DataSource.Add(entriesLostCur);

            AwarenessDataObject entriesLostTot = new AwarenessDataObject()
            {
                Header = NetSock_PoolStat_EntriesLostTot_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesLostTot_Symbol, ref entriesLostTot, false, NetSock_PoolStat_EntriesLostTot_SymbolAdded);
            Sockets_DataSource.Add(entriesLostTot);

            AwarenessDataObject entriesAllocCtr = new AwarenessDataObject()
            {
                Header = NetSock_PoolStat_EntriesAllocCtr_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesAllocCtr_Symbol, ref entriesAllocCtr, false, NetSock_PoolStat_EntriesAllocCtr_SymbolAdded);
            Sockets_DataSource.Add(entriesAllocCtr);

            AwarenessDataObject entriesDeallocCtr = new AwarenessDataObject()
            {
                Header = NetSock_PoolStat_EntriesDeallocCtr_RowHeader
            };
            SetSymbolInformation(NetSock_PoolStat_EntriesDeallocCtr_Symbol, ref entriesDeallocCtr, false, NetSock_PoolStat_EntriesDeallocCtr_SymbolAdded);
            Sockets_DataSource.Add(entriesDeallocCtr);
        }
        /// <summary>
        /// Copies name and path only when a symbol is given; every caller here passes false for
        /// styleEnabled.
        /// </summary>
        private void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject, bool styleEnabled, bool isSymbolAdded)
        {
            if (symbol != null)
            {
                dataObject.SymbolName = symbol.Name;
                dataObject.SymbolPath = symbol.Path;
            }
            dataObject.IsStyleEnabled = styleEnabled;
            dataObject.IsSymbolOnDataSource = isSymbolAdded;
        }

        /// <summary>
        /// Compiled only into DEBUG builds; looks the name up among this object's properties and
        /// throws only when ThrowOnInvalidPropertyName is set.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
        /// <summary>
        /// Copies the handler to a local first, so a handler removed between the check and the call
        /// cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Finds the statistic row by symbol path and ignores unknown paths. A copy of the row
        /// holding the new value and its hexadecimal form replaces the old row only when the value
        /// text has changed. The value is then parsed as unsigned decimal: EntriesInit sets the
        /// socket pool size that Update uses to create rows, EntriesUsed is kept for Reset, and
        /// four statistics go to the chart.
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            ObservableCollection<AwarenessDataObject> dataSource;
            AwarenessDataObject sourceDataObject = FindDataObject(update.Symbol.Path, out dataSource);
            AwarenessDataObject updatedDataObject = new AwarenessDataObject();

            if (sourceDataObject != null)
            {
                string path = update.Symbol.Path;

                updatedDataObject.IsSymbolOnDataSource = sourceDataObject.IsSymbolOnDataSource;
                updatedDataObject.DataObjectValue = update.FormattedValue;
                updatedDataObject.DataObjectAuxValue = sourceDataObject.DataObjectAuxValue;
                updatedDataObject.Header = sourceDataObject.Header;
                updatedDataObject.SymbolId = sourceDataObject.SymbolId;
                updatedDataObject.SymbolName = sourceDataObject.SymbolName;
                updatedDataObject.SymbolPath = sourceDataObject.SymbolPath;
                updatedDataObject.IsStyleEnabled = sourceDataObject.IsStyleEnabled;
                updatedDataObject.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(Caltalix.Ucprobe.Infrastructure.Model.Definitions.Format.Radix16, update.FormattedValue);
                updatedDataObject.ForeGroundColor = sourceDataObject.ForeGroundColor;

                int index = dataSource.IndexOf(sourceDataObject);

                // Comparing text avoids replacing the row, and so notifying the view, when a poll
                // returns the same value.
                if (!update.FormattedValue.ToString().Equals(sourceDataObject.DataObjectValue.ToString()))
                {
                    dataSource[index] = updatedDataObject;
                }

                // Example: EntriesInit formatted as 16 sets _maxSocket_Nbr to 16 and marks the
                // pool size known; text that does not parse as an unsigned decimal changes nothing
                // past this point.
                uint tmp_Value;
                if (uint.TryParse(update.FormattedValue.ToString(), out tmp_Value))
                {
                    switch (path)
                    {
                        case NetSock_PoolStat_EntriesInit_Name:
                            _maxSocket_Nbr = tmp_Value;
                            _maxSockets_Configured = true;
                            MainChart.On_EntriesInit_Value_Changed(tmp_Value);
                            break;
                        case NetSock_PoolStat_EntriesUsed_Name:
                            lastEntriesUsed_Value = tmp_Value;
                            MainChart.On_EntriesUsed_Value_Changed(tmp_Value);
                            break;
                        case NetSock_PoolStat_EntriesAvail_Name:
                            MainChart.On_EntriesAvail_Value_Changed(tmp_Value);
                            break;
                        case NetSock_PoolStat_EntriesUsedMax_Name:
                            MainChart.On_EntriesUsedMax_Value_Changed(tmp_Value);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first row whose SymbolPath equals the path, together with the collection it
        /// came from; both are null when no row matches.
        /// </summary>
        private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
        {
            dataSource = null;
            AwarenessDataObject sourceDataObject = Sockets_DataSource.FirstOrDefault(dataObject => (dataObject.SymbolPath.Equals(path)));

            if (sourceDataObject != null)
            {
                dataSource = Sockets_DataSource;
            }
            return sourceDataObject;
        }
        /// <summary>
        /// Queues every added symbol for periodic reading. The four statistics that feed the chart
        /// go to the AUX group; all others, including the older stack's tables and the connection
        /// pool size, go to SymbolsGroup.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (ProbeSymbol symbol in AddedSymbols)
            {
                string path = symbol.Path;

                switch (path)
                {
                    case NetSock_PoolStat_EntriesInit_Name:
                    case NetSock_PoolStat_EntriesUsed_Name:
                    case NetSock_PoolStat_EntriesAvail_Name:
                    case NetSock_PoolStat_EntriesUsedMax_Name:
                        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX", TargetTaskType.TaskType.Read, 0, null, false, false, true);
                        break;
                    default:
                        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
                        break;
                }
            }
        }
        #region NEW_OS_Code_NetStack

        /// <summary>
        /// Decodes a table read into rows. For the newer stack's pointed arrays the same symbol is
        /// queued again after decoding, so each completed read schedules the next one.
        /// </summary>
        private void UpdateTables(ControlUpdate update)
        {
            var symbolPath = update.Symbol.Path;

            switch (symbolPath)
            {
                case (NetSock_Tbl_Name):
                    {
                        Update_SockTbl(update);
                    }
                    break;

                case (NetConn_Tbl_Name):
                    {
                        Update_NetConnTbl(update);
                    }
                    break;

                case (NetSock_Tbl_PointedName):
                    {
                        Update_SockTbl(update);
                        if (NetSock_Tbl_PointedSymbol != null)
                        {
                            SendSymbolsToDataSupervisor(NetSock_Tbl_PointedSymbol);
                        }
                        break;
                    }

                case (NetConn_Tbl_PointedName):
                    {
                        Update_NetConnTbl(update);
                        if (NetConn_Tbl_PointedSymbol != null)
                        {
                            SendSymbolsToDataSupervisor(NetConn_Tbl_PointedSymbol);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cuts the connection array into entries of the symbol's element size and passes each to
        /// UpdateRow_NetConn_Tbl. Example: with 40 byte entries, entry 3 is bytes 120 to 159 of the
        /// read value.
        /// </summary>
        private void Update_NetConnTbl(ControlUpdate update)
        {
            var baseElementSize = update.Symbol.SizeInBytes;

            var totalLength = update.Symbol.GetArrayTotalLength();

            for (int index = 0; index < totalLength; index++)
            {
                var currentStructure = new byte[baseElementSize];

                var startIndex = (index * baseElementSize);

                Array.Copy(update.Value, startIndex, currentStructure, 0, baseElementSize);

                UpdateRow_NetConn_Tbl(currentStructure);
            }
        }

        /// <summary>
        /// Cuts the socket array into entries and decodes entry i into Rows[i], so Rows must hold
        /// at least as many rows as the array has elements. The entry's target address is also
        /// computed; for example, a table at 0x2000 with 32 byte entries puts entry 2 at 0x2040.
        /// </summary>
        private void Update_SockTbl(ControlUpdate update)
        {
            var baseElementSize = update.Symbol.SizeInBytes;

            var totalLength = update.Symbol.GetArrayTotalLength();

            for (int index = 0; index < totalLength; index++)
            {
                var currentRow = Rows[index];

                var currentStructure = new byte[baseElementSize];

                var startIndex = (index * baseElementSize);

                var symbolMemoryAddress = update.Symbol.MemoryAddress + startIndex;

                Array.Copy(update.Value, startIndex, currentStructure, 0, baseElementSize);

                UpdateRow(currentRow, currentStructure, index, symbolMemoryAddress);
            }
        }

        /// <summary>
        /// Extracts the ID member from one connection entry and applies the entry to every socket
        /// row whose connection ID equals it. A member whose offset plus size runs past the entry
        /// is skipped.
        /// </summary>
        private void UpdateRow_NetConn_Tbl(byte[] tcbStructure)
        {
            foreach (var relatedSymbol in this.AwarenessObject_RelatedSymbols_NetConn_Tbl)
            {
                var offset = AwarenessObject_Offsets_NetConn_Tbl.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (offset != null)
                {
                    var symbolOffset = offset.Offset;
                    var symbolSize = offset.SymbolSize;
                    var symbolType = offset.SymbolType;

                    if ((symbolOffset + symbolSize) > tcbStructure.Length)
                    {
                        continue;
                    }

                    byte[] symbolValue = new byte[symbolSize];
                    Array.Copy(tcbStructure, symbolOffset, symbolValue, 0, symbolSize);

                    switch (relatedSymbol)
                    {
                        case Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets.AllSockets_ViewModel.NetConn_Tbl_Name_ID:
                            {
                                int id_Conn = GetConnectionId(symbolSize, symbolType, symbolValue);

                                Update_SockTbl_BasedOn_ConnId(id_Conn, tcbStructure);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Formats each row's stored connection ID bytes by type and size and compares the result
        /// as an integer; rows not yet decoded, with no type or value, are skipped. An ID that does
        /// not parse counts as 0, so it matches a connection whose ID is 0.
        /// </summary>
        private void Update_SockTbl_BasedOn_ConnId(int connectionId, byte[] tcbStructure)
        {
            foreach (var currentRow in this.Rows)
            {
                var id_Conn_Size = currentRow.ConnID_Size;
                var id_Conn_Type = currentRow.ConnID_Type;
                var id_Conn_Value = currentRow.ConnID;

                if ((id_Conn_Type != null) && (id_Conn_Value != null))
                {
                    int tmp_connectionId;
                    if (!int.TryParse((Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(id_Conn_Type, id_Conn_Size, id_Conn_Value, false)).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out tmp_connectionId))
                    {
                        tmp_connectionId = 0;
                    }

                    if (tmp_connectionId == connectionId)
                    {
                        UpdateSocketRow(currentRow, tcbStructure);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the local and remote address bytes, with their size and type, from the connection
        /// entry into the socket row; the ID member is extracted again but no case uses it here.
        /// </summary>
        private void UpdateSocketRow(Socket_Row currentRow, byte[] tcbStructure)
        {
            foreach (var relatedSymbol in this.AwarenessObject_RelatedSymbols_NetConn_Tbl)
            {
                var offset = AwarenessObject_Offsets_NetConn_Tbl.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (offset != null)
                {
                    var symbolOffset = offset.Offset;
                    var symbolSize = offset.SymbolSize;
                    var symbolType = offset.SymbolType;

                    if ((symbolOffset + symbolSize) > tcbStructure.Length)
                    {
                        continue;
                    }

                    byte[] symbolValue = new byte[symbolSize];
                    Array.Copy(tcbStructure, symbolOffset, symbolValue, 0, symbolSize);

                    switch (relatedSymbol)
                    {
                        case Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets.AllSockets_ViewModel.NetConn_Tbl_Name_AddrLocal:
                            currentRow.NetConn_Tbl_AddrLocal_Size = symbolSize;
                            currentRow.NetConn_Tbl_AddrLocal_Type = symbolType;
                            currentRow.NetConn_Tbl_AddrLocal = symbolValue;
                            break;
                        case Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets.AllSockets_ViewModel.NetConn_Tbl_Name_AddrRemote:
                            currentRow.NetConn_Tbl_AddrRemote_Size = symbolSize;
                            currentRow.NetConn_Tbl_AddrRemote_Type = symbolType;
                            currentRow.NetConn_Tbl_AddrRemote = symbolValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Formats the ID bytes by type and size and parses the text as an integer in invariant
        /// culture; a missing type or value, or text that does not parse, gives 0.
        /// </summary>
        private int GetConnectionId(int symbolSize, string symbolType, byte[] symbolValue)
        {
            if ((symbolType != null) && (symbolValue != null))
            {
                int tmp_connectionId;
                if (!int.TryParse((Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(symbolType, symbolSize, symbolValue, false)).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out tmp_connectionId))
                {
                    tmp_connectionId = 0;
                }

                return tmp_connectionId;
            }
            return 0;
        }

        /// <summary>
        /// Copies each named member of one socket entry into the matching Socket_Row properties as
        /// raw bytes with its size and type; the bytes are stored as read, not formatted.
        /// </summary>
        private void UpdateRow(Socket_Row currentRow, byte[] tcbStructure, int index, long symbolMemoryAddress)
        {
            foreach (var relatedSymbol in this.AwarenessObject_RelatedSymbols_NetSock_Tbl)
            {
                var offset = AwarenessObject_Offsets_NetSock_Tbl.Find(s => s.SymbolName.Equals(relatedSymbol));
                if (offset != null)
                {
                    var symbolOffset = offset.Offset;
                    var symbolSize = offset.SymbolSize;
                    var symbolType = offset.SymbolType;

                    // Example: a 4 byte member at offset 30 in a 32 byte entry would run to byte
                    // 34, so it is skipped instead of making Array.Copy throw.
                    if ((symbolOffset + symbolSize) > tcbStructure.Length)
                    {
                        continue;
                    }

                    byte[] symbolValue = new byte[symbolSize];
                    Array.Copy(tcbStructure, symbolOffset, symbolValue, 0, symbolSize);

                    switch (relatedSymbol)
                    {
                        // Same text as NetSock_Tbl_Name_ID.
                        case ("ID"):
                            currentRow.ID_Size = symbolSize;
                            currentRow.ID_Type = symbolType;
                            currentRow.ID = symbolValue;
                            break;
                        case (NetSock_Tbl_Name_SockType):
                            currentRow.SockType_Size = symbolSize;
                            currentRow.SockType_Type = symbolType;
                            currentRow.SockType = symbolValue;
                            break;
                        case (NetSock_Tbl_Name_State):
                            currentRow.State_Size = symbolSize;
                            currentRow.State_Type = symbolType;
                            currentRow.State = symbolValue;
                            break;
                        case (NetSock_Tbl_Name_ID_Conn):
                            currentRow.ConnID_Size = symbolSize;
                            currentRow.ConnID_Type = symbolType;
                            currentRow.ConnID = symbolValue;
                            break;
                        case (NetSock_Tbl_Name_Protocol):
                            currentRow.Protocol_Size = symbolSize;
                            currentRow.Protocol_Type = symbolType;
                            currentRow.Protocol = symbolValue;
                            break;
                        case (NetSock_Tbl_Name_ProtocolFamily):
                            currentRow.ProtocolFamily_Size = symbolSize;
                            currentRow.ProtocolFamily_Type = symbolType;
                            currentRow.ProtocolFamily = symbolValue;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Offsets come from the table symbols resolved by InitSymbols, so this must run after it.
        /// A table without an address leaves its map empty, and every member of that table is then
        /// skipped during decoding.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets()
        {
            InitAwarenessRelatedSymbolsOffsets_NetSock_Tbl();
            InitAwarenessRelatedSymbolsOffsets_NetConn_Tbl();
        }

        /// <summary>
        /// The members listed are those of the table's first entry, so subtracting the table's own
        /// address gives each member's offset within any entry. Example: a table at 0x1000 and
        /// State at 0x1008 give offset 8.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets_NetSock_Tbl()
        {
            var FirstSymbol = NetSock_Tbl_Symbol;

            if (!FirstSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {

                var firstSymbolMemoryAddress = FirstSymbol.MemoryAddress;

                foreach (var structMember in FirstSymbol.StructureMembers)
                {
                    var symbolMemoryAddress = structMember.MemoryAddress;
                    var symbolOffset = symbolMemoryAddress - firstSymbolMemoryAddress;
                    var symbolName = structMember.Name;
                    var symbolSize = structMember.SizeInBytes;
                    var symbolType = structMember.DataType;
                    var symbolIsPointer = structMember.IsPointer;

                    AwarenessObject_Offsets_NetSock_Tbl.Add(new OS2_KA_Symbol_Offset()
                    {
                        Offset = symbolOffset,
                        SymbolName = symbolName,
                        SymbolSize = symbolSize,
                        SymbolType = symbolType,
                        IsPointer = symbolIsPointer,
                    });
                }
            }
        }

        /// <summary>
        /// Same offset calculation for the connection table, except that member sizes come from
        /// SizeInBytes2.
        /// </summary>
        private void InitAwarenessRelatedSymbolsOffsets_NetConn_Tbl()
        {
            var FirstSymbol = NetConn_Tbl_Symbol;

            if (!FirstSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {

                var firstSymbolMemoryAddress = FirstSymbol.MemoryAddress;

                foreach (var structMember in FirstSymbol.StructureMembers)
                {
                    var symbolMemoryAddress = structMember.MemoryAddress;
                    var symbolOffset = symbolMemoryAddress - firstSymbolMemoryAddress;
                    var symbolName = structMember.Name;
                    var symbolSize = structMember.SizeInBytes2;
                    var symbolType = structMember.DataType;
                    var symbolIsPointer = structMember.IsPointer;

                    AwarenessObject_Offsets_NetConn_Tbl.Add(new OS2_KA_Symbol_Offset()
                    {
                        Offset = symbolOffset,
                        SymbolName = symbolName,
                        SymbolSize = symbolSize,
                        SymbolType = symbolType,
                        IsPointer = symbolIsPointer,
                    });
                }
            }
        }

        /// <summary>
        /// Sets which members the decoders look for; a listed name missing from the offset maps is
        /// skipped.
        /// </summary>
        private void InitAwarenessRelatedSymbolsList()
        {
            InitAwarenessRelatedSymbolsList_NetSock_Tbl();
            InitAwarenessRelatedSymbolsList_NetConn_Tbl();
        }

        private void InitAwarenessRelatedSymbolsList_NetSock_Tbl()
        {
            AwarenessObject_RelatedSymbols_NetSock_Tbl.Add(NetSock_Tbl_Name_ID);
            AwarenessObject_RelatedSymbols_NetSock_Tbl.Add(NetSock_Tbl_Name_SockType);
            AwarenessObject_RelatedSymbols_NetSock_Tbl.Add(NetSock_Tbl_Name_State);
            AwarenessObject_RelatedSymbols_NetSock_Tbl.Add(NetSock_Tbl_Name_ID_Conn);
            AwarenessObject_RelatedSymbols_NetSock_Tbl.Add(NetSock_Tbl_Name_Protocol);
            AwarenessObject_RelatedSymbols_NetSock_Tbl.Add(NetSock_Tbl_Name_ProtocolFamily);
        }

        private void InitAwarenessRelatedSymbolsList_NetConn_Tbl()
        {
            AwarenessObject_RelatedSymbols_NetConn_Tbl.Add(NetConn_Tbl_Name_ID);
            AwarenessObject_RelatedSymbols_NetConn_Tbl.Add(NetConn_Tbl_Name_AddrLocal);
            AwarenessObject_RelatedSymbols_NetConn_Tbl.Add(NetConn_Tbl_Name_AddrRemote);
        }
        
        /// <summary>
        /// Older stack only: sizes Rows to the element count of the static socket table when it has
        /// an address and is an array of structures; otherwise no rows are created.
        /// </summary>
        private void InitRows()
        {
            if (!NetSock_Tbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {

                if ((NetSock_Tbl_Symbol.IsStruct) && (NetSock_Tbl_Symbol.IsArray))
                {
                    var elements = NetSock_Tbl_Symbol.GetArrayTotalLength();

                    if (elements > 0)
                    {
                        AddRows(elements);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all rows with count empty Socket_Row objects; a count of 0 leaves the list
        /// empty.
        /// </summary>
        private void AddRows(int count)
        {
            _rows.Clear();

            for (int index = 0; index < count; index++)
            {
                _rows.Add(new Socket_Row());
            }

            // Raised because Rows has no setter, and Init_Module may have replaced the backing
            // collection without notifying.
            OnPropertyChanged("Rows");
        }


        /// <summary>
        /// Newer stack: turns a table pointer value into an array symbol at that address and queues
        /// it; non-pointer symbols are ignored. The connection pointer also waits for the
        /// connection pool size, so early reads of it are dropped and Update requests it again. If
        /// the pointer text does not parse the flag stays clear and the next read tries again.
        /// </summary>
        private void AskForInitialPointer_NewOS_Code(ControlUpdate update)
        {
            if (!update.Symbol.IsPointer)
            {
                return;
            }

            var symbolPath = update.Symbol.Path;

            switch (symbolPath)
            {
                case (NetSock_Tbl_Name):
                    if (!_initialPointer_NetSock_Tbl_Configured)
                    {
                        update.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType,
                                                                                                                     update.Symbol.SizeInBytes,
                                                                                                                     update.Value, false);
                        // The socket pool size is already known here, since the socket pointer is
                        // only requested after rows exist.
                        NetSock_Tbl_PointedSymbol = Configure_Pointed_Symbol(update, (int)this._maxSocket_Nbr, NetSock_Tbl_PointedName, true);
                        if (NetSock_Tbl_PointedSymbol != null)
                        {
                            SendSymbolsToDataSupervisor(NetSock_Tbl_PointedSymbol);
                            _initialPointer_NetSock_Tbl_Configured = true;
                        }
                    }
                    break;

                case (NetConn_Tbl_Name):
                    if ((this._maxConnections_Configured) && (!_initialPointer_NetConn_Tbl_Configured))
                    {
                        update.FormattedValue = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType,
                                                                                                                     update.Symbol.SizeInBytes,
                                                                                                                     update.Value, false);
                        NetConn_Tbl_PointedSymbol = Configure_Pointed_Symbol(update, (int)this._maxConnections_Nbr, NetConn_Tbl_PointedName, true);
                        if (NetConn_Tbl_PointedSymbol != null)
                        {
                            SendSymbolsToDataSupervisor(NetConn_Tbl_PointedSymbol);
                            _initialPointer_NetConn_Tbl_Configured = true;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Parses the formatted connection pool size as unsigned decimal; on failure the size stays
        /// unknown and Update tries again on the next read.
        /// </summary>
        private void Configure_MaxConnections(ControlUpdate update)
        {
            uint tmpMaxConnections;
            if (uint.TryParse(update.FormattedValue.ToString(), out tmpMaxConnections))
            {
                this._maxConnections_Configured = true;
                this._maxConnections_Nbr = tmpMaxConnections;
            }
            else
            {
                this._maxConnections_Configured = false;
                this._maxConnections_Nbr = 0;
            }
        }

        /// <summary>
        /// Resets discovery so pool sizes, rows and table pointers are found again from new reads.
        /// </summary>
        private void Init_ConfigurationVariables()
        {
            this._maxSockets_Configured = false;
            this._maxSocket_Nbr = 0;
            this._maxConnections_Configured = false;
            this._maxConnections_Nbr = 0;
            this._rowsConfigured = false;
            this._initialPointer_NetSock_Tbl_Configured = false;
            this._initialPointer_NetConn_Tbl_Configured = false;
        }
        /// <summary>
        /// Builds a global array symbol of elementsCount elements at the pointer's value, taking
        /// the pointed size, base data type, processor, device and interface from the pointer. The
        /// formatted pointer must be decimal text; for example, 536870912 gives the hex address
        /// 20000000. Text that does not parse, including values above Int32.MaxValue, returns null.
        /// </summary>
        private ProbeSymbol Configure_Pointed_Symbol(Caltalix.Ucprobe.Infrastructure.Model.Common.ControlUpdate update, int elementsCount, string symbolName, bool isArray)
        {
            int tmpPointer;
            if (int.TryParse((update.FormattedValue).ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out tmpPointer))
            {
                return new ProbeSymbol(Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions.SymbolType.Global)
                {
                    MemoryAddressInHex = tmpPointer.ToString("X", CultureInfo.InvariantCulture),
                    SizeInBytes = update.Symbol.PointedSize,
                    DataType = update.Symbol.Base_DataType,
                    Name = symbolName,
                    Path = symbolName,
                    IsArray = isArray,
                    ArrayDimensions = new List<int>() { elementsCount },
                    Processor_Id = update.Symbol.Processor_Id,
                    Device_Id = update.Symbol.Device_Id,
                    SelectedInterface = update.Symbol.SelectedInterface
                };
            }
            return null;
        }

        /// <summary>
        /// Queues a pointed array in SymbolsGroup as a ReadWithCounter task with a counter argument
        /// of 1; UpdateTables calls this again after each read of the array.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications
                (assignedSymbol, this, SymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 1, null, false, false, true);
        }

        /// <summary>
        /// Queues the socket table pointer, when it has an address, as a ReadWithCounter task with
        /// a counter argument of 0; its result returns through Update to
        /// AskForInitialPointer_NewOS_Code.
        /// </summary>
        private void AskFor_NetSockTbl_Symbol()
        {
            if (!NetSock_Tbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(NetSock_Tbl_Symbol, this, SymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 0, null, false, false, true);
            }
        }

        /// <summary>
        /// Same request for the connection table pointer; Update repeats it on statistic updates
        /// until the pointed connection symbol has been built.
        /// </summary>
        private void AskFor_NetConnTbl_Symbol()
        {

            if (!NetConn_Tbl_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(NetConn_Tbl_Symbol, this, SymbolsGroup, TargetTaskType.TaskType.ReadWithCounter, 0, null, false, false, true);
            }
        }        
        #endregion
        #endregion
        #endregion
    }
}
