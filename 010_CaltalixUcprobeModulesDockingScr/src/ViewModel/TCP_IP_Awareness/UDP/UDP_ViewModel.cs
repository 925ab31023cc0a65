/*
 * Shows the target's UDP statistic and error counters in two observable tables, one row per
 * counter. Init picks the view by license and builds placeholder rows. Start then resolves each
 * counter symbol and keeps only those whose address is known. It rebuilds both tables and
 * registers the kept symbols for communication under a per-screen group name. Incoming values
 * arrive through Update, which formats them; PerformUpdate finds the row by symbol path and swaps
 * in a copy when the text changed. AwarenessModel must be set before Start or OnChangedFilepaths,
 * and newOS_NetCode drops the null-pointer counter row.
 */
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.UDP;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.UDP
{
    [CLSCompliant(false)]
    public class UDP_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        /// <summary>
        /// License feature flag tested in Init to decide whether the view is created with its
        /// licensed (true) or unlicensed (false) argument.
        /// </summary>
        private const LicenseDefinitions.TCP_AW_Features ProductAwareness = LicenseDefinitions.TCP_AW_Features.uC_TCP_UDP;
        private const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.UDP;

        /// <summary>
        /// Appended to AwarenessModel.ScreenId to form SymbolsGroup; a screen id of "Screen1" gives
        /// the group "Screen1_UDP".
        /// </summary>
        private const string AwarenessPart_PostFix = "_UDP";
        private const string AwarenessPart_PreFix = "TCP_AWARENESS_UDP";
        /// <summary>
        /// Text compared against each resolved symbol's MemoryAddressInHex in CheckForFlags; a
        /// match means the counter has no usable address, so it is not registered and its row is
        /// marked as not on the data source.
        /// </summary>
        private const string MemoryAddressZero = "N/A";

        /// <summary>
        /// Symbol expressions passed to GetSymbolInformation; the path of each resolved symbol is
        /// what FindDataObject later matches incoming updates against.
        /// </summary>
        private const string Net_StatCtrs_UDP_RxPktCtr_Name = "Net_StatCtrs.UDP.RxPktCtr";
        private const string Net_StatCtrs_UDP_RxDgramCompCtr_Name = "Net_StatCtrs.UDP.RxDgramCompCtr";
        private const string Net_StatCtrs_UDP_TxDgramCtr_Name = "Net_StatCtrs.UDP.TxDgramCtr";
        private const string Net_ErrCtrs_UDP_NullPtrCtr_Name = "Net_ErrCtrs.UDP.NullPtrCtr";
        private const string Net_ErrCtrs_UDP_InvalidFlagsCtr_Name = "Net_ErrCtrs.UDP.InvalidFlagsCtr";
        private const string Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Name = "Net_ErrCtrs.UDP.RxHdrDatagramLenCtr";
        private const string Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Name = "Net_ErrCtrs.UDP.RxHdrPortSrcCtr";
        private const string Net_ErrCtrs_UDP_RxHdrPortDestCtr_Name = "Net_ErrCtrs.UDP.RxHdrPortDestCtr";
        private const string Net_ErrCtrs_UDP_RxHdrChkSumCtr_Name = "Net_ErrCtrs.UDP.RxHdrChkSumCtr";
        private const string Net_ErrCtrs_UDP_RxDestCtr_Name = "Net_ErrCtrs.UDP.RxDestCtr";
        private const string Net_ErrCtrs_UDP_RxPktDiscardedCtr_Name = "Net_ErrCtrs.UDP.RxPktDiscardedCtr";
        private const string Net_ErrCtrs_UDP_TxPktDiscardedCtr_Name = "Net_ErrCtrs.UDP.TxPktDiscardedCtr";

        /// <summary>
        /// Row headers, one per counter; stats rows and error rows are added in the order the
        /// InitDataSource methods list them.
        /// </summary>
        private const string Net_StatCtrs_UDP_RxPktCtr_RowHeader = "Number of Received UDP Datagrams";
        private const string Net_StatCtrs_UDP_RxDgramCompCtr_RowHeader = "Number of Received UDP Datagrams Delivered To Application Layer";
        private const string Net_StatCtrs_UDP_TxDgramCtr_RowHeader = "Number of Transmitted UDP Datagrams";
        private const string Net_ErrCtrs_UDP_NullPtrCtr_RowHeader = "Null UDP Pointer Accesses";
        private const string Net_ErrCtrs_UDP_InvalidFlagsCtr_RowHeader = "Invalid UDP Flags";
        private const string Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_RowHeader = "Received UDP Datagrams with Invalid Length";
        private const string Net_ErrCtrs_UDP_RxHdrPortSrcCtr_RowHeader = "Received UDP Datagrams with Invalid Source Port";
        private const string Net_ErrCtrs_UDP_RxHdrPortDestCtr_RowHeader = "Received UDP Datagrams with Invalid Destination Port";
        private const string Net_ErrCtrs_UDP_RxHdrChkSumCtr_RowHeader = "Received UDP Datagrams with Invalid Check Sum";
        private const string Net_ErrCtrs_UDP_RxDestCtr_RowHeader = "Received UDP Datagrams for Unavailable Destination";
        private const string Net_ErrCtrs_UDP_RxPktDiscardedCtr_RowHeader = "Received UDP Packets Discarded";
        private const string Net_ErrCtrs_UDP_TxPktDiscardedCtr_RowHeader = "Transmitted UDP Packets Discarded";

        /// <summary>
        /// Resolved counter symbols, filled by InitSymbols; the NullPtrCtr symbol is only assigned
        /// when newOS_NetCode is false, so under the new net code it keeps whatever it held before
        /// (null on a fresh instance).
        /// </summary>
        private ProbeSymbol Net_StatCtrs_UDP_RxPktCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_UDP_RxDgramCompCtr_Symbol;
        private ProbeSymbol Net_StatCtrs_UDP_TxDgramCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_NullPtrCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_InvalidFlagsCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_RxHdrPortDestCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_RxHdrChkSumCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_RxDestCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_RxPktDiscardedCtr_Symbol;
        private ProbeSymbol Net_ErrCtrs_UDP_TxPktDiscardedCtr_Symbol;

        /// <summary>
        /// Per-counter results of the address check in CheckForFlags, copied into each row's
        /// IsSymbolOnDataSource; they default to false, which is what rows built before Start show.
        /// </summary>
        private bool Net_StatCtrs_UDP_RxPktCtr_SymbolAdded;
        private bool Net_StatCtrs_UDP_RxDgramCompCtr_SymbolAdded;
        private bool Net_StatCtrs_UDP_TxDgramCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_NullPtrCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_InvalidFlagsCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_RxHdrPortSrcCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_RxHdrPortDestCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_RxHdrChkSumCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_RxDestCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_RxPktDiscardedCtr_SymbolAdded;
        private bool Net_ErrCtrs_UDP_TxPktDiscardedCtr_SymbolAdded;


        #region Ctor

        /// <summary>
        /// Registers with NamingService and keeps the returned name, which AwarenessPartId exposes
        /// as this part's identity.
        /// </summary>
        public UDP_ViewModel()
        {
            RegisteredName = NamingService.Register(this);
            UpdateWhenVisible = true;
        }

        #endregion

        #region Properties

        public UserControl AwarenessView { get; set; }

        public IAwarenessScreen AwarenessModel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public string AwarenessPartId { get { return RegisteredName; } }

        public bool IsEnabled { get; set; }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart { get { return CurrentAwarenessPart; } }

        /// <summary>
        /// Returns the zero value of KernelAwarenessPart; the value that distinguishes this part is
        /// carried by TcpIpAwarenessPart.
        /// </summary>
        public KernelAwarenessPart KernelAwarenessPart { get { return 0; } }

        /// <summary>
        /// Both collections are replaced with new instances by InitView and Init_Module, so
        /// bindings only see the new rows through the PropertyChanged notifications raised
        /// afterwards.
        /// </summary>
        public ObservableCollection<AwarenessDataObject> UDP_Stats_DataSource { get; set; }

        public ObservableCollection<AwarenessDataObject> UDP_Errors_DataSource { get; set; }

        /// <summary>
        /// Symbols that passed the address check, in the order checked; null until Start runs
        /// Init_Module, and only iterated by AddExpressionsToDataSupervisor.
        /// </summary>
        private List<ProbeSymbol> AddedSymbols { get; set; }

        /// <summary>
        /// Reads AwarenessModel.ScreenId on every access, so AwarenessModel must be assigned before
        /// symbols are registered.
        /// </summary>
        private string SymbolsGroup { get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; } }



        /// <summary>
        /// Read only by VerifyPropertyName; when false an unknown property name is detected there
        /// but nothing is thrown.
        /// </summary>
        private bool ThrowOnInvalidPropertyName { get; set; }
        #endregion


        #region Methods
        /// <summary>
        /// Prefix string this control reports for its object names.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return AwarenessPart_PreFix;
        }

        /// <summary>
        /// Converts the raw value into text according to the symbol's data type and byte size
        /// before the row lookup; PerformUpdate compares and displays this formatted text, not the
        /// raw value.
        /// </summary>
        public override void Update(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
            PerformUpdate(update);
        }


        /// <summary>
        /// Init_Module returns true in every path shown, so registration with the dispatcher
        /// follows each Start; settings is not read here.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            if (Init_Module(newOS_NetCode))
            {
                AddExpressionsToDataSupervisor();
            }
        }

        public void Stop() { }

        public void ExecuteAutoFit() { }


        public void Init()
        {
            // HasFlag succeeds only when the TCP awareness license bits include the UDP feature;
            // either branch creates a view linked back to this instance through
            // ViewModelReference.
            if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
            {
                AwarenessView = new UDP_View(false) { ViewModelReference = this };
            }
            else
            {
                AwarenessView = new UDP_View(true) { ViewModelReference = this };
            }

            // Builds placeholder rows so the view has content before Start; at this point the
            // symbol fields are normally unset, so rows carry headers but no symbol name or path.
            InitView();
        }

        public void Reset()
        {
        }

        public UserControl GetView()
        {
            return AwarenessView;
        }

        /// <summary>
        /// Rebuilds the tables from the symbols already held, but always as if newOS_NetCode were
        /// false, so the null-pointer row is present after this call whatever flag Start received.
        /// </summary>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            InitView();
        }


        public void Delete() { }

        /// <summary>
        /// Copies the delegate to a local so a handler removed between the null test and the call
        /// cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler == null) return;
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            handler(this, e);
        }

        /// <summary>
        /// Replaces both collections and refills them with the old-net-code layout; AddedSymbols
        /// and the registered symbols are left untouched.
        /// </summary>
        private void InitView()
        {
            UDP_Stats_DataSource = new ObservableCollection<AwarenessDataObject>();
            UDP_Errors_DataSource = new ObservableCollection<AwarenessDataObject>();
            InitDataSources(false);
            OnPropertyChanged("UDP_Stats_DataSource");
            OnPropertyChanged("UDP_Errors_DataSource");
        }

        /// <summary>
        /// Order matters: InitSymbols fills the symbol fields that CheckForFlags reads, and
        /// CheckForFlags sets the flags that InitDataSources copies into rows. AddedSymbols is
        /// recreated first so a repeated Start does not register symbols left from the previous
        /// run.
        /// </summary>
        private bool Init_Module(bool newOS_NetCode)
        {
            AddedSymbols = new List<ProbeSymbol>();
            UDP_Stats_DataSource = new ObservableCollection<AwarenessDataObject>();
            UDP_Errors_DataSource = new ObservableCollection<AwarenessDataObject>();

            InitSymbols(newOS_NetCode);
            CheckForFlags(newOS_NetCode);
            InitDataSources(newOS_NetCode);

            OnPropertyChanged("UDP_Stats_DataSource");
            OnPropertyChanged("UDP_Errors_DataSource");

            return true;
        }


        private void InitSymbols(bool newOS_NetCode)
        {
            // Each lookup uses the same two boolean arguments; the result's Path becomes the key
            // for later updates and its address text decides registration.
            Net_StatCtrs_UDP_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_UDP_RxPktCtr_Name, true, false);
            Net_StatCtrs_UDP_RxDgramCompCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_UDP_RxDgramCompCtr_Name, true, false);
            Net_StatCtrs_UDP_TxDgramCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_UDP_TxDgramCtr_Name, true, false);
            Net_ErrCtrs_UDP_InvalidFlagsCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_InvalidFlagsCtr_Name, true, false);
            Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Name, true, false);
            Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Name, true, false);
            Net_ErrCtrs_UDP_RxHdrPortDestCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_RxHdrPortDestCtr_Name, true, false);
            Net_ErrCtrs_UDP_RxHdrChkSumCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_RxHdrChkSumCtr_Name, true, false);
            Net_ErrCtrs_UDP_RxDestCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_RxDestCtr_Name, true, false);
            Net_ErrCtrs_UDP_RxPktDiscardedCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_RxPktDiscardedCtr_Name, true, false);
            Net_ErrCtrs_UDP_TxPktDiscardedCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_TxPktDiscardedCtr_Name, true, false);

            // The null-pointer counter is only looked up for the old net code, matching the
            // conditional check and row further down.
            if (!newOS_NetCode)
            {
                Net_ErrCtrs_UDP_NullPtrCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_UDP_NullPtrCtr_Name, true, false);
            }
        }

        private void CheckForFlags(bool newOS_NetCode)
        {

            // Every symbol is dereferenced here without a null test, so GetSymbolInformation must
            // return an object for each name requested. Each check both appends to AddedSymbols
            // and resets the flag, so a second Start overwrites stale flags.
            if (!Net_StatCtrs_UDP_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_UDP_RxPktCtr_Symbol);
                Net_StatCtrs_UDP_RxPktCtr_SymbolAdded = true;
            }
            else { Net_StatCtrs_UDP_RxPktCtr_SymbolAdded = false; }

            if (!Net_StatCtrs_UDP_RxDgramCompCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_UDP_RxDgramCompCtr_Symbol);
                Net_StatCtrs_UDP_RxDgramCompCtr_SymbolAdded = true;
            }
            else { Net_StatCtrs_UDP_RxDgramCompCtr_SymbolAdded = false; }

            if (!Net_StatCtrs_UDP_TxDgramCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_StatCtrs_UDP_TxDgramCtr_Symbol);
                Net_StatCtrs_UDP_TxDgramCtr_SymbolAdded = true;
            }
            else { Net_StatCtrs_UDP_TxDgramCtr_SymbolAdded = false; }

            // Skipped under the new net code; the null-pointer flag then keeps its earlier value,
            // but its row is not built, so the value is not shown.
            if (!newOS_NetCode)
            {
                if (!Net_ErrCtrs_UDP_NullPtrCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
                {
                    AddedSymbols.Add(Net_ErrCtrs_UDP_NullPtrCtr_Symbol);
                    Net_ErrCtrs_UDP_NullPtrCtr_SymbolAdded = true;
                }
                else { Net_ErrCtrs_UDP_NullPtrCtr_SymbolAdded = false; }
            }

            if (!Net_ErrCtrs_UDP_InvalidFlagsCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_InvalidFlagsCtr_Symbol);
                Net_ErrCtrs_UDP_InvalidFlagsCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_InvalidFlagsCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Symbol);
                Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Symbol);
                Net_ErrCtrs_UDP_RxHdrPortSrcCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_RxHdrPortSrcCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_RxHdrPortDestCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_RxHdrPortDestCtr_Symbol);
                Net_ErrCtrs_UDP_RxHdrPortDestCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_RxHdrPortDestCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_RxHdrChkSumCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_RxHdrChkSumCtr_Symbol);
                Net_ErrCtrs_UDP_RxHdrChkSumCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_RxHdrChkSumCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_RxDestCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_RxDestCtr_Symbol);
                Net_ErrCtrs_UDP_RxDestCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_RxDestCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_RxPktDiscardedCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_RxPktDiscardedCtr_Symbol);
                Net_ErrCtrs_UDP_RxPktDiscardedCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_RxPktDiscardedCtr_SymbolAdded = false; }

            if (!Net_ErrCtrs_UDP_TxPktDiscardedCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(Net_ErrCtrs_UDP_TxPktDiscardedCtr_Symbol);
                Net_ErrCtrs_UDP_TxPktDiscardedCtr_SymbolAdded = true;
            }
            else { Net_ErrCtrs_UDP_TxPktDiscardedCtr_SymbolAdded = false; }
        }

        /// <summary>
        /// Stats rows are built before error rows; both read the flags set by CheckForFlags.
        /// </summary>
        private void InitDataSources(bool newOS_NetCode)
        {
            InitDataSource_UDPStats();
            InitDataSource_UDPErrors(newOS_NetCode);
        }

        /// <summary>
        /// Produces three rows: received, delivered to the application layer, and transmitted
        /// datagrams, at indexes 0, 1 and 2.
        /// </summary>
        private void InitDataSource_UDPStats()
        {
            AwarenessDataObject dataObject = new AwarenessDataObject() { Header = Net_StatCtrs_UDP_RxPktCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_UDP_RxPktCtr_Symbol, ref dataObject, false, Net_StatCtrs_UDP_RxPktCtr_SymbolAdded);
            UDP_Stats_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_StatCtrs_UDP_RxDgramCompCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_UDP_RxDgramCompCtr_Symbol, ref dataObject, false, Net_StatCtrs_UDP_RxDgramCompCtr_SymbolAdded);
            UDP_Stats_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_StatCtrs_UDP_TxDgramCtr_RowHeader };
            SetSymbolInformation(Net_StatCtrs_UDP_TxDgramCtr_Symbol, ref dataObject, false, Net_StatCtrs_UDP_TxDgramCtr_SymbolAdded);
            UDP_Stats_DataSource.Add(dataObject);
        }

        private void InitDataSource_UDPErrors(bool newOS_NetCode)
        {
            // This first instance is always replaced before being added; the error table ends with
            // 9 rows under the old net code and 8 under the new one.
            AwarenessDataObject dataObject = new AwarenessDataObject();

            if (!newOS_NetCode)
            {
                dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_NullPtrCtr_RowHeader };
                SetSymbolInformation(Net_ErrCtrs_UDP_NullPtrCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_NullPtrCtr_SymbolAdded);
                UDP_Errors_DataSource.Add(dataObject);
            }
            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_InvalidFlagsCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_InvalidFlagsCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_InvalidFlagsCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_RxHdrDatagramLenCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_RxHdrPortSrcCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_RxHdrPortSrcCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_RxHdrPortSrcCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_RxHdrPortDestCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_RxHdrPortDestCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_RxHdrPortDestCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_RxHdrChkSumCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_RxHdrChkSumCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_RxHdrChkSumCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_RxDestCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_RxDestCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_RxDestCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_RxPktDiscardedCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_RxPktDiscardedCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_RxPktDiscardedCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);

            dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_UDP_TxPktDiscardedCtr_RowHeader };
            SetSymbolInformation(Net_ErrCtrs_UDP_TxPktDiscardedCtr_Symbol, ref dataObject, false, Net_ErrCtrs_UDP_TxPktDiscardedCtr_SymbolAdded);
            UDP_Errors_DataSource.Add(dataObject);
        }

        /// <summary>
        /// A null symbol leaves SymbolName and SymbolPath at their defaults, so such a row can
        /// never be matched by FindDataObject. Every caller in this file passes false for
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
            // Marks whether the counter passed the address check, so the view can tell live rows
            // from rows that will never receive updates.
            dataObject.IsSymbolOnDataSource = isSymbolAdded;
        }
        #endregion


        /// <summary>
        /// Checks that this object has a property with the specified name.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property to verify.
        /// </param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Looks the name up among this object's public properties; the attributes make calls
            // compile only in DEBUG builds.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Builds a new row copying every field of the found one instead of changing it in place,
        /// so the index assignment raises a replace notification for the bound view. An update
        /// whose symbol path matches no row is ignored.
        /// </summary>
        private void PerformUpdate(ControlUpdate update)
        {
            AwarenessDataObject dataObject = FindDataObject(update.Symbol.Path, out ObservableCollection<AwarenessDataObject> dataSource);
            AwarenessDataObject modifiedValue = new AwarenessDataObject();

            if (dataObject != null)
            {
                modifiedValue.IsSymbolOnDataSource = dataObject.IsSymbolOnDataSource;

                modifiedValue.DataObjectValue = update.FormattedValue;
                modifiedValue.DataObjectAuxValue = dataObject.DataObjectAuxValue;
                modifiedValue.Header = dataObject.Header;
                modifiedValue.SymbolId = dataObject.SymbolId;
                modifiedValue.SymbolName = dataObject.SymbolName;
                modifiedValue.SymbolPath = dataObject.SymbolPath;
                modifiedValue.IsStyleEnabled = dataObject.IsStyleEnabled;
                // Decimal rendering of the incoming formatted text, stored alongside the unchanged
                // DataObjectValue text.
                modifiedValue.FormattedValue = GetFormattedValue(Format.Decimal, update.FormattedValue);

                int index = dataSource.IndexOf(dataObject);

                // Writes only when the text differs; for example a stored "12" and an incoming
                // "12" leave the row untouched, while "13" replaces it.
                if (!update.FormattedValue.ToString().Equals(dataObject.DataObjectValue.ToString()))
                {
                    dataSource[index] = modifiedValue;
                }
            }
        }

        /// <summary>
        /// Searches the stats rows first, then the error rows, and returns the first row whose
        /// SymbolPath equals the path. When neither holds a match, both the result and dataSource
        /// are null.
        /// </summary>
        private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
        {
            dataSource = null;

            AwarenessDataObject dataObject = UDP_Stats_DataSource.FirstOrDefault(dataObj => dataObj.SymbolPath.Equals(path));

            if (dataObject == null)
            {
                dataObject = UDP_Errors_DataSource.FirstOrDefault(dataObj => dataObj.SymbolPath.Equals(path));

                if (dataObject != null)
                {
                    dataSource = UDP_Errors_DataSource;
                }
            }
            else
            {
                dataSource = UDP_Stats_DataSource;
            }

            return dataObject;
        }

        /// <summary>
        /// Sends each address-checked symbol once, with this instance as the receiver of its
        /// updates and SymbolsGroup as its group, so values come back through Update.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (ProbeSymbol symbol in AddedSymbols)
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup);
            }
        }


    }
}
