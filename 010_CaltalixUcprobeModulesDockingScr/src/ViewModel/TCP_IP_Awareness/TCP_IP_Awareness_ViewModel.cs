/*
 * Drives a docking screen that shows network-stack statistics through nine feature
 * sub-view-models, plus a toolbar strip with CPU usage values and two charts. AddViewsToTheModule
 * must run first: it creates the view, then the features and commands, then initializes each
 * feature and places its view in the screen. On Start the toolbar symbols are resolved and
 * registered for reading, and a one-time read of the statistics-enable flag is requested. Every
 * read reply comes back through Update and is routed by symbol name. The features are started only
 * when the version reply arrives, with a flag derived from that version. Symbol-file change
 * notices are applied at once while stopped, but are queued while running and replayed on Stop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings.Application;
using Caltalix.Ucprobe.Infrastructure.License;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.View;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Screen;
using Caltalix.Ucprobe.Infrastructure.ViewModel;
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.TCP_IP_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.Common;
using Caltalix.Ucprobe.Modules.Docking.Screens.View.TCP_IP_Awareness;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.AllSockets;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.ARP;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.Connections;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.InterfaceStatistics;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.IP;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.Overview;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.TCP;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.Timers;
using Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness.UDP;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;
using AwarenessType = Caltalix.Ucprobe.Infrastructure.Model.Definitions.AwarenessType;
using TCP_IP_Awareness_Part = Caltalix.Ucprobe.Infrastructure.Model.Definitions.TCP_IP_Awareness_Part;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.TCP_IP_Awareness
{
    /// <summary>
    /// Screen view model that owns the nine feature view models and fans lifecycle calls (Init,
    /// Start, Stop, Reset, AutoFit, Delete, file changes) out to each of them; each feature holds a
    /// reference back to this instance through AwarenessModel.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class TCP_IP_Awareness_ViewModel : ViewModelBase, IAwarenessScreen, IUpdate, IRunnableScreen, ILicenseableObject
    {
        #region CONSTANTS
        /// <summary>
        /// Shown in the view's error grid by ShowErrorMessage when either network counter symbol
        /// resolves to the MemoryAddressZero marker; HideMessageError collapses the grid but leaves
        /// this text in place.
        /// </summary>
        private const string RequiredMacrosMessage =
            "In order to display the uC/TCP-IP stack variables in this screen, " +
            "set the macro NET_CTR_CFG_STAT_EN to 1 and NET_CTR_CFG_ERR_EN to 1 in your net_cfg.h file and rebuild the ELF file.";

        /// <summary>
        /// Count passed with ReadWithCounter in AskForStatisticsCheck, so the statistics-enable
        /// symbol is requested once per Start rather than kept in the Read list used for the strip
        /// symbols.
        /// </summary>
        private const int SymbolSchedulingNumber = 1;
        /// <summary>
        /// Compared with a resolved symbol's MemoryAddressInHex; a match means the symbol is left
        /// off the strip, or that the counters error message is shown.
        /// </summary>
        private const string MemoryAddressZero = "N/A";
        private const double DefaulCpuUsageValue = 0.0;
        private const string OsStatTaskCpuUsageName = "OSStatTaskCPUUsage";
        private const string OsStatTaskCpuUsageMaxName = "OSStatTaskCPUUsageMax";
        private const string OsDbgVersionNbrSymbolName = "OSDbg_VersionNbr";
        private const string OSDbg_StatTaskEn_SymbolName = "OSDbg_StatTaskEn";
        private const string Net_StatCtrs_Name = "Net_StatCtrs";
        private const string Net_ErrCtrs_Name = "Net_ErrCtrs";
        /// <summary>
        /// Threshold for the version reply: a version at or above this value starts the features
        /// with newOS_NetCode true, below it with false.
        /// </summary>
        private const int ON_NET_KERNEL_CHECK = 50000;
        #endregion

        #region FIELDS
        public static readonly Color EntriesInit_Color = Colors.Transparent;
        public static readonly Color EntriesUsed_Value = Colors.DodgerBlue;
        public static readonly Color EntriesAvail_Value = Colors.Transparent;
        public static readonly Color EntriesUsedMax_Value = Colors.OrangeRed;
        public static readonly Color CurrentSpeed_Color = Colors.Green;
        public static readonly Color MaxSpeed_Color = Colors.OrangeRed;
        /// <summary>
        /// True between Start and Stop; it gates ResetStatisticsCommand, decides whether
        /// file-change notices are applied or queued, and allows the version reply to start the
        /// features.
        /// </summary>
        private bool isTheApplicationStarted;
        /// <summary>
        /// Set when a notice is queued while running; Stop checks it to decide whether to replay
        /// the queue, and Start clears it.
        /// </summary>
        private bool symbolFilesChanged;
        /// <summary>
        /// Change notices received while running, kept in arrival order and replayed to every
        /// feature in Stop; Start empties it because Stop does not.
        /// </summary>
        private List<SymbolBrowserGetChangedFilepathsCommandResponse> changedSymbolFiles;

        private ProbeSymbol oSStatTaskCpuUsageSymbol;
        private ProbeSymbol oSStatTaskCpuUsageMaxSymbol;
        private ProbeSymbol oSDbgVersionNbrSymbol;
        private ProbeSymbol net_StatCtrsSymbol;
        private ProbeSymbol net_errCtrsSymbol;

        /// <summary>
        /// Record whether the CPU usage symbols resolved to an address; SetSymbolsUsedOnTheStrip
        /// copies them into IsCpuUsageEnabled and IsCpuUsageMaxEnabled.
        /// </summary>
        private bool oSStatTaskCpuUsageSymbolAdded;
        private bool oSStatTaskCpuUsageMaxSymbolAdded;
        private bool isCpuUsageEnabled;
        private bool isCpuUsageMaxEnabled;
        private string cPuUsageSymbolName;
        private double _cpuUsageValue;
        /// <summary>
        /// Keeps Start_Modules from running again when later version replies arrive in the same
        /// session; reset to false by both Start and Stop.
        /// </summary>
        private bool _modules_Started;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Symbols that resolved to an address in SetSymbolsUsedOnTheStrip; each is registered for
        /// reading by AddExpressionsToDataSupervisor, and the collection is cleared in Stop so the
        /// next Start does not register them twice.
        /// </summary>
        private Collection<ProbeSymbol> AddedSymbols { get; set; }

        /// <summary>
        /// Value after the scaling in UpdateToolbarSymbols; a change event is raised only when the
        /// value actually differs.
        /// </summary>
        public double CpuUsageValue
        {
            get { return _cpuUsageValue; }

            set
            {
                if (_cpuUsageValue != value)
                {
                    _cpuUsageValue = value;
                    OnPropertyChanged("CpuUsageValue");
                }
            }
        }

        public DelegateCommand<object> AutoFitCommand { get; private set; }

        public DelegateCommand<object> ResetStatisticsCommand { get; private set; }
        /// <summary>
        /// Must be assigned before ScreenHeader, ScreenId, InitViews or SetActiveScreenId are used,
        /// since all of them dereference it.
        /// </summary>
        public TCP_IP_Awareness_Model TCP_IP_Awareness_Screen_Model { get; set; }

        /// <summary>
        /// Delegates to the model; the setter returns early on an equal value, so no change event
        /// is raised for an unchanged header.
        /// </summary>
        public string ScreenHeader
        {
            get { return TCP_IP_Awareness_Screen_Model.ScreenHeader; }

            set
            {
                if (value == TCP_IP_Awareness_Screen_Model.ScreenHeader)
                {
                    return;
                }

                TCP_IP_Awareness_Screen_Model.ScreenHeader = value;
                OnPropertyChanged("ScreenHeader");
            }
        }

        public LicenseObjects LicenseObject
        {
            get { return LicenseDefinitions.LicenseObjects; }
        }

        public bool IsEnabledWithCurrentLicense { get; set; }

        public AwarenessType AwarenessScreenType
        {
            get { return AwarenessType.TCP_IP; }
        }

        /// <summary>
        /// The model's registered name, which also prefixes every section id built in
        /// SetActiveScreenId.
        /// </summary>
        public string ScreenId
        {
            get { return TCP_IP_Awareness_Screen_Model.RegisteredName; }
        }

        public bool UpdateWhenVisible { get; set; }
        internal IView ScreenView { get; set; }

        /// <summary>
        /// Starts as Overview in InitProperties and is changed by SetEnabledFeature;
        /// SetActiveScreenId reads it to build the section id.
        /// </summary>
        public TCP_IP_Awareness_Part CurrentEnabledFeature { get; set; }
        /// <summary>
        /// These nine slots are null until InitProperties fills them; every fan-out method
        /// dereferences all nine, so none may run before InitProperties.
        /// </summary>
        public IAwarenessScreenPart AllSockets_Feature { get; set; }
        public IAwarenessScreenPart ARP_Feature { get; set; }
        public IAwarenessScreenPart Connections_Feature { get; set; }
        public IAwarenessScreenPart Timers_Feature { get; set; }
        public IAwarenessScreenPart Interface_Statistics_Feature { get; set; }
        public IAwarenessScreenPart IP_Feature { get; set; }
        public IAwarenessScreenPart Overview_Feature { get; set; }
        public IAwarenessScreenPart TCP_Feature { get; set; }
        public IAwarenessScreenPart UDP_Feature { get; set; }


        #region Cpu utilization Values and symbols

        public bool IsCpuUsageEnabled
        {
            get { return isCpuUsageEnabled; }

            set
            {
                if (isCpuUsageEnabled == value) return;
                isCpuUsageEnabled = value;
                OnPropertyChanged("IsCpuUsageEnabled");
            }
        }

        public bool IsCpuUsageMaxEnabled
        {
            get { return isCpuUsageMaxEnabled; }

            set
            {
                if (isCpuUsageMaxEnabled == value) return;
                isCpuUsageMaxEnabled = value;
                OnPropertyChanged("IsCpuUsageMaxEnabled");
            }
        }

        public string CpuUsageSymbolName
        {
            get { return cPuUsageSymbolName; }
            set
            {
                if (cPuUsageSymbolName == value) return;
                cPuUsageSymbolName = value;
                OnPropertyChanged("CpuUsageSymbolName");
            }
        }

        private double _cpuUsageMaxValue;
        public double CpuUsageMaxValue
        {
            get { return _cpuUsageMaxValue; }

            set
            {
                if (_cpuUsageMaxValue != value)
                {
                    _cpuUsageMaxValue = value;
                    OnPropertyChanged("CpuUsageMaxValue");
                }
            }
        }
        private CommunicationSettings Settings { get; set; }

        /// <summary>
        /// Null when ScreenView is not a TCP_IP_Awareness_View (for example before InitViews), so
        /// every caller checks for null before forwarding values.
        /// </summary>
        private CPUUsageChart MainChart
        {
            get
            {
                TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
                return view != null ? view.mainChart : null;
            }
        }

        /// <summary>
        /// Same cast as MainChart; StartChart and StopChart skip the heap chart when this is null.
        /// </summary>
        private Heap_UsageChart HeapChart
        {
            get
            {
                TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
                return view != null ? view.heapChart : null;
            }
        }
        #endregion

        #endregion

        #region INTERFACE METHODS

        #region IScreen

        /// <summary>
        /// Entry point for every read reply registered with this instance as target; FormattedValue
        /// is set first because UpdateToolbarSymbols parses it rather than the raw Value.
        /// </summary>
        public void Update(ControlUpdate update)
        {
            update.FormattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

            UpdateToolbarSymbols(update);
        }
       
        /// <summary>
        /// Features are not started here; Start_Modules runs later from the version reply in
        /// UpdateToolbarSymbols using the Settings stored below. Requires InitProperties, since it
        /// uses the queue, commands and AddedSymbols.
        /// </summary>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            Settings = settings;
            // Cleared so the first version reply of this session starts the features again.
            _modules_Started = false;
            isTheApplicationStarted = true;
            symbolFilesChanged = false;
            changedSymbolFiles.Clear();

            // Resolves and registers the strip symbols, then requests the one-time
            // statistics-enable read.
            StartKernelAwarenessToolbarSymbols();

            // CanExecuteResetStats depends on isTheApplicationStarted, which just changed, so
            // bound controls must requery.
            ResetStatisticsCommand.RaiseCanExecuteChanged();
            AutoFitCommand.RaiseCanExecuteChanged();

        }

        public void Stop()
        {
            // Applies file changes that arrived while running, in arrival order, before the
            // started flag is cleared and the features are stopped.
            if (symbolFilesChanged)
            {
                foreach (SymbolBrowserGetChangedFilepathsCommandResponse command in changedSymbolFiles)
                {
                   UpdateChangedSymbolFile(command);
                }
            }
            isTheApplicationStarted = false;
            _modules_Started = false;

            // Charts are stopped first, then the features, then the strip symbol list is cleared
            // so a later Start rebuilds it.
            StopChart();
            Stop_Modules();
            StopKernelAwarenessToolbarSymbols();
            ResetStatisticsCommand.RaiseCanExecuteChanged();
            AutoFitCommand.RaiseCanExecuteChanged();
        }

        #endregion IScreen

        #region IAwarenessScreen

        /// <summary>
        /// Each Init_ step calls the feature's Init and then adds its view to the screen; it needs
        /// InitProperties for the features and InitViews for the view, which AddViewsToTheModule
        /// ensures.
        /// </summary>
        public void InitAwarenessFeatures()
        {
            Init_AllSockets();
            Init_ARP();
            Init_Connections();
            Init_Timers();
            Init_Interface_Statistics();
            Init_IP();
            Init_Overview();
            Init_TCP();
            Init_UDP();
        }
        #endregion

        #region IScreenBase
        /// <summary>
        /// Creates the nine features with a back-reference to this instance, the two commands, the
        /// change queue and the strip defaults, then subscribes to file-change notices; must run
        /// before Start.
        /// </summary>
        public void InitProperties()
        {
            AllSockets_Feature = new AllSockets_ViewModel{AwarenessModel = this};
            ARP_Feature = new ARP_ViewModel{AwarenessModel= this};
            Connections_Feature = new Connections_ViewModel{AwarenessModel= this};
            Timers_Feature = new Timers_ViewModel { AwarenessModel = this };
            Interface_Statistics_Feature = new InterfaceStatistics_ViewModel { AwarenessModel = this };
            IP_Feature = new IP_ViewModel { AwarenessModel = this };
            Overview_Feature = new Overview_ViewModel { AwarenessModel = this };
            TCP_Feature = new TCP_ViewModel { AwarenessModel = this };
            UDP_Feature = new UDP_ViewModel { AwarenessModel = this };

            isTheApplicationStarted = false;
            AutoFitCommand = new DelegateCommand<object>
                                 (ExecuteAutoFitCommand,
                                  CanExecuteAutoFitCommand);
            ResetStatisticsCommand = new DelegateCommand<object>
                                 (ExecuteResetStats,
                                  CanExecuteResetStats);

            symbolFilesChanged = false;
            changedSymbolFiles = new List<SymbolBrowserGetChangedFilepathsCommandResponse>();

            UpdateWhenVisible = true;

            CurrentEnabledFeature = TCP_IP_Awareness_Part.Overview;

            CpuUsageValue = DefaulCpuUsageValue;
            IsCpuUsageEnabled = false;
            // Sets the backing field directly, so no change event is raised for this initial
            // value.
            isCpuUsageMaxEnabled = false;
            CpuUsageSymbolName = string.Empty;
            AddedSymbols = new Collection<ProbeSymbol>();

            SubscribeToCommands();
        }

        /// <summary>
        /// Reset is only allowed while a session is running.
        /// </summary>
        private bool CanExecuteResetStats(object arg)
        {
            return isTheApplicationStarted;
        }
        /// <summary>
        /// Auto-fit is allowed whether or not a session is running.
        /// </summary>
        private bool CanExecuteAutoFitCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Forwards auto-fit to each of the nine features, whichever one is enabled.
        /// </summary>
        private void ExecuteAutoFitCommand(object obj)
        {
            AllSockets_Feature.ExecuteAutoFit();
            ARP_Feature.ExecuteAutoFit();
            Connections_Feature.ExecuteAutoFit();
            Timers_Feature.ExecuteAutoFit();
            Interface_Statistics_Feature.ExecuteAutoFit();
            IP_Feature.ExecuteAutoFit();
            Overview_Feature.ExecuteAutoFit();
            TCP_Feature.ExecuteAutoFit();
            UDP_Feature.ExecuteAutoFit();
        }

        /// <summary>
        /// Passes straight through to the model; the same method is also handed to HeapChart.Start
        /// as a delegate so the chart can resolve its own symbols.
        /// </summary>
        public ProbeSymbol GetSymbolInformation(string name, bool hardCodedSymbol,
                                                bool searchByMemoryAddress)
        {
            return TCP_IP_Awareness_Screen_Model.GetSymbolInformation(name, hardCodedSymbol, searchByMemoryAddress);
        }

        /// <summary>
        /// Deletes each feature and removes the file-change handler, so this instance stops
        /// receiving notices after deletion.
        /// </summary>
        public void DeleteScreen()
        {
            AllSockets_Feature.Delete();
            ARP_Feature.Delete();
            Connections_Feature.Delete();
            Timers_Feature.Delete();
            Interface_Statistics_Feature.Delete();
            IP_Feature.Delete();
            Overview_Feature.Delete();
            TCP_Feature.Delete();
            UDP_Feature.Delete();

            EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
        }

        public void Close()
        {
            //Not used
        }

        /// <summary>
        /// Returns null if ScreenView is not a UserControl.
        /// </summary>
        public UserControl GetScreenView()
        {
            return ScreenView as UserControl;
        }

        /// <summary>
        /// Builds "&lt;RegisteredName&gt;_&lt;part&gt;"; with a registered name of "Net1" and
        /// Timers enabled this gives "Net1_Timers", Connections gives the singular
        /// "Net1_Connection", and a part matching no case leaves just "Net1_".
        /// </summary>
        public void SetActiveScreenId()
        {
            string idSection = TCP_IP_Awareness_Screen_Model.RegisteredName + "_";

            switch (CurrentEnabledFeature)
            {
                case TCP_IP_Awareness_Part.AllSockets:
                    idSection += "AllSockets";
                    break;
                case TCP_IP_Awareness_Part.ARP:
                    idSection += "ARP";
                    break;
                case TCP_IP_Awareness_Part.Connections:
                    idSection += "Connection";
                    break;
                case TCP_IP_Awareness_Part.Timers:
                    idSection += "Timers";
                    break;
                case TCP_IP_Awareness_Part.Interface_Statistics:
                    idSection += "Interface_Statistics";
                    break;
                case TCP_IP_Awareness_Part.IP:
                    idSection += "IP";
                    break;
                case TCP_IP_Awareness_Part.Overview:
                    idSection += "Overview";
                    break;
                case TCP_IP_Awareness_Part.TCP:
                    idSection += "TCP";
                    break;
                case TCP_IP_Awareness_Part.UDP:
                    idSection += "UDP";
                    break;
            }

            // The previous section is read before it is overwritten so the model receives both the
            // old and the new id.
            string prvId = TCP_IP_Awareness_Screen_Model.CurrentActiveScreenIdSection;
            TCP_IP_Awareness_Screen_Model.CurrentActiveScreenIdSection = idSection;
            TCP_IP_Awareness_Screen_Model.SetActiveSymbolsCommand(prvId, idSection);
        }

        #endregion IScreenBase
        #endregion INTERFACE METHODS

        #region INITIALIZATION
        /// <summary>
        /// Order matters: InitViews creates the ScreenView that the Add_ methods cast, and
        /// InitProperties creates the features that InitAwarenessFeatures calls.
        /// </summary>
        internal void AddViewsToTheModule()
        {
            InitViews();
            InitProperties();
            InitAwarenessFeatures();
        }
        internal void EnableUpdates()
        {
        }
        /// <summary>
        /// Disables all nine features and then enables only the requested one, so at most one is
        /// enabled afterwards; a part matching no case leaves all disabled. The section id is then
        /// updated to match.
        /// </summary>
        internal void SetEnabledFeature(TCP_IP_Awareness_Part enabledPart)
        {
            AllSockets_Feature.IsEnabled = false;
            ARP_Feature.IsEnabled = false;
            Connections_Feature.IsEnabled = false;
            Timers_Feature.IsEnabled = false;
            Interface_Statistics_Feature.IsEnabled = false;
            IP_Feature.IsEnabled = false;
            Overview_Feature.IsEnabled = false;
            TCP_Feature.IsEnabled = false;
            UDP_Feature.IsEnabled = false;

            CurrentEnabledFeature = enabledPart;

            switch (enabledPart)
            {
                case TCP_IP_Awareness_Part.AllSockets:
                    AllSockets_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.ARP:
                    ARP_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.Connections:
                    Connections_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.Timers:
                    Timers_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.Interface_Statistics:
                    Interface_Statistics_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.IP:
                    IP_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.Overview:
                    Overview_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.TCP:
                    TCP_Feature.IsEnabled = true;
                    break;
                case TCP_IP_Awareness_Part.UDP:
                    UDP_Feature.IsEnabled = true;
                    break;
            }


            SetActiveScreenId();


        }

        /// <summary>
        /// Removing the handler before adding it keeps a repeated InitProperties call from
        /// registering the same handler a second time.
        /// </summary>
        private void SubscribeToCommands()
        {
            EventAggregator.Unsubscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
            EventAggregator.Subscribe<SymbolBrowserGetChangedFilepathsCommandResponse>(OnChangedFilepaths);
        }

        /// <summary>
        /// While stopped the change goes to every feature immediately; while running it is only
        /// queued and marked, and Stop replays it.
        /// </summary>
        private void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            if (!isTheApplicationStarted)
            {
                UpdateChangedSymbolFile(command);
            }
            else
            {
                symbolFilesChanged = true;
                EnqueueChangedSymbolFile(command);
            }
        }

        /// <summary>
        /// Forwards one change notice to each of the nine features in a fixed order.
        /// </summary>
        private void UpdateChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            AllSockets_Feature.OnChangedFilepaths(command);
            ARP_Feature.OnChangedFilepaths(command);
            Connections_Feature.OnChangedFilepaths(command);
            Timers_Feature.OnChangedFilepaths(command);
            Interface_Statistics_Feature.OnChangedFilepaths(command);
            IP_Feature.OnChangedFilepaths(command);
            Overview_Feature.OnChangedFilepaths(command);
            TCP_Feature.OnChangedFilepaths(command);
            UDP_Feature.OnChangedFilepaths(command);
        }

        private void EnqueueChangedSymbolFile(SymbolBrowserGetChangedFilepathsCommandResponse command)
        {
            changedSymbolFiles.Add(command);
        }

        /// <summary>
        /// Creates the screen view for the model's screen type and gives it a reference back to
        /// this view model.
        /// </summary>
        private void InitViews()
        {
            ScreenView = new TCP_IP_Awareness_View(TCP_IP_Awareness_Screen_Model.ScreenType) { ViewModelReference = this };
        }

        private void Init_AllSockets()
        {
            AllSockets_Feature.Init();
            Add_AllSocketsView();
        }
        /// <summary>
        /// Adds the feature's view under its part key; does nothing if ScreenView is not a
        /// TCP_IP_Awareness_View. The other Add_ methods below follow the same pattern.
        /// </summary>
        private void Add_AllSocketsView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(AllSockets_Feature.TcpIpAwarenessPart, AllSockets_Feature.GetView());
        }

        private void Init_ARP()
        {
            ARP_Feature.Init();
            Add_ARPView();
        }
        private void Add_ARPView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(ARP_Feature.TcpIpAwarenessPart, ARP_Feature.GetView());
        }

        private void Init_Connections()
        {
            Connections_Feature.Init();
            Add_ConnectionsView();
        }
        private void Add_ConnectionsView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(Connections_Feature.TcpIpAwarenessPart, Connections_Feature.GetView());
        }

        private void Init_Timers()
        {
            Timers_Feature.Init();
            Add_TimersView();
        }
        private void Add_TimersView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(Timers_Feature.TcpIpAwarenessPart, Timers_Feature.GetView());
        }

        private void Init_Interface_Statistics()
        {
            Interface_Statistics_Feature.Init();
            Add_InterfaceStatisticsView();
        }
        private void Add_InterfaceStatisticsView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(Interface_Statistics_Feature.TcpIpAwarenessPart, Interface_Statistics_Feature.GetView());
        }

        private void Init_IP()
        {
            IP_Feature.Init();
            Add_IPView();
        }
        private void Add_IPView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(IP_Feature.TcpIpAwarenessPart, IP_Feature.GetView());
        }

        private void Init_Overview()
        {
            Overview_Feature.Init();
            Add_OverviewView();
        }
        private void Add_OverviewView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(Overview_Feature.TcpIpAwarenessPart, Overview_Feature.GetView());
        }

        private void Init_TCP()
        {
            TCP_Feature.Init();
            Add_TCPView();
        }
        private void Add_TCPView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(TCP_Feature.TcpIpAwarenessPart, TCP_Feature.GetView());
        }

        private void Init_UDP()
        {
            UDP_Feature.Init();
            Add_UDPView();
        }
        private void Add_UDPView()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null) view.AddAwarenessPart(UDP_Feature.TcpIpAwarenessPart, UDP_Feature.GetView());
        }
        /// <summary>
        /// The order is required: AddedSymbols must be filled by SetSymbolsUsedOnTheStrip before
        /// AddExpressionsToDataSupervisor walks it.
        /// </summary>
        private void StartKernelAwarenessToolbarSymbols()
        {
            SetSymbolsUsedOnTheStrip();
            AddExpressionsToDataSupervisor();
            AskForStatisticsCheck();
        }

        /// <summary>
        /// Only the list is cleared here; SetSymbolsUsedOnTheStrip adds without checking for
        /// duplicates, so this keeps each symbol registered once per session.
        /// </summary>
        private void StopKernelAwarenessToolbarSymbols()
        {
            AddedSymbols.Clear();
        }

        private void AskForStatisticsCheck()
        {
            ProbeSymbol assignedSymbol = GetSymbolInformation(OSDbg_StatTaskEn_SymbolName, true, false);
            // The statistics-enable symbol is read once, with a count of SymbolSchedulingNumber.
            // It is not polled. Its one reply in UpdateToolbarSymbols decides whether the charts
            // start or stop.
            SendSymbolsToDataSupervisor(assignedSymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Routes a formatted reply by symbol name; values that do not parse are ignored, and names
        /// matching no case are ignored as well.
        /// </summary>
        private void UpdateToolbarSymbols(ControlUpdate update)
        {
            switch (update.Symbol.Name)
            {
                case OsStatTaskCpuUsageName:
                    {
                        double tempCpuValue;
                        if (double.TryParse(update.FormattedValue.ToString(), out tempCpuValue))
                        {
                            // The parsed value is divided by 100 first; a reply of 4567 becomes
                            // 45.67.
                            tempCpuValue = (tempCpuValue / 100);

                            // While the stored version is 0 the divided value is kept; when it is
                            // nonzero and below 30201 it is multiplied back, so a reply of 45
                            // gives 0.45 in the first case and 45 in the second.
                            if (Definitions.OSDbg_VersionNumber != 0 && 30201 > Definitions.OSDbg_VersionNumber)
                            {
                                tempCpuValue = tempCpuValue * 100;
                            }

                            CpuUsageValue = tempCpuValue;
                            if (MainChart != null) MainChart.OnCpuUsageValueChanged(CpuUsageValue);
                        }

                    }
                    break;
                case OsDbgVersionNbrSymbolName:
                    {
                        double temp;
                        if (double.TryParse(update.FormattedValue.ToString(), out temp))
                        {
                            
                            // Stored in the shared static Definitions.OSDbg_VersionNumber, which
                            // the CPU usage branch reads, so how CPU replies are scaled depends on
                            // whether a version reply arrived earlier.
                            Definitions.OSDbg_VersionNumber = temp;
                            

                            // Starts the features once per session and only while running; a
                            // version of 50000 starts them with newOS_NetCode true, while 40000
                            // gives false.
                            if (!_modules_Started && isTheApplicationStarted)
                            {

                                bool newOS_NetCode = Definitions.OSDbg_VersionNumber >= ON_NET_KERNEL_CHECK;
                                Start_Modules(Settings, newOS_NetCode);
                                _modules_Started = true;
                            }
                        }
                    }
                    break;

                case OsStatTaskCpuUsageMaxName:
                    {
                        double tempCpuValue;
                        if (double.TryParse(update.FormattedValue.ToString(), out tempCpuValue))
                        {
                            // The peak value is always divided by 100, with no version adjustment;
                            // a reply of 8800 becomes 88.
                            tempCpuValue /= 100;
                            CpuUsageMaxValue = tempCpuValue;
                            if (MainChart != null) MainChart.OnPeakValueChanged(CpuUsageMaxValue);
                        }
                    }
                    break;

                // A reply of 1 starts both charts, any other integer stops them, and a non-integer
                // reply leaves them unchanged.
                case OSDbg_StatTaskEn_SymbolName:
                    {
                        int temp;
                        if (int.TryParse(update.FormattedValue.ToString(), out temp))
                        {
                            if (temp == 1)
                            {
                                StartChart();
                            }
                            else
                            {
                                StopChart();
                            }

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets all nine features; the command is only enabled while a session is running.
        /// </summary>
        private void ExecuteResetStats(object obj)
        {
            Overview_Feature.Reset();
            TCP_Feature.Reset();
            UDP_Feature.Reset();
            ARP_Feature.Reset();
            IP_Feature.Reset();
            AllSockets_Feature.Reset();
            Connections_Feature.Reset();
            Timers_Feature.Reset();
            Interface_Statistics_Feature.Reset();
        }

        /// <summary>
        /// Starts all nine features with the same settings and version flag; called only from the
        /// version reply branch of UpdateToolbarSymbols.
        /// </summary>
        private void Start_Modules(CommunicationSettings settings, bool newOS_NetCode)
        {
            Overview_Feature.Start(settings, newOS_NetCode);
            TCP_Feature.Start(settings, newOS_NetCode);
            UDP_Feature.Start(settings, newOS_NetCode);
            ARP_Feature.Start(settings, newOS_NetCode);
            IP_Feature.Start(settings, newOS_NetCode);
            AllSockets_Feature.Start(settings, newOS_NetCode);
            Connections_Feature.Start(settings, newOS_NetCode);
            Timers_Feature.Start(settings, newOS_NetCode);
            Interface_Statistics_Feature.Start(settings, newOS_NetCode);
        }

        /// <summary>
        /// Stops the nine features in the same order as Start_Modules.
        /// </summary>
        private void Stop_Modules()
        {
            Overview_Feature.Stop();
            TCP_Feature.Stop();
            UDP_Feature.Stop();
            ARP_Feature.Stop();
            IP_Feature.Stop();
            AllSockets_Feature.Stop();
            Connections_Feature.Stop();
            Timers_Feature.Stop();
            Interface_Statistics_Feature.Stop();
        }

        /// <summary>
        /// The heap chart receives the Settings stored by Start and the symbol lookup delegate; a
        /// chart that is null is skipped.
        /// </summary>
        private void StartChart()
        {
            if (MainChart != null) MainChart.Start();
            if (HeapChart != null) HeapChart.Start(Settings, GetSymbolInformation);
        }

        private void StopChart()
        {
            if (MainChart != null) MainChart.Stop();
            if (HeapChart != null) HeapChart.Stop();
        }

        /// <summary>
        /// Resolves five symbols, but only the two CPU usage symbols and the version symbol can
        /// enter AddedSymbols; the two network counters only decide whether the error message is
        /// shown. Each result is dereferenced, so the lookup must return an object even for a
        /// missing symbol.
        /// </summary>
        private void SetSymbolsUsedOnTheStrip()
        {
            //Get the symbols used on the strip.
            oSStatTaskCpuUsageSymbol = GetSymbolInformation(OsStatTaskCpuUsageName, true, false);

            oSDbgVersionNbrSymbol = GetSymbolInformation(OsDbgVersionNbrSymbolName, true, false);

            oSStatTaskCpuUsageMaxSymbol = GetSymbolInformation(OsStatTaskCpuUsageMaxName, true, false);

            net_StatCtrsSymbol = GetSymbolInformation(Net_StatCtrs_Name, true, false);
            net_errCtrsSymbol = GetSymbolInformation(Net_ErrCtrs_Name, true, false);

            //Adding cpu usage symbol when it is not N/A
            if (!oSStatTaskCpuUsageSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                oSStatTaskCpuUsageSymbolAdded = true;
                AddedSymbols.Add(oSStatTaskCpuUsageSymbol);
            }
            else
            {
                oSStatTaskCpuUsageSymbolAdded = false;
            }

            //Adding cpu usage max symbol when it is not N/A
            if (!oSStatTaskCpuUsageMaxSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                oSStatTaskCpuUsageMaxSymbolAdded = true;
                AddedSymbols.Add(oSStatTaskCpuUsageMaxSymbol);
            }
            else
            {
                oSStatTaskCpuUsageMaxSymbolAdded = false;
            }

            //Adding os dbg version
            if (!oSDbgVersionNbrSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                AddedSymbols.Add(oSDbgVersionNbrSymbol);
            }

            // The message is shown if either counter is missing and hidden only when both
            // resolved.
            if (net_StatCtrsSymbol.MemoryAddressInHex.Equals(MemoryAddressZero) ||
                net_errCtrsSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                ShowErrorMessage();
            }
            else
            {
                HideMessageError();
            }

            // Raise the change events that bound controls use to show or hide the CPU usage
            // values.
            IsCpuUsageEnabled = oSStatTaskCpuUsageSymbolAdded;
            IsCpuUsageMaxEnabled = oSStatTaskCpuUsageMaxSymbolAdded;
            CpuUsageSymbolName = OsStatTaskCpuUsageName;
        }

        private void ShowErrorMessage()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null)
            {
                view.grdError.Visibility = Visibility.Visible;
                view.txtErrorMessage.Text = RequiredMacrosMessage;
            }
        }
        private void HideMessageError()
        {
            TCP_IP_Awareness_View view = ScreenView as TCP_IP_Awareness_View;
            if (view != null)
            {
                view.grdError.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Registers each strip symbol as a Read task with count 0 under the "AUX" tag and this
        /// instance as target, so its replies arrive through Update.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (var symbol in AddedSymbols)
            {
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(symbol, this, "AUX", TargetTaskType.TaskType.Read, 0, null, false, false, true);
            }
        }

        /// <summary>
        /// Same dispatcher call as AddExpressionsToDataSupervisor, but the caller chooses the task
        /// type and count.
        /// </summary>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, "AUX", task, count, null, false, false, true);
        }
        #endregion
    }
}
