/*
 * Backs the connections panel of a TCP/IP awareness screen. It resolves 17 target symbols through
 * AwarenessModel: nine connection-pool statistics and eight connection error counters. Symbols
 * that have a resolvable address are kept and registered for periodic reads, and the values are
 * shown in two bound row collections. Init builds the view and empty rows, and Start then resolves
 * the symbols, rebuilds the rows, starts the chart and registers the reads, so AwarenessModel must
 * be assigned before Start. Each value that comes back enters through Update, which formats it and
 * hands it to PerformUpdate; PerformUpdate replaces the matching row and forwards four pool
 * counters to the chart. Reset writes the last seen used-connections count into the max-used
 * symbol on the target.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Connections;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System.Collections.Generic;
using System.ComponentModel;
using System;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.Connections
{
    /// <summary>
    /// Registers itself with NamingService on construction, and that registered name is what
    /// AwarenessPartId reports. The symbol fields, flags, row collections and AddedSymbols are all
    /// refilled by Start, and the rest of the class reads that state afterwards.
    /// </summary>
    [CLSCompliant(false)]
    public class Connections_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Constants

        /// <summary>
        /// License feature flag that Init tests against TCP_AW_FEATURES to decide whether the view
        /// is built with true or false.
        /// </summary>
        const TCP_AW_Features ProductAwareness = TCP_AW_Features.uC_TCP_Connections;
        /// <summary>
        /// Reported through TcpIpAwarenessPart so the hosting screen can tell which part this
        /// instance is.
        /// </summary>
        const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.CONNECTIONS;

        /// <summary>
        /// Appended to AwarenessModel.ScreenId to form SymbolsGroup; for example, a screen id of
        /// "S1" gives the group "S1_Connection".
        /// </summary>
        const string AwarenessPart_PostFix = "_Connection";
        /// <summary>
        /// Returned by GetObjectPrefix.
        /// </summary>
        const string AwarenessPart_PreFix = "TCP_AWARENESS_Connections";

        /// <summary>
        /// Address text that marks a symbol as unresolved. CheckForFlags keeps such a symbol out of
        /// AddedSymbols, so it is never read, and Reset returns early when the max-used symbol
        /// carries it.
        /// </summary>
        const string MemoryAddressZero = "N/A";

        /// <summary>
        /// Symbol paths used to look up the symbols and, later, to compare against
        /// update.Symbol.Path in PerformUpdate and AddExpressionsToDataSupervisor. They must match
        /// the path the resolved symbol reports, or chart forwarding and AUX grouping silently stop
        /// working.
        /// </summary>
        const string NetConn_PoolStat_EntriesInit_Name = "NetConn_PoolStat.EntriesInit";
        const string NetConn_PoolStat_EntriesUsed_Name = "NetConn_PoolStat.EntriesUsed";
        const string NetConn_PoolStat_EntriesAvail_Name = "NetConn_PoolStat.EntriesAvail";
        const string NetConn_PoolStat_EntriesUsedMax_Name = "NetConn_PoolStat.EntriesUsedMax";
        const string NetConn_PoolStat_EntriesAllocCtr_Name = "NetConn_PoolStat.EntriesAllocCtr";
        const string NetConn_PoolStat_EntriesTot_Name = "NetConn_PoolStat.EntriesTot";
        const string NetConn_PoolStat_EntriesLostCur_Name = "NetConn_PoolStat.EntriesLostCur";
        const string NetConn_PoolStat_EntriesLostTot_Name = "NetConn_PoolStat.EntriesLostTot";
        const string NetConn_PoolStat_EntriesDeallocCtr_Name = "NetConn_PoolStat.EntriesDeallocCtr";
        /// <summary>
        /// Error counter paths; none of these is forwarded to the chart, and all of them are read
        /// in SymbolsGroup.
        /// </summary>
        const string Net_ErrCtrs_Conn_NoneAvailCtr_Name = "Net_ErrCtrs.Conn.NoneAvailCtr";
        const string Net_ErrCtrs_Conn_NotUsedCtr_Name = "Net_ErrCtrs.Conn.NotUsedCtr";
        const string Net_ErrCtrs_Conn_CloseCtr_Name = "Net_ErrCtrs.Conn.CloseCtr";
        const string Net_ErrCtrs_Conn_InvConnCtr_Name = "Net_ErrCtrs.Conn.InvConnCtr";
        const string Net_ErrCtrs_Conn_InvConnAddrLenCtr_Name = "Net_ErrCtrs.Conn.InvConnAddrLenCtr";
        const string Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Name = "Net_ErrCtrs.Conn.InvConnAddrInUseCtr";
        const string Net_ErrCtrs_Conn_InvFamilyCtr_Name = "Net_ErrCtrs.Conn.InvFamilyCtr";
        const string Net_ErrCtrs_Conn_InvProtocolIxCtr_Name = "Net_ErrCtrs.Conn.InvProtocolIxCtr";

        /// <summary>
        /// Row header text for the connections table; each header pairs with the _Name constant of
        /// the same stem.
        /// </summary>
        const string NetConn_PoolStat_EntriesInit_RowHeader = "Initial Number of Connections";
        const string NetConn_PoolStat_EntriesUsed_RowHeader = "Current Number of Connections Used";
        const string NetConn_PoolStat_EntriesAvail_RowHeader = "Current Number of Connections Available";
        const string NetConn_PoolStat_EntriesUsedMax_RowHeader = "Maximum Number of Connections Used";
        const string NetConn_PoolStat_EntriesAllocCtr_RowHeader = "Allocated Connections Count";
        const string NetConn_PoolStat_EntriesTot_RowHeader = "Total Number of Connections";
        const string NetConn_PoolStat_EntriesLostCur_RowHeader = "Current Number of Connections Lost";
        const string NetConn_PoolStat_EntriesLostTot_RowHeader = "Total Number of Connections Lost";
        const string NetConn_PoolStat_EntriesDeallocCtr_RowHeader = "Deallocated Connections Count";
        /// <summary>
        /// Row header text for the error table, in the same pairing.
        /// </summary>
        const string Net_ErrCtrs_Conn_NoneAvailCtr_RowHeader = "Unavailable Net Connection Accesses";
        const string Net_ErrCtrs_Conn_NotUsedCtr_RowHeader = "Unused Net Connection Accesses";
        const string Net_ErrCtrs_Conn_CloseCtr_RowHeader = "Net Connection Closes";
        const string Net_ErrCtrs_Conn_InvConnCtr_RowHeader = "Invalid Net Connection ID Accesses";
        const string Net_ErrCtrs_Conn_InvConnAddrLenCtr_RowHeader = "Net Connections with Invalid Address Length";
        const string Net_ErrCtrs_Conn_InvConnAddrInUseCtr_RowHeader = "Net Connections with Address Already In Use";
        const string Net_ErrCtrs_Conn_InvFamilyCtr_RowHeader = "Net Connections with Invalid Connection Family";
        const string Net_ErrCtrs_Conn_InvProtocolIxCtr_RowHeader = "Net Connections with Invalid Protocol Index";


        #endregion

        #region Fields

        /// <summary>
        /// Last EntriesUsed value that PerformUpdate parsed as an unsigned integer. It starts at 0
        /// and is what Reset writes into the max-used symbol.
        /// </summary>
        uint lastEntriesUsed_Value;

        /// <summary>
        /// Resolved by InitSymbols on every Start. Before the first Start they are null, which
        /// SetSymbolInformation tolerates when Init builds the rows.
        /// </summary>
        ProbeSymbol NetConn_PoolStat_EntriesInit_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesUsed_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesAvail_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesUsedMax_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesAllocCtr_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesTot_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesLostCur_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesLostTot_Symbol;
        ProbeSymbol NetConn_PoolStat_EntriesDeallocCtr_Symbol;
        /// <summary>
        /// Error counter symbols, resolved the same way as the pool symbols.
        /// </summary>
        ProbeSymbol Net_ErrCtrs_Conn_NoneAvailCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_NotUsedCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_CloseCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_InvConnCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_InvConnAddrLenCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_InvFamilyCtr_Symbol;
        ProbeSymbol Net_ErrCtrs_Conn_InvProtocolIxCtr_Symbol;

        /// <summary>
        /// Set by CheckForFlags: true only when the matching symbol had an address and was put into
        /// AddedSymbols. The value is copied into the row's IsSymbolOnDataSource, so the row can
        /// tell a live counter from an unresolved one.
        /// </summary>
        bool NetConn_PoolStat_EntriesInit_SymbolAdded;
        bool NetConn_PoolStat_EntriesUsed_SymbolAdded;
        bool NetConn_PoolStat_EntriesAvail_SymbolAdded;
        bool NetConn_PoolStat_EntriesUsedMax_SymbolAdded;
        bool NetConn_PoolStat_EntriesAllocCtr_SymbolAdded;
        bool NetConn_PoolStat_EntriesTot_SymbolAdded;
        bool NetConn_PoolStat_EntriesLostCur_SymbolAdded;
        bool NetConn_PoolStat_EntriesLostTot_SymbolAdded;
        bool NetConn_PoolStat_EntriesDeallocCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_NoneAvailCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_NotUsedCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_CloseCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_InvConnCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_InvConnAddrLenCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_InvConnAddrInUseCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_InvFamilyCtr_SymbolAdded;
        bool Net_ErrCtrs_Conn_InvProtocolIxCtr_SymbolAdded;

        #endregion

        # region Constructor

        /// <summary>
        /// The parameterless constructor does no symbol work; symbols stay null until Start.
        /// </summary>
        public Connections_ViewModel()
            : base()
        {
            // The name returned here is reused as AwarenessPartId, so it identifies this part to
            // the awareness screen.
            RegisteredName = NamingService.Register(this);

            UpdateWhenVisible = true;
        }

        #endregion

        #region CommonInterface Properties

        /// <summary>
        /// Assigned by Init to a Connections_View; Conn_Chart and GetView read it.
        /// </summary>
        public System.Windows.Controls.UserControl AwarenessView { get; set; }
        /// <summary>
        /// Must be set before Start and Reset, because InitSymbols and SymbolsGroup dereference it.
        /// </summary>
        public IAwarenessScreen AwarenessModel { get; set; }
        public string AwarenessPartId
        {
            get
            {
                // Uses the name registered in the constructor.
                return this.RegisteredName;
            }
        }
        public bool IsEnabled { get; set; }
        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get
            {
                return CurrentAwarenessPart;
            }
        }
        /// <summary>
        /// Always None, because this part belongs to the TCP/IP screen rather than a kernel one.
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart
        {
            get
            {
                return KernelAwarenessPart.None;
            }
        }

        #endregion

        #region Instance Properties

        //--------------------------TCP_IP_Awareness-CONNECTIONS properties--------------------------//
        private TCP_Entries_Chart Conn_Chart
        {
            // Returns the chart hosted by the view when AwarenessView is a Connections_View, and
            // null otherwise; StartChart and StopChart check for that null.
            get
            {
                Connections_View awarenessView;

                if ((awarenessView = AwarenessView as Connections_View) != null)
                    return awarenessView.conn_Chart;

                return null;
            }
        }

        #region Datasources



        /// <summary>
        /// Both collections are replaced, not cleared, by InitView and Init_Module. The
        /// auto-property setter raises nothing, so those methods call OnPropertyChanged themselves
        /// to rebind the grids.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> CONNECTIONS_Conn_DataSource { get; set; }
        public ObservableCollection<AwarenessDataObject> CONNECTIONS_Errs_DataSource { get; set; }

        #endregion

        #endregion

        #region Private Properties

        /// <summary>
        /// Symbols that CheckForFlags found resolvable, in the same order CheckForFlags checks
        /// them. A new list is created on every Start, so repeated starts do not accumulate
        /// entries.
        /// </summary>
        List<ProbeSymbol> AddedSymbols { get; set; }

        /// <summary>
        /// Group name for the error-counter reads and the Reset write; it throws if AwarenessModel
        /// is still null.
        /// </summary>
        private string SymbolsGroup
        {
            get
            {
                return AwarenessModel.ScreenId + AwarenessPart_PostFix;
            }
        }

        private bool ThrowOnInvalidPropertyName { get; set; }

        #endregion

        #region CustomControl and IRunnableScreen implementation

        /// <summary>
        /// Supplies this control's object prefix to the base class.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return AwarenessPart_PreFix;
        }

        /// <summary>
        /// Formats the raw value from the symbol's data type and byte size into
        /// update.FormattedValue before dispatching. PerformUpdate compares that formatted text
        /// with the row's current value and parses it as a counter.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
            PerformUpdate(update);
        }

        /// <summary>
        /// Init_Module always returns true, so every call starts the chart and registers the reads.
        /// The chart is started before the reads are registered.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            if (Init_Module(newOS_NetCode))
            {
                StartChart();

                AddExpressionsToDataSupervisor();
            }
        }

        /// <summary>
        /// Stops only the chart.
        /// </summary>
        public void Stop()
        {
            StopChart();
        }

        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Either branch builds a Connections_View and points its ViewModelReference back here;
        /// only the constructor argument depends on the license flag. InitView then builds rows
        /// from whatever symbols are currently held, which are null before the first Start.
        /// </summary>
        public void Init()
        {
            if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
            {
                AwarenessView = new Connections_View(false);
                (AwarenessView as Connections_View).ViewModelReference = this;
            }
            else
            {
                AwarenessView = new Connections_View(true);
                (AwarenessView as Connections_View).ViewModelReference = this;
            }

            InitView();
        }

        /// <summary>
        /// Writes the last observed used-connections count into the max-used symbol, so the
        /// target's maximum restarts from current usage. For example, after an EntriesUsed update
        /// of "7", the value 7 is turned into bytes for that symbol and sent as a Write task in
        /// SymbolsGroup. It needs Start to have resolved the symbol first.
        /// </summary>
        public void Reset()
        {
            ProbeSymbol symbol = NetConn_PoolStat_EntriesUsedMax_Symbol;
            if (symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                return;
            // The value is passed as a double, and GetByteInformation produces the bytes for this
            // symbol's layout.
            byte[] value = GetByteInformation(symbol, (double)lastEntriesUsed_Value);

            
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications
                (symbol, this, SymbolsGroup, TargetTaskType.TaskType.Write, 0, value, false, false, true);
        }

        /// <summary>
        /// Returns the view built by Init.
        /// </summary>
        public System.Windows.Controls.UserControl GetView()
        {
            return this.AwarenessView;
        }

        /// <summary>
        /// Rebuilds the rows from the symbol fields already held. It does not re-resolve symbols or
        /// change AddedSymbols, so read registrations stay as Start left them.
        /// </summary>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            InitView();
        }

        /// <summary>
        /// Performs no cleanup.
        /// </summary>
        public void Delete()
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the event to a local first so that a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null)
                return;

            handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Builds fresh row collections and announces both properties so bound grids switch to the
        /// new instances.
        /// </summary>
        private void InitView()
        {
            CONNECTIONS_Conn_DataSource = new ObservableCollection<AwarenessDataObject>();
            CONNECTIONS_Errs_DataSource = new ObservableCollection<AwarenessDataObject>();

            InitDataSources();

            OnPropertyChanged("CONNECTIONS_Conn_DataSource");
            OnPropertyChanged("CONNECTIONS_Errs_DataSource");
        }
        /// <summary>
        /// The order is required. InitSymbols must fill the fields before CheckForFlags reads their
        /// addresses, and CheckForFlags must set the flags before InitDataSources copies them into
        /// rows. The method returns true unconditionally.
        /// </summary>
        private bool Init_Module(bool newOS_NetCode)
        {
            AddedSymbols = new List<ProbeSymbol>();
            CONNECTIONS_Conn_DataSource = new ObservableCollection<AwarenessDataObject>();
            CONNECTIONS_Errs_DataSource = new ObservableCollection<AwarenessDataObject>();

            InitSymbols();
            CheckForFlags();
            InitDataSources();

            OnPropertyChanged("CONNECTIONS_Conn_DataSource");
            OnPropertyChanged("CONNECTIONS_Errs_DataSource");

            return true;
        }
        /// <summary>
        /// Looks up each of the 17 paths through the awareness model. CheckForFlags then reads
        /// MemoryAddressInHex on every result, so each lookup is expected to return a symbol
        /// object.
        /// </summary>
        private void InitSymbols()
        {
            NetConn_PoolStat_EntriesInit_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesInit_Name, true,false);
            NetConn_PoolStat_EntriesUsed_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesUsed_Name, true, false);
            NetConn_PoolStat_EntriesAvail_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesAvail_Name, true, false);
            NetConn_PoolStat_EntriesUsedMax_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesUsedMax_Name, true, false);
            NetConn_PoolStat_EntriesAllocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesAllocCtr_Name, true, false);
            NetConn_PoolStat_EntriesTot_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesTot_Name, true, false);
            NetConn_PoolStat_EntriesLostCur_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesLostCur_Name, true, false);
            NetConn_PoolStat_EntriesLostTot_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesLostTot_Name, true, false);
            NetConn_PoolStat_EntriesDeallocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetConn_PoolStat_EntriesDeallocCtr_Name, true, false);
            Net_ErrCtrs_Conn_NoneAvailCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_NoneAvailCtr_Name, true, false);
            Net_ErrCtrs_Conn_NotUsedCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_NotUsedCtr_Name, true, false);
            Net_ErrCtrs_Conn_CloseCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_CloseCtr_Name, true, false);
            Net_ErrCtrs_Conn_InvConnCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_InvConnCtr_Name, true, false);
            Net_ErrCtrs_Conn_InvConnAddrLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_InvConnAddrLenCtr_Name, true, false);
            Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Name, true, false);
            Net_ErrCtrs_Conn_InvFamilyCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_InvFamilyCtr_Name, true, false);
            Net_ErrCtrs_Conn_InvProtocolIxCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Conn_InvProtocolIxCtr_Name, true, false);      
        }
        /// <summary>
        /// Applies the same test to all 17 symbols in a fixed order. A symbol whose address text is
        /// not the unresolved marker is appended to AddedSymbols and its flag is set to true;
        /// otherwise its flag is set to false, so flags from an earlier Start never linger.
        /// </summary>
        private void CheckForFlags()
        {
            if (!NetConn_PoolStat_EntriesInit_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesInit_Symbol);
                NetConn_PoolStat_EntriesInit_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesInit_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesUsed_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesUsed_Symbol);
                NetConn_PoolStat_EntriesUsed_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesUsed_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesAvail_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesAvail_Symbol);
                NetConn_PoolStat_EntriesAvail_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesAvail_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesUsedMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesUsedMax_Symbol);
                NetConn_PoolStat_EntriesUsedMax_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesUsedMax_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesAllocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesAllocCtr_Symbol);
                NetConn_PoolStat_EntriesAllocCtr_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesAllocCtr_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesTot_Symbol);
                NetConn_PoolStat_EntriesTot_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesTot_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesLostCur_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesLostCur_Symbol);
                NetConn_PoolStat_EntriesLostCur_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesLostCur_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesLostTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesLostTot_Symbol);
                NetConn_PoolStat_EntriesLostTot_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesLostTot_SymbolAdded = false;

            if (!NetConn_PoolStat_EntriesDeallocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetConn_PoolStat_EntriesDeallocCtr_Symbol);
                NetConn_PoolStat_EntriesDeallocCtr_SymbolAdded = true;
            }
            else
                NetConn_PoolStat_EntriesDeallocCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_NoneAvailCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_NoneAvailCtr_Symbol);
                Net_ErrCtrs_Conn_NoneAvailCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_NoneAvailCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_NotUsedCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_NotUsedCtr_Symbol);
                Net_ErrCtrs_Conn_NotUsedCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_NotUsedCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_CloseCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_CloseCtr_Symbol);
                Net_ErrCtrs_Conn_CloseCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_CloseCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_InvConnCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_InvConnCtr_Symbol);
                Net_ErrCtrs_Conn_InvConnCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_InvConnCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_InvConnAddrLenCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_InvConnAddrLenCtr_Symbol);
                Net_ErrCtrs_Conn_InvConnAddrLenCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_InvConnAddrLenCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Symbol);
                Net_ErrCtrs_Conn_InvConnAddrInUseCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_InvConnAddrInUseCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_InvFamilyCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_InvFamilyCtr_Symbol);
                Net_ErrCtrs_Conn_InvFamilyCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_InvFamilyCtr_SymbolAdded = false;

            if (!Net_ErrCtrs_Conn_InvProtocolIxCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_Conn_InvProtocolIxCtr_Symbol);
                Net_ErrCtrs_Conn_InvProtocolIxCtr_SymbolAdded = true;
            }
            else
                Net_ErrCtrs_Conn_InvProtocolIxCtr_SymbolAdded = false;
        }
        /// <summary>
        /// Pool rows go into the connections table, then error rows into the error table; both
        /// collections must already exist.
        /// </summary>
        private void InitDataSources()
        {
            //Entries
            InitDataSource_NetConn();
            InitDataSource_ErrCtrs();
        }
        /// <summary>
        /// Adds nine rows in display order: Init, Used, Avail, UsedMax, Tot, LostCur, LostTot,
        /// AllocCtr, DeallocCtr. This differs from the constant order. Only the first four, the
        /// same symbols that feed the chart, are constructed with a value from
        /// TCP_IP_Awareness_ViewModel.
        /// </summary>
        private void InitDataSource_NetConn()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetConn_PoolStat_EntriesInit_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesInit_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesInit_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetConn_PoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesUsed_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesUsed_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetConn_PoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesAvail_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesAvail_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetConn_PoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesUsedMax_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesUsedMax_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = NetConn_PoolStat_EntriesTot_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesTot_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesTot_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = NetConn_PoolStat_EntriesLostCur_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesLostCur_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesLostCur_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = NetConn_PoolStat_EntriesLostTot_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesLostTot_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesLostTot_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = NetConn_PoolStat_EntriesAllocCtr_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesAllocCtr_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesAllocCtr_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = NetConn_PoolStat_EntriesDeallocCtr_RowHeader
            };
            SetSymbolInformation(NetConn_PoolStat_EntriesDeallocCtr_Symbol, ref dataObject, false, NetConn_PoolStat_EntriesDeallocCtr_SymbolAdded);
            CONNECTIONS_Conn_DataSource.Add(dataObject);
        }
        /// <summary>
        /// Adds the eight error-counter rows, all built with the default constructor and with
        /// styling off.
        /// </summary>
        private void InitDataSource_ErrCtrs()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_NoneAvailCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_NoneAvailCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_NoneAvailCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_NotUsedCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_NotUsedCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_NotUsedCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_CloseCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_CloseCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_CloseCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_InvConnCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_InvConnCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_InvConnCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_InvConnAddrLenCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_InvConnAddrLenCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_InvConnAddrLenCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_InvConnAddrInUseCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_InvConnAddrInUseCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_InvConnAddrInUseCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_InvFamilyCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_InvFamilyCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_InvFamilyCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject()
            {
                Header = Net_ErrCtrs_Conn_InvProtocolIxCtr_RowHeader
            };
            SetSymbolInformation(Net_ErrCtrs_Conn_InvProtocolIxCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Conn_InvProtocolIxCtr_SymbolAdded);
            CONNECTIONS_Errs_DataSource.Add(dataObject);    
        }
        /// <summary>
        /// With a null symbol, such as before the first Start, the name and path are left unset but
        /// the style and on-source flags are still written.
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
        /// Because of Conditional("DEBUG"), calls to this method are removed from release builds.
        /// It checks the name against the object's TypeDescriptor properties and throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);

            }
        }

        #region Function Methods
        /// <summary>
        /// Looks up the row by symbol path and does nothing if neither table has it. It copies the
        /// row with the new formatted value and puts that copy into the collection only when the
        /// text changed. Replacing the item is what lets the ObservableCollection notify the grid.
        /// Counter parsing runs on every update, whether or not the text changed.
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            AwarenessDataObject dataObject;
            ObservableCollection<AwarenessDataObject> dataObjectsSource;

            dataObject = FindDataObject(update.Symbol.Path, out dataObjectsSource);

            // Built before the lookup, but used only when a row is found.
            AwarenessDataObject newDataObjectValue = new AwarenessDataObject();

            if (dataObject != null)
            {
                string path = update.Symbol.Path;

                newDataObjectValue.IsSymbolOnDataSource = dataObject.IsSymbolOnDataSource;
                newDataObjectValue.DataObjectValue = update.FormattedValue;
                newDataObjectValue.DataObjectAuxValue = dataObject.DataObjectAuxValue;
                newDataObjectValue.Header = dataObject.Header;
                newDataObjectValue.SymbolId = dataObject.SymbolId;
                newDataObjectValue.SymbolName = dataObject.SymbolName;
                newDataObjectValue.SymbolPath = dataObject.SymbolPath;
                newDataObjectValue.IsStyleEnabled = dataObject.IsStyleEnabled;
                // The row's FormattedValue is derived with the TIME_STAMP format, while
                // DataObjectValue keeps the plain formatted text.
                newDataObjectValue.FormattedValue = GetFormattedValue(Caltalix.Ucprobe.Infrastructure.Model.Definitions.Format.TIME_STAMP, update.FormattedValue);
                newDataObjectValue.ForeGroundColor = dataObject.ForeGroundColor;

                // The index of the old row is needed so the replacement lands at the same
                // position.
                int lstIndex = dataObjectsSource.IndexOf(dataObject);	//Return the current index

                //Only overwrites if Data is different from current
                if (!update.FormattedValue.ToString().Equals(dataObject.DataObjectValue.ToString()))
                    dataObjectsSource[lstIndex] = newDataObjectValue;


                //Process counter values for path known to have a counter.
                uint currentCounterValue = 0;

                // Only values that parse as unsigned integers reach the chart. For example, "12"
                // calls the matching chart handler with 12, and for EntriesUsed it also becomes
                // lastEntriesUsed_Value; text that does not parse is shown in the row but not
                // charted.
                if (uint.TryParse(update.FormattedValue.ToString(), out currentCounterValue))
                {
                    if (path == NetConn_PoolStat_EntriesInit_Name)
                        Conn_Chart.On_EntriesInit_Value_Changed(currentCounterValue);

                    if (path == NetConn_PoolStat_EntriesUsed_Name)
                    {
                        lastEntriesUsed_Value = currentCounterValue;
                        Conn_Chart.On_EntriesUsed_Value_Changed(currentCounterValue);
                    }

                    if (path == NetConn_PoolStat_EntriesAvail_Name)
                        Conn_Chart.On_EntriesAvail_Value_Changed(currentCounterValue);

                    if (path == NetConn_PoolStat_EntriesUsedMax_Name)
                        Conn_Chart.On_EntriesUsedMax_Value_Changed(currentCounterValue);
                }
            }

        }

        /// <summary>
        /// Searches the connections table first, then the error table, and returns the first row
        /// whose SymbolPath equals the path. dataSource is set to the table that held it, or stays
        /// null when neither did.
        /// </summary>
        private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
        {
            dataSource = null;

            AwarenessDataObject dataObject = CONNECTIONS_Conn_DataSource.FirstOrDefault(dataObject1 => dataObject1.SymbolPath.Equals(path));

            if (dataObject == null)
            {
                dataObject = CONNECTIONS_Errs_DataSource.FirstOrDefault(dataObject1 => dataObject1.SymbolPath.Equals(path));

                if (dataObject != null)
                    dataSource = CONNECTIONS_Errs_DataSource;
            }
            else
                dataSource = CONNECTIONS_Conn_DataSource;

            return dataObject;
        }
        /// <summary>
        /// Registers a Read task for every resolved symbol. The four chart symbols (Init, Used,
        /// Avail, UsedMax) go to the fixed group "AUX", and all others go to SymbolsGroup; the
        /// remaining arguments are the same for both.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (ProbeSymbol symbol in AddedSymbols)
            {
                string symbolPath = symbol.Path;

                if (symbolPath == NetConn_PoolStat_EntriesInit_Name
                    || symbolPath == NetConn_PoolStat_EntriesUsed_Name
                    || symbolPath == NetConn_PoolStat_EntriesAvail_Name
                    || symbolPath == NetConn_PoolStat_EntriesUsedMax_Name)
                {
                    SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications
                        (symbol, this, "AUX", TargetTaskType.TaskType.Read, 0, null, false, false, true);
                }
                else
                {
                    SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications
                        (symbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
                }
            }
        }
        /// <summary>
        /// Does nothing when the view is not a Connections_View, for example before Init has run.
        /// </summary>
        private void StartChart()
        {
            if (this.Conn_Chart != null)
                this.Conn_Chart.Start();
        }
        /// <summary>
        /// Guarded the same way as StartChart.
        /// </summary>
        private void StopChart()
        {
            if (this.Conn_Chart != null)
                this.Conn_Chart.Stop();
        }
#endregion

        #endregion
    }
}
