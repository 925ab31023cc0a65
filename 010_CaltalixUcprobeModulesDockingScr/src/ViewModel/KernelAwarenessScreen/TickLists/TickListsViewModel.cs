namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.TickLists
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    using Caltalix.Ucprobe.Common;
    using Caltalix.Ucprobe.Common.Definitions;
    using Caltalix.Ucprobe.Common.Settings;
    using Caltalix.Ucprobe.Common.Settings.Application;
    using Caltalix.Ucprobe.Controls.Common.Controls;
    using static Caltalix.Ucprobe.Infrastructure.License.LicenseDefinitions;
    using Caltalix.Ucprobe.Infrastructure.Model.Common;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
    using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram;
    using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
    using Caltalix.Ucprobe.Infrastructure.View.Screen;
    using Caltalix.Ucprobe.Modules.Docking.Screens.View.KernelAwarenessScreen.TickLists;
    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// This view model drives the tick lists screen part. It reads the tick counter, the longest
    /// tick task time and the entry and update counts of the delay and timeout lists, and charts
    /// those list counts.
    /// </summary>
    public sealed class TickListsViewModel : CustomControl, IAwarenessScreenPart, INotifyPropertyChanged, IUpdate, IRunnableScreen, ITCPAwarenessScreenPart, IKernelAwarenessScreenPart
    {
        private bool isTasksReadyToStart;

        private List<string> _missingSymbols;

        #region Definitive symbols

        private const int SymbolSchedulingNumber = 1;

        private const string EventAggregatorRequesterId = "TickListsViewModel";

        #region Auxiliary symbols

        private const string AUX_Symbol_OSTickCtr = "OSTickCtr";
        private const string AUX_Symbol_OSTickTaskTimeMax = "OSTickTaskTimeMax";
        private const string AUX_Symbol_OSTickListDly_NbrEntries = "OSTickListDly.NbrEntries";
        private const string AUX_Symbol_OSTickListDly_NbrUpdated = "OSTickListDly.NbrUpdated";
        private const string AUX_Symbol_OSTickListTimeout_NbrEntries = "OSTickListTimeout.NbrEntries";
        private const string AUX_Symbol_OSTickListTimeout_NbrUpdated = "OSTickListTimeout.NbrUpdated";

        #endregion
        #endregion

        /// <summary>
        /// The raw data unit missmatch: the real value should be in MHz. The raw data is provided in Hz. This value is to convert Hz to MHz.
        /// </summary>
        private const int MhzUnitConverter = 1000000;

        /// <summary>
        /// The cpu frequency in MHz default value to avoid the number 0.
        /// </summary>
        private const int DefaultCpuFrequency = 1;

        /// <summary>
        /// The cpu frequency symbol name preferred to use in case two option exists.
        /// </summary>
        private const string CpuClockFreqInMhzSymbolName = "CPU_TS_TmrFreq_Hz";

        /// <summary>
        /// The backup cpu frequency symbol name to use in case the preferred option does no exists.
        /// </summary>
        private const string BspcpuClockFreqInMhzSymbolName = "BSP_CPU_ClkFreq_MHz";
                                            
        private const string MemoryAddressZero = "N/A";

        private bool isSymbolsConfiguredOnChart;

        private string assignedCpuFreqSymbolName;

        private bool cPuFrequencyInMhzAdded;

        private ProbeSymbol cPuFrequencySymbol;

        /// <summary>
        /// The cpu frequency in MHz.
        /// </summary>
        private float cpuFrequencyInMHz;


        #region Local properties

        public string OSTickCtr_Value { get; set; }

        public string OSTickTaskTimeMax_Value { get; set; }

        public string OSTickListDly_NbrEntries_Value { get; set; }

        public string OSTickListDly_NbrUpdated_Value { get; set; }

        public string OSTickListTimeout_NbrEntries_Value { get; set; }

        public string OSTickListTimeout_NbrUpdated_Value { get; set; }
        #endregion

        public KernelAwarenessPart KernelAwarenessPart 
        {
            get { return KernelAwarenessPart.TickLists; }
        }

        public TCP_IP_Awareness_Part TcpIpAwarenessPart
        {
            get { return TCP_IP_Awareness_Part.NONE; }
        }

        /// <summary>
        /// The graph control dispatcher.
        /// </summary>
        private GraphControlDispatcher graphControlDispatcher;

        /// <summary>
        /// The view for this screen
        /// </summary>
        public System.Windows.Controls.UserControl AwarenessView { get; set; }

        public string AwarenessPartId
        {
            get { return RegisteredName; }
        }

        public bool IsEnabled { get; set; }

        public IAwarenessScreen AwarenessModel { get; set; }

        private bool is_Running;

        private bool ThrowOnInvalidPropertyName { get; set; }

        private CommunicationSettings Settings { get; set; }
        
        public event PropertyChangedEventHandler PropertyChanged;

        public TickListsViewModel()
        {
            // Invariant Setting in Base Class but set for local usage
            this.RegisteredName = NamingService.Register(this);
            this.isSymbolsConfiguredOnChart = false;
            this.UpdateWhenVisible = true;
            this.HideMessageError();
        }

        /// <summary>
        /// The custom control for delay list.
        /// </summary>
        private CustomControl ChartForDlyList { get; set; }

        /// <summary>
        /// The custom control for timeout list.
        /// </summary>
        private CustomControl ChartForTimeoutList { get; set; }

        /// <summary>
        /// The symbols to show in the chart for delay list.
        /// </summary>
        private List<ProbeSymbol> SymbolsForDlyChart { get; set; }

        /// <summary>
        /// The symbols to show in the chart for timeout list.
        /// </summary>
        private List<ProbeSymbol> SymbolsForTimeoutChart { get; set; }

        #region Specified symbols

        private ProbeSymbol OSTickListDly_NbrEntries_Symbol { get; set; }

        private ProbeSymbol OSTickListDly_NbrUpdated_Symbol { get; set; }

        private ProbeSymbol OSTickListTimeout_NbrEntries_Symbol { get; set; }

        private ProbeSymbol OSTickListTimeout_NbrUpdated_Symbol { get; set; }

        private ProbeSymbol OSTickCtr_Symbol { get; set; }

        private ProbeSymbol OSTickTaskTimeMax_Symbol { get; set; }
        #endregion

        private bool IsInRuntimeMode_Local { get; set; }

        private List<ProbeSymbol> AddedSymbols { get; set; }

        private bool New_OS_Code { get; set; }

        #region Common view methods

        /// <summary>
        /// Interface method for commanding autofit on the chart from its view.
        /// </summary>
        public void ExecuteAutoFit()
        {
        }

        /// <summary>
        /// Initializes the screen.
        /// </summary>
        public void Init()
        {
            TickListsView tickListsView;

            // Check License
            bool isTickListsEnabled = false;

            // The license flag only selects which view variant is built; the rest of Init runs
            // either way.
            if ((LicenseObjects.OS_III_KA_FEATURES).HasFlag(OS_III_KA_Features.uC_OSIII_TickLists) == true)
            {
                isTickListsEnabled = true;
            }

            if (!isTickListsEnabled)
            {
                tickListsView = new TickListsView(false)
                {
                    ViewModelReference = this
                };
            }
            else
            {
                tickListsView = new TickListsView(true)
                {
                    ViewModelReference = this
                };
            }
            
            this.AwarenessView = tickListsView;

            this.assignedCpuFreqSymbolName = string.Empty;
            
            // This is set hardcoded to overcome the nornal behavior of get a 0 value of the symbol. 
            // 0 Cpu freq will make the calculations imposible.
            this.cpuFrequencyInMHz = DefaultCpuFrequency;

            // AwarenessModel must be assigned before Init, because the dispatcher looks up symbols
            // through it.
            this.graphControlDispatcher = new GraphControlDispatcher(this.AwarenessModel.GetSymbolInformation);

            // The charts are built after AwarenessView is set, because SetDlyChart and
            // SetTimeoutChart place their views into it.
            this.SetCharts();

            this.is_Running = false;
        }

        /// <summary>
        /// Returns the view for this screens.
        /// </summary>
        /// <returns>The view for this screen.</returns>
        public System.Windows.Controls.UserControl GetView()
        {
            return this.AwarenessView;
        }

        /// <summary>
        /// Callback for the Symbol Browser.
        /// </summary>
        /// <param name="command">Command Response</param>
        public void OnChangedFilepaths(SymbolBrowserGetChangedFilepathsCommandResponse command) 
        {
            // No need of this event here.
        }

        /// <summary>
        /// View method for getting the data update.
        /// </summary>
        /// <param name="update"> The Symbol Value.</param>
        public override void Update(ControlUpdate update)
        {
            // Samples are ignored unless Start reached its ready branch and Stop has not been
            // called since.
            if (this.is_Running)
            {
                // FormattedValue is replaced here before the charts receive the update, so charts
                // and CheckRange see the formatted value, not the raw one.
                update.FormattedValue = Infrastructure.Model.Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value, false);

                // If Symbol is not the CPU Frequency.
                if (!this.assignedCpuFreqSymbolName.Equals(update.Symbol.Name))
                {
                    if (update.Symbol.Name.Equals(AUX_Symbol_OSTickCtr))
                    {
                        this.OSTickCtr_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        this.OnPropertyChanged("OSTickCtr_Value");
                    }
                    else if (update.Symbol.Name.Equals(AUX_Symbol_OSTickTaskTimeMax))
                    {
                        this.OSTickTaskTimeMax_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        // Calculations to get the "µs" from "ticks".
                        if (this.cpuFrequencyInMHz != 0)
                        {
                            uint time;

                            // If this parse fails, the value set just above is kept, so the field
                            // still shows the unconverted value.
                            if (uint.TryParse(GetFormattedValue(Format.Hexadecimal, update.FormattedValue).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out time))
                            {
                                // Dividing a tick count by a frequency in MHz gives microseconds.
                                // For example, 48000 ticks at 48 MHz gives 1000 µs, shown as
                                // "1,000.0".
                                float microSeconds = time / this.cpuFrequencyInMHz;
                                this.OSTickTaskTimeMax_Value = string.Format("{0:#,###,###,###0.0}", microSeconds);
                            }
                        }
                            // The value do not have any adjustment.
                        else
                        {
                            this.OSTickTaskTimeMax_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        }

                        this.OnPropertyChanged("OSTickTaskTimeMax_Value");
                    }
                    else if (update.Symbol.Path.Equals(AUX_Symbol_OSTickListDly_NbrEntries))
                    {
                        this.OSTickListDly_NbrEntries_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        this.ChartForDlyList.Update(update);
                        // Only the entry counts drive the Y axis. The top is reset on every such
                        // sample, so it can shrink as well as grow, and the updated counts must
                        // fit under it.
                        this.CheckRange(update, this.ChartForDlyList);
                        this.OnPropertyChanged("OSTickListDly_NbrEntries_Value");
                    }
                    else if (update.Symbol.Path.Equals(AUX_Symbol_OSTickListDly_NbrUpdated))
                    {
                        this.OSTickListDly_NbrUpdated_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        this.ChartForDlyList.Update(update);
                        this.OnPropertyChanged("OSTickListDly_NbrUpdated_Value");
                    }
                    else if (update.Symbol.Path.Equals(AUX_Symbol_OSTickListTimeout_NbrEntries))
                    {
                        this.OSTickListTimeout_NbrEntries_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        this.ChartForTimeoutList.Update(update);
                        this.CheckRange(update, this.ChartForTimeoutList);
                        this.OnPropertyChanged("OSTickListTimeout_NbrEntries_Value");
                    }
                    else if (update.Symbol.Path.Equals(AUX_Symbol_OSTickListTimeout_NbrUpdated))
                    {
                        this.OSTickListTimeout_NbrUpdated_Value = (GetFormattedValue(Format.Hexadecimal, update.FormattedValue)).ToString();
                        this.ChartForTimeoutList.Update(update);
                        this.OnPropertyChanged("OSTickListTimeout_NbrUpdated_Value");
                    }
                }
                else if (this.cPuFrequencyInMhzAdded)
                {
                    this.SetCpuFrequencyValue(update.FormattedValue);
                }
            }
        }

        /// <summary>
        /// Returns the string representation of the screen's scope
        /// </summary>
        /// <returns>The screen type.</returns>
        public override string GetObjectPrefix()
        {
            return "TimersView";
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Integral part of the INotifyPropertyChanged interface
        /// </summary>
        /// <param name="propertyName">Property name</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first means a subscriber removed between the check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChanged;
            if (propertyChangedEventHandler == null)
            {
                return;
            }

            propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Symbols related methods

        /// <summary>
        /// Removes the symbols from the HW communication internal list of symbols.
        /// </summary>
        public void Delete()
        {
        }

        /// <summary>
        /// Resets the view.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Starts the view behavior.
        /// </summary>
        /// <param name="settings"> Communications settings.</param>
        /// <param name="newOS_NetCode"> Token of use of new measure units.</param>
        public void Start(CommunicationSettings settings, bool newOS_NetCode)
        {
            // The value is stored, but nothing shown in this class reads it.
            New_OS_Code = newOS_NetCode; 
            
            this.Settings = settings;
            this._missingSymbols = new List<string>();

            // The list was just created and is empty, so this is true here.
            this.isTasksReadyToStart = !this._missingSymbols.Any();

            this.IsInRuntimeMode_Local = true;
            this.CreateCommonSymbols();
            this.SetSymbols();

            if (this.isTasksReadyToStart)
            {
                this.is_Running = true;

                this.HideMessageError();
                // The charts are started before the symbols are requested, so the first samples
                // reach running charts.
                this.ChartForDlyList.ControlViewModel.Start(settings.GetSettingsType());
                this.ChartForTimeoutList.ControlViewModel.Start(settings.GetSettingsType());

                // The frequency symbol is scheduled with a count of 1, so it is read once, while
                // the expressions sent afterwards use 0, which means no limit.
                this.AskForFrequencySymbol();

                this.AddExpressionsToDataSupervisor();
            }
            else
            {
                this.ShowMessageErrorForMissingSymbols(this._missingSymbols);
            }
        }

        /// <summary>
        /// Interface implementation to stop the hardware
        /// </summary>
        public void Stop()
        {
            // Stop does not withdraw the subscriptions; samples that keep arriving are dropped by
            // the is_Running check in Update.
            this.is_Running = false;

            this.IsInRuntimeMode_Local = false;

            //// Dispatching information.
            this.ChartForDlyList.ControlViewModel.Stop();
            this.ChartForTimeoutList.ControlViewModel.Stop();
        }

        /// <summary>
        /// Set the symbols related to this screen.
        /// </summary>
        private void SetSymbols()
        {
            // The lists are rebuilt on every Start, so symbols from an earlier run are not carried
            // over.
            this.AddedSymbols = new List<ProbeSymbol>();
            this.SymbolsForDlyChart = new List<ProbeSymbol>();
            this.SymbolsForTimeoutChart = new List<ProbeSymbol>();

            this.OSTickTaskTimeMax_Symbol = this.AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTickTaskTimeMax, true, false);
            this.OSTickCtr_Symbol = this.AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTickCtr, true, false);
            this.OSTickListDly_NbrEntries_Symbol = this.AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTickListDly_NbrEntries, true, false);
            this.OSTickListDly_NbrUpdated_Symbol = this.AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTickListDly_NbrUpdated, true, false);
            this.OSTickListTimeout_NbrEntries_Symbol = this.AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTickListTimeout_NbrEntries, true, false);
            this.OSTickListTimeout_NbrUpdated_Symbol = this.AwarenessModel.GetSymbolInformation(AUX_Symbol_OSTickListTimeout_NbrUpdated, true, false);

            // The order here is the order the expressions are sent to communications.
            this.AddedSymbols.Add(this.OSTickTaskTimeMax_Symbol);
            this.AddedSymbols.Add(this.OSTickCtr_Symbol);
            this.AddedSymbols.Add(this.OSTickListDly_NbrEntries_Symbol);
            this.AddedSymbols.Add(this.OSTickListDly_NbrUpdated_Symbol);
            this.AddedSymbols.Add(this.OSTickListTimeout_NbrEntries_Symbol);
            this.AddedSymbols.Add(this.OSTickListTimeout_NbrUpdated_Symbol);

            this.SymbolsForDlyChart.Add(this.OSTickListDly_NbrEntries_Symbol);
            this.SymbolsForDlyChart.Add(this.OSTickListDly_NbrUpdated_Symbol);

            this.SymbolsForTimeoutChart.Add(this.OSTickListTimeout_NbrEntries_Symbol);
            this.SymbolsForTimeoutChart.Add(this.OSTickListTimeout_NbrUpdated_Symbol);

            // Symbols are pushed into the charts only on the first Start. Later Starts only
            // replace the lists that GetDlySymbols and GetTimeoutSymbols copy from.
            if (!this.isSymbolsConfiguredOnChart)
            {
                this.SetSymbolsOnCharts();
            }
        }

        /// <summary>
        /// Inits the symbols to be used in all the view
        /// </summary>
        private void CreateCommonSymbols()
        {
            string cpuFreqSymbolName = this.GetCpuFreqSymbolName();
            this.cPuFrequencySymbol = this.AwarenessModel.GetSymbolInformation(cpuFreqSymbolName, true, false);

            // Neither candidate may exist. In that case the frequency symbol is still requested,
            // but its samples are ignored.
            if (!this.cPuFrequencySymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                this.cPuFrequencyInMhzAdded = true;
            }
            else
            {
                this.cPuFrequencyInMhzAdded = false;
            }
        }
        
        /// <summary>
        /// Sets and convert the cpu freq value to be used.
        /// </summary>
        /// <param name="value">Value of the symbol to set.</param>
        private void SetCpuFrequencyValue(object value)
        {
            // TryParse writes into the field directly, so a failed parse leaves 0 there before the
            // else branch restores the non-zero default.
            if (float.TryParse(value.ToString(), out this.cpuFrequencyInMHz))
            {
                // Validate that the Hz freq was taken in order to convert it to MHz.
                if (this.assignedCpuFreqSymbolName.Equals(CpuClockFreqInMhzSymbolName))
                {
                    // CPU_TS_TmrFreq_Hz holds hertz, so it is scaled down to MHz; for example
                    // 72000000 becomes 72. BSP_CPU_ClkFreq_MHz is already in MHz and is kept as
                    // read.
                    this.cpuFrequencyInMHz = this.cpuFrequencyInMHz / MhzUnitConverter; 
                }
            }
            else
            {
                // A failed parse falls back to 1 MHz, so the tick time divides by 1 and equals the
                // raw tick count.
                this.cpuFrequencyInMHz = 1;
            }
        }
        
        /// <summary>
        /// Selects the CPU frequency symbol name is present.
        /// </summary>
        /// <returns>The name of the symbol.</returns>
        private string GetCpuFreqSymbolName()
        {
            string defaultSymbolName = CpuClockFreqInMhzSymbolName;
            ProbeSymbol assignedSymbol = this.AwarenessModel.GetSymbolInformation(CpuClockFreqInMhzSymbolName, true, false);
            
            // An address shown as "N/A" means the preferred symbol was not found, so the MHz
            // symbol from the board support package is tried instead. The chosen name is stored
            // because Update uses it to recognise frequency samples.
            if (assignedSymbol.MemoryAddressInHex.Equals(MemoryAddressZero))
            {
                defaultSymbolName = BspcpuClockFreqInMhzSymbolName;
            }

            this.assignedCpuFreqSymbolName = defaultSymbolName;
            return defaultSymbolName;
        }

        /// <summary>
        ///  Dispatches all symbols to charts.
        /// </summary>
        private void SetSymbolsOnCharts()
        {
            this.ChartForDlyList.ControlViewModel.AddSymbolsToControl(this.SymbolsForDlyChart);
            this.ChartForTimeoutList.ControlViewModel.AddSymbolsToControl(this.SymbolsForTimeoutChart);

            this.isSymbolsConfiguredOnChart = true;
        }

        /// <summary>
        /// Sends a request to add a symbol to the hardware.
        /// </summary>
        private void AskForFrequencySymbol()
        {
            this.SendSymbolsToDataSupervisor(this.cPuFrequencySymbol, SymbolSchedulingNumber, TargetTaskType.TaskType.ReadWithCounter);
        }

        /// <summary>
        /// Builds the Multiple symbol/control association and sends it to the Hardware communication.
        /// </summary>
        /// <param name="assignedSymbol">The assigned symbol.</param>
        /// <param name="count">The number of times the task has to be run -- 0 = no limit.</param>
        /// <param name="task">The task to be performed related with the symbol.</param>
        private void SendSymbolsToDataSupervisor(ProbeSymbol assignedSymbol, int count, TargetTaskType.TaskType task)
        {
            // The request key is the screen id plus "_TickLists", which ties these subscriptions
            // to this screen part.
            SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                assignedSymbol, 
                this, 
                this.AwarenessModel.ScreenId + "_TickLists", //// Maintenance. This code is repeated in all View Models
                task, 
                count,
                null,
                false,
                false,
                true);
        }

        /// <summary>
        /// Dispatches all symbols to the Hw control.
        /// </summary>
        private void AddExpressionsToDataSupervisor()
        {
            foreach (ProbeSymbol symbol in this.AddedSymbols)
            {
                // Every symbol in AddedSymbols is sent as an expression with no run limit, so
                // SetSymbols must have filled the list before this call.
                SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(
                    symbol, 
                    this, 
                    this.AwarenessModel.ScreenId + "_TickLists", //// Maintenance. This code is repeated in all View Models
                    TargetTaskType.TaskType.Read,
                    0,
                    null,
                    false,
                    false,
                    true);
            }
        }

        /// <summary>
        /// Initializes the charts in the view.
        /// </summary>
        private void SetCharts()
        {
            this.SetDlyChart();
            this.SetTimeoutChart();
        }
        
        /// <summary>
        /// Initializes the delay chart.
        /// </summary>
        private void SetDlyChart()
        {
            // Both charts are created from the same "Graph3" graph type and differ only in their
            // symbols and their container.
            this.ChartForDlyList = this.graphControlDispatcher.GetGraphControl("Graph3", null);
            this.ChartForDlyList.InitControl(true);
            this.ChartForDlyList.RegisteredName = Caltalix.Ucprobe.Infrastructure.Model.Definitions.NamingService.Register(this.ChartForDlyList);
            this.ChartForDlyList.GetAssignedSymbols = this.GetDlySymbols;
            // A delegate is passed rather than a value, so the chart always reads the runtime mode
            // that Start and Stop set.
            this.ChartForDlyList.IsInRuntimeMode = this.IsInRuntimeModeValue;
            this.ChartForDlyList.OnControlLoaded(null);
            // This cast assumes the chart's control view is a UserControl; anything else throws
            // here.
            System.Windows.Controls.UserControl view = (System.Windows.Controls.UserControl)this.ChartForDlyList.ControlViewModel.ControlView;

            if (view is Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views.GraphView)
            {
                ((Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views.GraphView)view).HidePauseButton();
            }

            var control = this.AwarenessView as TickListsView;

            if (control != null)
            {
                // The chart view is placed into the delay container of the screen view, and only
                // when that view is a TickListsView.
                control.ctnDlyChart.Content = view;
            }

            this.SetChartProperties(this.ChartForDlyList.ControlViewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.IGraphUIBehavior);
        }

        /// <summary>
        /// Initializes the timeout chart.
        /// </summary>
        private void SetTimeoutChart()
        {
            this.ChartForTimeoutList = this.graphControlDispatcher.GetGraphControl("Graph3", null);
            this.ChartForTimeoutList.InitControl(true);
            this.ChartForTimeoutList.RegisteredName = Caltalix.Ucprobe.Infrastructure.Model.Definitions.NamingService.Register(this.ChartForTimeoutList);
            this.ChartForTimeoutList.GetAssignedSymbols = this.GetTimeoutSymbols;
            this.ChartForTimeoutList.IsInRuntimeMode = this.IsInRuntimeModeValue;
            this.ChartForTimeoutList.OnControlLoaded(null);
            System.Windows.Controls.UserControl view = (System.Windows.Controls.UserControl)this.ChartForTimeoutList.ControlViewModel.ControlView;

            if (view is Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views.GraphView)
            {
                ((Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views.GraphView)view).HidePauseButton();
            }

            var control = this.AwarenessView as TickListsView;

            if (control != null)
            {
                control.ctnTimeoutChart.Content = view;
            }

            this.SetChartProperties(this.ChartForTimeoutList.ControlViewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.IGraphUIBehavior);
        }

        /// <summary>
        /// Resizes the chart's scale when needed depending on the supplied data.
        /// </summary>
        /// <param name="update"> The Symbol Value with its new Value.</param>
        /// <param name="chart"> The chart to be updated.</param>
        private void CheckRange(ControlUpdate update, CustomControl chart)
        {
            double updateValueDouble;

            // Values that do not parse as a double leave the axis unchanged.
            if (double.TryParse(update.FormattedValue.ToString(), out updateValueDouble))
            {
                var graphView = chart.ControlViewModel as Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.IGraphUIBehavior;

                if (graphView != null)
                {
                    double newScaleValue = this.RoundUp(updateValueDouble);
                    this.ChangeYAxisScale(graphView, newScaleValue);
                }
            }
        }

        /// <summary>
        /// Round the value by excess.
        /// </summary>
        /// <param name="toRound"> The value to be rounded.</param>
        /// <returns>The rounded number.</returns>
        private double RoundUp(double toRound)
        {
            // This always moves up to the next multiple of 10, even from an exact multiple. For
            // example, 23 gives 30, 30 gives 40 and 0 gives 10, so the axis top stays above the
            // latest sample.
            return 10 - (toRound % 10) + toRound;
        }

        /// <summary>
        /// Round the value by defect.
        /// </summary>
        /// <param name="toRound"> The value to be rounded.</param>
        /// <returns>The rounded number.</returns>
        private double RoundDown(double toRound)
        {
            // This drops to the multiple of 10 at or below the value; for example, 23 gives 20 and
            // 30 stays 30.
            return toRound - (toRound % 10);
        }

        /// <summary>
        /// Change the coordinate system in the graph.
        /// </summary>
        /// <param name="viewModel"> The view model of the chart to be updated.</param>
        /// <param name="newValue"> The new coordinate value.</param>
        private void ChangeYAxisScale(Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.IGraphUIBehavior viewModel, double newValue)
        {
            viewModel.PrimaryYAxisTo = newValue;
        }

        /// <summary>
        /// Set the chart properties.
        /// </summary>
        /// <param name="viewModel"> The chart to be set.</param>
        private void SetChartProperties(Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.IGraphUIBehavior viewModel)
        {
            // Each chart keeps at most 400 samples, with X starting at 0 and Y starting at 10
            // until CheckRange resizes it.
            viewModel.ChartType = 0; 
            viewModel.MaxNumSamples = 400;
            viewModel.XAxisFrom = 0;
            viewModel.PrimaryYAxisTo = 10;
        }

        /// <summary>
        /// Get the runtime mode.
        /// </summary>
        /// <returns>The runtime mode.</returns>
        private bool IsInRuntimeModeValue()
        {
            return this.IsInRuntimeMode_Local;
        }

        /// <summary>
        /// Get the Dly symbols with observable colection format.
        /// </summary>
        /// <returns> The symbols with observable colletion format.</returns>
        private ObservableCollection<ProbeSymbol> GetDlySymbols()
        {
            // A new collection is returned on each call, so the chart cannot change
            // SymbolsForDlyChart.
            return new ObservableCollection<ProbeSymbol>(this.SymbolsForDlyChart);
        }

        /// <summary>
        /// Get the Timeout symbols with observable colection format.
        /// </summary>
        /// <returns> The symbols with observable colletion format.</returns>
        private ObservableCollection<ProbeSymbol> GetTimeoutSymbols()
        {
            return new ObservableCollection<ProbeSymbol>(this.SymbolsForTimeoutChart);
        }

        /// <summary>
        /// Warns when dependent property exceptions can be checked.
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    // This runs only in DEBUG builds, and only when ThrowOnInvalidPropertyName is
                    // set.
                    throw new Exception(msg);
                }
            }
        }

        /// <summary>
        /// Hide message errors in the view.
        /// </summary>
        private void HideMessageError()
        {
            var errorView = this.AwarenessView as TickListsView; 
        }

        /// <summary>
        /// Show message errors for the missing symbols.
        /// </summary>
        /// <param name="_missingSymbols"> All missing symbols to be display on the message.</param>
        private void ShowMessageErrorForMissingSymbols(List<string> _missingSymbols)
        {
            string message = "uC/Probe was unable to find the following required symbols : ";

            string missingSymbolsInMessageFormat = String.Empty;

            foreach (string symbol in _missingSymbols)
            {
                // Each name is wrapped in dashes; for example, "A" and "B" give " - A -  - B - ".
                missingSymbolsInMessageFormat = missingSymbolsInMessageFormat + " - " + symbol + " - ";
            }

            message = message + missingSymbolsInMessageFormat;

            this.ShowMessageError(message);
        }

        /// <summary>
        /// Show the message error.
        /// </summary>
        /// <param name="message"> The message to be displayed.</param>
        private void ShowMessageError(string message)
        {
            var errorView = this.AwarenessView as TickListsView;
        }
        #endregion
    }
}
