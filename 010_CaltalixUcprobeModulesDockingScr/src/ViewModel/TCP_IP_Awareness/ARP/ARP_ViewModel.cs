/*
 * Shows ARP counters read from the target as three tables of rows, and feeds four cache pool
 * values to a chart. Init builds the view and rows before any symbol is known. Start then resolves
 * every counter symbol by name, marks which ones have an address, rebuilds the rows, starts the
 * chart and registers the addressed symbols for reading. Each value that is read comes back
 * through Update, which formats it; PerformUpdate then finds the row by symbol path, replaces it
 * when the text changed and passes pool values to the chart. Reset writes the last current-used
 * count into the target's maximum-used counter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.ARP;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Telerik.Windows.Controls;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.ARP
{
	/// <summary>
	/// Network awareness view model
	/// </summary>
	[System.CLSCompliant(false)] 
	public class ARP_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
	{
		#region Constant

		#region Static fields and constants definitions

		/// <summary>
		/// License feature checked in Init; the view is built with true when the license flags
		/// contain it and with false otherwise.
		/// </summary>
		private const LicenseDefinitions.TCP_AW_Features ProductAwareness = LicenseDefinitions.TCP_AW_Features.uC_TCP_ARP;
		/// <summary>
		/// Fixed identity returned by TcpIpAwarenessPart.
		/// </summary>
		private const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.ARP;

		/// <summary>
		/// Appended to the parent screen id to form SymbolsGroup, the group used for most reads and
		/// for the Reset write.
		/// </summary>
		private const string AwarenessPart_PostFix = "_ARP";
		/// <summary>
		/// Returned by GetObjectPrefix.
		/// </summary>
		private const string AwarenessPart_PreFix = "TCP_AWARENESS_ARP";

		/// <summary>
		/// Text a resolved symbol carries in MemoryAddressInHex when it has no address on the
		/// target. CheckForFlags and Reset compare against it to skip such symbols.
		/// </summary>
		private const string MemoryAddressZero = "N/A";

		#endregion

		#region Symbol Names

		/// <summary>
		/// Full symbol paths looked up in InitSymbols. PerformUpdate and
		/// AddExpressionsToDataSupervisor compare incoming symbol paths with four of the pool names
		/// using ==, so a resolved symbol's Path must equal these strings exactly for chart routing
		/// and group choice to work.
		/// </summary>
		private const string Net_StatCtrs_ARP_RxPktCtr_Name = "Net_StatCtrs.ARP.RxPktCtr";
		private const string Net_StatCtrs_ARP_RxMsgCompCtr_Name = "Net_StatCtrs.ARP.RxMsgCompCtr";
		private const string Net_StatCtrs_ARP_RxMsgReqCompCtr_Name = "Net_StatCtrs.ARP.RxMsgReqCompCtr";
		private const string Net_StatCtrs_ARP_RxMsgReplyCompCtr_Name = "Net_StatCtrs.ARP.RxMsgReplyCompCtr";
		private const string Net_StatCtrs_ARP_TxMsgCtr_Name = "Net_StatCtrs.ARP.TxMsgCtr";
		private const string Net_StatCtrs_ARP_TxMsgReqCtr_Name = "Net_StatCtrs.ARP.TxMsgReqCtr";
		private const string Net_StatCtrs_ARP_TxMsgReplyCtr_Name = "Net_StatCtrs.ARP.TxMsgReplyCtr";

		/// <summary>
		/// Cache pool counters. EntriesInit, EntriesUsed, EntriesAvail and EntriesUsedMax are the
		/// four that also drive the chart and are read in the separate AUX group.
		/// </summary>
		private const string NetCache_AddrARP_PoolStat_EntriesInit_Name = "NetCache_AddrARP_PoolStat.EntriesInit";
		private const string NetCache_AddrARP_PoolStat_EntriesAvail_Name = "NetCache_AddrARP_PoolStat.EntriesAvail";
		private const string NetCache_AddrARP_PoolStat_EntriesTot_Name = "NetCache_AddrARP_PoolStat.EntriesTot";
		private const string NetCache_AddrARP_PoolStat_EntriesUsed_Name = "NetCache_AddrARP_PoolStat.EntriesUsed";
		private const string NetCache_AddrARP_PoolStat_EntriesAllocCtr_Name = "NetCache_AddrARP_PoolStat.EntriesAllocCtr";
		private const string NetCache_AddrARP_PoolStat_EntriesUsedMax_Name = "NetCache_AddrARP_PoolStat.EntriesUsedMax";
		private const string NetCache_AddrARP_PoolStat_EntriesLostCur_Name = "NetCache_AddrARP_PoolStat.EntriesLostCur";
		private const string NetCache_AddrARP_PoolStat_EntriesLostTot_Name = "NetCache_AddrARP_PoolStat.EntriesLostTot";
		private const string NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Name = "NetCache_AddrARP_PoolStat.EntriesDeallocCtr";

		/// <summary>
		/// Error counters, shown as rows of ARP_CacheErrs_DataSource.
		/// </summary>
		private const string Net_ErrCtrs_ARP_NoneAvailCtr_Name = "Net_ErrCtrs.ARP.NoneAvailCtr";
		private const string Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Name = "Net_ErrCtrs.ARP.RxInvHW_TypeCtr";
		private const string Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Name = "Net_ErrCtrs.ARP.RxInvHW_AddrLenCtr";
		private const string Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Name = "Net_ErrCtrs.ARP.RxInvHW_AddrCtr";
		private const string Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Name = "Net_ErrCtrs.ARP.RxInvProtocolTypeCtr";
		private const string Net_ErrCtrs_ARP_RxInvLenCtr_Name = "Net_ErrCtrs.ARP.RxInvLenCtr";
		private const string Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Name = "Net_ErrCtrs.ARP.RxInvProtocolAddrCtr";
		private const string Net_ErrCtrs_ARP_RxInvOpCodeCtr_Name = "Net_ErrCtrs.ARP.RxInvOpCodeCtr";
		private const string Net_ErrCtrs_ARP_RxInvOpAddrCtr_Name = "Net_ErrCtrs.ARP.RxInvOpAddrCtr";
		private const string Net_ErrCtrs_ARP_RxInvMsgLenCtr_Name = "Net_ErrCtrs.ARP.RxInvMsgLenCtr";
		private const string Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Name = "Net_ErrCtrs.ARP.RxPktTargetReplyCtr";
		private const string Net_ErrCtrs_ARP_RxPktInvDest_Name = "Net_ErrCtrs.ARP.RxPktInvDest";
		private const string Net_ErrCtrs_ARP_RxPktDisCtr_Name = "Net_ErrCtrs.ARP.RxPktDisCtr";
		private const string Net_ErrCtrs_ARP_TxPktDisCtr_Name = "Net_ErrCtrs.ARP.TxPktDisCtr";

		#endregion

		#region Symbol Row Headers

		/// <summary>
		/// Row captions. Each one pairs with the symbol name that has the same prefix, and
		/// InitDataSource methods set it as the row Header.
		/// </summary>
		private const string Net_StatCtrs_ARP_RxPktCtr_RowHeader = "Packets Received";
		private const string Net_StatCtrs_ARP_RxMsgCompCtr_RowHeader = "Messages Processed";
		private const string Net_StatCtrs_ARP_RxMsgReqCompCtr_RowHeader = "Request Messages Processed";
		private const string Net_StatCtrs_ARP_RxMsgReplyCompCtr_RowHeader = "Reply Messages Processed";
		private const string Net_StatCtrs_ARP_TxMsgCtr_RowHeader = "Messages Transmitted";
		private const string Net_StatCtrs_ARP_TxMsgReqCtr_RowHeader = "Request Messages Transmitted";
		private const string Net_StatCtrs_ARP_TxMsgReplyCtr_RowHeader = "Reply Messages Transmitted";

		/// <summary>
		/// Captions for the nine rows of ARP_Resources_DataSource.
		/// </summary>
		private const string NetCache_AddrARP_PoolStat_EntriesInit_RowHeader = "Initial Number of ARP Cache";
		private const string NetCache_AddrARP_PoolStat_EntriesAvail_RowHeader = "Current Number of ARP Cache Available";
		private const string NetCache_AddrARP_PoolStat_EntriesTot_RowHeader = "Total Number of ARP Cache";
		private const string NetCache_AddrARP_PoolStat_EntriesUsed_RowHeader = "Current Number of ARP Cache Used";
		private const string NetCache_AddrARP_PoolStat_EntriesAllocCtr_RowHeader = "Allocated ARP Cache Count";
		private const string NetCache_AddrARP_PoolStat_EntriesUsedMax_RowHeader = "Maximum Number of ARP Cache Used";
		private const string NetCache_AddrARP_PoolStat_EntriesLostCur_RowHeader = "Current Number of ARP Cache Lost";
		private const string NetCache_AddrARP_PoolStat_EntriesLostTot_RowHeader = "Total Number of ARP Cache Lost";
		private const string NetCache_AddrARP_PoolStat_EntriesDeallocCtr_RowHeader = "Deallocated ARP Cache Count";

		/// <summary>
		/// Captions for the fourteen rows of ARP_CacheErrs_DataSource.
		/// </summary>
		private const string Net_ErrCtrs_ARP_NoneAvailCtr_RowHeader = "Unavailable ARP Cache Accesses";
		private const string Net_ErrCtrs_ARP_RxInvHW_TypeCtr_RowHeader = "Received ARP Messages with Invalid Hardware Type";
		private const string Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_RowHeader = "Received ARP Messages with Invalid Hardware Address Length";
		private const string Net_ErrCtrs_ARP_RxInvHW_AddrCtr_RowHeader = "Received ARP Messages with Invalid Hardware Address";
		private const string Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_RowHeader = "Received ARP Messages with Invalid Protocol Type";
		private const string Net_ErrCtrs_ARP_RxInvLenCtr_RowHeader = "Received ARP Messages with Invalid Protocol Address Length";
		private const string Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_RowHeader = "Received ARP Messages with Invalid Protocol Address";
		private const string Net_ErrCtrs_ARP_RxInvOpCodeCtr_RowHeader = "Received ARP Messages with Invalid OP Code";
		private const string Net_ErrCtrs_ARP_RxInvOpAddrCtr_RowHeader = "Received ARP Messages with Invalid OP Code Address";
		private const string Net_ErrCtrs_ARP_RxInvMsgLenCtr_RowHeader = "Received ARP Messages with Invalid Message Length";
		private const string Net_ErrCtrs_ARP_RxPktTargetReplyCtr_RowHeader = "Received ARP Messages with Invalid Reply Message Destination";
		private const string Net_ErrCtrs_ARP_RxPktInvDest_RowHeader = "Received ARP Messages with Invalid Destination";
		private const string Net_ErrCtrs_ARP_RxPktDisCtr_RowHeader = "Received ARP Packets Discarded";
		private const string Net_ErrCtrs_ARP_TxPktDisCtr_RowHeader = "Transmitted ARP Packets Discarded";

		#endregion

		#endregion

		#region Static fields and constant fields

		/// <summary>
		/// Most recent EntriesUsed value that parsed as an unsigned number in PerformUpdate. Reset
		/// writes it into the maximum-used counter, and it stays zero until the first such update
		/// arrives.
		/// </summary>
		private uint lastEntriesUsed_Value;

		#endregion

		#region Symbol defintions
		/// <summary>
		/// Filled by InitSymbols on each Start. Before that they are null, and SetSymbolInformation
		/// tolerates this when Init builds rows through InitView.
		/// </summary>
		private ProbeSymbol Net_StatCtrs_ARP_RxPktCtr_Symbol;
		private ProbeSymbol Net_StatCtrs_ARP_RxMsgCompCtr_Symbol;
		private ProbeSymbol Net_StatCtrs_ARP_RxMsgReqCompCtr_Symbol;
		private ProbeSymbol Net_StatCtrs_ARP_RxMsgReplyCompCtr_Symbol;
		private ProbeSymbol Net_StatCtrs_ARP_TxMsgCtr_Symbol;
		private ProbeSymbol Net_StatCtrs_ARP_TxMsgReqCtr_Symbol;
		private ProbeSymbol Net_StatCtrs_ARP_TxMsgReplyCtr_Symbol;

		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesInit_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesAvail_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesTot_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesUsed_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesAllocCtr_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesUsedMax_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesLostCur_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesLostTot_Symbol;
		private ProbeSymbol NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Symbol;

		private ProbeSymbol Net_ErrCtrs_ARP_NoneAvailCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvLenCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvOpCodeCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvOpAddrCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxInvMsgLenCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxPktInvDest_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_RxPktDisCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_ARP_TxPktDisCtr_Symbol;
		#endregion

		#region Booleans for defining if the symbol was added or not
		/// <summary>
		/// Set by CheckForFlags: true only when the matching symbol has an address and was queued
		/// in AddedSymbols. They are copied into each row as IsSymbolOnDataSource. They start
		/// false, so rows built by Init before Start mark every symbol as absent.
		/// </summary>
		private bool Net_StatCtrs_ARP_RxPktCtr_SymbolAdded;
		private bool Net_StatCtrs_ARP_RxMsgCompCtr_SymbolAdded;
		private bool Net_StatCtrs_ARP_RxMsgReqCompCtr_SymbolAdded;
		private bool Net_StatCtrs_ARP_RxMsgReplyCompCtr_SymbolAdded;
		private bool Net_StatCtrs_ARP_TxMsgCtr_SymbolAdded;
		private bool Net_StatCtrs_ARP_TxMsgReqCtr_SymbolAdded;
		private bool Net_StatCtrs_ARP_TxMsgReplyCtr_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesInit_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesAvail_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesTot_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesUsed_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesAllocCtr_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesUsedMax_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesLostCur_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesLostTot_SymbolAdded;
		private bool NetCache_AddrARP_PoolStat_EntriesDeallocCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_NoneAvailCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvHW_TypeCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvHW_AddrCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvLenCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvOpCodeCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvOpAddrCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxInvMsgLenCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxPktTargetReplyCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxPktInvDest_SymbolAdded;
		private bool Net_ErrCtrs_ARP_RxPktDisCtr_SymbolAdded;
		private bool Net_ErrCtrs_ARP_TxPktDisCtr_SymbolAdded;
		#endregion

		#region Constructor
		/// <summary>
		/// The name returned by the naming service is kept in RegisteredName and returned as
		/// AwarenessPartId. Symbols and rows are not set up here; Init and Start do that.
		/// </summary>
		public ARP_ViewModel()
		{
			RegisteredName = NamingService.Register(this);
			UpdateWhenVisible = true;
		}
		#endregion

		#region IViewModel Members
		/// <summary>
		/// Raised by OnPropertyChanged, mainly after a whole row collection has been replaced.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Constant fields

		/// <summary>
		/// Chart inside the view. It is null before Init assigns an ARP_View, or when AwarenessView
		/// holds another control type; StartChart and StopChart check for this.
		/// </summary>
		private TCP_Entries_Chart MainChart
		{
			get
			{
				var view = AwarenessView as ARP_View;
				if (view != null)
					return view.mainChart;

				return null;
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Assigned in Init and returned by GetView.
		/// </summary>
		public UserControl AwarenessView { get; set; }
		/// <summary>
		/// Supplied by the owning screen before Start. It resolves symbol names in InitSymbols and
		/// provides the ScreenId used in SymbolsGroup.
		/// </summary>
		public IAwarenessScreen AwarenessModel { get; set; }

		public string AwarenessPartId
		{
			get { return RegisteredName; }
		}

		public bool IsEnabled { get; set; }

		/// <summary>
		/// Always ARP, taken from the constant.
		/// </summary>
		public TCP_IP_Awareness_Part TcpIpAwarenessPart
		{
			get { return CurrentAwarenessPart; }
		}

		/// <summary>
		/// Always None for this part.
		/// </summary>
		public KernelAwarenessPart KernelAwarenessPart
		{
			get { return KernelAwarenessPart.None; }
		}

		/// <summary>
		/// All three are replaced with new instances on every InitView and Init_Module call.
		/// PerformUpdate always works on the current instances, so anything still holding an
		/// earlier collection no longer receives value changes.
		/// </summary>
		public ObservableCollection<AwarenessDataObject> ARP_Resources_DataSource { get; set; }
		public ObservableCollection<AwarenessDataObject> ARP_Stats_DataSource { get; set; }
		public ObservableCollection<AwarenessDataObject> ARP_CacheErrs_DataSource { get; set; }
		#endregion

		#region Private properties

		/// <summary>
		/// Symbols that have a real address, in CheckForFlags order. The list is recreated on each
		/// Start and walked by AddExpressionsToDataSupervisor.
		/// </summary>
		private List<ProbeSymbol> AddedSymbols { get; set; }

		/// <summary>
		/// Group name for reads and the Reset write. For a ScreenId of "Screen1" it yields
		/// "Screen1_ARP". Reading it needs AwarenessModel to be set.
		/// </summary>
		private string SymbolsGroup
		{
			get
			{
				return AwarenessModel.ScreenId + AwarenessPart_PostFix;
			}
		}

		/// <summary>
		/// Read only by VerifyPropertyName, to decide whether an unknown property name throws.
		/// </summary>
		private bool ThrowOnInvalidPropertyName { get; set; }

		#endregion

		public override string GetObjectPrefix()
		{
			return AwarenessPart_PreFix;
		}

		/// <summary>
		/// Entry point for values read from the target. The raw value is turned into display text
		/// using the symbol's data type and size, and then PerformUpdate matches it to a row by
		/// symbol path.
		/// </summary>
		public override void Update(ControlUpdate update)
		{
			update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
			PerformUpdate(update);
		}
		/// <summary>
		/// Starts the awareness sorfware module
		/// </summary>
		public void Start(CommunicationSettings settings, bool newOS_NetCode)
		{
			// Init_Module always returns true, so every call rebuilds the rows, starts the chart
			// and registers the addressed symbols for reading. The rows are rebuilt before reads
			// are registered, so the first values that arrive have rows to land in.
			if (Init_Module(newOS_NetCode))
			{
				StartChart();
				AddExpressionsToDataSupervisor();
			}
		}
		/// <summary>
		/// Stops the awareness sorfware module
		/// </summary>
		public void Stop()
		{
			// Only the chart is stopped. The read tasks sent to the dispatcher in Start are not
			// withdrawn here.
			StopChart();
		}

		/// <summary>
		/// No auto-fit is done for this part.
		/// </summary>
		public void ExecuteAutoFit()
		{
		}

		public void Init()
		{
			// HasFlag tests the ARP feature bit in the licensed TCP feature set. The two branches
			// differ only in the bool given to the view.
			if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
			{
				// The view keeps a reference back to this object through ViewModelReference.
				AwarenessView = new ARP_View(false) {ViewModelReference = this};
			}
			else
			{
				AwarenessView = new ARP_View(true) {ViewModelReference = this};
			}

			// Runs before any Start, so the rows get captions and false presence flags but no
			// symbol names or paths.
			InitView();
		}

		/// <summary>
		/// Resets the target's maximum-used counter to the current level. For example, with 3
		/// entries in use and a maximum of 7, the maximum becomes 3. The symbol field is set only
		/// by Start, so Reset depends on Start having run.
		/// </summary>
		public void Reset()
		{
			var aux = NetCache_AddrARP_PoolStat_EntriesUsedMax_Symbol;
			// A symbol without an address cannot be written, so the target is left as it is.
			if (aux.MemoryAddressInHex.Equals(MemoryAddressZero))
				return;

			// Turns the stored count into the byte payload for the write, based on the symbol.
			var data = Definitions.GetByteInformation(aux, lastEntriesUsed_Value);

			// Write task in this part's group, with this object as the receiver. The value comes
			// from the last EntriesUsed update, not from a fresh read.
			SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(aux, this, SymbolsGroup, TargetTaskType.TaskType.Write, 0, data, false, false, true);
		}

		public UserControl GetView()
		{
			return AwarenessView;
		}

		/// <summary>
		/// Occurs when the Symbol Browser changed the file paths
		/// </summary>
		/// <param name="command"></param>
		public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
		{
			// Rebuilds every row from the symbol fields and flags already held. Symbols are not
			// looked up again here; that only happens on the next Start through InitSymbols.
			InitView();
		}

		public void Delete()
		{
		}

		/// <summary>
		/// The handler is copied to a local first, so a subscriber removed between the null check
		/// and the call cannot lead to calling null.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}

		#region Private methods

		/// <summary>
		/// Does the same as Init_Module, except for symbol lookup and flag checks. The rows use
		/// whatever symbols and flags are already set.
		/// </summary>
		private void InitView()
		{
			// Set initial values
			ARP_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
			ARP_Stats_DataSource = new ObservableCollection<AwarenessDataObject>();
			ARP_CacheErrs_DataSource = new ObservableCollection<AwarenessDataObject>();

			InitDataSources();

			// These names must match the property names exactly, or listeners will not recognise
			// the change.
			OnPropertyChanged("ARP_Resources_DataSource");
			OnPropertyChanged("ARP_Stats_DataSource");
			OnPropertyChanged("ARP_CacheErrs_DataSource");
		}

		/// <summary>
		/// The order matters. InitSymbols fills the symbol fields, CheckForFlags reads their
		/// addresses to set the flags and AddedSymbols, and only then does InitDataSources copy
		/// names, paths and flags into rows. Swapping these steps would give rows stale flags or
		/// would dereference null symbols. Always returns true.
		/// </summary>
		private bool Init_Module(bool newOS_NetCode)
		{
			// Initialize symbols
			AddedSymbols = new List<ProbeSymbol>();

			// Set initial values
			ARP_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
			ARP_Stats_DataSource = new ObservableCollection<AwarenessDataObject>();
			ARP_CacheErrs_DataSource = new ObservableCollection<AwarenessDataObject>();

			// Must run before CheckForFlags, which reads an address from every symbol field.
			InitSymbols();
			CheckForFlags();

			InitDataSources();

			OnPropertyChanged("ARP_Resources_DataSource");
			OnPropertyChanged("ARP_Stats_DataSource");
			OnPropertyChanged("ARP_CacheErrs_DataSource");

			return true;
		}

		/// <summary>
		/// Looks up each of the thirty counter names through the parent screen. CheckForFlags reads
		/// MemoryAddressInHex from every result without a null check, so the lookup has to return
		/// an object even for a symbol that has no address.
		/// </summary>
		private void InitSymbols()
		{
			Net_StatCtrs_ARP_RxPktCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_RxPktCtr_Name, true, false);
			Net_StatCtrs_ARP_RxMsgCompCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_RxMsgCompCtr_Name, true, false);
			Net_StatCtrs_ARP_RxMsgReqCompCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_RxMsgReqCompCtr_Name, true, false);
			Net_StatCtrs_ARP_RxMsgReplyCompCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_RxMsgReplyCompCtr_Name, true, false);
			Net_StatCtrs_ARP_TxMsgCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_TxMsgCtr_Name, true, false);
			Net_StatCtrs_ARP_TxMsgReqCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_TxMsgReqCtr_Name, true, false);
			Net_StatCtrs_ARP_TxMsgReplyCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_StatCtrs_ARP_TxMsgReplyCtr_Name, true, false);

			NetCache_AddrARP_PoolStat_EntriesInit_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesInit_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesAvail_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesAvail_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesTot_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesTot_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesUsed_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesUsed_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesAllocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesAllocCtr_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesUsedMax_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesUsedMax_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesLostCur_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesLostCur_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesLostTot_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesLostTot_Name, true, false);
			NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Name, true, false);

			Net_ErrCtrs_ARP_NoneAvailCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_NoneAvailCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvLenCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvOpCodeCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvOpCodeCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvOpAddrCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvOpAddrCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxInvMsgLenCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxInvMsgLenCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Name, true, false);
			Net_ErrCtrs_ARP_RxPktInvDest_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxPktInvDest_Name, true, false);
			Net_ErrCtrs_ARP_RxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_RxPktDisCtr_Name, true, false);
			Net_ErrCtrs_ARP_TxPktDisCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_ARP_TxPktDisCtr_Name, true, false);
		}

		/// <summary>
		/// Repeats one pattern for each symbol. A symbol whose address is not the no-address text
		/// is queued in AddedSymbols and flagged true; otherwise it is flagged false. The else
		/// branches clear flags left from a previous Start. The queue order is statistics first,
		/// then cache pool, then errors.
		/// </summary>
		private void CheckForFlags()
		{
			if (!Net_StatCtrs_ARP_RxPktCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_RxPktCtr_Symbol);
				Net_StatCtrs_ARP_RxPktCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_RxPktCtr_SymbolAdded = false;
			}

			if (!Net_StatCtrs_ARP_RxMsgCompCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_RxMsgCompCtr_Symbol);
				Net_StatCtrs_ARP_RxMsgCompCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_RxMsgCompCtr_SymbolAdded = false;
			}

			if (!Net_StatCtrs_ARP_RxMsgReqCompCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_RxMsgReqCompCtr_Symbol);
				Net_StatCtrs_ARP_RxMsgReqCompCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_RxMsgReqCompCtr_SymbolAdded = false;
			}

			if (!Net_StatCtrs_ARP_RxMsgReplyCompCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_RxMsgReplyCompCtr_Symbol);
				Net_StatCtrs_ARP_RxMsgReplyCompCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_RxMsgReplyCompCtr_SymbolAdded = false;
			}

			if (!Net_StatCtrs_ARP_TxMsgCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_TxMsgCtr_Symbol);
				Net_StatCtrs_ARP_TxMsgCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_TxMsgCtr_SymbolAdded = false;
			}

			if (!Net_StatCtrs_ARP_TxMsgReqCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_TxMsgReqCtr_Symbol);
				Net_StatCtrs_ARP_TxMsgReqCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_TxMsgReqCtr_SymbolAdded = false;
			}

			if (!Net_StatCtrs_ARP_TxMsgReplyCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_StatCtrs_ARP_TxMsgReplyCtr_Symbol);
				Net_StatCtrs_ARP_TxMsgReplyCtr_SymbolAdded = true;
			}
			else
			{
				Net_StatCtrs_ARP_TxMsgReplyCtr_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesInit_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesInit_Symbol);
				NetCache_AddrARP_PoolStat_EntriesInit_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesInit_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesAvail_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesAvail_Symbol);
				NetCache_AddrARP_PoolStat_EntriesAvail_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesAvail_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesTot_Symbol);
				NetCache_AddrARP_PoolStat_EntriesTot_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesTot_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesUsed_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesUsed_Symbol);
				NetCache_AddrARP_PoolStat_EntriesUsed_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesUsed_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesAllocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesAllocCtr_Symbol);
				NetCache_AddrARP_PoolStat_EntriesAllocCtr_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesAllocCtr_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesUsedMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesUsedMax_Symbol);
				NetCache_AddrARP_PoolStat_EntriesUsedMax_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesUsedMax_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesLostCur_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesLostCur_Symbol);
				NetCache_AddrARP_PoolStat_EntriesLostCur_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesLostCur_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesLostTot_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesLostTot_Symbol);
				NetCache_AddrARP_PoolStat_EntriesLostTot_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesLostTot_SymbolAdded = false;
			}

			if (!NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Symbol);
				NetCache_AddrARP_PoolStat_EntriesDeallocCtr_SymbolAdded = true;
			}
			else
			{
				NetCache_AddrARP_PoolStat_EntriesDeallocCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_NoneAvailCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_NoneAvailCtr_Symbol);
				Net_ErrCtrs_ARP_NoneAvailCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_NoneAvailCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvHW_TypeCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvHW_TypeCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvHW_AddrCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvHW_AddrCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvLenCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvLenCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvLenCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvLenCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvOpCodeCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvOpCodeCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvOpCodeCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvOpCodeCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvOpAddrCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvOpAddrCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvOpAddrCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvOpAddrCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxInvMsgLenCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxInvMsgLenCtr_Symbol);
				Net_ErrCtrs_ARP_RxInvMsgLenCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxInvMsgLenCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Symbol);
				Net_ErrCtrs_ARP_RxPktTargetReplyCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxPktTargetReplyCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxPktInvDest_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxPktInvDest_Symbol);
				Net_ErrCtrs_ARP_RxPktInvDest_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxPktInvDest_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_RxPktDisCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_RxPktDisCtr_Symbol);
				Net_ErrCtrs_ARP_RxPktDisCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_RxPktDisCtr_SymbolAdded = false;
			}

			if (!Net_ErrCtrs_ARP_TxPktDisCtr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero))
			{
				AddedSymbols.Add(Net_ErrCtrs_ARP_TxPktDisCtr_Symbol);
				Net_ErrCtrs_ARP_TxPktDisCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_ARP_TxPktDisCtr_SymbolAdded = false;
			}
		}

		/// <summary>
		/// Fills the Resources, Stats and CacheErrs collections in that order. All three must
		/// already exist, which both InitView and Init_Module make sure of beforehand.
		/// </summary>
		private void InitDataSources()
		{
			InitDataSource_ARPCache();
			InitDataSource_ARPStats();
			InitDataSource_Resource();
		}

		/// <summary>
		/// Seven rows in ARP_Stats_DataSource, shown in the order they are added here.
		/// </summary>
		private void InitDataSource_ARPStats()
		{
			var dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_RxPktCtr_RowHeader
			};
			// Each row gets its caption, then its name, path and presence flag from the matching
			// symbol, and is then appended. The same steps repeat for every row that follows.
			SetSymbolInformation(Net_StatCtrs_ARP_RxPktCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_RxPktCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_RxMsgCompCtr_RowHeader
			};
			SetSymbolInformation(Net_StatCtrs_ARP_RxMsgCompCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_RxMsgCompCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_RxMsgReqCompCtr_RowHeader
			};
			SetSymbolInformation(Net_StatCtrs_ARP_RxMsgReqCompCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_RxMsgReqCompCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_RxMsgReplyCompCtr_RowHeader
			};
			SetSymbolInformation(Net_StatCtrs_ARP_RxMsgReplyCompCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_RxMsgReplyCompCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_TxMsgCtr_RowHeader
			};
			SetSymbolInformation(Net_StatCtrs_ARP_TxMsgCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_TxMsgCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_TxMsgReqCtr_RowHeader
			};
			SetSymbolInformation(Net_StatCtrs_ARP_TxMsgReqCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_TxMsgReqCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_StatCtrs_ARP_TxMsgReplyCtr_RowHeader
			};
			SetSymbolInformation(Net_StatCtrs_ARP_TxMsgReplyCtr_Symbol, ref dataObject, false, Net_StatCtrs_ARP_TxMsgReplyCtr_SymbolAdded);
			ARP_Stats_DataSource.Add(dataObject);
		}

		/// <summary>
		/// Fills ARP_Resources_DataSource with the nine cache pool rows. Their order differs from
		/// the declaration order: Init, Used, Avail and UsedMax come first, then the totals, lost
		/// counts and alloc counts.
		/// </summary>
		private void InitDataSource_ARPCache()
		{
			// The four rows that also feed the chart take a constructor value from
			// TCP_IP_Awareness_ViewModel; the other five use the default constructor.
			var dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color)
			{
				Header = NetCache_AddrARP_PoolStat_EntriesInit_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesInit_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesInit_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value)
			{
				Header = NetCache_AddrARP_PoolStat_EntriesUsed_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesUsed_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesUsed_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value)
			{
				Header = NetCache_AddrARP_PoolStat_EntriesAvail_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesAvail_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesAvail_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value)
			{
				Header = NetCache_AddrARP_PoolStat_EntriesUsedMax_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesUsedMax_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesUsedMax_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = NetCache_AddrARP_PoolStat_EntriesTot_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesTot_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesTot_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = NetCache_AddrARP_PoolStat_EntriesLostCur_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesLostCur_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesLostCur_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = NetCache_AddrARP_PoolStat_EntriesLostTot_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesLostTot_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesLostTot_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = NetCache_AddrARP_PoolStat_EntriesAllocCtr_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesAllocCtr_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesAllocCtr_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = NetCache_AddrARP_PoolStat_EntriesDeallocCtr_RowHeader
			};
			SetSymbolInformation(NetCache_AddrARP_PoolStat_EntriesDeallocCtr_Symbol, ref dataObject, false, NetCache_AddrARP_PoolStat_EntriesDeallocCtr_SymbolAdded);
			ARP_Resources_DataSource.Add(dataObject);
		}

		/// <summary>
		/// Fills ARP_CacheErrs_DataSource with the fourteen error counter rows.
		/// </summary>
		private void InitDataSource_Resource()
		{
			var dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_NoneAvailCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_NoneAvailCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_NoneAvailCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvHW_TypeCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvHW_TypeCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvHW_TypeCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvHW_AddrLenCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvHW_AddrCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvHW_AddrCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvHW_AddrCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvProtocolTypeCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvLenCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvLenCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvLenCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvProtocolAddrCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvOpCodeCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvOpCodeCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvOpCodeCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvOpAddrCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvOpAddrCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvOpAddrCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxInvMsgLenCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxInvMsgLenCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxInvMsgLenCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxPktTargetReplyCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxPktTargetReplyCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxPktTargetReplyCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxPktInvDest_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxPktInvDest_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxPktInvDest_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_RxPktDisCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_RxPktDisCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_RxPktDisCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject
			{
				Header = Net_ErrCtrs_ARP_TxPktDisCtr_RowHeader
			};
			SetSymbolInformation(Net_ErrCtrs_ARP_TxPktDisCtr_Symbol, ref dataObject, false, Net_ErrCtrs_ARP_TxPktDisCtr_SymbolAdded);
			ARP_CacheErrs_DataSource.Add(dataObject);
		}

		/// <summary>
		/// Name and path are copied only when the symbol is set, so rows built before Start keep
		/// their default name and path. The style and presence flags are written in either case.
		/// The path written here is the key FindDataObject later matches on. Every caller in this
		/// class passes false for styleEnabled.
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
		/// Warns the developer if this object does not have
		/// a public property with the specified name. This 
		/// method does not exist in a Release build.
		/// </summary>
		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		private void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				// Reached only when the name is not a property of this object. The message is
				// thrown only when ThrowOnInvalidPropertyName is true; otherwise the check has no
				// effect.
				string msg = "Invalid property name: " + propertyName;

				if (ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}

		/// <summary>
		/// Rows are replaced rather than edited, so the collection raises a replace notification.
		/// The copy keeps every field of the old row except two. DataObjectValue comes from the
		/// update, and FormattedValue is that same value run through the hex formatter. An update
		/// whose path matches no row is ignored.
		/// </summary>
		private void PerformUpdate(ControlUpdate update)
		{
			var aux = FindDataObject(update.Symbol.Path, out ObservableCollection<AwarenessDataObject> dataSource);
			var newData = new AwarenessDataObject();
			if (aux != null)
			{
				var symbolPath = update.Symbol.Path;
				// Presence flag, caption, ids, style and colour all carry over, so a replaced row
				// looks the same apart from its value.
				newData.IsSymbolOnDataSource = aux.IsSymbolOnDataSource;
				newData.DataObjectValue = update.FormattedValue;
				newData.DataObjectAuxValue = aux.DataObjectAuxValue;
				newData.Header = aux.Header;
				newData.SymbolId = aux.SymbolId;
				newData.SymbolName = aux.SymbolName;
				newData.SymbolPath = aux.SymbolPath;
				newData.IsStyleEnabled = aux.IsStyleEnabled;
				newData.FormattedValue = Definitions.GetFormattedValue(Definitions.Format.Hex, update.FormattedValue);
				newData.ForeGroundColor = aux.ForeGroundColor;

				// The index is taken from the collection FindDataObject reported, so the new row
				// takes the old row's place.
				int index = dataSource.IndexOf(aux);

				// A row is replaced only when the text differs. A previous "5" with a new "5"
				// leaves the row alone; a new "6" swaps it in.
				if (!update.FormattedValue.ToString().Equals(aux.DataObjectValue.ToString()))
					dataSource[index] = newData;

				// Chart feeding runs even when the row was not replaced, and only for text that
				// parses as an unsigned 32-bit number. "12" passes, while "-1" or text containing
				// letters does not.
				if (uint.TryParse(update.FormattedValue.ToString(), out var val))
				{
					// Only these four pool paths reach the chart, and they assume the view holds
					// one. The other counters stop after the row update.
					if (symbolPath == NetCache_AddrARP_PoolStat_EntriesInit_Name)
					{
						MainChart.On_EntriesInit_Value_Changed(val);
					}
					else if (symbolPath == NetCache_AddrARP_PoolStat_EntriesUsed_Name)
					{
						// Remembered so that a later Reset can write it into the maximum-used
						// counter.
						lastEntriesUsed_Value = val;
						MainChart.On_EntriesUsed_Value_Changed(val);
					}
					else if (symbolPath == NetCache_AddrARP_PoolStat_EntriesAvail_Name)
					{
						MainChart.On_EntriesAvail_Value_Changed(val);
					}
					else if (symbolPath == NetCache_AddrARP_PoolStat_EntriesUsedMax_Name)
					{
						MainChart.On_EntriesUsedMax_Value_Changed(val);
					}
				}
			}
		}

		/// <summary>
		/// Searches the three collections in a fixed order, Resources, Stats and then CacheErrs,
		/// and returns the first row whose SymbolPath equals the path, together with the collection
		/// that held it. With no match, both the result and dataSource are null.
		/// </summary>
		private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
		{
			// Assigned first because an out parameter must be set on every path, including the
			// no-match one.
			dataSource = null;
			// Equals is called on each row's SymbolPath, so every row searched is expected to
			// carry a path.
			var aux = ARP_Resources_DataSource.FirstOrDefault(dataObject => dataObject.SymbolPath.Equals(path));

			if (aux == null)
			{
				aux = ARP_Stats_DataSource.FirstOrDefault(dataObject => dataObject.SymbolPath.Equals(path));

				if (aux == null)
				{
					aux = ARP_CacheErrs_DataSource.FirstOrDefault(dataObject => dataObject.SymbolPath.Equals(path));

					if (aux != null)
						dataSource = ARP_CacheErrs_DataSource;
				}
				else
					dataSource = ARP_Stats_DataSource;
			}
			else
				dataSource = ARP_Resources_DataSource;

			return aux;
		}

		/// <summary>
		/// Registers a read for each addressed symbol. A symbol flagged absent is never read, so
		/// its row keeps its initial value.
		/// </summary>
		private void AddExpressionsToDataSupervisor()
		{
			foreach (var symbol in AddedSymbols)
			{
				var path = symbol.Path;
				// The four pool counters that also feed the chart are sent to the group named AUX
				// instead of this part's own group.
				if (path == NetCache_AddrARP_PoolStat_EntriesInit_Name ||
					path == NetCache_AddrARP_PoolStat_EntriesUsed_Name ||
					path == NetCache_AddrARP_PoolStat_EntriesAvail_Name ||
					path == NetCache_AddrARP_PoolStat_EntriesUsedMax_Name)
				{
					SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX", TargetTaskType.TaskType.Read, 0, null, false, false, true);
				}
				else
				{
					// All other counters are read in SymbolsGroup, which is also the group Reset
					// writes in. The remaining arguments match the AUX call.
					SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup, TargetTaskType.TaskType.Read, 0, null, false, false, true);
				}
			}
		}

		private void StartChart()
		{
			// The null check covers the case where the view is missing or is not an ARP_View.
			if (MainChart != null) MainChart.Start();
		}

		private void StopChart()
		{
			// Same null check as StartChart.
			if (MainChart != null) MainChart.Stop();
		}
		#endregion

	}
}
