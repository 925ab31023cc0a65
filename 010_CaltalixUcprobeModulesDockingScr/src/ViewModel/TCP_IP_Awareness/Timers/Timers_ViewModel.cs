/*
 * Shows a target's network timer pool statistics and its timer error counter in two bindable
 * tables, and feeds four of those values to a chart. Init builds the view according to the
 * license, then InitView resolves ten symbols through the awareness model, keeps only those with a
 * known address, and fills one row per symbol. Start requests reads of the kept symbols, and each
 * reading comes back through Update, which formats it and passes it to PerformUpdate.
 * PerformUpdate swaps the matching row and pushes chart values. Reset writes the last seen
 * used-timer count to the maximum-used symbol. AwarenessModel must be set before Init, because
 * symbol lookup and the group name both read it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Diagnostics;

using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Common.Settings.Application;
using static Caltalix.Ucprobe.Common.Definitions.TargetTaskType;

using SciChart.Charting;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.ChartModifiers;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;

using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness.Timers;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness;

using Definitions = Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.Timers
{
	/// <summary>
	/// The same instance is the view's ViewModelReference and the requester passed to the symbols
	/// dispatcher, so view creation, table data and chart updates all meet in this class.
	/// </summary>
	public class Timers_ViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
	{
		#region Constant Name Variable Definitions
		/// <summary>
		/// License flag tested in Init; the result decides the boolean given to the Timers_View
		/// constructor.
		/// </summary>
		private const TCP_AW_Features ProductAwareness = TCP_AW_Features.uC_TCP_Buffers_Timers;
		/// <summary>
		/// Reported unchanged through TcpIpAwarenessPart.
		/// </summary>
		private const TCP_IP_Awareness_Part CurrentAwarenessPart = TCP_IP_Awareness_Part.TIMERS;
		
		/// <summary>
		/// Appended to AwarenessModel.ScreenId to form the dispatcher group name, so a screen id
		/// "S1" gives "S1_Timers".
		/// </summary>
		private const string AwarenessPart_PostFix = "_Timers";
		private const string AwarenessPart_PreFix = "TCP_AWARENESS_Timers";
		/// <summary>
		/// Compared with MemoryAddressInHex. A symbol showing this text still gets a table row but
		/// is never read, and Reset skips its write when the maximum-used symbol shows it.
		/// </summary>
		private const string MemoryAddressZero = "N/A";
		
		//NET_TMR
		private const string NetTmr_PoolStat_EntriesInit_Name = "NetTmr_PoolStat.EntriesInit";
		/// <summary>
		/// These strings are the names passed to GetSymbolInformation and also the paths compared
		/// with Symbol.Path in PerformUpdate and AddExpressionsToDataSupervisor. A resolved
		/// symbol's Path must equal its constant exactly for chart routing and the AUX grouping to
		/// apply.
		/// </summary>
		private const string NetTmr_PoolStat_EntriesUsed_Name = "NetTmr_PoolStat.EntriesUsed";
		private const string NetTmr_PoolStat_EntriesTot_Name = "NetTmr_PoolStat.EntriesTot";
		private const string NetTmr_PoolStat_EntriesUsedMax_Name = "NetTmr_PoolStat.EntriesUsedMax";
		private const string NetTmr_PoolStat_EntriesAllocCtr_Name = "NetTmr_PoolStat.EntriesAllocCtr";
		private const string NetTmr_PoolStat_EntriesAvail_Name = "NetTmr_PoolStat.EntriesAvail";
		private const string NetTmr_PoolStat_EntriesLostCur_Name = "NetTmr_PoolStat.EntriesLostCur";
		private const string NetTmr_PoolStat_EntriesLostTot_Name = "NetTmr_PoolStat.EntriesLostTot";
		private const string NetTmr_PoolStat_EntriesDeallocCtr_Name = "NetTmr_PoolStat.EntriesDeallocCtr";
		private const string Net_ErrCtrs_Tmr_NoneAvailCtr_Name = "Net_ErrCtrs.Tmr.NoneAvailCtr";
		#endregion

		#region Constants Row Header List
		//NET_TMR
		private const string NetTmr_PoolStat_EntriesInit_RowHeader = "Initial Number of Timers";
		/// <summary>
		/// Row headers shown in the tables; each is paired with one symbol in InitDataSource_Timers
		/// or InitDataSource_ErrCtrs.
		/// </summary>
		private const string NetTmr_PoolStat_EntriesUsed_RowHeader = "Current Number of Timers Used";
		private const string NetTmr_PoolStat_EntriesTot_RowHeader = "Total Number of Timers";
		private const string NetTmr_PoolStat_EntriesUsedMax_RowHeader = "Maximum Number of Timers Used";
		private const string NetTmr_PoolStat_EntriesAllocCtr_RowHeader = "Allocated Timers Count";
		private const string NetTmr_PoolStat_EntriesAvail_RowHeader = "Current Number of Timers Available";
		private const string NetTmr_PoolStat_EntriesLostCur_RowHeader = "Current Number of Timers Lost";
		private const string NetTmr_PoolStat_EntriesLostTot_RowHeader = "Total Number of Timers Lost";
		private const string NetTmr_PoolStat_EntriesDeallocCtr_RowHeader = "Deallocated Timers Count";
		private const string Net_ErrCtrs_Tmr_NoneAvailCtr_RowHeader = "Unavailable Net Timer Accesses";
		#endregion
		
		#region Private Attributes
		/// <summary>
		/// Latest used-timer count parsed in PerformUpdate; Reset writes it to the maximum-used
		/// symbol. It starts at 0, so a Reset before any reading writes 0.
		/// </summary>
		private uint lastEntriesUsed_Value = 0;
		//NET_TMR
		private ProbeSymbol NetTmr_PoolStat_EntriesInit_Symbol;
		/// <summary>
		/// Assigned by InitSymbols on every InitView, so these fields always hold the symbols from
		/// the most recent lookup.
		/// </summary>
		private ProbeSymbol NetTmr_PoolStat_EntriesUsed_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesTot_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesUsedMax_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesAllocCtr_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesAvail_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesLostCur_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesLostTot_Symbol;
		private ProbeSymbol NetTmr_PoolStat_EntriesDeallocCtr_Symbol;
		private ProbeSymbol Net_ErrCtrs_Tmr_NoneAvailCtr_Symbol;
		//NET_TMR
		private bool NetTmr_PoolStat_EntriesInit_SymbolAdded;
		/// <summary>
		/// Set by CheckForFlags: true when the matching symbol has an address and was added to
		/// AddedSymbols. Each flag is copied into its row's IsSymbolOnDataSource.
		/// </summary>
		private bool NetTmr_PoolStat_EntriesUsed_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesTot_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesUsedMax_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesAllocCtr_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesAvail_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesLostCur_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesLostTot_SymbolAdded;
		private bool NetTmr_PoolStat_EntriesDeallocCtr_SymbolAdded;
		private bool Net_ErrCtrs_Tmr_NoneAvailCtr_SymbolAdded;
		#endregion
		#region Constructors / Destructors
		public Timers_ViewModel()
		{
			// The registered name is also what AwarenessPartId returns.
			RegisteredName = NamingService.Register(this);
			UpdateWhenVisible = true;
		}
		#endregion

		#region IAwarenessScreenPart Properties
		/**********************************************************//**
		* @brief IAwarenessScreenPart User Control Property
		**************************************************************/
		public UserControl AwarenessView
		{
			get;
			set;
		}
		/**********************************************************//**
		* @brief IAwarenessScreenPart Model Property
		**************************************************************/
		public IAwarenessScreen AwarenessModel
		{
			get;
			set;
		}
		/**********************************************************//**
		* @brief IAwarenessScreenPart AwarenessPart Id
		**************************************************************/
		public string AwarenessPartId
		{
			// Same value NamingService.Register returned in the constructor.
			get { return RegisteredName; }
		}
		/**********************************************************//**
		* @brief IAwarenessScreenPart AwarenessPart Enabled
		**************************************************************/
		public bool IsEnabled
		{
			get;
			set;
		}
		#endregion

		#region IKernelAwarenessScreenPart Properties
		/**********************************************************//**
		 * @brief IKernelAwarenessScreenPart TCP-IP Awareness Part
		 **************************************************************/
		public TCP_IP_Awareness_Part TcpIpAwarenessPart
		{
			get { return CurrentAwarenessPart; }
		}
		/**********************************************************//**
		 * @brief IKernelAwarenessScreenPart Kernel Awareness Part
		 **************************************************************/
		public KernelAwarenessPart KernelAwarenessPart
		{
			// This part belongs to no kernel awareness part, so it reports NONE.
			get { return KernelAwarenessPart.NONE; }
		}
		#endregion
		
		#region Timers View Model Public Properties
		
		/// <summary>
		/// Nine rows of pool statistics. InitView replaces this collection with a new one each time
		/// and raises PropertyChanged so bindings pick up the new instance.
		/// </summary>
		public ObservableCollection<AwarenessDataObject> TIMERS_Resources_DataSource
		{
			get;
			set;
		}		
		/// <summary>
		/// Single row for the unavailable-timer counter, searched only after the resources table in
		/// FindDataObject.
		/// </summary>
		public ObservableCollection<AwarenessDataObject> TIMERS_Errs_DataSource
		{
			get;
			set;
		}
		#endregion
		
		#region Timers View Model Private Properties
		/// <summary>
		/// Symbols with a known address, in the order CheckForFlags tests them; Start requests a
		/// read for each one.
		/// </summary>
		private List<ProbeSymbol> AddedSymbols
		{
			get;
			set;
		}
		private string SymbolsGroup
		{
			// Reads AwarenessModel, so it can only be used once the model has been assigned.
			get { return AwarenessModel.ScreenId + AwarenessPart_PostFix; }
		}
		/**********************************************************//**
		 * @brief Timers ThrowOnInvalidPropertyName Private Property
		 **************************************************************/
		private bool ThrowOnInvalidPropertyName
		{
			// Private and never assigned in this class, so it keeps its default false and
			// VerifyPropertyName does not throw.
			get;
			set;
		}
		#endregion

		#region Timers View Model Events
		/**********************************************************//**
		 * @brief Timers PropertyChanged Event
		 **************************************************************/
		public event PropertyChangedEventHandler PropertyChanged;
		
		/**********************************************************//**
		 * @brief Timers Connectivity Chart Property
		 **************************************************************/
		private TCP_Entries_Chart Conn_Chart
		{
			get
			{
				// Before Init, AwarenessView is null and the type test fails, so null is returned;
				// StartChart and StopChart check for that case.
				if (AwarenessView is Timers_View)
				{
					return (AwarenessView as Timers_View).timers_Chart;
				}
				return null;
			}
		}
		#endregion

		
		#region IDiagramControl Methods
		/**********************************************************//**
		 * @brief IDiagramControl Sets Prefix for Object names
		 * @return Timers_View Prefix
		 **************************************************************/
		public override string GetObjectPrefix()
		{
			return AwarenessPart_PreFix;
		}
		#endregion
		
		#region IUpdate Methods
		/**********************************************************//**
		 * @brief IUpdate Updates Control From Target Values
		 * @param ControlUpdate Control Update Method
		 **************************************************************/
		public override void Update(ControlUpdate update)
		{
			// Formats the raw value with the symbol's data type and size. PerformUpdate compares
			// and stores only this FormattedValue.
			update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType,update.Symbol.SizeInBytes,update.Value,false);
			PerformUpdate(update);
		}
		#endregion
		
		#region IRunnableScreen Methods
		/**********************************************************//**
		* @brief IRunnableScreen Start Method
		* @param settings Communication Settings
		* @param newOS_NetCode NewOS Flag
		**************************************************************/
		public void Start(CommunicationSettings settings, bool newOS_NetCode)
		{
			// Starts the chart, then requests reads for every symbol in AddedSymbols. That list is
			// created by InitView, so Init must have run first.
			StartChart();
			AddExpressionsToDataSupervisor();
		}
		/**********************************************************//**
		 * @brief IRunnableScreen Stop Method
		 **************************************************************/
		public void Stop()
		{
			StopChart();
		}
		/**********************************************************//**
		 * @brief IRunnableScreen ExecuteAutofit Method
		 **************************************************************/
		public void ExecuteAutoFit()
		{

		}
		#endregion
		
		#region IScreenPart Methods
		/**********************************************************//**
		 * @brief IScreenPart Init Method
		 **************************************************************/
		public void Init()
		{
			// HasFlag is true only when every bit of ProductAwareness is set in the licensed
			// features; the view is built with false when it is not.
			if (!LicenseDefinitions.LicenseObjects.TCP_AW_FEATURES.HasFlag(ProductAwareness))
			{
				AwarenessView = new Timers_View(false) { ViewModelReference = this };
			}
			else
			{
				AwarenessView = new Timers_View(true) { ViewModelReference = this };
			}
			// The view already exists and holds this reference when InitView fills the tables and
			// raises PropertyChanged for them.
			InitView();
		}
		/**********************************************************//**
		 * @brief IScreenPart Reset Method
		 **************************************************************/
		public void Reset()
		{
			// Uses the symbol resolved by the latest InitView, so Reset requires Init to have run.
			ProbeSymbol Symbol = NetTmr_PoolStat_EntriesUsedMax_Symbol;
			if (Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				// The count is widened to double for GetByteInformation, which produces the bytes
				// for the symbol. For example, if EntriesUsed last read 5, the value written as
				// the maximum is 5.
				byte[] Bytes = Definitions.GetByteInformation(Symbol, (double)lastEntriesUsed_Value);
				// Sent as a Write task in this part's own symbol group, with this instance as the
				// requester.
				SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(Symbol, this, SymbolsGroup, TaskType.Write, 0, Bytes, false, false, true);
			}
		}
		/**********************************************************//**
		 * @brief IScreenPart GetView Method
		 * @return Timers_View View UserControl
		 **************************************************************/
		public UserControl GetView()
		{
			return AwarenessView;
		}
		#endregion

		#region ITCPAwarenessScreen Methods
		public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
		{
			// A change of symbol file paths rebuilds the symbols, flags and both tables from
			// scratch. Reads for the new list are requested only when Start runs again.
			InitView();
		}
		#endregion

		#region IKernelAwarenessScreenPart Methods
		/**********************************************************//**
		* @brief IKernelAwarenessScreenPart Deleter Method
		**************************************************************/
		public void Delete()
		{
		
		}
		#endregion

		#region Timers View Model INotifyPropertyChanged Methods
		/**********************************************************//**
		 * @brief Timers NotifyPropertyChanged Method
		 * @param propertyName Property Name
		 **************************************************************/
		public void OnPropertyChanged(string propertyName)
		{
			// The event is copied to a local, so the null check and the call see the same
			// delegate.
			PropertyChangedEventHandler eventHandler = PropertyChanged;
			if (eventHandler != null)
			{
				PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
				eventHandler(this, e);
			}
		}
		/**********************************************************//**
		 * @brief Timers Verify Property Correctness
		 * @param propertyName Property Name
		 **************************************************************/
		[Conditional("DEBUG"), DebuggerStepThrough]
		private void VerifyPropertyName(string propertyName)
		{
			// TypeDescriptor looks up this instance's properties by name, and a miss throws only
			// when ThrowOnInvalidPropertyName is true. The Conditional attribute keeps calls to
			// this method only in DEBUG builds.
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;
				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}
		#endregion
		
		#region Timers View Model Private And Protected Methods
		/**********************************************************//**
		 * @brief Initialize View
		 **************************************************************/
		private void InitView()
		{
			// All three collections are replaced rather than cleared, so rows and symbols from an
			// earlier InitView are dropped.
			AddedSymbols = new List<ProbeSymbol>();
			TIMERS_Resources_DataSource = new ObservableCollection<AwarenessDataObject>();
			TIMERS_Errs_DataSource = new ObservableCollection<AwarenessDataObject>();
			
			// The order matters: CheckForFlags reads the symbols InitSymbols sets, and
			// InitDataSources reads the flags CheckForFlags sets.
			InitSymbols();
			
			CheckForFlags();
			InitDataSources();
			
			// The collection properties raise no notification themselves, so these calls let bound
			// controls switch to the new instances.
			OnPropertyChanged("TIMERS_Resources_DataSource");
			OnPropertyChanged("TIMERS_Errs_DataSource");
		}

		private void InitSymbols()
		{
			// Each name is resolved through the awareness model with the same two boolean
			// arguments. CheckForFlags then reads MemoryAddressInHex on every result.
			NetTmr_PoolStat_EntriesInit_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesInit_Name,true,false);
			NetTmr_PoolStat_EntriesUsed_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesUsed_Name,true,false);
			NetTmr_PoolStat_EntriesAvail_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesAvail_Name,true,false);
			NetTmr_PoolStat_EntriesUsedMax_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesUsedMax_Name,true,false);
			NetTmr_PoolStat_EntriesAllocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesAllocCtr_Name,true,false);
			NetTmr_PoolStat_EntriesTot_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesTot_Name,true,false);
			NetTmr_PoolStat_EntriesLostCur_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesLostCur_Name,true,false);
			NetTmr_PoolStat_EntriesLostTot_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesLostTot_Name,true,false);
			NetTmr_PoolStat_EntriesDeallocCtr_Symbol = AwarenessModel.GetSymbolInformation(NetTmr_PoolStat_EntriesDeallocCtr_Name,true,false);
			Net_ErrCtrs_Tmr_NoneAvailCtr_Symbol = AwarenessModel.GetSymbolInformation(Net_ErrCtrs_Tmr_NoneAvailCtr_Name,true,false);
		}
		
		private void CheckForFlags()
		{
			// Each block applies the same rule: a symbol whose hex address is not "N/A" is
			// appended to AddedSymbols and its flag is set true; otherwise only the flag is
			// cleared. With all ten symbols resolved, AddedSymbols holds ten entries; with only
			// the error counter missing, it holds nine.
			if (NetTmr_PoolStat_EntriesInit_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesInit_Symbol);
				NetTmr_PoolStat_EntriesInit_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesInit_SymbolAdded = false;
			}
			
			if (NetTmr_PoolStat_EntriesUsed_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesUsed_Symbol);
				NetTmr_PoolStat_EntriesUsed_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesUsed_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesAvail_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesAvail_Symbol);
				NetTmr_PoolStat_EntriesAvail_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesAvail_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesUsedMax_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesUsedMax_Symbol);
				NetTmr_PoolStat_EntriesUsedMax_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesUsedMax_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesAllocCtr_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesAllocCtr_Symbol);
				NetTmr_PoolStat_EntriesAllocCtr_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesAllocCtr_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesTot_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesTot_Symbol);
				NetTmr_PoolStat_EntriesTot_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesTot_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesLostCur_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesLostCur_Symbol);
				NetTmr_PoolStat_EntriesLostCur_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesLostCur_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesLostTot_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesLostTot_Symbol);
				NetTmr_PoolStat_EntriesLostTot_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesLostTot_SymbolAdded = false;
			}

			if (NetTmr_PoolStat_EntriesDeallocCtr_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(NetTmr_PoolStat_EntriesDeallocCtr_Symbol);
				NetTmr_PoolStat_EntriesDeallocCtr_SymbolAdded = true;
			}
			else
			{
				NetTmr_PoolStat_EntriesDeallocCtr_SymbolAdded = false;
			}


			// The error counter is tested last, so when present it ends the AddedSymbols list.
			if (Net_ErrCtrs_Tmr_NoneAvailCtr_Symbol.MemoryAddressInHex != MemoryAddressZero)
			{
				AddedSymbols.Add(Net_ErrCtrs_Tmr_NoneAvailCtr_Symbol);
				Net_ErrCtrs_Tmr_NoneAvailCtr_SymbolAdded = true;
			}
			else
			{
				Net_ErrCtrs_Tmr_NoneAvailCtr_SymbolAdded = false;
			}
		}

		private void InitDataSources()
		{
			// Resources first, then errors; FindDataObject searches the tables in the same order.
			InitDataSource_Timers();
			InitDataSource_ErrCtrs();
		}
		private void InitDataSource_Timers()
		{
			
			// The first four rows, the ones whose values are charted, are built with a value from
			// TCP_IP_Awareness_ViewModel; later rows use the parameterless constructor. Every row
			// is added whether or not its symbol was found, and IsSymbolOnDataSource records which
			// case applies.
			AwarenessDataObject dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesInit_Color) { Header = NetTmr_PoolStat_EntriesInit_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesInit_Symbol, ref dataObject,false,NetTmr_PoolStat_EntriesInit_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsed_Value) { Header = NetTmr_PoolStat_EntriesUsed_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesUsed_Symbol, ref dataObject,false,NetTmr_PoolStat_EntriesUsed_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesAvail_Value) { Header = NetTmr_PoolStat_EntriesAvail_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesAvail_Symbol, ref dataObject, false, NetTmr_PoolStat_EntriesAvail_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject(TCP_IP_Awareness_ViewModel.EntriesUsedMax_Value) { Header = NetTmr_PoolStat_EntriesUsedMax_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesUsedMax_Symbol, ref dataObject,false,NetTmr_PoolStat_EntriesUsedMax_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			// Row order here differs from CheckForFlags: the total and lost counts come before the
			// allocation and deallocation counters.
			dataObject = new AwarenessDataObject() { Header = NetTmr_PoolStat_EntriesTot_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesTot_Symbol, ref dataObject,false,NetTmr_PoolStat_EntriesTot_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);
			
			dataObject = new AwarenessDataObject() { Header = NetTmr_PoolStat_EntriesLostCur_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesLostCur_Symbol, ref dataObject, false, NetTmr_PoolStat_EntriesLostCur_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject() { Header = NetTmr_PoolStat_EntriesLostTot_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesLostTot_Symbol, ref dataObject, false, NetTmr_PoolStat_EntriesLostTot_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject() { Header = NetTmr_PoolStat_EntriesAllocCtr_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesAllocCtr_Symbol, ref dataObject, false, NetTmr_PoolStat_EntriesAllocCtr_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);

			dataObject = new AwarenessDataObject() { Header = NetTmr_PoolStat_EntriesDeallocCtr_RowHeader };
			SetSymbolInformation(NetTmr_PoolStat_EntriesDeallocCtr_Symbol, ref dataObject, false, NetTmr_PoolStat_EntriesDeallocCtr_SymbolAdded);
			TIMERS_Resources_DataSource.Add(dataObject);
		}
		private void InitDataSource_ErrCtrs()
		{
			// The only row of the error table.
			AwarenessDataObject dataObject = new AwarenessDataObject() { Header = Net_ErrCtrs_Tmr_NoneAvailCtr_RowHeader };
			SetSymbolInformation(Net_ErrCtrs_Tmr_NoneAvailCtr_Symbol, ref dataObject, false, Net_ErrCtrs_Tmr_NoneAvailCtr_SymbolAdded);
			TIMERS_Errs_DataSource.Add(dataObject);
		}

		private void SetSymbolInformation(ProbeSymbol symbol, ref AwarenessDataObject dataObject, bool styleEnabled, bool isSymbolAdded)
		{
			// Name and path come from the resolved symbol. SymbolPath is the key FindDataObject
			// later matches update paths against. Every call in this class passes false for
			// styleEnabled.
			dataObject.SymbolName = symbol.Name;
			dataObject.SymbolPath = symbol.Path;
			dataObject.IsStyleEnabled = styleEnabled;
			dataObject.IsSymbolOnDataSource = isSymbolAdded;
		}
		/**********************************************************//**
		 * @brief Timers Update Target Values
		 * @param update Control Update Values
		 **************************************************************/
		private void PerformUpdate(ControlUpdate update)
		{
			System.Collections.ObjectModel.ObservableCollection<AwarenessDataObject> dataSource;
			// dataSource receives the collection that holds the row, or null when no row matches;
			// in that case nothing below runs.
			AwarenessDataObject DataObject_Searched = FindDataObject(update.Symbol.Path,out dataSource);
			
			// A new object replaces the row instead of editing it in place, so the
			// ObservableCollection indexer raises a Replace change notification.
			AwarenessDataObject DataObject_Replacement = new AwarenessDataObject();
			
			if (DataObject_Searched != null)
			{
				string symbolPath = update.Symbol.Path;
				DataObject_Replacement.IsSymbolOnDataSource = DataObject_Searched.IsSymbolOnDataSource;
				DataObject_Replacement.DataObjectValue = update.FormattedValue;
				DataObject_Replacement.DataObjectAuxValue = DataObject_Searched.DataObjectAuxValue;
				DataObject_Replacement.Header = DataObject_Searched.Header;
				DataObject_Replacement.SymbolId = DataObject_Searched.SymbolId;
				DataObject_Replacement.SymbolName = DataObject_Searched.SymbolName;
				DataObject_Replacement.SymbolPath = DataObject_Searched.SymbolPath;
				DataObject_Replacement.IsStyleEnabled = DataObject_Searched.IsStyleEnabled;
				// The DEBUG format is applied to the already formatted value. DataObjectValue
				// keeps the plain text that the next comparison uses.
				DataObject_Replacement.FormattedValue = Definitions.GetFormattedValue(Definitions.Format.DEBUG, update.FormattedValue);
				DataObject_Replacement.ForeGroundColor = DataObject_Searched.ForeGroundColor;

				// IndexOf finds the row by reference, and it succeeds because FindDataObject
				// returned an element of dataSource.
				int indexToBeRemoved = dataSource.IndexOf(DataObject_Searched);
				// The comparison is on string text. If the new text is "12" and the row shows
				// "12", the row is kept and no notification is raised; if the row shows "11", it
				// is replaced.
				if (!update.FormattedValue.ToString().Equals(DataObject_Searched.DataObjectValue.ToString()))
				{
					dataSource[indexToBeRemoved] = DataObject_Replacement;
				}
				
				//Chart Update
				uint ulChartValue;
				// Chart routing runs even when the row was left unchanged. Only text that parses
				// as an unsigned integer reaches the chart: "12" gives 12, while "-1" or "abc"
				// fails and the chart is not touched.
				if (uint.TryParse(update.FormattedValue.ToString(), out ulChartValue))
				{
					// Only the four charted paths match here; other symbols update their row and
					// nothing else.
					switch (symbolPath)
					{
						case NetTmr_PoolStat_EntriesInit_Name:
							Conn_Chart.On_EntriesInit_Value_Changed(ulChartValue);
							break;
						case NetTmr_PoolStat_EntriesUsed_Name:
							// Stored before the chart call so that Reset can write this count
							// later.
							lastEntriesUsed_Value = ulChartValue;
							Conn_Chart.On_EntriesUsed_Value_Changed(ulChartValue);
							break;
							
						case NetTmr_PoolStat_EntriesAvail_Name:
							Conn_Chart.On_EntriesAvail_Value_Changed(ulChartValue);
							break;
							
						case NetTmr_PoolStat_EntriesUsedMax_Name:
							Conn_Chart.On_EntriesUsedMax_Value_Changed(ulChartValue);
							break;
					}
				}
			}
		}

		private AwarenessDataObject FindDataObject(string path, out ObservableCollection<AwarenessDataObject> dataSource)
		{
			// The out parameter stays null if neither table has a row with an equal SymbolPath.
			dataSource = null;
			// FirstOrDefault returns the first match, so if two rows shared a path only the
			// earlier one would be updated.
			AwarenessDataObject foundObject = TIMERS_Resources_DataSource.FirstOrDefault((AwarenessDataObject dataObject) => dataObject.SymbolPath.Equals(path));
			if (foundObject == null)
			{
				foundObject = TIMERS_Errs_DataSource.FirstOrDefault((AwarenessDataObject dataObject) => dataObject.SymbolPath.Equals(path));
				if (foundObject != null)
				{
					dataSource = TIMERS_Errs_DataSource;
				}
			}
			else
			{
				dataSource = TIMERS_Resources_DataSource;
			}
			return foundObject;
		}
		
		private void AddExpressionsToDataSupervisor()
		{
			foreach (var symbol in AddedSymbols)
			{
				string symbolPath = symbol.Path;
				// The four charted symbols are requested in the "AUX" group and every other kept
				// symbol in SymbolsGroup. With all ten resolved, four reads go to "AUX" and six to
				// SymbolsGroup.
				if (symbolPath == NetTmr_PoolStat_EntriesInit_Name ||
				    symbolPath == NetTmr_PoolStat_EntriesUsed_Name ||
				    symbolPath == NetTmr_PoolStat_EntriesAvail_Name ||
				    symbolPath == NetTmr_PoolStat_EntriesUsedMax_Name)
				{
					// Each read is a Read task with no data bytes, and this instance is passed as
					// its requester.
					SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX", TaskType.Read, 0, null, false, false, true);
				}
				else
				{
					SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, SymbolsGroup, TaskType.Read, 0, null, false, false, true);
				}
			}
		}
		
		private void StartChart()
		{
			// Conn_Chart is evaluated again on each access; the null check covers the case where
			// the view is not a Timers_View.
			if (Conn_Chart != null)
			{
				Conn_Chart.Start();
			}
		}
		private void StopChart()
		{
			if (Conn_Chart != null)
			{
				Conn_Chart.Stop();
			}
		}
		#endregion
	}
}
