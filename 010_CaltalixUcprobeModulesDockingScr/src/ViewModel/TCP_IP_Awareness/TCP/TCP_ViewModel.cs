/*
 * Shows counters read from a TCP stack's target memory as three grids of rows and a connection
 * chart. Init builds the view and its rows before any symbols are resolved. Start looks up each
 * counter symbol, keeps those that have a memory address, rebuilds the rows and asks the symbols
 * dispatcher to read the kept symbols: the four connection-pool counters go to an "AUX" group and
 * the rest to a group built from the screen id. Each reading arrives through Update, which formats
 * it and hands it to PerformUpdate; PerformUpdate finds the matching row by symbol path, replaces
 * the row when the value text changed and passes the pool counters to the chart. Reset writes the
 * last used-connection count seen by PerformUpdate into the used-maximum counter, so it relies on
 * an update for that symbol having arrived first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.TCP;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Common.Definitions;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.TCP
{
    /// <summary>
    /// Viewmodel of <c>TCP_IP_AwarenessInformationPart</c> for TCP. Implements all functionallity. 
    /// </summary>
    [System.CLSCompliant(false)]
    public class TCP_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        #region Member Fields...

        /// <summary>
        /// License feature flag tested in Init; whether the license flags contain it decides the
        /// argument passed to the TCP_View constructor.
        /// </summary>
        private const Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.TCP_AW_Features ProductAwareness = Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.TCP_AW_Features.uC_TCP_TCP;
        private const Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part CurrentAwarenessPart = Definitions.TCP_IP_Awareness_Part.TCP;
        /// <summary>
        /// Last value parsed for the used-connections counter in PerformUpdate; Reset writes it
        /// into the used-maximum counter. It starts at 0, so a Reset before any update for that
        /// counter writes 0.
        /// </summary>
        private uint lastEntriesUsed_Value = 0;

        #endregion
        #region MODULE NAME Constants

        /// <summary>
        /// Appended to the screen id to form SymbolsGroup, the group used for reads of the non-pool
        /// counters and for the Reset write.
        /// </summary>
        private const string AwarenessPart_PostFix = "_TCP";
        /// <summary>
        /// Returned by GetObjectPrefix for every instance.
        /// </summary>
        private const string AwarenessPart_PreFix = "TCP_AWARENESS_TCP";
        /// <summary>
        /// Text compared with a symbol's MemoryAddressInHex; CheckForFlags and Reset skip any
        /// symbol whose address text equals it.
        /// </summary>
        private const string MemoryAddressZero = "N/A";

        #endregion
        #region SymbolNames Constants

        /// <summary>
        /// Each name serves twice: as the lookup key passed to GetSymbolInformation and, for the
        /// four pool counters, as a case label matched against symbol.Path in PerformUpdate and
        /// AddExpressionsToDataSupervisor. Those paths must equal these strings exactly for chart
        /// routing and the "AUX" grouping to apply.
        /// </summary>
        private const string NetTCP_ConnPoolStat_EntriesInit_Name = "NetTCP_ConnPoolStat.EntriesInit";
        private const string NetTCP_ConnPoolStat_EntriesUsed_Name = "NetTCP_ConnPoolStat.EntriesUsed";
        private const string NetTCP_ConnPoolStat_EntriesAvail_Name = "NetTCP_ConnPoolStat.EntriesAvail";
        private const string NetTCP_ConnPoolStat_EntriesUsedMax_Name = "NetTCP_ConnPoolStat.EntriesUsedMax";
        private const string NetTCP_ConnPoolStat_EntriesAllocCtr_Name = "NetTCP_ConnPoolStat.EntriesAllocCtr";
        private const string NetTCP_ConnPoolStat_EntriesTot_Name = "NetTCP_ConnPoolStat.EntriesTot";
        private const string NetTCP_ConnPoolStat_EntriesLostCur_Name = "NetTCP_ConnPoolStat.EntriesLostCur";
        private const string NetTCP_ConnPoolStat_EntriesLostTot_Name = "NetTCP_ConnPoolStat.EntriesLostTot";
        private const string NetTCP_ConnPoolStat_EntriesDeallocCtr_Name = "NetTCP_ConnPoolStat.EntriesDeallocCtr";
        private const string Net_StatCtrs_TCP_RxPktCtr_Name = "Net_StatCtrs.TCP.RxPktCtr";
        private const string Net_StatCtrs_TCP_RxSegProcessedCtr_Name = "Net_StatCtrs.TCP.RxSegProcessedCtr";
        private const string Net_StatCtrs_TCP_TxSegCtr_Name = "Net_StatCtrs.TCP.TxSegCtr";
        private const string Net_StatCtrs_TCP_TxSegConnSyncCtr_Name = "Net_StatCtrs.TCP.TxSegConnSyncCtr";
        private const string Net_StatCtrs_TCP_TxSegConnCloseCtr_Name = "Net_StatCtrs.TCP.TxSegConnCloseCtr";
        private const string Net_StatCtrs_TCP_TxSegConnAckCtr_Name = "Net_StatCtrs.TCP.TxSegConnAckCtr";
        private const string Net_StatCtrs_TCP_TxSegConnResetCtr_Name = "Net_StatCtrs.TCP.TxSegConnResetCtr";
        private const string Net_StatCtrs_TCP_TxSegConnProbeCtr_Name = "Net_StatCtrs.TCP.TxSegConnProbeCtr";
        private const string Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Name = "Net_StatCtrs.TCP.TxSegConnTxQ_Ctr";
        private const string Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Name = "Net_StatCtrs.TCP.TxSegConnReTxQ_Ctr";

        #endregion
        #region RowHeaders Constants

        /// <summary>
        /// Row headers shown in the grids, one per symbol name above; the InitDataSource methods
        /// pair each header with its symbol.
        /// </summary>
        private const string NetTCP_ConnPoolStat_EntriesInit_RowHeader = "Initial Number of TCP Connections";
        private const string NetTCP_ConnPoolStat_EntriesUsed_RowHeader = "Current Number of TCP Connections Used";
        private const string NetTCP_ConnPoolStat_EntriesAvail_RowHeader = "Current Number of TCP Connections Available";
        private const string NetTCP_ConnPoolStat_EntriesUsedMax_RowHeader = "Maximum Number of TCP Connections Used";
        private const string NetTCP_ConnPoolStat_EntriesAllocCtr_RowHeader = "Allocated TCP Connections Count";
        private const string NetTCP_ConnPoolStat_EntriesTot_RowHeader = "Total Number of TCP Connections";
        private const string NetTCP_ConnPoolStat_EntriesLostCur_RowHeader = "Current Number of TCP Connections Lost";
        private const string NetTCP_ConnPoolStat_EntriesLostTot_RowHeader = "Total Number of TCP Connections Lost";
        private const string NetTCP_ConnPoolStat_EntriesDeallocCtr_RowHeader = "Deallocated TCP Connections Count";
        private const string Net_StatCtrs_TCP_RxPktCtr_RowHeader = "Number of Received TCP Segments";
        private const string Net_StatCtrs_TCP_RxSegProcessedCtr_RowHeader = "Number of Received TCP Segments Delivered To Application Layer";
        private const string Net_StatCtrs_TCP_TxSegCtr_RowHeader = "Number of Transmitted TCP Segments";
        private const string Net_StatCtrs_TCP_TxSegConnSyncCtr_RowHeader = "Number of Transmitted TCP Connection Sync. Segments";
        private const string Net_StatCtrs_TCP_TxSegConnCloseCtr_RowHeader = "Number of Transmitted TCP Connection Close Segments";
        private const string Net_StatCtrs_TCP_TxSegConnAckCtr_RowHeader = "Number of Transmitted TCP Connection Ack. Segments";
        private const string Net_StatCtrs_TCP_TxSegConnResetCtr_RowHeader = "Number of Transmitted TCP Connection Reset Segments";
        private const string Net_StatCtrs_TCP_TxSegConnProbeCtr_RowHeader = "Number of Transmitted TCP Connection Probe Segments";
        private const string Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_RowHeader = "Number of Transmitted TCP Connection Transmit Queue Segments";
        private const string Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_RowHeader = "Number of Transmitted TCP Connection Re-Transmit Queue Segments";

        #endregion
        #region Special Symbols

        /// <summary>
        /// Name looked up for the processed-segments counter instead of the one above when Start is
        /// called with newOS_NetCode true; the row keeps the same header either way.
        /// </summary>
        private const string Net_StatCtrs_TCP_RxSegProcessedCtr_OSNET_Name = "Net_StatCtrs.TCP.RxSegCompCtr";

        #endregion
        #region Symbols...

        /// <summary>
        /// Resolved by InitSymbols on each Start and null before the first Start, which is why
        /// SetSymbolInformation checks for null when Init builds rows first.
        /// </summary>
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesInit_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesUsed_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesAvail_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesUsedMax_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesAllocCtr_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesTot_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesLostCur_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesLostTot_Symbol;
        private ProbeSymbol NetTCP_ConnPoolStat_EntriesDeallocCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_RxPktCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_RxSegProcessedCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnSyncCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnCloseCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnAckCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnResetCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnProbeCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Symbol;
        private ProbeSymbol Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Symbol;

        /// <summary>
        /// Set by CheckForFlags: true when the matching symbol has an address and was queued in
        /// AddedSymbols. Each value is copied into its row's IsSymbolOnDataSource.
        /// </summary>
        private bool NetTCP_ConnPoolStat_EntriesInit_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesUsed_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesAvail_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesUsedMax_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesAllocCtr_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesTot_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesLostCur_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesLostTot_SymbolAdded;
        private bool NetTCP_ConnPoolStat_EntriesDeallocCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_RxPktCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_RxSegProcessedCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnSyncCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnCloseCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnAckCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnResetCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnProbeCtr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_SymbolAdded;
        private bool Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_SymbolAdded;
        #endregion
        #region Properties...

        /// <summary>
        /// Chart inside the current view, or null when AwarenessView is unset or is not a TCP_View;
        /// StartChart and StopChart check for null before using it.
        /// </summary>
        private TCP_Entries_Chart MainChart
        {
            get
            {
                TCP_View tcpView = AwarenessView as TCP_View; return tcpView != null ? tcpView.mainChart : null;
            }
        }

        #endregion

        #region IAwarenessScreenPart...

        /// <summary>
        /// Indicates the View of the IAwarenessScreenPart.
        /// </summary>
        public UserControl AwarenessView { get; set; }
        /// <summary>
        /// Indicates the Model of the IAwarenessScreenPart
        /// </summary>
        public IAwarenessScreen AwarenessModel { get; set; }

        /// <summary>
        /// Indicates the AwarenessPartId of the IAwarenessScreenPart.
        /// </summary>
        public string AwarenessPartId
        {
            get {
                // The name handed out by the naming service in the constructor doubles as this
                // part's id, so it is only meaningful after construction has registered the
                // instance.
                return this.RegisteredName;
            }
        }
        /// <summary>
        /// Indicates if the the IAwarenessScreenPart is enabled or not.
        /// </summary>
        public bool IsEnabled { get; set; }
        #endregion

        #region ITCPAwarenessScreenPart...
        public Definitions.TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            // Fixed value; this view model always stands for the TCP part.
            get { return Definitions.TCP_IP_Awareness_Part.TCP; }

        }
        #endregion

        public Definitions.KernelAwarenessPart KernelAwarenessPart {
            get {
                // Fixed value that depends on no state of this instance.
                return Definitions.KernelAwarenessPart.DEBUG;
            }
        }
        #region TCP Data Sources...

        /// <summary>
        /// Contains the TCP Resource <c>AwarenessDataObject</c>s to display in the UI.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> TCP_Resources_DataSource
        {
            // InitView and Init_Module replace this collection with a new instance instead of
            // clearing it, so bound views see the new rows only through the PropertyChanged raised
            // afterwards; the same holds for the RX and TX collections.
            get;
            set;
        }
        /// <summary>
        /// Contains the TCP RX Stat <c>AwarenessDataObject</c>s to display in the UI.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> TCP_RXStats_DataSource
        {
            get;
            set;
        }
        /// <summary>
        /// Contains the TCP TX Stat <c>AwarenessDataObject</c>s to display in the UI.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> TCP_TXStats_DataSource
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// List with the Symbols to add to the Data supervisor
        /// </summary>
        private List<ProbeSymbol> AddedSymbols
        {
            // Rebuilt by Init_Module on each Start and filled by CheckForFlags with only the
            // symbols that have an address; AddExpressionsToDataSupervisor requests reads for
            // exactly these.
            get;
            set;
        }
        /// <summary>
        /// Indicates the Name of the GroupId of the Symbols of this Awareness Part.
        /// </summary>
        private string SymbolsGroup { get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; } }

        /// <summary>
        /// Decides whether VerifyPropertyName throws or only builds its message.
        /// </summary>
        private bool ThrowOnInvalidPropertyName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Constructor of <c>TCP_ViewModel</c> class.
        /// </summary>
        public TCP_ViewModel():base()
		{
            // Register this object at the naming service
            this.RegisteredName = Definitions.NamingService.Register(this);
			UpdateWhenVisible = true;
		}

        #region INotifyPropertyChanged Implementation...
        /// <summary>
        /// Event to report PropertyChanges.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Methods...

        /// <summary>
        /// Gets the prefix that shall be used for all objects within the supplied context
        /// </summary>
        /// <returns></returns>
        public override string GetObjectPrefix()
        {
            // Same prefix for every instance, whatever screen it belongs to.
            return TCP_ViewModel.AwarenessPart_PreFix;
        }

        /// <summary>
        /// Processes a symbol update.
        /// </summary>
        /// <param name="update">Update as reported from the runtime model.</param>
        public override void Update(ControlUpdate update)
        {
            // The runtime model will only call the instance method Update on each special control once.
            // It is the responsibility of each control to inspect the received update object and handle
            // it accordingly.
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
            // FormattedValue is set on the update first because PerformUpdate both compares it
            // with the row's current value and parses it for the chart.
            PerformUpdate(update);
        }

        /// <summary>
        /// Runs the IRunnableScreen of the TCP_IP_Awareness_Part.
        /// </summary>
        public void Start(Caltalix.Ucprobe.Common.Settings.Application.CommunicationSettings settings, bool newOS_NetCode)
        {
            // Init_Module always returns true, so the chart start and the read requests always
            // follow. Symbols are resolved and filtered inside Init_Module before the reads are
            // requested, because AddExpressionsToDataSupervisor iterates AddedSymbols.
            if (Init_Module(newOS_NetCode))
            {
                StartChart();
                AddExpressionsToDataSupervisor();
            }
        }

        /// <summary>
        /// Stops the IRunnableScreen of the TCP_IP_Awareness_Part.
        /// </summary>
        public void Stop()
        {
            // Only the chart is stopped here; the symbol fields, flags and rows stay as the last
            // Start left them.
            this.StopChart();
        }

        /// <summary>
        /// Has no effect for this part.
        /// </summary>
        public void ExecuteAutoFit()
        {
        }
        #endregion

        #region Public IAwarenessScreenPart Methods...

        /// <summary>
        /// Method to initialize the View of the TCP_IP_Awareness.TCP Part
        /// </summary>
        public void Init()
        {
            // HasFlag tests whether the license feature flags include ProductAwareness; the view
            // gets false when they do not and true when they do. Both branches otherwise wire the
            // view back to this view model in the same way.
            if (!Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
            {
                TCP_View v = new TCP_View(false);
                v.ViewModelReference = this;
                AwarenessView = v as UserControl;
            }
            else
            {
                TCP_View v = new TCP_View(true);
                v.ViewModelReference = this;
                AwarenessView = v as UserControl;
            }
            // On a first Init, Start has not resolved any symbols yet, so the rows built here
            // carry headers and IsSymbolOnDataSource false but no symbol name or path.
            InitView();

        }

        /// <summary>
        /// Reset the TCP Awareness Part value in the runtime model.
        /// </summary>
        public void Reset()
        {
            // Writes the last used-connections value into the used-maximum counter on the target.
            // Example: if the last EntriesUsed update parsed as 3, the double 3.0 is encoded by
            // GetByteInformation for this symbol and sent as a write in SymbolsGroup. Nothing is
            // sent when Start has not resolved the symbol or its address text is "N/A".
            ProbeSymbol symb = NetTCP_ConnPoolStat_EntriesUsedMax_Symbol;
            // Converting a uint to double is exact, so the written value equals the parsed
            // reading.
            double val = (double)this.lastEntriesUsed_Value;
            if (symb != null)
            {
                if (!symb.MemoryAddressInHex.Equals(MemoryAddressZero))
                {
                    byte[] dataWrite = Caltalix.Ucprobe.Infrastructure.Model.Definitions.GetByteInformation(symb, val);
                    // Same dispatcher call as the reads in AddExpressionsToDataSupervisor, but
                    // with a Write task and the encoded bytes instead of null.
                    SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symb, this, SymbolsGroup, TargetTaskType.TaskType.Write, 0, dataWrite, false, false, true);
                }
            }
        }


        /// <summary>
        /// Method to obtain the TCP_IP_Awareness_Part View
        /// </summary>
        /// <returns>The View</returns>
        public UserControl GetView()
        {
            return AwarenessView;
        }

        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {

            // Rebuilds the rows from the current symbol fields and flags without looking the
            // symbols up again, so the rows reflect the last Start.
            InitView();

        }

        /// <summary>
        /// Not used.
        /// </summary>
        public void Delete()
        {
        }
        #endregion

        #region INotifyPropertyChanged...

        /// <summary>
        /// Triggers a PropertyChanged event
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged(string propertyName)
        {
            // Get a reference to the property changed event
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;

            // If subscribers exist for the property changed event, 
            // raise the event to each subscriber
            if (handler != null)
            {
                // Create the arguments for the property changed event
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);

                // Raise the event
                handler(this, args);
            }
        }
        #endregion
        
        #region Support Methods...

        /// <summary>
        /// Replaces the three collections with new ones filled by InitDataSources, then raises
        /// PropertyChanged for each property so bound views pick up the new instances.
        /// </summary>
        private void InitView()
        {
            TCP_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
            TCP_RXStats_DataSource = new ObservableCollection<AwarenessDataObject>();
            TCP_TXStats_DataSource = new ObservableCollection<AwarenessDataObject>();
            InitDataSources();

            OnPropertyChanged("TCP_Resources_DataSource");
            OnPropertyChanged("TCP_RXStats_DataSource");
            OnPropertyChanged("TCP_TXStats_DataSource");
        }

        /// <summary>
        /// Order matters: the collections must exist before InitDataSources adds to them, and
        /// InitSymbols must run before CheckForFlags, which dereferences every symbol field. Always
        /// returns true.
        /// </summary>
        private bool Init_Module(bool newOS_NetCode)
        {
            // A new list per Start means symbols queued by an earlier Start are not requested
            // twice.
            AddedSymbols = new List<ProbeSymbol>();
            // Fresh collections discard any rows built by Init or an earlier Start, so each Start
            // begins from empty grids.
            TCP_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
            TCP_RXStats_DataSource = new ObservableCollection<AwarenessDataObject>();
            TCP_TXStats_DataSource = new ObservableCollection<AwarenessDataObject>();
            InitSymbols(newOS_NetCode);
            CheckForFlags();
            InitDataSources();

            OnPropertyChanged("TCP_Resources_DataSource");
            OnPropertyChanged("TCP_RXStats_DataSource");
            OnPropertyChanged("TCP_TXStats_DataSource");
            return true;
        }

        /// <summary>
        /// Looks up every counter by name through the awareness model; only the processed-segments
        /// counter has two possible names, chosen by newOS_NetCode.
        /// </summary>
        private void InitSymbols(bool newOS_NetCode)
        {
            NetTCP_ConnPoolStat_EntriesInit_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesInit_Name, true, false);
            NetTCP_ConnPoolStat_EntriesUsed_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesUsed_Name, true, false);
            NetTCP_ConnPoolStat_EntriesAvail_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesAvail_Name, true, false);
            NetTCP_ConnPoolStat_EntriesUsedMax_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesUsedMax_Name, true, false);
            NetTCP_ConnPoolStat_EntriesAllocCtr_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesAllocCtr_Name, true, false);
            NetTCP_ConnPoolStat_EntriesTot_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesTot_Name, true, false);
            NetTCP_ConnPoolStat_EntriesLostCur_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesLostCur_Name, true, false);
            NetTCP_ConnPoolStat_EntriesLostTot_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesLostTot_Name, true, false);
            NetTCP_ConnPoolStat_EntriesDeallocCtr_Symbol = this.AwarenessModel.GetSymbolInformation(NetTCP_ConnPoolStat_EntriesDeallocCtr_Name, true, false);
            Net_StatCtrs_TCP_RxPktCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_RxPktCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnSyncCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnSyncCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnCloseCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnCloseCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnAckCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnAckCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnResetCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnResetCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnProbeCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnProbeCtr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Name, true, false);
            Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Name, true, false);
            if (newOS_NetCode)
            {
                Net_StatCtrs_TCP_RxSegProcessedCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_RxSegProcessedCtr_OSNET_Name, true, false);
            }
            else
            {
                Net_StatCtrs_TCP_RxSegProcessedCtr_Symbol = this.AwarenessModel.GetSymbolInformation(Net_StatCtrs_TCP_RxSegProcessedCtr_Name, true, false);
            }
        }

        /// <summary>
        /// For each symbol, an address text other than "N/A" queues it in AddedSymbols and sets its
        /// flag; otherwise the flag is cleared so an earlier Start cannot leave it true. Each
        /// symbol is dereferenced without a null check, so InitSymbols must have produced a symbol
        /// for every name. Example: if only the RX packet counter reports "N/A", 18 of the 19
        /// symbols are queued and Net_StatCtrs_TCP_RxPktCtr_SymbolAdded is false.
        /// </summary>
        private void CheckForFlags()
        {
            //Entries Init.
            if (!NetTCP_ConnPoolStat_EntriesInit_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesInit_Symbol);
                NetTCP_ConnPoolStat_EntriesInit_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesInit_SymbolAdded = false;

            //Entries Used.
            if (!NetTCP_ConnPoolStat_EntriesUsed_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesUsed_Symbol);
                NetTCP_ConnPoolStat_EntriesUsed_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesUsed_SymbolAdded = false;

            //Entries Available.
            if (!NetTCP_ConnPoolStat_EntriesAvail_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesAvail_Symbol);
                NetTCP_ConnPoolStat_EntriesAvail_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesAvail_SymbolAdded = false;

            //Entries UsedMax.
            if (!NetTCP_ConnPoolStat_EntriesUsedMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesUsedMax_Symbol);
                NetTCP_ConnPoolStat_EntriesUsedMax_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesUsedMax_SymbolAdded = false;

            //Entries AllocCtr.
            if (!NetTCP_ConnPoolStat_EntriesAllocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesAllocCtr_Symbol);
                NetTCP_ConnPoolStat_EntriesAllocCtr_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesAllocCtr_SymbolAdded = false;

            //Entries Tot.
            if (!NetTCP_ConnPoolStat_EntriesTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesTot_Symbol);
                NetTCP_ConnPoolStat_EntriesTot_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesTot_SymbolAdded = false;

            //Entries LostCur.
            if (!NetTCP_ConnPoolStat_EntriesLostCur_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesLostCur_Symbol);
                NetTCP_ConnPoolStat_EntriesLostCur_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesLostCur_SymbolAdded = false;

            //Entries LostTot.
            if (!NetTCP_ConnPoolStat_EntriesLostTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesLostTot_Symbol);
                NetTCP_ConnPoolStat_EntriesLostTot_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesLostTot_SymbolAdded = false;

            //Entries DeallocCtr.
            if (!NetTCP_ConnPoolStat_EntriesDeallocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(NetTCP_ConnPoolStat_EntriesDeallocCtr_Symbol);
                NetTCP_ConnPoolStat_EntriesDeallocCtr_SymbolAdded = true;
            }
            else NetTCP_ConnPoolStat_EntriesDeallocCtr_SymbolAdded = false;

            //RX.
            if (!Net_StatCtrs_TCP_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_RxPktCtr_Symbol);
                Net_StatCtrs_TCP_RxPktCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_RxPktCtr_SymbolAdded = false;
            // Checks whichever processed-segments symbol InitSymbols chose for the newOS_NetCode
            // setting.
            if (!Net_StatCtrs_TCP_RxSegProcessedCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_RxSegProcessedCtr_Symbol);
                Net_StatCtrs_TCP_RxSegProcessedCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_RxSegProcessedCtr_SymbolAdded = false;

            //TX.
            if (!Net_StatCtrs_TCP_TxSegCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegCtr_Symbol);
                Net_StatCtrs_TCP_TxSegCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegCtr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnSyncCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnSyncCtr_Symbol);
                Net_StatCtrs_TCP_TxSegConnSyncCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnSyncCtr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnCloseCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnCloseCtr_Symbol);
                Net_StatCtrs_TCP_TxSegConnCloseCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnCloseCtr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnAckCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnAckCtr_Symbol);
                Net_StatCtrs_TCP_TxSegConnAckCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnAckCtr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnResetCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnResetCtr_Symbol);
                Net_StatCtrs_TCP_TxSegConnResetCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnResetCtr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnProbeCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnProbeCtr_Symbol);
                Net_StatCtrs_TCP_TxSegConnProbeCtr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnProbeCtr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Symbol);
                Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_SymbolAdded = false;
            if (!Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Symbol);
                Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_SymbolAdded = true;
            }
            else Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_SymbolAdded = false;
        }

        /// <summary>
        /// Fills the three collections in a fixed order: resources, then RX, then TX;
        /// FindDataObject searches them in the same order.
        /// </summary>
        private void InitDataSources()
        {
            InitDataSource_TCPResources();
            InitDataSource_RXStats();
            InitDataSource_TXStats();
        }

        /// <summary>
        /// Builds the nine resource rows in display order. This order (Tot, LostCur and LostTot
        /// before AllocCtr and DeallocCtr) differs from the order in CheckForFlags, which is
        /// harmless because updates find rows by symbol path, not by position. Only the first four
        /// rows pass a value from TCP_IP_Awareness_ViewModel to the constructor.
        /// </summary>
        private void InitDataSource_TCPResources()
        {
            //Entries Init.
            AwarenessDataObject newDataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
            {
                Header = NetTCP_ConnPoolStat_EntriesInit_RowHeader
            };
            // Each row takes the flag computed by CheckForFlags, so before the first Start every
            // row has IsSymbolOnDataSource false.
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesInit_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesInit_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries Used.
            newDataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
            {
                Header = NetTCP_ConnPoolStat_EntriesUsed_RowHeader
            };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesUsed_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesUsed_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries Avail.
            newDataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
            {
                Header = NetTCP_ConnPoolStat_EntriesAvail_RowHeader
            };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesAvail_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesAvail_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries UsedMax.
            newDataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
            {
                Header = NetTCP_ConnPoolStat_EntriesUsedMax_RowHeader
            };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesUsedMax_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesUsedMax_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries Tot.
            newDataObject = new AwarenessDataObject { Header = NetTCP_ConnPoolStat_EntriesTot_RowHeader };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesTot_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesTot_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries LostCur.
            newDataObject = new AwarenessDataObject { Header = NetTCP_ConnPoolStat_EntriesLostCur_RowHeader };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesLostCur_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesLostCur_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries LostTot.
            newDataObject = new AwarenessDataObject { Header = NetTCP_ConnPoolStat_EntriesLostTot_RowHeader };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesLostTot_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesLostTot_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries AllocCtr.
            newDataObject = new AwarenessDataObject { Header = NetTCP_ConnPoolStat_EntriesAllocCtr_RowHeader };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesAllocCtr_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesAllocCtr_SymbolAdded);
            this.TCP_Resources_DataSource.Add(newDataObject);
            //Entries DeallocCtr.
            newDataObject = new AwarenessDataObject { Header = NetTCP_ConnPoolStat_EntriesDeallocCtr_RowHeader };
            SetSymbolInformation(NetTCP_ConnPoolStat_EntriesDeallocCtr_Symbol, ref newDataObject, false, this.NetTCP_ConnPoolStat_EntriesDeallocCtr_SymbolAdded);
            
            this.TCP_Resources_DataSource.Add(newDataObject);
        }

        /// <summary>
        /// Two rows: received segments, then processed segments from whichever symbol InitSymbols
        /// chose.
        /// </summary>
        private void InitDataSource_RXStats()
        {
            //RX Pkt Ctr.
            AwarenessDataObject newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_RxPktCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_RxPktCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_RxPktCtr_SymbolAdded);
            this.TCP_RXStats_DataSource.Add(newDataObject);
            //RX Seg Processed Ctr.
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_RxSegProcessedCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_RxSegProcessedCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_RxSegProcessedCtr_SymbolAdded);
            
            this.TCP_RXStats_DataSource.Add(newDataObject);
        }

        /// <summary>
        /// Eight rows, one for each transmit counter, in the same order as their symbol fields.
        /// </summary>
        private void InitDataSource_TXStats()
        {
            //TX Pkt Ctr.
            AwarenessDataObject newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegCtr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP Sync Ctr.
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnSyncCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnSyncCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnSyncCtr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP Close Ctr.
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnCloseCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnCloseCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnCloseCtr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP Ack Ctr.
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnAckCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnAckCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnAckCtr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP Reset Ctr.
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnResetCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnResetCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnResetCtr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP Probe Ctr.
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnProbeCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnProbeCtr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnProbeCtr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP TxQ Ctr
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnTxQ_Ctr_SymbolAdded);
            this.TCP_TXStats_DataSource.Add(newDataObject);
            //TX TCP ReTxQ Ctr
            newDataObject = new AwarenessDataObject { Header = Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_Symbol, ref newDataObject, false, this.Net_StatCtrs_TCP_TxSegConnReTxQ_Ctr_SymbolAdded);
            
            this.TCP_TXStats_DataSource.Add(newDataObject);
        }

        /// <summary>
        /// Copies the symbol's name and path only when the symbol is non-null; the two flags are
        /// set either way. Every caller passes styleEnabled false. The path set here is the key
        /// FindDataObject later matches incoming updates against.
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
        /// Warns when a <c>INotifyPropertyChanged</c> event should be called with an invalid property name supplied.
        /// </summary>
        /// <param name="propertyName">Property name parameter.</param>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // Because of the Conditional attribute, calls to this method are compiled only in
                // builds that define DEBUG; even then it throws only when
                // ThrowOnInvalidPropertyName is true, and otherwise the message is built and
                // dropped.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Handles one formatted reading: finds the row with the same symbol path, builds a copy
        /// that carries the new value and the row's other fields, replaces the row when the value
        /// text changed, and forwards the four pool counters to the chart. Readings whose path
        /// matches no row change nothing.
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            ObservableCollection<AwarenessDataObject> dataSource;
            AwarenessDataObject existingDataObject = FindDataObject(update.Symbol.Path, out dataSource);
            // A new object replaces the row instead of mutating it, so setting it through the
            // collection's indexer raises a Replace change for bound views.
            AwarenessDataObject dataObject = new AwarenessDataObject();
            if (existingDataObject != null)
            {
                // The raw symbol path, not the row's path, selects the chart handler below.
                String path = update.Symbol.Path;
                //Pass same info
                dataObject.IsSymbolOnDataSource = existingDataObject.IsSymbolOnDataSource;
                dataObject.DataObjectValue = update.FormattedValue;
                dataObject.DataObjectAuxValue = existingDataObject.DataObjectAuxValue;
                dataObject.Header = existingDataObject.Header;
                dataObject.SymbolId = existingDataObject.SymbolId;
                dataObject.SymbolName = existingDataObject.SymbolName;
                dataObject.SymbolPath = existingDataObject.SymbolPath;
                dataObject.IsStyleEnabled = existingDataObject.IsStyleEnabled;

                // The row's FormattedValue is the reading run through the decimal formatter again,
                // while DataObjectValue keeps the reading as received.
                dataObject.FormattedValue = Definitions.GetFormattedValue(Definitions.Format.Decimal, update.FormattedValue);
                dataObject.ForeGroundColor = existingDataObject.ForeGroundColor;
                uint value;

                // Index of the old row, needed to replace it in place so its position in the grid
                // is kept.
                int index = dataSource.IndexOf(existingDataObject);

                // Compared as text: if the new reading equals the row's current DataObjectValue,
                // the row stays in place and no change is raised. The chart below is fed either
                // way.
                if (!update.FormattedValue.ToString().Equals(existingDataObject.DataObjectValue.ToString()))
                {
                    dataSource[index] = dataObject;
                }
                

                // Only readings that parse as an unsigned integer reach the chart; text such as
                // "-1" or "12.5" is skipped. Example: a reading "4" on the used-connections path
                // stores 4 in lastEntriesUsed_Value and passes 4 to the chart.
                if (uint.TryParse(update.FormattedValue.ToString(), out value))
                {
                    switch (path)
                    {
                        case NetTCP_ConnPoolStat_EntriesInit_Name:
                            this.MainChart.On_EntriesInit_Value_Changed(value);
                            break;
                        case NetTCP_ConnPoolStat_EntriesUsed_Name:
                            // Kept for Reset, which writes it into the used-maximum counter.
                            this.lastEntriesUsed_Value = value;
                            this.MainChart.On_EntriesUsed_Value_Changed(value);
                            break;
                        case NetTCP_ConnPoolStat_EntriesAvail_Name:
                            this.MainChart.On_EntriesAvail_Value_Changed(value);
                            break;
                        case NetTCP_ConnPoolStat_EntriesUsedMax_Name:
                            this.MainChart.On_EntriesUsedMax_Value_Changed(value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the resource rows, then RX, then TX, and returns the first row whose SymbolPath
        /// equals path together with the collection it came from. When no row matches, it returns
        /// null with dataSource set to the TX collection; PerformUpdate reads dataSource only after
        /// a row is found.
        /// </summary>
        private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
        {
            dataSource = null;
            // string.Equals here is an exact, case-sensitive comparison, so the update's path must
            // match the stored SymbolPath character for character.
            AwarenessDataObject dataObject = TCP_Resources_DataSource.FirstOrDefault(item => item.SymbolPath.Equals(path));
            if (dataObject == null)
            {
                dataObject = TCP_RXStats_DataSource.FirstOrDefault(item => item.SymbolPath.Equals(path));
                if (dataObject == null)
                {
                    dataObject = TCP_TXStats_DataSource.FirstOrDefault(item => item.SymbolPath.Equals(path));
                    dataSource = this.TCP_TXStats_DataSource;
                }
                else dataSource = this.TCP_RXStats_DataSource;
            }
            else dataSource = this.TCP_Resources_DataSource;
            return dataObject;
        }
        
        /// <summary>
        /// Requests a read for each queued symbol. The four pool counters that feed the chart go to
        /// the "AUX" group and the others to SymbolsGroup, matched by symbol.Path against the name
        /// constants. Example: with screen id "S1", the TX segment counter is read in group
        /// "S1_TCP".
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (ProbeSymbol symbol in AddedSymbols)
            {
                string path = symbol.Path;
                switch (path)
                {
                    case NetTCP_ConnPoolStat_EntriesInit_Name:
                    case NetTCP_ConnPoolStat_EntriesUsed_Name:
                    case NetTCP_ConnPoolStat_EntriesAvail_Name:
                    case NetTCP_ConnPoolStat_EntriesUsedMax_Name:
                        // Same read request as the default branch; only the group name differs.
                        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX", TargetTaskType.TaskType.Read, 0, null, false, false, true);
                        break;
                    default:
                        SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing when the view is missing or is not a TCP_View.
        /// </summary>
        private void StartChart()
        {
            if (this.MainChart != null)
            {
                this.MainChart.Start();
            }
        }

        /// <summary>
        /// Same null check as StartChart, so Stop can be called before Init or when the view is not
        /// a TCP_View.
        /// </summary>
        private void StopChart()
        {
            if (this.MainChart != null)
            {
                this.MainChart.Stop();
            }
        }

        #endregion
    }

}
