/*
 * Shows a table of kernel configuration constants read from the target. Each named debug variable
 * is looked up as a symbol, laid out as a row under a section header, and later filled with the
 * value read for it. Init picks the view by license, resolves every symbol through the awareness
 * model (keeping only those whose address text is not "N/A"), and then builds DataSource section
 * by section. The symbol fields and their _Added flags are the state those two passes share, so
 * resolution has to come first. Start marks the part running and sends each resolved symbol for
 * reading; Update formats each incoming value and swaps the matching row, found by symbol path,
 * into DataSource, which the Data view wraps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using Caltalix.Ucprobe.Common;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;
using Caltalix.Ucprobe.Common.Settings.Application;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Constants;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Telerik.Windows.Data;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Constants {
	/// <summary>
	/// One instance serves as the Constants part for both the kernel-awareness and the TCP/IP
	/// awareness screens, as the two part properties below show. Values reach it through the Update
	/// override of CustomControl, and rows reach the view through DataSource and Data.
	/// </summary>
	public sealed class ConstantsViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged,
	                                         IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart {
		/// <summary>
		/// NamingService.Register supplies the name kept in RegisteredName, which AwarenessPartId
		/// returns, so each instance has one fixed id for its whole life. No symbols, rows or view
		/// exist until Init runs, and DataSource stays null until then.
		/// </summary>
		public ConstantsViewModel() {
			RegisteredName = NamingService.Register(this);
			UpdateWhenVisible = true;
		}

		#region Public Properties
		/// <summary>
		/// Fixed values: whichever screen hosts this part, it reports itself as the Constants entry
		/// of that screen's part enumeration, for the kernel and the TCP/IP kind alike.
		/// </summary>
		public KernelAwarenessPart KernelAwarenessPart {
			get { return KernelAwarenessPart.Constants; }
		}
		public TCP_IP_Awareness_Part TcpIpAwarenessPart {
			get { return TCP_IP_Awareness_Part.Constants; }
		}
		/// <summary>
		/// Set by Init to the ConstantsView it creates, and returned unchanged by GetView; null
		/// until Init has run.
		/// </summary>
		public UserControl AwarenessView { get; set; }

		public string AwarenessPartId {
			get { return RegisteredName; }
		}

		public bool IsEnabled { get; set; }
		/// <summary>
		/// The owning screen. It must be assigned before Init, because every symbol lookup in the
		/// Create methods goes through it, and Start builds the tag for its reads from its
		/// ScreenId.
		/// </summary>
		public IAwarenessScreen AwarenessModel { get; set; }

		/// <summary>
		/// Null when AwarenessModel is unset or is some other IAwarenessScreen type. Every
		/// description choice in the data source methods tests for null first and then falls back
		/// to the plain description text.
		/// </summary>
		private KernelAwarenessScreenViewModel KA_VM {
			get { return (AwarenessModel as KernelAwarenessScreenViewModel); }
		}

		/// <summary>
		/// Rows shown by the view, in display order. InitConstants assigns a new collection; after
		/// that, only PerformUpdate changes it, by replacing single rows at their index.
		/// </summary>
		public ObservableCollection<AwarenessDataObject> DataSource { get; set; }

		/// <summary>
		/// Created on first read and then reused, so it keeps wrapping whichever collection
		/// DataSource held at that moment. Read it only after Init has filled DataSource; if
		/// InitConstants assigned a new collection later, this view would still wrap the old one.
		/// </summary>
		public QueryableCollectionView Data {
			get { return data ?? (data = new QueryableCollectionView(DataSource)); }
		}

		/// <summary>
		/// Symbols whose address resolved, in the order the Create methods found them. Start sends
		/// exactly this list for reading, and OnChangedFilepaths clears and refills it.
		/// </summary>
		private List<ProbeSymbol> AddedSymbols { get; set; }
		private bool ThrowOnInvalidPropertyName { get; set; }
		/// <summary>
		/// Settings passed to the most recent Start; null before the first Start.
		/// </summary>
		private CommunicationSettings CommSettings { get; set; }
		/// <summary>
		/// Holds the flag passed to the most recent Start; false until Start is first called.
		/// </summary>
		public bool New_Code { get; private set; }

		#endregion
		#region Public Method

		public void ExecuteAutoFit() {
			return;
		}

		/// <summary>
		/// Builds the view and then the symbols and rows. Call it once, after AwarenessModel is
		/// set. The license check only decides the ConstantsView constructor argument; symbol
		/// resolution and the rows are the same either way.
		/// </summary>
		public void Init() {
			ConstantsView constantView;

			// HasFlag is true only when the constants bit is set in the licensed feature set. A
			// setup without that bit builds the view with false, and one with it builds the view
			// with true.
			if (!LicenseObjects.OS_III_KA_FEATURES.HasFlag(OS_III_KA_Features.uC_OSIII_Constants))
			{
				constantView = new ConstantsView(false) { ViewModelReference = this };	
			}
			else {
				constantView = new ConstantsView(true) { ViewModelReference = this };
			}

			// GetView later hands out this same instance, which already points back here through
			// ViewModelReference.
			AwarenessView = constantView;	
			InitConstants();
		}

		/// <summary>
		/// Creates fresh collections, then resolves symbols and builds rows, in that order. The row
		/// builders read the symbol fields and _Added flags that the Create methods fill; with the
		/// two calls swapped, SetSymbolInformation would read symbol fields that are still null.
		/// is_Running is cleared last, so no value is applied until Start.
		/// </summary>
		private void InitConstants() {
			AddedSymbols = new List<ProbeSymbol>();
			DataSource = new ObservableCollection<AwarenessDataObject>();
			InitSymbols();
			InitDataSource();
			is_Running = false;
		}

		public void Reset() {
		}

		public UserControl GetView() {
			return AwarenessView;
		}

		/// <summary>
		/// Re-resolves every symbol after the symbol files change. The list is cleared first
		/// because the Create methods only append; without the Clear, a reload would keep the old
		/// entries and add every found symbol again. DataSource is not rebuilt, so existing rows
		/// keep the name, path and added flag they got in Init, and the refilled list is sent for
		/// reading only on the next Start.
		/// </summary>
		public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command) {
			AddedSymbols.Clear();
			InitSymbols();
		}

		/// <summary>
		/// Entry point for values read from the target. While is_Running is false (after Init or
		/// Stop), updates are dropped. Otherwise the raw value is turned into text from the
		/// symbol's data type and size in bytes, written back onto the update object itself, and
		/// passed on to PerformUpdate.
		/// </summary>
		public override void Update(ControlUpdate update) {
			if (is_Running) {
				update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);
				PerformUpdate(update);
			}
		}

		/// <summary>
		/// Applies one formatted value to the row whose SymbolPath equals the update's symbol path.
		/// An update whose path has no row leaves DataSource unchanged.
		/// </summary>
		private void PerformUpdate(ControlUpdate update) {
			AwarenessDataObject dataObject = FindDataObject(update.Symbol.Path);
			// The row is replaced rather than edited in place. Setting DataSource[index] makes the
			// ObservableCollection raise a Replace change, which the Data view wrapping it
			// receives.
			var updatedDataObject = new AwarenessDataObject();
			if (dataObject != null) {
				// Only the version row is reformatted, and it is matched on the symbol name rather
				// than the path. Its text becomes dotted before it is copied into both value
				// fields below, so the change check compares dotted text with dotted text.
				if (update.Symbol.Name.Equals(OSDbg_VersionNbr_Name)) {
					update.FormattedValue = GetVersionNumber(update.FormattedValue);
				}

				// Every field except the two value fields is copied from the old row, so header,
				// description, style, path and added flag survive the swap. A property added to
				// AwarenessDataObject must be copied here too, or it is lost on the row's first
				// update.
				updatedDataObject.IsSymbolOnDataSource = dataObject.IsSymbolOnDataSource;
				updatedDataObject.DataObjectValue = update.FormattedValue;
				updatedDataObject.DataObjectAuxValue = dataObject.DataObjectAuxValue;
				updatedDataObject.Header = dataObject.Header;
				updatedDataObject.SymbolId = dataObject.SymbolId;
				updatedDataObject.SymbolName = dataObject.SymbolName;
				updatedDataObject.SymbolPath = dataObject.SymbolPath;
				updatedDataObject.IsStyleEnabled = dataObject.IsStyleEnabled;
				updatedDataObject.FormattedValue = update.FormattedValue;
				updatedDataObject.Description = dataObject.Description;

				// The found row came from DataSource itself, so IndexOf locates it at its current
				// position.
				var index = DataSource.IndexOf(dataObject);
			    // A row that has never received a value has a null DataObjectValue and is always
			    // replaced. Otherwise the string forms are compared, and an unchanged reading
			    // causes no collection change: a stored "1" with a new "1" leaves the row alone,
			    // while a new "0" replaces it.
			    if (dataObject.DataObjectValue == null || !updatedDataObject.FormattedValue.ToString().Equals(dataObject.DataObjectValue.ToString())) {
			        DataSource[index] = updatedDataObject;
			    }
			}
		}

		/// <summary>
		/// Turns integer version text into dotted form by parsing it as an int and formatting its
		/// digits in groups. With the example from the version description, "30201" parses to
		/// 30201, the format fills its digit slots from the right to give "3-02-01", and the dashes
		/// then become dots, giving "3.02.01".
		/// </summary>
		private string GetVersionNumber(object value) {
			var formattedValue = value.ToString();
			var output = string.Empty;
			int version;
			// Text that is not a plain int, such as "3.2", fails TryParse, and the method returns
			// string.Empty, so the row shows no version.
			if (Int32.TryParse(formattedValue, out version)) {
				// A dot cannot appear in the format itself, because in a .NET custom numeric
				// format it marks the decimal point, so dashes act as group separators and are
				// swapped for dots afterwards. Digits beyond five land in the first slot: 123456
				// gives "12-34-56", then "12.34.56".
				output = version.ToString("#-##-##");
				output = output.Replace("-", ".");
			}

			return output;
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Overrides the base class prefix with a fixed text for this part.
		/// </summary>
		public override string GetObjectPrefix() {
			return "ConstantsView";
		}

		/// <summary>
		/// Copies the delegate to a local first, so a handler removed on another thread between the
		/// null check and the call cannot make the call go to null.
		/// </summary>
		public void OnPropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) {
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}

		public void Delete() {
		}

		/// <summary>
		/// Stores the settings and flag, marks the part running, and then sends every resolved
		/// symbol for reading. is_Running is set before the symbols are sent, so a value delivered
		/// for them right away already passes the check in Update. Calling Start again sends the
		/// whole list again.
		/// </summary>
		public void Start(CommunicationSettings settings, bool newOS_NetCode) {
			CommSettings = settings;
			New_Code = newOS_NetCode;
			is_Running = true;
			AddExpressionsToDataSupervisor();
		}

		/// <summary>
		/// Only closes the gate in Update; nothing sent by Start is withdrawn here, and any value
		/// that still arrives is discarded until the next Start.
		/// </summary>
		public void Stop() {
			is_Running = false;
		}

		/// <summary>
		/// The call order sets the order of AddedSymbols, and so the order in which Start sends
		/// reads. Rows are matched by path, so this order does not change the display. Each Create
		/// method writes its symbol fields and _Added flags, which InitDataSource then reads.
		/// </summary>
		private void InitSymbols() {
			CreateGeneralSymbols();
			Create_OSDbg_Flag_Symbols();
			Create_OSDbg_Mem_Symbols();
			Create_OSDbg_Msg_Symbols();
			Create_OSDbg_Mutex_Symbols();
			Create_OSDbg_Q_Symbols();
			Create_OSDbg_Sem_Symbols();
			Create_OSDbg_Task_Symbols();
			Create_OSDbg_Tmr_Symbols();
		}

		/// <summary>
		/// The call order is the top-to-bottom row order in the view: General first, then Event
		/// Flags, Memory Partitions, Mutexes, Message Queues, Semaphores, Tasks and Timers. The
		/// message rows have no section of their own; they are appended at the end of the General
		/// section.
		/// </summary>
		private void InitDataSource() {
			InitDataSourceForGeneralSymbols();
			InitDataSourceFor_OSDbg_Flag_Symbols();
			InitDataSourceFor_OSDbg_Mem_Symbols();
			InitDataSourceFor_OSDbg_Mutex_Symbols();
			InitDataSourceFor_OSDbg_Q_Symbols();
			InitDataSourceFor_OSDbg_Sem_Symbols();
			InitDataSourceFor_OSDbg_Task_Symbols();
			InitDataSourceFor_OSDbg_Tmr_Symbols();
		}

		/// <summary>
		/// Sends each resolved symbol as one read, tagged with the screen's ScreenId plus
		/// "_Constants" and passed along with this part. An empty AddedSymbols sends nothing, so a
		/// target where none of these variables resolved shows rows with no values.
		/// </summary>
		private void AddExpressionsToDataSupervisor() {
			foreach (ProbeSymbol symbol in AddedSymbols) {
				// The remaining arguments are the same for every symbol: TaskType.Read and the
				// same fixed values, so all constants are registered alike.
				SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, AwarenessModel.ScreenId + "_Constants",
				                                                                    TaskType.Read, 0, null, false, false, true);
			}
		}

		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		private void VerifyPropertyName(string propertyName) {
			// Verify that the property name matches a real, 
			// public, instance property on this object.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null) {
				var msg = "Invalid property name: " + propertyName;

				if (ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}

		#endregion
		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		#region Private Data Methods

		/// <summary>
		/// Linear search over DataSource using an exact, case-sensitive string comparison. It
		/// returns the first row whose path matches, or null when none does, and PerformUpdate then
		/// does nothing.
		/// </summary>
		private AwarenessDataObject FindDataObject(string path) {
			return DataSource.FirstOrDefault(dataObject => dataObject.SymbolPath.Equals(path));
		}

		/// <summary>
		/// Resolves the event flag symbols. Each block follows one pattern: look the variable up by
		/// name through the awareness model, always store the result in its field, and add it to
		/// AddedSymbols with its flag set only when its address text is not "N/A". An unresolved
		/// symbol still gets a row, named and pathed from the returned symbol, but Start never
		/// sends it, so that row gets no value from these reads.
		/// </summary>
		private void Create_OSDbg_Flag_Symbols() {
			// The name constant is the lookup key; the two boolean arguments are the same for
			// every lookup in this class.
			oSDbg_FlagEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_FlagEn_Name, true, false);
			// Only the exact text "N/A" counts as unresolved. The else branch resets the flag,
			// which matters when OnChangedFilepaths runs this again and a symbol that resolved
			// before no longer does.
			if (!oSDbg_FlagEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_FlagEn_Symbol);
				oSDbg_FlagEn_Added = true;
			}
			else {
				oSDbg_FlagEn_Added = false;
			}

			oSDbg_FlagDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_FlagDelEn_Name, true, false);
			if (!oSDbg_FlagDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_FlagDelEn_Symbol);
				oSDbg_FlagDelEn_Added = true;
			}
			else {
				oSDbg_FlagDelEn_Added = false;
			}

			oSDbg_FlagModeClrEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_FlagModeClrEn_Name, true, false);
			if (!oSDbg_FlagModeClrEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_FlagModeClrEn_Symbol);
				oSDbg_FlagModeClrEn_Added = true;
			}
			else {
				oSDbg_FlagModeClrEn_Added = false;
			}

			oSDbg_FlagPendAbortEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_FlagPendAbortEn_Name, true, false);
			if (!oSDbg_FlagPendAbortEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_FlagPendAbortEn_Symbol);
				oSDbg_FlagPendAbortEn_Added = true;
			}
			else {
				oSDbg_FlagPendAbortEn_Added = false;
			}

			oSDbg_FlagGrpSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_FlagGrpSize_Name, true, false);
			if (!oSDbg_FlagGrpSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_FlagGrpSize_Symbol);
				oSDbg_FlagGrpSize_Added = true;
			}
			else {
				oSDbg_FlagGrpSize_Added = false;
			}

			oSDbg_FlagWidth_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_FlagWidth_Name, true, false);
			if (!oSDbg_FlagWidth_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_FlagWidth_Symbol);
				oSDbg_FlagWidth_Added = true;
			}
			else {
				oSDbg_FlagWidth_Added = false;
			}
		}

		/// <summary>
		/// Resolves the memory partition symbols with the same pattern as the event flag block.
		/// </summary>
		private void Create_OSDbg_Mem_Symbols() {
			oSDbg_MemEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MemEn_Name, true, false);
			if (!oSDbg_MemEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MemEn_Symbol);
				oSDbg_MemEn_Added = true;
			}
			else {
				oSDbg_MemEn_Added = false;
			}

			oSDbg_MemSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MemSize_Name, true, false);
			if (!oSDbg_MemSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MemSize_Symbol);
				oSDbg_MemSize_Added = true;
			}
			else {
				oSDbg_MemSize_Added = false;
			}
		}

		/// <summary>
		/// Resolves the message symbols. Their rows are built inside
		/// InitDataSourceForGeneralSymbols, because InitDataSource has no message section.
		/// </summary>
		private void Create_OSDbg_Msg_Symbols() {
			oSDbg_MsgEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MsgEn_Name, true, false);
			if (!oSDbg_MsgEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MsgEn_Symbol);
				oSDbg_MsgEn_Added = true;
			}
			else {
				oSDbg_MsgEn_Added = false;
			}

			oSDbg_MsgSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MsgSize_Name, true, false);
			if (!oSDbg_MsgSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MsgSize_Symbol);
				oSDbg_MsgSize_Added = true;
			}
			else {
				oSDbg_MsgSize_Added = false;
			}

			oSDbg_MsgPoolSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MsgPoolSize_Name, true, false);
			if (!oSDbg_MsgPoolSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MsgPoolSize_Symbol);
				oSDbg_MsgPoolSize_Added = true;
			}
			else {
				oSDbg_MsgPoolSize_Added = false;
			}

			oSDbg_MsgQSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MsgQSize_Name, true, false);
			if (!oSDbg_MsgQSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MsgQSize_Symbol);
				oSDbg_MsgQSize_Added = true;
			}
			else {
				oSDbg_MsgQSize_Added = false;
			}
		}

		/// <summary>
		/// Resolves the mutex symbols with the same pattern; their rows form the Mutexes section.
		/// </summary>
		private void Create_OSDbg_Mutex_Symbols() {
			oSDbg_MutexEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MutexEn_Name, true, false);
			if (!oSDbg_MutexEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MutexEn_Symbol);
				oSDbg_MutexEn_Added = true;
			}
			else {
				oSDbg_MutexEn_Added = false;
			}

			oSDbg_MutexDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MutexDelEn_Name, true, false);
			if (!oSDbg_MutexDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MutexDelEn_Symbol);
				oSDbg_MutexDelEn_Added = true;
			}
			else {
				oSDbg_MutexDelEn_Added = false;
			}

			oSDbg_MutexPendAbortEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MutexPendAbortEn_Name, true, false);
			if (!oSDbg_MutexPendAbortEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MutexPendAbortEn_Symbol);
				oSDbg_MutexPendAbortEn_Added = true;
			}
			else {
				oSDbg_MutexPendAbortEn_Added = false;
			}

			oSDbg_MutexSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_MutexSize_Name, true, false);
			if (!oSDbg_MutexSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_MutexSize_Symbol);
				oSDbg_MutexSize_Added = true;
			}
			else {
				oSDbg_MutexSize_Added = false;
			}
		}

		/// <summary>
		/// Resolves the message queue symbols with the same pattern; their rows form the Message
		/// Queues section.
		/// </summary>
		private void Create_OSDbg_Q_Symbols() {
			oSDbg_QEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_QEn_Name, true, false);
			if (!oSDbg_QEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_QEn_Symbol);
				oSDbg_QEn_Added = true;
			}
			else {
				oSDbg_QEn_Added = false;
			}

			oSDbg_QDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_QDelEn_Name, true, false);
			if (!oSDbg_QDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_QDelEn_Symbol);
				oSDbg_QDelEn_Added = true;
			}
			else {
				oSDbg_QDelEn_Added = false;
			}

			oSDbg_QFlushEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_QFlushEn_Name, true, false);
			if (!oSDbg_QFlushEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_QFlushEn_Symbol);
				oSDbg_QFlushEn_Added = true;
			}
			else {
				oSDbg_QFlushEn_Added = false;
			}

			oSDbg_QPendAbortEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_QPendAbortEn_Name, true, false);
			if (!oSDbg_QPendAbortEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_QPendAbortEn_Symbol);
				oSDbg_QPendAbortEn_Added = true;
			}
			else {
				oSDbg_QPendAbortEn_Added = false;
			}

			oSDbg_QSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_QSize_Name, true, false);
			if (!oSDbg_QSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_QSize_Symbol);
				oSDbg_QSize_Added = true;
			}
			else {
				oSDbg_QSize_Added = false;
			}
		}

		/// <summary>
		/// Resolves the semaphore symbols with the same pattern; their rows form the Semaphores
		/// section.
		/// </summary>
		private void Create_OSDbg_Sem_Symbols() {
			oSDbg_SemEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_SemEn_Name, true, false);
			if (!oSDbg_SemEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_SemEn_Symbol);
				oSDbg_SemEn_Added = true;
			}
			else {
				oSDbg_SemEn_Added = false;
			}

			oSDbg_SemDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_SemDelEn_Name, true, false);
			if (!oSDbg_SemDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_SemDelEn_Symbol);
				oSDbg_SemDelEn_Added = true;
			}
			else {
				oSDbg_SemDelEn_Added = false;
			}

			oSDbg_SemPendAbortEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_SemPendAbortEn_Name, true, false);
			if (!oSDbg_SemPendAbortEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_SemPendAbortEn_Symbol);
				oSDbg_SemPendAbortEn_Added = true;
			}
			else {
				oSDbg_SemPendAbortEn_Added = false;
			}

			oSDbg_SemSetEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_SemSetEn_Name, true, false);
			if (!oSDbg_SemSetEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_SemSetEn_Symbol);
				oSDbg_SemSetEn_Added = true;
			}
			else {
				oSDbg_SemSetEn_Added = false;
			}

			oSDbg_SemSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_SemSize_Name, true, false);
			if (!oSDbg_SemSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_SemSize_Symbol);
				oSDbg_SemSize_Added = true;
			}
			else {
				oSDbg_SemSize_Added = false;
			}
		}

		/// <summary>
		/// Resolves the task symbols with the same pattern; their rows form the Tasks section.
		/// </summary>
		private void Create_OSDbg_Task_Symbols() {
			oSDbg_TaskChangePrioEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskChangePrioEn_Name, true, false);
			if (!oSDbg_TaskChangePrioEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskChangePrioEn_Symbol);
				oSDbg_TaskChangePrioEn_Added = true;
			}
			else {
				oSDbg_TaskChangePrioEn_Added = false;
			}

			oSDbg_TaskDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskDelEn_Name, true, false);
			if (!oSDbg_TaskDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskDelEn_Symbol);
				oSDbg_TaskDelEn_Added = true;
			}
			else {
				oSDbg_TaskDelEn_Added = false;
			}

			oSDbg_TaskQEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskQEn_Name, true, false);
			if (!oSDbg_TaskQEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskQEn_Symbol);
				oSDbg_TaskQEn_Added = true;
			}
			else {
				oSDbg_TaskQEn_Added = false;
			}

			oSDbg_TaskQPendAbortEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskQPendAbortEn_Name, true, false);
			if (!oSDbg_TaskQPendAbortEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskQPendAbortEn_Symbol);
				oSDbg_TaskQPendAbortEn_Added = true;
			}
			else {
				oSDbg_TaskQPendAbortEn_Added = false;
			}

			oSDbg_TaskProfileEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskProfileEn_Name, true, false);
			if (!oSDbg_TaskProfileEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskProfileEn_Symbol);
				oSDbg_TaskProfileEn_Added = true;
			}
			else {
				oSDbg_TaskProfileEn_Added = false;
			}

			oSDbg_TaskRegTblSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskRegTblSize_Name, true, false);
			if (!oSDbg_TaskRegTblSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskRegTblSize_Symbol);
				oSDbg_TaskRegTblSize_Added = true;
			}
			else {
				oSDbg_TaskRegTblSize_Added = false;
			}

			oSDbg_TaskSemPendAbortEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskSemPendAbortEn_Name, true, false);
			if (!oSDbg_TaskSemPendAbortEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskSemPendAbortEn_Symbol);
				oSDbg_TaskSemPendAbortEn_Added = true;
			}
			else {
				oSDbg_TaskSemPendAbortEn_Added = false;
			}

			oSDbg_TaskSuspendEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TaskSuspendEn_Name, true, false);
			if (!oSDbg_TaskSuspendEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TaskSuspendEn_Symbol);
				oSDbg_TaskSuspendEn_Added = true;
			}
			else {
				oSDbg_TaskSuspendEn_Added = false;
			}
		}

		/// <summary>
		/// Resolves the timer symbols with the same pattern; their rows form the last section.
		/// </summary>
		private void Create_OSDbg_Tmr_Symbols() {
			oSDbg_TmrEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TmrEn_Name, true, false);
			if (!oSDbg_TmrEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TmrEn_Symbol);
				oSDbg_TmrEn_Added = true;
			}
			else {
				oSDbg_TmrEn_Added = false;
			}

			oSDbg_TmrDelEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TmrDelEn_Name, true, false);
			if (!oSDbg_TmrDelEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TmrDelEn_Symbol);
				oSDbg_TmrDelEn_Added = true;
			}
			else {
				oSDbg_TmrDelEn_Added = false;
			}

			oSDbg_TmrSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TmrSize_Name, true, false);
			if (!oSDbg_TmrSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TmrSize_Symbol);
				oSDbg_TmrSize_Added = true;
			}
			else {
				oSDbg_TmrSize_Added = false;
			}
		}

		/// <summary>
		/// Resolves the general configuration symbols. InitSymbols calls this first, so these
		/// symbols lead AddedSymbols and are the first reads Start sends.
		/// </summary>
		private void CreateGeneralSymbols() {
			oSDbg_ArgChkEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_ArgChkEn_Name, true, false);
			if (!oSDbg_ArgChkEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_ArgChkEn_Symbol);
				oSDbg_ArgChkEn_Added = true;
			}
			else {
				oSDbg_ArgChkEn_Added = false;
			}

			oSDbg_AppHooksEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_AppHooksEn_Name, true, false);
			if (!oSDbg_AppHooksEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_AppHooksEn_Symbol);
				oSDbg_AppHooksEn_Added = true;
			}
			else {
				oSDbg_AppHooksEn_Added = false;
			}

			oSDbg_CalledFromISRChkEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_CalledFromISRChkEn_Name, true, false);
			if (!oSDbg_CalledFromISRChkEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_CalledFromISRChkEn_Symbol);
				oSDbg_CalledFromISRChkEn_Added = true;
			}
			else {
				oSDbg_CalledFromISRChkEn_Added = false;
			}

			oSDbg_ObjTypeChkEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_ObjTypeChkEn_Name, true, false);
			if (!oSDbg_ObjTypeChkEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_ObjTypeChkEn_Symbol);
				oSDbg_ObjTypeChkEn_Added = true;
			}
			else {
				oSDbg_ObjTypeChkEn_Added = false;
			}

			oSDbg_PendDataSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_PendDataSize_Name, true, false);
			if (!oSDbg_PendDataSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_PendDataSize_Symbol);
				oSDbg_PendDataSize_Added = true;
			}
			else {
				oSDbg_PendDataSize_Added = false;
			}

			oSDbg_PendListSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_PendListSize_Name, true, false);
			if (!oSDbg_PendListSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_PendListSize_Symbol);
				oSDbg_PendListSize_Added = true;
			}
			else {
				oSDbg_PendListSize_Added = false;
			}

			oSDbg_PendObjSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_PendObjSize_Name, true, false);
			if (!oSDbg_PendObjSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_PendObjSize_Symbol);
				oSDbg_PendObjSize_Added = true;
			}
			else {
				oSDbg_PendObjSize_Added = false;
			}

			oSDbg_PrioMax_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_PrioMax_Name, true, false);
			if (!oSDbg_PrioMax_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_PrioMax_Symbol);
				oSDbg_PrioMax_Added = true;
			}
			else {
				oSDbg_PrioMax_Added = false;
			}

			oSDbg_PtrSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_PtrSize_Name, true, false);
			if (!oSDbg_PtrSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_PtrSize_Symbol);
				oSDbg_PtrSize_Added = true;
			}
			else {
				oSDbg_PtrSize_Added = false;
			}

			oSDbg_SchedRoundRobinEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_SchedRoundRobinEn_Name, true, false);
			if (!oSDbg_SchedRoundRobinEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_SchedRoundRobinEn_Symbol);
				oSDbg_SchedRoundRobinEn_Added = true;
			}
			else {
				oSDbg_SchedRoundRobinEn_Added = false;
			}

			oSDbg_RdyList_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_RdyList_Name, true, false);
			if (!oSDbg_RdyList_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_RdyList_Symbol);
				oSDbg_RdyList_Added = true;
			}
			else {
				oSDbg_RdyList_Added = false;
			}

			oSDbg_RdyListSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_RdyListSize_Name, true, false);
			if (!oSDbg_RdyListSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_RdyListSize_Symbol);
				oSDbg_RdyListSize_Added = true;
			}
			else {
				oSDbg_RdyListSize_Added = false;
			}

			oSDbg_StkWidth_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_StkWidth_Name, true, false);
			if (!oSDbg_StkWidth_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_StkWidth_Symbol);
				oSDbg_StkWidth_Added = true;
			}
			else {
				oSDbg_StkWidth_Added = false;
			}

			oSDbg_StatTaskEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_StatTaskEn_Name, true, false);
			if (!oSDbg_StatTaskEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_StatTaskEn_Symbol);
				oSDbg_StatTaskEn_Added = true;
			}
			else {
				oSDbg_StatTaskEn_Added = false;
			}

			oSDbg_StatTaskStkChkEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_StatTaskStkChkEn_Name, true, false);
			if (!oSDbg_StatTaskStkChkEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_StatTaskStkChkEn_Symbol);
				oSDbg_StatTaskStkChkEn_Added = true;
			}
			else {
				oSDbg_StatTaskStkChkEn_Added = false;
			}

			oSDbg_TCBSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TCBSize_Name, true, false);
			if (!oSDbg_TCBSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TCBSize_Symbol);
				oSDbg_TCBSize_Added = true;
			}
			else {
				oSDbg_TCBSize_Added = false;
			}

			oSDbg_TickSpokeSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TickSpokeSize_Name, true, false);
			if (!oSDbg_TickSpokeSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TickSpokeSize_Symbol);
				oSDbg_TickSpokeSize_Added = true;
			}
			else {
				oSDbg_TickSpokeSize_Added = false;
			}

			oSDbg_TimeDlyHMSMEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TimeDlyHMSMEn_Name, true, false);
			if (!oSDbg_TimeDlyHMSMEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TimeDlyHMSMEn_Symbol);
				oSDbg_TimeDlyHMSMEn_Added = true;
			}
			else {
				oSDbg_TimeDlyHMSMEn_Added = false;
			}

			oSDbg_TimeDlyResumeEn_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_TimeDlyResumeEn_Name, true, false);
			if (!oSDbg_TimeDlyResumeEn_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_TimeDlyResumeEn_Symbol);
				oSDbg_TimeDlyResumeEn_Added = true;
			}
			else {
				oSDbg_TimeDlyResumeEn_Added = false;
			}

			// The version variable is resolved like the others. Only its value gets dotted
			// formatting, applied in PerformUpdate, which recognises it by OSDbg_VersionNbr_Name.
			oSDbg_VersionNbr_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_VersionNbr_Name, true, false);
			if (!oSDbg_VersionNbr_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_VersionNbr_Symbol);
				oSDbg_VersionNbr_Added = true;
			}
			else {
				oSDbg_VersionNbr_Added = false;
			}

			oSDbg_DataSize_Symbol = AwarenessModel.GetSymbolInformation(OSDbg_DataSize_Name, true, false);
			if (!oSDbg_DataSize_Symbol.MemoryAddressInHex.Equals(MemoryAddressZero)) {
				AddedSymbols.Add(oSDbg_DataSize_Symbol);
				oSDbg_DataSize_Added = true;
			}
			else {
				oSDbg_DataSize_Added = false;
			}
		}

		/// <summary>
		/// Copies the resolved symbol's name and path onto a value row; the path is what
		/// FindDataObject later matches incoming updates against. Every caller passes false for
		/// styleEnabled, which only header rows set true, and passes the symbol's _Added flag for
		/// isSymbolAdded, so the row records whether its symbol was found.
		/// </summary>
		private static void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject, bool styleEnabled, bool isSymbolAdded) {
			dataObject.SymbolName = symbol.Name;
			dataObject.SymbolPath = symbol.Path;
			dataObject.IsStyleEnabled = styleEnabled;
			dataObject.IsSymbolOnDataSource = isSymbolAdded;
		}

		#endregion
		#region Data Source Initialization

		/// <summary>
		/// Builds the General section: a leading row, the header row, one row per general variable,
		/// the message rows, and a closing row. Each value row takes its Header and Description
		/// from the constants below, and its name, path and added flag from the matching symbol
		/// field.
		/// </summary>
		private void InitDataSourceForGeneralSymbols() {
			// Only the General section starts with a bare row, built with the true argument and
			// nothing else, placed before its header.
			var dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);

			// Header rows carry a section title and IsStyleEnabled true, and no symbol
			// information.
			dataObject = new AwarenessDataObject(true) { Header = General_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			// The OSV text is used only when the owning screen is a KernelAwarenessScreenViewModel
			// whose model reports ScreenType.OSV_Full; a null screen or one of another type falls
			// back to the plain text. Only some rows have such a variant; the rest use one
			// description on every screen type.
			dataObject = new AwarenessDataObject { Header = OSDbg_ArgChkEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_ArgChkEn_Description_OSV : OSDbg_ArgChkEn_Description };
			SetSymbolInformation(oSDbg_ArgChkEn_Symbol, ref dataObject, false, oSDbg_ArgChkEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_AppHooksEn_Name, Description = OSDbg_AppHooksEn_Description};
			SetSymbolInformation(oSDbg_AppHooksEn_Symbol, ref dataObject, false, oSDbg_AppHooksEn_Added);
			DataSource.Add(dataObject);
			
			dataObject = new AwarenessDataObject {Header = OSDbg_CalledFromISRChkEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_CalledFromISRChkEn_Description_OSV : OSDbg_CalledFromISRChkEn_Description};
			SetSymbolInformation(oSDbg_CalledFromISRChkEn_Symbol, ref dataObject, false, oSDbg_CalledFromISRChkEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_ObjTypeChkEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_ObjTypeChkEn_Description_OSV : OSDbg_ObjTypeChkEn_Description};
			SetSymbolInformation(oSDbg_ObjTypeChkEn_Symbol, ref dataObject, false, oSDbg_ObjTypeChkEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_PendDataSize_Name, Description = OSDbg_PendDataSize_Description};
			SetSymbolInformation(oSDbg_PendDataSize_Symbol, ref dataObject, false, oSDbg_PendDataSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_PendListSize_Name, Description = OSDbg_PendListSize_Description};
			SetSymbolInformation(oSDbg_PendListSize_Symbol, ref dataObject, false, oSDbg_PendListSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_PendObjSize_Name, Description = OSDbg_PendObjSize_Description};
			SetSymbolInformation(oSDbg_PendObjSize_Symbol, ref dataObject, false, oSDbg_PendObjSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_PrioMax_Name, Description = OSDbg_PrioMax_Description};
			SetSymbolInformation(oSDbg_PrioMax_Symbol, ref dataObject, false, oSDbg_PrioMax_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_PtrSize_Name, Description = OSDbg_PtrSize_Description};
			SetSymbolInformation(oSDbg_PtrSize_Symbol, ref dataObject, false, oSDbg_PtrSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_SchedRoundRobinEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_SchedRoundRobinEn_Description_OSV : OSDbg_SchedRoundRobinEn_Description};
			SetSymbolInformation(oSDbg_SchedRoundRobinEn_Symbol, ref dataObject, false, oSDbg_SchedRoundRobinEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_RdyList_Name, Description = OSDbg_RdyList_Description};
			SetSymbolInformation(oSDbg_RdyList_Symbol, ref dataObject, false, oSDbg_RdyList_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_RdyListSize_Name, Description = OSDbg_RdyListSize_Description};
			SetSymbolInformation(oSDbg_RdyListSize_Symbol, ref dataObject, false, oSDbg_RdyListSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_StkWidth_Name, Description = OSDbg_StkWidth_Description};
			SetSymbolInformation(oSDbg_StkWidth_Symbol, ref dataObject, false, oSDbg_StkWidth_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_StatTaskEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_StatTaskEn_Description_OSV : OSDbg_StatTaskEn_Description};
			SetSymbolInformation(oSDbg_StatTaskEn_Symbol, ref dataObject, false, oSDbg_StatTaskEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_StatTaskStkChkEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_StatTaskStkChkEn_Description_OSV : OSDbg_StatTaskStkChkEn_Description};
			SetSymbolInformation(oSDbg_StatTaskStkChkEn_Symbol, ref dataObject, false, oSDbg_StatTaskStkChkEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TCBSize_Name, Description = OSDbg_TCBSize_Description};
			SetSymbolInformation(oSDbg_TCBSize_Symbol, ref dataObject, false, oSDbg_TCBSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TickSpokeSize_Name, Description = OSDbg_TickSpokeSize_Description};
			SetSymbolInformation(oSDbg_TickSpokeSize_Symbol, ref dataObject, false, oSDbg_TickSpokeSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TimeDlyHMSMEn_Name, Description = OSDbg_TimeDlyHMSMEn_Description};
			SetSymbolInformation(oSDbg_TimeDlyHMSMEn_Symbol, ref dataObject, false, oSDbg_TimeDlyHMSMEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TimeDlyResumeEn_Name, Description = OSDbg_TimeDlyResumeEn_Description};
			SetSymbolInformation(oSDbg_TimeDlyResumeEn_Symbol, ref dataObject, false, oSDbg_TimeDlyResumeEn_Added);
			DataSource.Add(dataObject);

			// This row's value is shown in dotted form, because PerformUpdate recognises its
			// symbol name.
			dataObject = new AwarenessDataObject {Header = OSDbg_VersionNbr_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_VersionNbr_Description_OSV : OSDbg_VersionNbr_Description};
			SetSymbolInformation(oSDbg_VersionNbr_Symbol, ref dataObject, false, oSDbg_VersionNbr_Added);
			DataSource.Add(dataObject);
			
			dataObject = new AwarenessDataObject {Header = OSDbg_DataSize_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_DataSize_Description_OSV : OSDbg_DataSize_Description};
			SetSymbolInformation(oSDbg_DataSize_Symbol, ref dataObject, false, oSDbg_DataSize_Added);
			DataSource.Add(dataObject);
			
			// The message rows go here, at the end of the General section and before its closing
			// row, rather than in a section of their own.
			dataObject = new AwarenessDataObject {Header = OSDbg_MsgEn_Name, Description = OSDbg_MsgEn_Description};
			SetSymbolInformation(oSDbg_MsgEn_Symbol, ref dataObject, false, oSDbg_MsgEn_Added);
			DataSource.Add(dataObject);
			
			dataObject = new AwarenessDataObject {Header = OSDbg_MsgSize_Name, Description = OSDbg_MsgSize_Description};
			SetSymbolInformation(oSDbg_MsgSize_Symbol, ref dataObject, false, oSDbg_MsgSize_Added);
			DataSource.Add(dataObject);
			
			dataObject = new AwarenessDataObject {Header = OSDbg_MsgPoolSize_Name, Description = OSDbg_MsgPoolSize_Description};
			SetSymbolInformation(oSDbg_MsgPoolSize_Symbol, ref dataObject, false, oSDbg_MsgPoolSize_Added);
			DataSource.Add(dataObject);
			
			dataObject = new AwarenessDataObject {Header = OSDbg_MsgQSize_Name, Description = OSDbg_MsgQSize_Description};
			SetSymbolInformation(oSDbg_MsgQSize_Symbol, ref dataObject, false, oSDbg_MsgQSize_Added);
			DataSource.Add(dataObject);

			// Closing row, built like the leading one; every section method ends with one.
			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Event Flags section: header row, one row per flag variable, closing row. Only the enable
		/// row's description depends on the screen type. The sections that follow repeat this shape
		/// with their own header and variables.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Flag_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Flag_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_FlagEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_FlagEn_Description_OSV : OSDbg_FlagEn_Description};
			SetSymbolInformation(oSDbg_FlagEn_Symbol, ref dataObject, false, oSDbg_FlagEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_FlagDelEn_Name,  Description = OSDbg_FlagDelEn_Description};
			SetSymbolInformation(oSDbg_FlagDelEn_Symbol, ref dataObject, false, oSDbg_FlagDelEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_FlagModeClrEn_Name, Description = OSDbg_FlagModeClrEn_Description};
			SetSymbolInformation(oSDbg_FlagModeClrEn_Symbol, ref dataObject, false, oSDbg_FlagModeClrEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_FlagPendAbortEn_Name, Description = OSDbg_FlagPendAbortEn_Description};
			SetSymbolInformation(oSDbg_FlagPendAbortEn_Symbol, ref dataObject, false, oSDbg_FlagPendAbortEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_FlagGrpSize_Name, Description = OSDbg_FlagGrpSize_Description};
			SetSymbolInformation(oSDbg_FlagGrpSize_Symbol, ref dataObject, false, oSDbg_FlagGrpSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_FlagWidth_Name, Description = OSDbg_FlagWidth_Description};
			SetSymbolInformation(oSDbg_FlagWidth_Symbol, ref dataObject, false, oSDbg_FlagWidth_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Memory Partitions section, same shape: header, the enable and size rows, closing row.
		/// Only the enable row has a screen-type variant.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Mem_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Mem_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_MemEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_MemEn_Description_OSV : OSDbg_MemEn_Description};
			SetSymbolInformation(oSDbg_MemEn_Symbol, ref dataObject, false, oSDbg_MemEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_MemSize_Name, Description = OSDbg_MemSize_Description};
			SetSymbolInformation(oSDbg_MemSize_Symbol, ref dataObject, false, oSDbg_MemSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Mutexes section, same shape. Only the enable row's description depends on the screen
		/// type.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Mutex_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Mutex_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_MutexEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_MutexEn_Description_OSV : OSDbg_MutexEn_Description};
			SetSymbolInformation(oSDbg_MutexEn_Symbol, ref dataObject, false, oSDbg_MutexEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_MutexDelEn_Name, Description = OSDbg_MutexDelEn_Description};
			SetSymbolInformation(oSDbg_MutexDelEn_Symbol, ref dataObject, false, oSDbg_MutexDelEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_MutexPendAbortEn_Name, Description = OSDbg_MutexPendAbortEn_Description};
			SetSymbolInformation(oSDbg_MutexPendAbortEn_Symbol, ref dataObject, false, oSDbg_MutexPendAbortEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_MutexSize_Name, Description = OSDbg_MutexSize_Description};
			SetSymbolInformation(oSDbg_MutexSize_Symbol, ref dataObject, false, oSDbg_MutexSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Message Queues section, same shape. Only the enable row's description depends on the
		/// screen type.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Q_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Q_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_QEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_QEn_Description_OSV : OSDbg_QEn_Description};
			SetSymbolInformation(oSDbg_QEn_Symbol, ref dataObject, false, oSDbg_QEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_QDelEn_Name, Description = OSDbg_QDelEn_Description};
			SetSymbolInformation(oSDbg_QDelEn_Symbol, ref dataObject, false, oSDbg_QDelEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_QFlushEn_Name, Description = OSDbg_QFlushEn_Description};
			SetSymbolInformation(oSDbg_QFlushEn_Symbol, ref dataObject, false, oSDbg_QFlushEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_QPendAbortEn_Name, Description = OSDbg_QPendAbortEn_Description};
			SetSymbolInformation(oSDbg_QPendAbortEn_Symbol, ref dataObject, false, oSDbg_QPendAbortEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_QSize_Name, Description = OSDbg_QSize_Description};
			SetSymbolInformation(oSDbg_QSize_Symbol, ref dataObject, false, oSDbg_QSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Semaphores section, same shape. Only the enable row's description depends on the screen
		/// type.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Sem_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Sem_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_SemEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_SemEn_Description_OSV : OSDbg_SemEn_Description};
			SetSymbolInformation(oSDbg_SemEn_Symbol, ref dataObject, false, oSDbg_SemEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_SemDelEn_Name, Description = OSDbg_SemDelEn_Description};
			SetSymbolInformation(oSDbg_SemDelEn_Symbol, ref dataObject, false, oSDbg_SemDelEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_SemPendAbortEn_Name, Description = OSDbg_SemPendAbortEn_Description};
			SetSymbolInformation(oSDbg_SemPendAbortEn_Symbol, ref dataObject, false, oSDbg_SemPendAbortEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_SemSetEn_Name, Description = OSDbg_SemSetEn_Description};
			SetSymbolInformation(oSDbg_SemSetEn_Symbol, ref dataObject, false, oSDbg_SemSetEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_SemSize_Name, Description = OSDbg_SemSize_Description};
			SetSymbolInformation(oSDbg_SemSize_Symbol, ref dataObject, false, oSDbg_SemSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Tasks section, same shape. Here only the profiling row has a screen-type variant of its
		/// description.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Task_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Task_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskChangePrioEn_Name, Description = OSDbg_TaskChangePrioEn_Description};
			SetSymbolInformation(oSDbg_TaskChangePrioEn_Symbol, ref dataObject, false, oSDbg_TaskChangePrioEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskDelEn_Name, Description = OSDbg_TaskDelEn_Description};
			SetSymbolInformation(oSDbg_TaskDelEn_Symbol, ref dataObject, false, oSDbg_TaskDelEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskQEn_Name, Description = OSDbg_TaskQEn_Description};
			SetSymbolInformation(oSDbg_TaskQEn_Symbol, ref dataObject, false, oSDbg_TaskQEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskQPendAbortEn_Name, Description = OSDbg_TaskQPendAbortEn_Description};
			SetSymbolInformation(oSDbg_TaskQPendAbortEn_Symbol, ref dataObject, false, oSDbg_TaskQPendAbortEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskProfileEn_Name, Description = (KA_VM != null && KA_VM.KernelAwarenessScreenModel.ScreenType == ScreenType.OSV_Full) ? OSDbg_TaskProfileEn_Description_OSV : OSDbg_TaskProfileEn_Description};
			SetSymbolInformation(oSDbg_TaskProfileEn_Symbol, ref dataObject, false, oSDbg_TaskProfileEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskRegTblSize_Name, Description = OSDbg_TaskRegTblSize_Description};
			SetSymbolInformation(oSDbg_TaskRegTblSize_Symbol, ref dataObject, false, oSDbg_TaskRegTblSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskSemPendAbortEn_Name, Description = OSDbg_TaskSemPendAbortEn_Description};
			SetSymbolInformation(oSDbg_TaskSemPendAbortEn_Symbol, ref dataObject, false, oSDbg_TaskSemPendAbortEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TaskSuspendEn_Name, Description = OSDbg_TaskSuspendEn_Description};
			SetSymbolInformation(oSDbg_TaskSuspendEn_Symbol, ref dataObject, false, oSDbg_TaskSuspendEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		/// <summary>
		/// Timers section, same shape. All three rows use one description regardless of screen
		/// type.
		/// </summary>
		private void InitDataSourceFor_OSDbg_Tmr_Symbols() {
			var dataObject = new AwarenessDataObject(true) { Header = OSDbg_Tmr_Header, IsStyleEnabled = true };
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TmrEn_Name, Description = OSDbg_TmrEn_Description};
			SetSymbolInformation(oSDbg_TmrEn_Symbol, ref dataObject, false, oSDbg_TmrEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TmrDelEn_Name, Description = OSDbg_TmrDelEn_Description};
			SetSymbolInformation(oSDbg_TmrDelEn_Symbol, ref dataObject, false, oSDbg_TmrDelEn_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject {Header = OSDbg_TmrSize_Name, Description = OSDbg_TmrSize_Description};
			SetSymbolInformation(oSDbg_TmrSize_Symbol, ref dataObject, false, oSDbg_TmrSize_Added);
			DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(true);
			DataSource.Add(dataObject);
		}

		#endregion

		#region Symbol Definitions

		/// <summary>
		/// Resolved symbols, one per looked-up name, filled by the Create methods and read by the
		/// data source methods. Each holds whatever the lookup returned, including symbols whose
		/// address text is "N/A".
		/// </summary>
		private ProbeSymbol oSDbg_ArgChkEn_Symbol;
		private ProbeSymbol oSDbg_AppHooksEn_Symbol;
		private ProbeSymbol oSDbg_CalledFromISRChkEn_Symbol;
		private ProbeSymbol oSDbg_FlagEn_Symbol;
		private ProbeSymbol oSDbg_FlagDelEn_Symbol;
		private ProbeSymbol oSDbg_FlagModeClrEn_Symbol;
		private ProbeSymbol oSDbg_FlagPendAbortEn_Symbol;
		private ProbeSymbol oSDbg_FlagGrpSize_Symbol;
		private ProbeSymbol oSDbg_FlagWidth_Symbol;
		private ProbeSymbol oSDbg_MemEn_Symbol;
		private ProbeSymbol oSDbg_MemSize_Symbol;
		private ProbeSymbol oSDbg_MsgEn_Symbol;
		private ProbeSymbol oSDbg_MsgSize_Symbol;
		private ProbeSymbol oSDbg_MsgPoolSize_Symbol;
		private ProbeSymbol oSDbg_MsgQSize_Symbol;
		private ProbeSymbol oSDbg_MutexEn_Symbol;
		private ProbeSymbol oSDbg_MutexDelEn_Symbol;
		private ProbeSymbol oSDbg_MutexPendAbortEn_Symbol;
		private ProbeSymbol oSDbg_MutexSize_Symbol;
		private ProbeSymbol oSDbg_ObjTypeChkEn_Symbol;
		private ProbeSymbol oSDbg_PendDataSize_Symbol;
		private ProbeSymbol oSDbg_PendListSize_Symbol;
		private ProbeSymbol oSDbg_PendObjSize_Symbol;
		private ProbeSymbol oSDbg_PrioMax_Symbol;
		private ProbeSymbol oSDbg_PtrSize_Symbol;
		private ProbeSymbol oSDbg_QEn_Symbol;
		private ProbeSymbol oSDbg_QDelEn_Symbol;
		private ProbeSymbol oSDbg_QFlushEn_Symbol;
		private ProbeSymbol oSDbg_QPendAbortEn_Symbol;
		private ProbeSymbol oSDbg_QSize_Symbol;
		private ProbeSymbol oSDbg_SchedRoundRobinEn_Symbol;
		private ProbeSymbol oSDbg_SemEn_Symbol;
		private ProbeSymbol oSDbg_SemDelEn_Symbol;
		private ProbeSymbol oSDbg_SemPendAbortEn_Symbol;
		private ProbeSymbol oSDbg_SemSetEn_Symbol;
		private ProbeSymbol oSDbg_SemSize_Symbol;
		private ProbeSymbol oSDbg_RdyList_Symbol;
		private ProbeSymbol oSDbg_RdyListSize_Symbol;
		private ProbeSymbol oSDbg_StkWidth_Symbol;
		private ProbeSymbol oSDbg_StatTaskEn_Symbol;
		private ProbeSymbol oSDbg_StatTaskStkChkEn_Symbol;
		private ProbeSymbol oSDbg_TaskChangePrioEn_Symbol;
		private ProbeSymbol oSDbg_TaskDelEn_Symbol;
		private ProbeSymbol oSDbg_TaskQEn_Symbol;
		private ProbeSymbol oSDbg_TaskQPendAbortEn_Symbol;
		private ProbeSymbol oSDbg_TaskProfileEn_Symbol;
		private ProbeSymbol oSDbg_TaskRegTblSize_Symbol;
		private ProbeSymbol oSDbg_TaskSemPendAbortEn_Symbol;
		private ProbeSymbol oSDbg_TaskSuspendEn_Symbol;
		private ProbeSymbol oSDbg_TCBSize_Symbol;
		private ProbeSymbol oSDbg_TickSpokeSize_Symbol;
		private ProbeSymbol oSDbg_TimeDlyHMSMEn_Symbol;
		private ProbeSymbol oSDbg_TimeDlyResumeEn_Symbol;
		private ProbeSymbol oSDbg_TmrEn_Symbol;
		private ProbeSymbol oSDbg_TmrDelEn_Symbol;
		private ProbeSymbol oSDbg_TmrSize_Symbol;
		private ProbeSymbol oSDbg_VersionNbr_Symbol;
		private ProbeSymbol oSDbg_DataSize_Symbol;

		#endregion
		#region Already Added Flags

		/// <summary>
		/// Kept in step with the symbol fields: true only when that symbol's address resolved and
		/// it was added to AddedSymbols. Each value is copied into its row's IsSymbolOnDataSource
		/// when the rows are built.
		/// </summary>
		private bool oSDbg_ArgChkEn_Added;
		private bool oSDbg_AppHooksEn_Added;
		private bool oSDbg_CalledFromISRChkEn_Added;
		private bool oSDbg_FlagEn_Added;
		private bool oSDbg_FlagDelEn_Added;
		private bool oSDbg_FlagModeClrEn_Added;
		private bool oSDbg_FlagPendAbortEn_Added;
		private bool oSDbg_FlagGrpSize_Added;
		private bool oSDbg_FlagWidth_Added;
		private bool oSDbg_MemEn_Added;
		private bool oSDbg_MemSize_Added;
		private bool oSDbg_MsgEn_Added;
		private bool oSDbg_MsgSize_Added;
		private bool oSDbg_MsgPoolSize_Added;
		private bool oSDbg_MsgQSize_Added;
		private bool oSDbg_MutexEn_Added;
		private bool oSDbg_MutexDelEn_Added;
		private bool oSDbg_MutexPendAbortEn_Added;
		private bool oSDbg_MutexSize_Added;
		private bool oSDbg_ObjTypeChkEn_Added;
		private bool oSDbg_PendDataSize_Added;
		private bool oSDbg_PendListSize_Added;
		private bool oSDbg_PendObjSize_Added;
		private bool oSDbg_PrioMax_Added;
		private bool oSDbg_PtrSize_Added;
		private bool oSDbg_QEn_Added;
		private bool oSDbg_QDelEn_Added;
		private bool oSDbg_QFlushEn_Added;
		private bool oSDbg_QPendAbortEn_Added;
		private bool oSDbg_QSize_Added;
		private bool oSDbg_SchedRoundRobinEn_Added;
		private bool oSDbg_SemEn_Added;
		private bool oSDbg_SemDelEn_Added;
		private bool oSDbg_SemPendAbortEn_Added;
		private bool oSDbg_SemSetEn_Added;
		private bool oSDbg_SemSize_Added;
		private bool oSDbg_RdyList_Added;
		private bool oSDbg_RdyListSize_Added;
		private bool oSDbg_StkWidth_Added;
		private bool oSDbg_StatTaskEn_Added;
		private bool oSDbg_StatTaskStkChkEn_Added;
		private bool oSDbg_TaskChangePrioEn_Added;
		private bool oSDbg_TaskDelEn_Added;
		private bool oSDbg_TaskQEn_Added;
		private bool oSDbg_TaskQPendAbortEn_Added;
		private bool oSDbg_TaskProfileEn_Added;
		private bool oSDbg_TaskRegTblSize_Added;
		private bool oSDbg_TaskSemPendAbortEn_Added;
		private bool oSDbg_TaskSuspendEn_Added;
		private bool oSDbg_TCBSize_Added;
		private bool oSDbg_TickSpokeSize_Added;
		private bool oSDbg_TimeDlyHMSMEn_Added;
		private bool oSDbg_TimeDlyResumeEn_Added;
		private bool oSDbg_TmrEn_Added;
		private bool oSDbg_TmrDelEn_Added;
		private bool oSDbg_TmrSize_Added;
		private bool oSDbg_VersionNbr_Added;
		private bool oSDbg_DataSize_Added;

		#endregion
		#region Constants

		/// <summary>
		/// Gate for Update: false after Init and Stop, true from Start on.
		/// </summary>
		private bool is_Running;
		/// <summary>
		/// Cache behind the Data property; null until Data is first read.
		/// </summary>
		private QueryableCollectionView data;
		/// <summary>
		/// Address text that marks a symbol as not found; every Create block compares against it
		/// exactly.
		/// </summary>
		private const string MemoryAddressZero = "N/A";
		#region Headers

		/// <summary>
		/// Section titles shown in the header rows, listed in the order InitDataSource adds the
		/// sections.
		/// </summary>
		private const string General_Header = "General";
		private const string OSDbg_Flag_Header = "Event Flags";
		private const string OSDbg_Mem_Header = "Memory Partitions";
		private const string OSDbg_Mutex_Header = "Mutexes";
		private const string OSDbg_Q_Header = "Message Queues";
		private const string OSDbg_Sem_Header = "Semaphores";
		private const string OSDbg_Task_Header = "Tasks";
		private const string OSDbg_Tmr_Header = "Timers";

		#endregion
		#region Description Strings
		#region Names

		/// <summary>
		/// Each name serves up to three purposes: the lookup key passed to GetSymbolInformation,
		/// the Header text of its row, and, for the version name, the match that selects dotted
		/// formatting. Changing a value here changes both which symbol is read and what the row
		/// shows.
		/// </summary>
		private const string OSDbg_ArgChkEn_Name = "OSDbg_ArgChkEn";
		private const string OSDbg_AppHooksEn_Name = "OSDbg_AppHooksEn";
		private const string OSDbg_CalledFromISRChkEn_Name = "OSDbg_CalledFromISRChkEn";
		private const string OSDbg_FlagEn_Name = "OSDbg_FlagEn";
		private const string OSDbg_FlagDelEn_Name = "OSDbg_FlagDelEn";
		private const string OSDbg_FlagModeClrEn_Name = "OSDbg_FlagModeClrEn";
		private const string OSDbg_FlagPendAbortEn_Name = "OSDbg_FlagPendAbortEn";
		private const string OSDbg_FlagGrpSize_Name = "OSDbg_FlagGrpSize";
		private const string OSDbg_FlagWidth_Name = "OSDbg_FlagWidth";
		private const string OSDbg_MemEn_Name = "OSDbg_MemEn";
		private const string OSDbg_MemSize_Name = "OSDbg_MemSize";
		private const string OSDbg_MsgEn_Name = "OSDbg_MsgEn";
		private const string OSDbg_MsgSize_Name = "OSDbg_MsgSize";
		private const string OSDbg_MsgPoolSize_Name = "OSDbg_MsgPoolSize";
		private const string OSDbg_MsgQSize_Name = "OSDbg_MsgQSize";
		private const string OSDbg_MutexEn_Name = "OSDbg_MutexEn";
		private const string OSDbg_MutexDelEn_Name = "OSDbg_MutexDelEn";
		private const string OSDbg_MutexPendAbortEn_Name = "OSDbg_MutexPendAbortEn";
		private const string OSDbg_MutexSize_Name = "OSDbg_MutexSize";
		private const string OSDbg_ObjTypeChkEn_Name = "OSDbg_ObjTypeChkEn";
		private const string OSDbg_PendDataSize_Name = "OSDbg_PendDataSize";
		private const string OSDbg_PendListSize_Name = "OSDbg_PendListSize";
		private const string OSDbg_PendObjSize_Name = "OSDbg_PendObjSize";
		private const string OSDbg_PrioMax_Name = "OSDbg_PrioMax";
		private const string OSDbg_PtrSize_Name = "OSDbg_PtrSize";
		private const string OSDbg_QEn_Name = "OSDbg_QEn";
		private const string OSDbg_QDelEn_Name = "OSDbg_QDelEn";
		private const string OSDbg_QFlushEn_Name = "OSDbg_QFlushEn";
		private const string OSDbg_QPendAbortEn_Name = "OSDbg_QPendAbortEn";
		private const string OSDbg_QSize_Name = "OSDbg_QSize";
		private const string OSDbg_SchedRoundRobinEn_Name = "OSDbg_SchedRoundRobinEn";
		private const string OSDbg_SemEn_Name = "OSDbg_SemEn";
		private const string OSDbg_SemDelEn_Name = "OSDbg_SemDelEn";
		private const string OSDbg_SemPendAbortEn_Name = "OSDbg_SemPendAbortEn";
		private const string OSDbg_SemSetEn_Name = "OSDbg_SemSetEn";
		private const string OSDbg_SemSize_Name = "OSDbg_SemSize";
		private const string OSDbg_RdyList_Name = "OSDbg_RdyList";
		private const string OSDbg_RdyListSize_Name = "OSDbg_RdyListSize";
		private const string OSDbg_StkWidth_Name = "OSDbg_StkWidth";
		private const string OSDbg_StatTaskEn_Name = "OSDbg_StatTaskEn";
		private const string OSDbg_StatTaskStkChkEn_Name = "OSDbg_StatTaskStkChkEn";
		private const string OSDbg_TaskChangePrioEn_Name = "OSDbg_TaskChangePrioEn";
		private const string OSDbg_TaskDelEn_Name = "OSDbg_TaskDelEn";
		private const string OSDbg_TaskQEn_Name = "OSDbg_TaskQEn";
		private const string OSDbg_TaskQPendAbortEn_Name = "OSDbg_TaskQPendAbortEn";
		private const string OSDbg_TaskProfileEn_Name = "OSDbg_TaskProfileEn";
		private const string OSDbg_TaskRegTblSize_Name = "OSDbg_TaskRegTblSize";
		private const string OSDbg_TaskSemPendAbortEn_Name = "OSDbg_TaskSemPendAbortEn";
		private const string OSDbg_TaskSuspendEn_Name = "OSDbg_TaskSuspendEn";
		private const string OSDbg_TCBSize_Name = "OSDbg_TCBSize";
		private const string OSDbg_TickSpokeSize_Name = "OSDbg_TickListSize";
		private const string OSDbg_TimeDlyHMSMEn_Name = "OSDbg_TimeDlyHMSMEn";
		private const string OSDbg_TimeDlyResumeEn_Name = "OSDbg_TimeDlyResumeEn";
		private const string OSDbg_TmrEn_Name = "OSDbg_TmrEn";
		private const string OSDbg_TmrDelEn_Name = "OSDbg_TmrDelEn";
		private const string OSDbg_TmrSize_Name = "OSDbg_TmrSize";
		private const string OSDbg_VersionNbr_Name = "OSDbg_VersionNbr";
		private const string OSDbg_DataSize_Name = "OSDbg_DataSize";
		#endregion
		#region Description
		/// <summary>
		/// Row descriptions, shown as each row's Description. Where a constant has an _OSV twin,
		/// the twin is chosen for the OSV_Full screen type and the plain one otherwise.
		/// </summary>
		private const string OSDbg_ArgChkEn_Description =
			"When 1, this variable indicates that run-time argument checking is enabled. This means that µC/OS-III will check the validity of the values of arguments passed to functions. The feature is enabled in os_cfg.h.";
		private const string OSDbg_ArgChkEn_Description_OSV =
			"When 1, this variable indicates that run-time argument checking is enabled. This means that  will check the validity of the values of arguments passed to functions. The feature is enabled in os_cfg.h.";		
		private const string OSDbg_AppHooksEn_Description =
			"When 1, this variable indicates whether application hooks will be available to the application programmer. This value is set in os_cfg.h.";
		private const string OSDbg_CalledFromISRChkEn_Description =
			"When 1, this variable indicates that µC/OS-III will perform run-time checking to see if a function that is not supposed to be called from an ISR, is called from an ISR. This value is set in os_cfg.h.";
		private const string OSDbg_CalledFromISRChkEn_Description_OSV =
			"When 1, this variable indicates that  will perform run-time checking to see if a function that is not supposed to be called from an ISR, is called from an ISR. This value is set in os_cfg.h.";		
		private const string OSDbg_FlagEn_Description =
			"When 1, this variable indicates that µC/OS-III’s event flag services are available to the application programmer. This value is set in os_cfg.h.";
		private const string OSDbg_FlagEn_Description_OSV =
			"When 1, this variable indicates that ’s event flag services are available to the application programmer. This value is set in os_cfg.h.";
		private const string OSDbg_FlagDelEn_Description =
			"When 1, this variable indicates that the OSFlagDel() function is available to the application programmer. This value is set in os_cfg.h.";
		private const string OSDbg_FlagModeClrEn_Description =
			"When 1, this variable indicates that you can either clear or set flags when posting and pending on event flags. This value is set in os_cfg.h.";
		private const string OSDbg_FlagPendAbortEn_Description =
			"When 1, this variable indicates that the OSFlagPendAbort() function is available to the application programmer. This value is set in os_cfg.h.";
		private const string OSDbg_FlagGrpSize_Description =
			"This variable indicates the memory footprint (in RAM) of an event flag group (in bytes). This data type is declared in os.h.";
		private const string OSDbg_FlagWidth_Description =
			"This variable indicates the word width (in bytes) of event flags. If event flags are declared as CPU_INT08U, this variable will be 1, if declared as a CPU_INT16U, this variable will be 2, etc. This OS_FLAGS data type is declared in os_type.h.";
		private const string OSDbg_MemEn_Description =
			"When 1, this variable indicates that µC/OS-III’s memory management services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_MemEn_Description_OSV =
			"When 1, this variable indicates that ’s memory management services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_MemSize_Description =
			"This variable indicates the RAM footprint (in bytes) of a memory partition control block, OS_MEM.";
		private const string OSDbg_MsgEn_Description =
			"When 1, this variable indicates that the application either enabled message queues, or task message queues, or both. This value is set in os_cfg.h by ORing the value of OS_CFG_Q_EN and OS_CFG_TASK_Q_EN.";
		private const string OSDbg_MsgSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_MSG data structure.";
		private const string OSDbg_MsgPoolSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_MSG_POOL data structure.";
		private const string OSDbg_MsgQSize_Description =
			"This variable indicates the RAM footprint (in number of bytes) of an OS_MSG_Q data type.";
		private const string OSDbg_MutexEn_Description =
			"When 1, this variable indicates that µC/OS-III’s mutual exclusion semaphore management services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_MutexEn_Description_OSV =
			"When 1, this variable indicates that ’s mutual exclusion semaphore management services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_MutexDelEn_Description =
			"When 1, this variable indicates that the function OSMutexDel() is available to the application. This value is set in os_cfg.h.";		
		private const string OSDbg_MutexPendAbortEn_Description =
			"When 1, the variable indicates that the function OSMutexPendAbort() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_MutexSize_Description =
			"This variable indicates the RAM footprint (in number of bytes) of an OS_MUTEX data type.";
		private const string OSDbg_ObjTypeChkEn_Description =
			"When 1, this variable indicates that µC/OS-III will check for valid object types at run time. µC/OS-III will make sure the application is accessing a semaphore if calling OSSem???() functions, etc. This value is set in os_cfg.h.";
		private const string OSDbg_ObjTypeChkEn_Description_OSV =
			"When 1, this variable indicates that  will check for valid object types at run time.  will make sure the application is accessing a semaphore if calling OSSem???() functions, etc. This value is set in os_cfg.h.";		
		private const string OSDbg_PendDataSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_PEND_DATA data type.";
		private const string OSDbg_PendListSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_PEND_LIST data type.";
		private const string OSDbg_PendObjSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_PEND_OBJ data type.";
		private const string OSDbg_PrioMax_Description =
			"This variable indicates the maximum number of priorities that the application will support.";
		private const string OSDbg_PtrSize_Description = "This variable indicates the size (in bytes) of a pointer.";
		private const string OSDbg_QEn_Description =
			"When 1, this variable indicates that µC/OS-III’s message queue services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_QEn_Description_OSV =
			"When 1, this variable indicates that ’s message queue services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_QDelEn_Description =
			"When 1, this variable indicates that the function OSQDel() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_QFlushEn_Description =
			"When 1, this variable indicates that the function OSQFlush() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_QPendAbortEn_Description =
			"When 1, this variable indicates that the function OSQPendAbort() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_QSize_Description =
			"This variable indicates the RAM footprint (in number of bytes) of an OS_Q data type.";
		private const string OSDbg_SchedRoundRobinEn_Description =
			"When 1, this variable indicates that the µC/OS-III round-robin scheduling feature is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_SchedRoundRobinEn_Description_OSV =
			"When 1, this variable indicates that the  round-robin scheduling feature is available to the application. This value is set in os_cfg.h.";		
		private const string OSDbg_SemEn_Description =
			"When 1, this variable indicates that µC/OS-III’s semaphore management services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_SemEn_Description_OSV =
			"When 1, this variable indicates that ’s semaphore management services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_SemDelEn_Description =
			"When 1, this variable indicates that the function OSSemDel() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_SemPendAbortEn_Description =
			"When 1, this variable indicates that the function OSSemPendAbort() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_SemSetEn_Description =
			"When 1, this variable indicates that the function OSSemSet() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_SemSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_SEM data type.";
		private const string OSDbg_RdyList_Description =
			"This variable indicates the RAM footprint (in bytes) of the OS_RDY_LIST data type.";
		private const string OSDbg_RdyListSize_Description = "This variable indicates the RAM footprint (in bytes) of the ready list.";
		private const string OSDbg_StkWidth_Description =
			"This variable indicates the word size of a stack entry (in bytes). If a stack entry is declared as CPU_INT08U, this value will be 1, if a stack entry is declared as CPU_INT16U, the value will be 2, etc.";
		private const string OSDbg_StatTaskEn_Description =
			"When 1, this variable indicates that µC/OS-III’s statistic task is enabled. This value is set in os_cfg.h.";
		private const string OSDbg_StatTaskEn_Description_OSV =
			"When 1, this variable indicates that ’s statistic task is enabled. This value is set in os_cfg.h.";		
		private const string OSDbg_StatTaskStkChkEn_Description =
			"When 1, this variable indicates that µC/OS-III will perform run-time stack checking by walking the stack of each task to determine the usage of each. This value is set in os_cfg.h.";
		private const string OSDbg_StatTaskStkChkEn_Description_OSV =
			"When 1, this variable indicates that  will perform run-time stack checking by walking the stack of each task to determine the usage of each. This value is set in os_cfg.h.";		
		private const string OSDbg_TaskChangePrioEn_Description =
			"When 1, this variable indicates that the function OSTaskChangePrio() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TaskDelEn_Description =
			"When 1, this variable indicates that the function OSTaskDel() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TaskQEn_Description =
			"When 1, this variable indicates that OSTaskQ() services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TaskQPendAbortEn_Description =
			"When 1, this variable indicates that the function OSTaskQPendAbort() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TaskProfileEn_Description =
			"When 1, this variable indicates that task profiling is enabled, and that µC/OS-III will perform run-time performance measurements on a per-task basis. This value is set in os_cfg.h.";
		private const string OSDbg_TaskProfileEn_Description_OSV =
			"When 1, this variable indicates that task profiling is enabled, and that  will perform run-time performance measurements on a per-task basis. This value is set in os_cfg.h.";		
		private const string OSDbg_TaskRegTblSize_Description =
			"This variable indicates how many entries each task register table can accept.";
		private const string OSDbg_TaskSemPendAbortEn_Description =
			"When 1, this variable indicates that the function OSTaskSemPendAbort() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TaskSuspendEn_Description =
			"When 1, this variable indicates that the function OSTaskSuspend() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TCBSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_TCB data structure.";
		private const string OSDbg_TickSpokeSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_TICK_LIST data structure.";
		private const string OSDbg_TimeDlyHMSMEn_Description =
			"When 1, this variable indicates that the function OSTimeDlyHMSM() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TimeDlyResumeEn_Description =
			"When 1, this variable indicates that the function OSTimeDlyResume() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TmrEn_Description =
			"When 1, this variable indicates that OSTmr() services are available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TmrDelEn_Description =
			"When 1, this variable indicates that the function OSTmrDel() is available to the application. This value is set in os_cfg.h.";
		private const string OSDbg_TmrSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_TMR data structure.";
		private const string OSDbg_TmrSpokeSize_Description =
			"This variable indicates the RAM footprint (in bytes) of an OS_TMR_SPOKE data structure.";
		/// <summary>
		/// Its example matches the format GetVersionNumber produces, which turns 30201 back into
		/// "3.02.01".
		/// </summary>
		private const string OSDbg_VersionNbr_Description =
			"This variable indicates the current version of µC/OS-III multiplied by 10000. For example version 3.02.01 will show 30201.";
		private const string OSDbg_VersionNbr_Description_OSV =
			"This variable indicates the current version of  multiplied by 10000. For example version 3.02.01 will show 30201.";		
		private const string OSDbg_DataSize_Description =
			"This variable indicates the RAM footprint (in bytes) of the internal µC/OS-III variables for the current configuration.";
		private const string OSDbg_DataSize_Description_OSV =
			"This variable indicates the RAM footprint (in bytes) of the internal variables for the current configuration.";		
		#endregion
		#endregion
		#endregion
	}
}
