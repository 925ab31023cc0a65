/*
 * Drives a two-axis scatter chart from live symbol updates in one of two modes: Burst, where whole
 * arrays are drawn element against element or against their index, and Plot, where pairs of single
 * values fill a fixed-size buffer of points. Layout setup builds the axes, the single scatter
 * series and the zero-crossing lines from the plain property values. Start then checks the symbol
 * configuration for the current mode. If the check passes, it sizes and binds the shared data
 * series, which Update overwrites in place. InitDefaultGraphicalLayout or ReloadProperties must
 * run before Start, Update, SwapSymbolsBetweenAxis or an erase, because sizing the data series
 * binds it to the visual series that layout creates. Symbols reach the axes through
 * AddSymbolsToControl, which fills X before Y and picks the mode from the symbol's shape, and
 * GetXMLStructure writes the settings and symbol paths out as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.Model.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.View;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.Custom;
using Caltalix.Ucprobe.Symbols.Common.Definition;

using Microsoft.Practices.Prism.Commands;

using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;

using Color = System.Windows.Media.Color;




namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CustomXYGraph.ViewModel
{
    /// <summary>
    /// One instance serves one chart control. Run state lives in the fields below and is reset by
    /// Start, while the chart visuals are rebuilt only by ReloadProperties.
    /// </summary>
    public sealed class CustomXYGraphViewModel : IControlViewModel, ICustomXYGraphProperties
    {
        #region Class variables and constructor

        /// <summary>
        /// Display names that SetPlotMode copies into PlotModeName. Any mode other than Burst or
        /// Plot leaves the name empty.
        /// </summary>
        private const string PlotModeText = "Plot";
        private const string BurstModeText = "Burst";
        /// <summary>
        /// Next slot written in Plot mode, from 0 up to BufferSize. Once it reaches BufferSize, the
        /// following update wraps it back to 0.
        /// </summary>
        private int _currentPlotIndex;

        /// <summary>
        /// Most recent X and Y seen in Plot mode. Start sets both to NaN, which marks "no value
        /// yet", so no point is drawn until each axis has reported once.
        /// </summary>
        private double _lastUpdatedXValue;
        private double _lastUpdatedYValue;
        /// <summary>
        /// Set when a Burst update on one axis has also filled the other axis with element indexes.
        /// After that, updates for the other axis are ignored until Start clears the flags, so real
        /// data never overwrites those index values.
        /// </summary>
        private bool _xAxisWasUpdated;
        private bool _yAxisWasUpdated;

        /// <summary>
        /// The one data series reused for every run. InitDefaultValues clears it and refills it
        /// with zero samples, and the update methods overwrite those samples by index rather than
        /// appending.
        /// </summary>
        private IXyDataSeries<double, double> xyValues;

        public CustomXYGraphViewModel()
        {
            InitProperties();
        }

        #endregion

        #region XY Axes and Series Properties

        /// <summary>
        /// Holds the axis symbols and index-table options that most properties below forward to. It
        /// is created in the constructor, and those properties dereference it, so it must stay
        /// non-null.
        /// </summary>
        public XYSymbolSerie CurrentSerie { get; set; }

        public IXyDataSeries<double, double> XyValues
        {
            get { return xyValues; }
        }

        /// <summary>
        /// Resolves the chart through the view on each read and is null when no CustomXYGraphView
        /// is attached. The layout and update methods call into it directly, so they need the view
        /// in place first.
        /// </summary>
        public SciChartSurface MainChart
        {
            get
            {
                var view = this.ControlView as CustomXYGraphView;

                if (view == null)
                {
                    return null;
                }
                return view.ChartMainObject;
            }
        }

        public DelegateCommand<object> ButtonCommand { get; private set; }

        /// <summary>
        /// Set by Start when a check fails. Update tests it and drops every update while it is
        /// true.
        /// </summary>
        public bool ConfigurationError { get; set; }

        /// <summary>
        /// Gives an empty string rather than null when no X symbol is assigned, so a binding can
        /// show it directly. SymbolInYAxisPath, SymbolPathForXAxis and SymbolPathForYAxis follow
        /// the same rule.
        /// </summary>
        public string SymbolInXAxisPath
        {
            get
            {
                var serie = CurrentSerie;

                if (serie.SymbolForXAxis != null)
                {
                    return serie.SymbolPathForXAxis;
                }
                return string.Empty;
            }
            
        }

        public string SymbolInYAxisPath
        {
            get
            {
                var serie = CurrentSerie;

                if (serie.SymbolForYAxis != null)
                {
                    return serie.SymbolPathForYAxis;
                }
                return string.Empty;
            }  
        }

        /// <summary>
        ///     Verify if is the burst mode is allowed using the configured symbols.
        ///     One symbol is array and the other is value or array elemnt
        /// </summary>
        public bool IsBurstModeAllowed
        {
            get { return CurrentSerie.IsBurstModeAllowed; }
        }

        /// <summary>
        ///     Verify is the plot mode is allowed using the configured symbols
        ///     Both symbols are values or array elements
        /// </summary>
        public bool IsPlotModeAllowed
        {
            get { return CurrentSerie .IsPlotModeAllowed; }
        }
        
        public bool SymbolForXAxisConfigured
        {
            get { return CurrentSerie.SymbolForXAxisConfigured; }
        }

        
        public bool SymbolForYAxisConfigured
        {
            get { return CurrentSerie.SymbolForYAxisConfigured; }
        }

        public ProbeSymbol SymbolForXAxis
        {
            get { return CurrentSerie.SymbolForXAxis; }
        }

        public ProbeSymbol SymbolForYAxis
        {
            get { return CurrentSerie.SymbolForYAxis; }
        }

        /// <summary>
        /// Passes straight through to the serie. Unlike the two flags below, changing it raises no
        /// change notice.
        /// </summary>
        public bool UseIndexTable
        {
            get { return CurrentSerie.UseIndexTable; }
            set { CurrentSerie.UseIndexTable = value; }
        }

        /// <summary>
        /// When on together with UseIndexTable, each X-array update also writes the element index
        /// as the Y value. The setter refreshes both path bindings so a view showing them re-reads
        /// the serie.
        /// </summary>
        public bool UseIndexOfXSymbol_ForYValue
        {
            get { return CurrentSerie.UseIndexOfXSymbol_ForYValue; }
            set
            {
                CurrentSerie.UseIndexOfXSymbol_ForYValue = value;
                OnPropertyChanged("SymbolInXAxisPath");
                OnPropertyChanged("SymbolInYAxisPath");
            }
        }

        /// <summary>
        /// When on together with UseIndexTable, each Y-array update also writes the element index
        /// as the X value. Both path bindings are refreshed as for the X option.
        /// </summary>
        public bool UseIndexOfYSymbol_ForXValue
        {
            get { return CurrentSerie.UseIndexOfYSymbol_ForXValue; }
            set
            {
                CurrentSerie.UseIndexOfYSymbol_ForXValue = value;
                OnPropertyChanged("SymbolInXAxisPath");
                OnPropertyChanged("SymbolInYAxisPath");
            }
        }

        public string SymbolPathForXAxis
        {
            get
            {
                if (CurrentSerie.SymbolForXAxis != null)
                {
                    return CurrentSerie.SymbolPathForXAxis;
                }
                return string.Empty;
            }
        }

        public string SymbolPathForYAxis
        {
            get
            {
                if (CurrentSerie.SymbolForYAxis != null)
                {
                    return CurrentSerie.SymbolPathForYAxis;
                }
                return string.Empty;
            }
        }

        #endregion
        #region Graph Properties

        private PlotMode _plotMode;
        /// <summary>
        /// Update reads this value on every call, but only InitDefaultValues sizes the data series
        /// for a mode, and Start runs it. A mode change therefore takes full effect after the next
        /// Start.
        /// </summary>
        public PlotMode PlotMode
        {
            get
            {
                return _plotMode;
            }

            set
            {
                _plotMode = value;
                SetPlotMode(_plotMode);
            }
        }

        /// <summary>
        /// Number of points kept in Plot mode. Start rejects zero or negative values.
        /// </summary>
        public int BufferSize { get; set; }

        public PlotModeType PlotModeType { get; set; }

        /// <summary>
        /// In Plot mode with this on, the trace is cleared the first time a point is drawn after
        /// the buffer wraps. With it off, new points overwrite old ones from slot 0 while the rest
        /// stay visible.
        /// </summary>
        public bool EraseTrace { get; set; }

        public string PlotModeName { get; set; }

        /// <summary>
        /// The scatter series created by AddDefaultSeries. InitDefaultValues assigns the data
        /// series to it, so it must exist before that runs.
        /// </summary>
        public IRenderableSeries CurrentVisualSerie { get; set; }

        #region Graph style
        public bool ShowTooltip { get; set; }
        public bool ShowArea { get; set; }
        public bool ShowPoints { get; set; }
        public bool ShowLine { get; set; }
        #endregion
        #region X Axis properties

        /// <summary>
        /// The axis settings are plain values read only when ReloadProperties rebuilds the chart.
        /// Changing them has no visible effect until then.
        /// </summary>
        private double _xAxisFrom;
        public double XAxisFrom
        {
            get { return _xAxisFrom; }
            set { _xAxisFrom = value; }
        }

        private double _xAxisTo;
        public double XAxisTo
        {
            get { return _xAxisTo; }
            set { _xAxisTo = value; }
        }

        private double _xAxisStep;
        public double XAxisStep
        {
            get { return _xAxisStep; }
            set { _xAxisStep = value; }
        }

        public bool UseLogarithmicScaleForXAxis { get; set; }

        public string XAxisTitle { get; set; }

        public bool ShowMinorTicksForXAxis { get; set; }

        public bool ShowMajorTicksForXAxis { get; set; }

        public bool ShowMinorGridlinesForXAxis { get; set; }

        public bool ShowMajorGridlinesForXAxis { get; set; }

        public bool ShowGridStripesForXAxis { get; set; }

        #endregion
        #region Y Axis properties

        private double _yAxisFrom;
        public double YAxisFrom
        {
            get { return _yAxisFrom; }
            set { _yAxisFrom = value; }
        }

        private double _yAxisTo;
        public double YAxisTo
        {
            get { return _yAxisTo; }
            set { _yAxisTo = value; }
        }

        private double _yAxisStep;
        public double YAxisStep
        {
            get { return _yAxisStep; }
            set { _yAxisStep = value; }
        }

        public bool UseLogarithmicScaleForYAxis { get; set; }

        public string YAxisTitle { get; set; }

        public bool ShowMinorTicksForYAxis { get; set; }

        public bool ShowMajorTicksForYAxis { get; set; }

        public bool ShowMinorGridlinesForYAxis { get; set; }

        public bool ShowMajorGridlinesForYAxis { get; set; }

        public bool ShowGridStripesForYAxis { get; set; }

        #endregion

        /// <summary>
        /// Derived from ColorBrush by SetColor. The series stroke and markers copy it when
        /// AddDefaultSeries runs, so later changes show only after a rebuild.
        /// </summary>
        public Color Color { get; set; }

        private SolidColorBrush _colorBrush;
        /// <summary>
        /// Assigning the brush recomputes Color at once, and a null brush gives blue.
        /// </summary>
        public SolidColorBrush ColorBrush
        {
            get
            {
                return _colorBrush;
            }
            set
            {
                _colorBrush = value;
                SetColor();
            }
        }

        private string _chartTitle;
        /// <summary>
        /// Raises its own change notice so a bound title updates immediately, unlike the axis
        /// settings.
        /// </summary>
        public string ChartTitle
        {
            get
            {
                return _chartTitle;
            }
            set
            {
                _chartTitle = value;
                OnPropertyChanged("ChartTitle");
            }
        }

        /// <summary>
        /// Set when the Plot buffer wraps with EraseTrace on. The next point drawn first clears and
        /// refills the series, then clears this flag.
        /// </summary>
        private bool _pendingEraseTrace;

        /// <summary>
        /// Per-slot holders for the latest X and Y of each Plot-mode point. InitDefaultValues
        /// rebuilds it with BufferSize empty entries when in Plot mode, and it is null before that.
        /// </summary>
        private List<XYPlotModePoint> PlotPoints { get; set; }

        #endregion
        #region IControlViewModel

        /// <summary>
        /// Defaults are set first because ReloadProperties builds the axes, ranges and series from
        /// them.
        /// </summary>
        public override void InitDefaultGraphicalLayout()
        {
            SetInitialAxisValues();
            ReloadProperties();
        }

        /// <summary>
        /// Resets all run state, then checks the symbols against the mode. The first problem found
        /// is shown in the view and left in ConfigurationError, and updates are ignored until a
        /// later Start passes.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            ConfigurationError = false;
            _xAxisWasUpdated = false;
            _yAxisWasUpdated = false;
            _currentPlotIndex = 0;
            _lastUpdatedXValue = double.NaN;
            _lastUpdatedYValue = double.NaN;
            _pendingEraseTrace = false;

            var serie = CurrentSerie;
            switch (PlotMode)
            {
                case PlotMode.Burst:
                    // Without the index table, both axes need whole arrays of equal length. The
                    // first block rejects a configured symbol that is not an array, the second
                    // rejects a missing one, and the third compares lengths. For example, a
                    // 10-element X array with an 8-element Y array fails with a message naming
                    // both sizes.
                    if (!serie.UseIndexTable)
                    {
                        if (serie.SymbolForXAxisConfigured || serie.SymbolForYAxisConfigured)
                        {
                            var message = string.Empty;
                            if (serie.SymbolForXAxisConfigured && !serie.SymbolForXAxis.IsArray)
                            {
                                ConfigurationError = true;
                                message = "The symbol for X-Axis is not an array";
                                ShowError(message);
                                return;
                            }

                            if (serie.SymbolForYAxisConfigured && !serie.SymbolForYAxis.IsArray)
                            {
                                ConfigurationError = true;
                                message = "The symbol for Y-Axis is not an array";
                                ShowError(message);
                                return;
                            }
                        }

                        // Reached only when every configured symbol is an array. If both axes are
                        // missing, X is reported first.
                        if (!serie.SymbolForXAxisConfigured || !serie.SymbolForYAxisConfigured)
                        {
                            var message = string.Empty;
                            if (!serie.SymbolForXAxisConfigured)
                            {
                                ConfigurationError = true;
                                message = "The symbol for X-Axis is not configured";
                                ShowError(message);
                                return;
                            }

                            if (!serie.SymbolForYAxisConfigured)
                            {
                                ConfigurationError = true;
                                message = "The symbol for Y-Axis is not configured";
                                ShowError(message);
                                return;
                            }
                        }

                        // The lengths must match because element i of one array is plotted
                        // against element i of the other.
                        if (serie.SymbolForXAxis.GetArrayTotalLength() != serie.SymbolForYAxis.GetArrayTotalLength())
                        {
                            ConfigurationError = true;
                            var sizeX = serie.SymbolForXAxis.GetArrayTotalLength();
                            var sizeY = serie.SymbolForYAxis.GetArrayTotalLength();
                            var message = "The array for X-Axis has " + sizeX + " elements, The array for Y-Axis has "
                                          + sizeY + " elements, you must set arrays with the same size.";
                            ShowError(message);
                            return;
                        }
                    }
                    else
                    {
                        // With the index table, each configured symbol must be an array and must
                        // have its own index option on, since the other axis is then filled with
                        // element indexes. An axis may be left unconfigured here.
                        if (serie.SymbolForXAxisConfigured)
                        {
                            if (!serie.SymbolForXAxis.IsArray)
                            {
                                ConfigurationError = true;
                                var message = "The symbol for X-Axis is not an array";
                                ShowError(message);
                                return;
                            }

                            if (!serie.UseIndexOfXSymbol_ForYValue)
                            {
                                ConfigurationError = true;
                                var message =
                                    "You cannot run using Burst mode, you need to use the index table over the X-Axis array";
                                ShowError(message);
                                return;
                            }
                        }

                        if (serie.SymbolForYAxisConfigured)
                        {
                            if (!serie.SymbolForYAxis.IsArray)
                            {
                                ConfigurationError = true;
                                var message = "The symbol for Y-Axis is not an array";
                                ShowError(message);
                                return;
                            }

                            if (!serie.UseIndexOfYSymbol_ForXValue)
                            {
                                ConfigurationError = true;
                                var message =
                                    "You cannot run using Burst mode, you need to use the index table over the Y-Axis array";
                                ShowError(message);
                                return;
                            }
                        }
                    }
                    break;
                // Plot mode pairs single values, so both symbols must be configured and neither
                // may be a whole array. An array element passes because IsAnArrayElement exempts
                // it.
                case PlotMode.Plot:
                    if (!serie.SymbolForXAxisConfigured || !serie.SymbolForYAxisConfigured)
                    {
                        ConfigurationError = true;
                        var message = string.Empty;
                        if (!serie.SymbolForXAxisConfigured)
                        {
                            message = "The symbol for X-Axis is not configured";
                        }
                        else if (!serie.SymbolForYAxisConfigured)
                        {
                            message = "The symbol for Y-Axis is not configured";
                        }
                        ShowError(message);
                        return;
                    }

                    if (serie.SymbolForXAxisConfigured && serie.SymbolForXAxis.IsArray &&
                        !serie.SymbolForXAxis.IsAnArrayElement)
                    {
                        ConfigurationError = true;
                        var message = "The symbol for X-Axis is an array";
                        ShowError(message);
                        return;
                    }

                    if (serie.SymbolForYAxisConfigured && serie.SymbolForYAxis.IsArray &&
                        !serie.SymbolForYAxis.IsAnArrayElement)
                    {
                        ConfigurationError = true;
                        var message = "The symbol for Y-Axis is an array";
                        ShowError(message);
                        return;
                    }

                    // Unlike the checks above, this one does not return, but ConfigurationError
                    // stays set. The series is then not sized below, and updates are ignored.
                    if (BufferSize <= 0)
                    {
                        ConfigurationError = true;
                        var message = "Wrong Buffer Size";
                        ShowError(message);
                    }

                    break;
            }

            // A mode other than Burst or Plot skips every check and arrives here with no error. On
            // success, the error display is cleared and the series is sized and bound for the run.
            if (!ConfigurationError)
            {
                var view = this.ControlView as CustomXYGraphView;
                if (view != null)
                {
                    view.HideError();
                }

                InitDefaultValues();
            }
        }

        /// <summary>
        /// Does nothing when the view is not a CustomXYGraphView; the failure is then visible only
        /// through ConfigurationError.
        /// </summary>
        private void ShowError(string message)
        {
            var view = this.ControlView as CustomXYGraphView;
            if (view != null)
            {
                view.ShowError(message);
            }
        }

        /// <summary>
        /// Only clears the error display. Series data and run state remain until the next Start.
        /// </summary>
        public override void Stop()
        {
            var view = this.ControlView as CustomXYGraphView;
            if (view != null)
            {
                view.HideError();
            }
        }

        /// <summary>
        /// The decision uses the axis state at call time, so all the dropped symbols go one way.
        /// Assignment is queued on the dispatcher. In the full-axes case, removal from the node is
        /// queued while the alert is shown at once as a modal dialog.
        /// </summary>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            var serie = CurrentSerie;

            if (!serie.SymbolForXAxisConfigured || !serie.SymbolForYAxisConfigured)
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    AddSymbolsToGraph(symbols);
                }));
            }
            else
            {
                Dispatcher.BeginInvoke((Action)(() =>
                {
                    this.ControlModel.GetNode().RemoveSymbols(symbols);
                }));
                var alertWindowAddSymbol = new AlertWindow
                                               {
                                                   Owner = Definitions.MainWindow,
                                                   Message =
                                                       "The X and Y axis are already configured. It is not possible to add other symbol."
                                               };
                alertWindowAddSymbol.ShowDialog();

                // Refreshes the path bindings after the dialog closes; the axis symbols themselves
                // are unchanged.
                OnPropertyChanged("SymbolInXAxisPath");
                OnPropertyChanged("SymbolInYAxisPath");
            }
        }

        /// <summary>
        /// Matches by path, so a symbol assigned to both axes is cleared from both. PlotMode is not
        /// recomputed here.
        /// </summary>
        public override void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            var serie = CurrentSerie;

            foreach (var symbol in symbols)
            {
                if (serie.SymbolForXAxis != null && serie.SymbolPathForXAxis.Equals(symbol.Path))
                {
                    serie.SymbolForXAxis = null;
                }
                if (serie.SymbolForYAxis != null && serie.SymbolPathForYAxis.Equals(symbol.Path))
                {
                    serie.SymbolForYAxis = null;
                }
            }

            OnPropertyChanged("SymbolInXAxisPath");
            OnPropertyChanged("SymbolInYAxisPath");
        }

        /// <summary>
        /// Builds a content element holding the control type attributes, a definitions element with
        /// size, axis, mode and style settings as attributes, and a symbolseries element with one
        /// serie element carrying the two symbol paths. LINQ to XML drops an attribute whose value
        /// is null, so a null title is simply absent.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            var content = new XElement("content");
            var definitions = new XElement("definitions");
            var symbolSeries = new XElement("symbolseries");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            // Size comes from the view, so a view must be attached when saving.
            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);

            definitions.SetAttributeValue("XAxisFrom", XAxisFrom);
            definitions.SetAttributeValue("XAxisTo", XAxisTo);
            definitions.SetAttributeValue("XAxisStep", XAxisStep);
            definitions.SetAttributeValue("UseLogarithmicScaleForXAxis", UseLogarithmicScaleForXAxis);
            definitions.SetAttributeValue("XAxisTitle", XAxisTitle);
            definitions.SetAttributeValue("ShowMinorTicksForXAxis", ShowMinorTicksForXAxis);
            definitions.SetAttributeValue("ShowMajorTicksForXAxis", ShowMajorTicksForXAxis);
            definitions.SetAttributeValue("ShowMinorGridlinesForXAxis", ShowMinorGridlinesForXAxis);
            definitions.SetAttributeValue("ShowMajorGridlinesForXAxis", ShowMajorGridlinesForXAxis);
            definitions.SetAttributeValue("ShowGridStripesForXAxis", ShowGridStripesForXAxis);

            definitions.SetAttributeValue("YAxisFrom", YAxisFrom);
            definitions.SetAttributeValue("YAxisTo", YAxisTo);
            definitions.SetAttributeValue("YAxisStep", YAxisStep);
            definitions.SetAttributeValue("UseLogarithmicScaleForYAxis", UseLogarithmicScaleForYAxis);
            definitions.SetAttributeValue("YAxisTitle", YAxisTitle);
            definitions.SetAttributeValue("ShowMinorTicksForYAxis", ShowMinorTicksForYAxis);
            definitions.SetAttributeValue("ShowMajorTicksForYAxis", ShowMajorTicksForYAxis);
            definitions.SetAttributeValue("ShowMinorGridlinesForYAxis", ShowMinorGridlinesForYAxis);
            definitions.SetAttributeValue("ShowMajorGridlinesForYAxis", ShowMajorGridlinesForYAxis);
            definitions.SetAttributeValue("ShowGridStripesForYAxis", ShowGridStripesForYAxis);

            definitions.SetAttributeValue("ChartTitle", ChartTitle);
            definitions.SetAttributeValue("UseIndexTable", UseIndexTable);
            definitions.SetAttributeValue("UseIndexOfXSymbol_ForYValue", UseIndexOfXSymbol_ForYValue);
            definitions.SetAttributeValue("UseIndexOfYSymbol_ForXValue", UseIndexOfYSymbol_ForXValue);
            definitions.SetAttributeValue("PlotMode", PlotMode);
            definitions.SetAttributeValue("BufferSize", BufferSize);
            definitions.SetAttributeValue("PlotModeType", PlotModeType);
            definitions.SetAttributeValue("EraseTrace", EraseTrace);
            definitions.SetAttributeValue("Color", Color);
            definitions.SetAttributeValue("ColorBrush", this.ColorBrush);

            definitions.SetAttributeValue("ShowTooltip", ShowTooltip);
            definitions.SetAttributeValue("ShowArea", ShowArea);
            definitions.SetAttributeValue("ShowPoints", ShowPoints);
            definitions.SetAttributeValue("ShowLine", ShowLine);

            // An axis with no symbol is saved with an empty path rather than left out.
            var serie = new XElement("serie");
            serie.SetAttributeValue("SymbolPathForXAxis",
                                    CurrentSerie.SymbolForXAxis == null ? string.Empty : CurrentSerie.SymbolPathForXAxis);
            serie.SetAttributeValue("SymbolPathForYAxis",
                                    CurrentSerie.SymbolForYAxis == null ? string.Empty : CurrentSerie.SymbolPathForYAxis);

            symbolSeries.Add(serie);
            content.Add(definitions);
            content.Add(symbolSeries);

            return content;
        }

        /// <summary>
        /// Detaches the view's event handlers and does nothing without a CustomXYGraphView.
        /// </summary>
        public override void Close()
        {
            var view = this.ControlView as CustomXYGraphView;
            if (view != null) view.UnsubscribeEvents();
        }

        /// <summary>
        /// Updates the specified symbol .
        /// </summary>
        /// <param name="update">The update.</param>
        public override void Update(ControlUpdate update)
        {
            // Updates are dropped while the last Start failed its checks. SuspendUpdates defers
            // chart redraws until the block ends, so the many per-element invalidations below lead
            // to one redraw.
            if (!ConfigurationError)
            {
                var currentSerie = CurrentSerie;
                using (MainChart.SuspendUpdates())
                {
                    switch (PlotMode)
                    {
                        case PlotMode.Burst:
                            UpdateBurstMode(update, currentSerie);
                            break;
                        case PlotMode.Plot:
                            UpdatePlotMode(update, currentSerie);
                            break;
                    }
                }
            }
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Rebuilds every chart visual from the current property values. The new scatter series has
        /// no data bound until InitDefaultValues runs next, which Start does.
        /// </summary>
        public void ReloadProperties()
        {
            InitXYChartProperties();
        }

        /// <summary>
        /// InitDefaultValues runs before the swap, so the series is cleared and sized from the
        /// symbols as they were before swapping. PlotMode is not recomputed.
        /// </summary>
        public void SwapSymbolsBetweenAxis()
        {
            var tempX = CurrentSerie.SymbolForXAxis;
            var tempY = CurrentSerie.SymbolForYAxis;

            InitDefaultValues();

            CurrentSerie.SymbolForXAxis = tempY;
            CurrentSerie.SymbolForYAxis = tempX;

            OnPropertyChanged("SymbolInXAxisPath");
            OnPropertyChanged("SymbolInYAxisPath");
        }

        /// <summary>
        /// Only updates Color. The chart series keep their old colour until AddDefaultSeries runs
        /// again.
        /// </summary>
        public void SetColor()
        {
            Color = ColorBrush != null ? ColorBrush.Color : Colors.Blue;
        }

        #endregion
        #region Private methods

        /// <summary>
        ///     Call the constructor for all variables
        /// </summary>
        private void InitProperties()
        {
            // A fresh serie starts with no symbols. The data series is created once here and
            // reused by every run.
            CurrentSerie = new XYSymbolSerie();
            ConfigurationError = false;
            // The command's action is empty and it can always execute.
            ButtonCommand = new DelegateCommand<object>(ExecuteButtonCommand, CanExecuteButtonCommand);

            xyValues = new XyDataSeries<double, double>();
        }

        /// <summary>
        /// Notifies only PlotModeName; the PlotMode property itself raises no notice.
        /// </summary>
        private void SetPlotMode(PlotMode plotMode)
        {
            PlotModeName = string.Empty;
            switch (plotMode)
            {
                case PlotMode.Burst:
                    PlotModeName = BurstModeText;
                    break;
                case PlotMode.Plot:
                    PlotModeName = PlotModeText;
                    break;
            }

            OnPropertyChanged("PlotModeName");
        }

        /// <summary>
        /// Factory defaults are Burst mode, a 200-point buffer, points with tooltips, both axes
        /// from 0 to 100 with step 10, grid stripes on X only, linear scales and a blue trace.
        /// </summary>
        private void SetInitialAxisValues()
        {
            PlotMode = PlotMode.Burst;
            PlotModeType = PlotModeType.Strip;

            BufferSize = 200;

            EraseTrace = false;
            ShowArea = false;
            ShowPoints = true;
            ShowLine = false;
            ShowTooltip = true;

            XAxisFrom = 0.0;
            XAxisTo = 100.0;
            XAxisStep = 10.0;
            XAxisTitle = string.Empty;
            ShowMajorGridlinesForXAxis = true;
            ShowMinorGridlinesForXAxis = true;
            ShowMinorTicksForXAxis = true;
            ShowMajorTicksForXAxis = true;
            ShowGridStripesForXAxis = true;

            YAxisFrom = 0.0;
            YAxisTo = 100.0;
            YAxisStep = 10.0;
            YAxisTitle = string.Empty;
            ShowMajorGridlinesForYAxis = true;
            ShowMinorGridlinesForYAxis = true;
            ShowMinorTicksForYAxis = true;
            ShowMajorTicksForYAxis = true;
            ShowGridStripesForYAxis = false;

            ColorBrush = new SolidColorBrush(Colors.Blue);
            SetColor();

            UseLogarithmicScaleForXAxis = false;
            UseLogarithmicScaleForYAxis = false;

            ChartTitle = "X vs Y Chart";
        }

        /// <summary>
        ///     Init XYChar with the updated definitions
        /// </summary>
        private void InitXYChartProperties()
        {
            // Old axes and annotations are cleared first so a rebuild does not stack duplicate
            // quadrant lines. Axes are created before ranges and styling are applied to them. The
            // whole rebuild runs under SuspendUpdates so the chart redraws once.
            using (MainChart.SuspendUpdates())
            {
                MainChart.XAxes.Clear();
                MainChart.YAxes.Clear();
                MainChart.Annotations.Clear();

                SetAxes();
                AddNumericCoordinates();

                SetAxesProperties();

                AddDefaultSeries();
                AddConstantLinesToDefineQuadrants();
            }
        }

        /// <summary>
        ///     Set the Axis kind
        /// </summary>
        private void SetAxes()
        {
            // A logarithmic axis is used when requested. It is held as NumericAxis, so the same
            // styling code below applies to both kinds.
            NumericAxis numericXAxis;
            if (UseLogarithmicScaleForXAxis)
            {
                numericXAxis = new SciChart.Charting.Visuals.Axes.LogarithmicAxis.LogarithmicNumericAxis();
            }
            else
            {
                numericXAxis = new NumericAxis();
            }

            NumericAxis numericYAxis;
            if (UseLogarithmicScaleForYAxis)
            {
                numericYAxis = new SciChart.Charting.Visuals.Axes.LogarithmicAxis.LogarithmicNumericAxis();
            }
            else
            {
                numericYAxis = new NumericAxis();
            }

            numericYAxis.AxisAlignment = AxisAlignment.Left;

            MainChart.XAxis = numericXAxis;
            MainChart.YAxis = numericYAxis;
        }

        /// <summary>
        ///     Set the properties of the Axes
        /// </summary>
        private void SetAxesProperties()
        {
            // The as-casts skip styling for an axis of any other type.
            var xAxis = MainChart.XAxis as NumericAxis;
            var yAxis = MainChart.YAxis as NumericAxis;

            if (xAxis != null)
            {
                xAxis.AxisTitle = XAxisTitle;
                xAxis.TitleFontSize = 14;
                xAxis.DrawMinorTicks = ShowMinorTicksForXAxis;
                xAxis.DrawMajorTicks = ShowMajorTicksForXAxis;
                xAxis.DrawMajorGridLines = ShowMajorGridlinesForXAxis;
                xAxis.DrawMinorGridLines = ShowMinorGridlinesForXAxis;
                xAxis.DrawMajorBands = ShowGridStripesForXAxis;
                xAxis.MaxAutoTicks = 10;
                xAxis.MinorsPerMajor = 3;
            }

            if (yAxis != null)
            {
                yAxis.AxisTitle = YAxisTitle;
                yAxis.TitleFontSize = 14;
                yAxis.DrawMinorTicks = ShowMinorTicksForYAxis;
                yAxis.DrawMajorTicks = ShowMajorTicksForYAxis;
                yAxis.DrawMajorGridLines = ShowMajorGridlinesForYAxis;
                yAxis.DrawMinorGridLines = ShowMinorGridlinesForYAxis;
                yAxis.DrawMajorBands = ShowGridStripesForYAxis;
                yAxis.MaxAutoTicks = 10;
                yAxis.MinorsPerMajor = 3;
            }
        }

        /// <summary>
        ///     Set the values for the X and Y Axis
        /// </summary>
        private void AddNumericCoordinates()
        {
            // The saved From and To values become each axis's initial visible range.
            var xAxisRange = new SciChart.Data.Model.DoubleRange(XAxisFrom, XAxisTo);
            var yAxisRange = new SciChart.Data.Model.DoubleRange(YAxisFrom, YAxisTo);

            MainChart.XAxis.VisibleRange = xAxisRange;
            MainChart.YAxis.VisibleRange = yAxisRange;
        }

        /// <summary>
        ///     Initialise the values for the default serie
        /// </summary>
        private void AddDefaultSeries()
        {
            // Builds a scatter series with 5-pixel round markers in the current Color. The chart's
            // series list is cleared before adding it, so the chart holds exactly one.
            CurrentVisualSerie = new XyScatterRenderableSeries();
            SetNewSeriesCommonProperties();
            CurrentVisualSerie.Stroke = Color;
            CurrentVisualSerie.StrokeThickness = 1;

            var pointMarker = new EllipsePointMarker
                                  {
                                      Width = 5,
                                      Height = 5,
                                      Fill = Color,
                                      StrokeThickness = 1.5,
                                      Stroke = Color
                                  };


            (CurrentVisualSerie as XyScatterRenderableSeries).PointMarker = pointMarker;

            MainChart.RenderableSeries.Clear();
            MainChart.RenderableSeries.Add(CurrentVisualSerie);
        }

        /// <summary>
        ///     Set the common properties for the new serie
        /// </summary>
        private void SetNewSeriesCommonProperties()
        {
            // Turns anti-aliasing off and disables resampling, so every sample is drawn as stored.
            CurrentVisualSerie.AntiAliasing = false;
            CurrentVisualSerie.ResamplingMode = SciChart.Data.Numerics.ResamplingMode.None;
        }

        /// <summary>
        /// Black 2-pixel lines at Y = 0 and X = 0 split the plot into quadrants. They sit at zero
        /// in data terms, so they move with the axes.
        /// </summary>
        private void AddConstantLinesToDefineQuadrants()
        {
            var horizontalLine = new HorizontalLineAnnotation();
            var verticalLine = new VerticalLineAnnotation();

            horizontalLine.Stroke = Brushes.Black;
            verticalLine.Stroke = Brushes.Black;
            horizontalLine.StrokeThickness = 2;
            verticalLine.StrokeThickness = 2;
            horizontalLine.HorizontalAlignment = HorizontalAlignment.Stretch;
            horizontalLine.Y1 = 0;
            verticalLine.X1 = 0;

            MainChart.Annotations.Add(horizontalLine);
            MainChart.Annotations.Add(verticalLine);
        }

        private void ExecuteButtonCommand(object arg)
        {
        }

        private bool CanExecuteButtonCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// Adds the symbols to graph.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        private void AddSymbolsToGraph(IEnumerable<ProbeSymbol> symbols)
        {
            // Each symbol fills the first free axis, X before Y, and once both are taken further
            // symbols are not assigned. For example, adding A then B puts A on X and B on Y.
            foreach (var newSymbol in symbols)
            {
                if (!CurrentSerie.SymbolForXAxisConfigured)
                {
                    CurrentSerie.SymbolForXAxis = newSymbol;
                }
                else if (!CurrentSerie.SymbolForYAxisConfigured)
                {
                    CurrentSerie.SymbolForYAxis = newSymbol;
                }

                // The mode follows the X symbol when it is set, otherwise the Y symbol. A whole
                // array (IsArray and not an array element) selects Burst, and anything else
                // selects Plot. With neither axis set, the mode is NotApplied.
                if (CurrentSerie.SymbolForXAxisConfigured || CurrentSerie.SymbolForYAxisConfigured)
                {
                    if (CurrentSerie.SymbolForXAxisConfigured)
                    {
                        PlotMode = (CurrentSerie.SymbolForXAxis.IsArray && !CurrentSerie.SymbolForXAxis.IsAnArrayElement)
                                       ? PlotMode.Burst
                                       : PlotMode.Plot;
                    }
                    else
                    {
                        PlotMode = (CurrentSerie.SymbolForYAxis.IsArray && !CurrentSerie.SymbolForYAxis.IsAnArrayElement)
                                       ? PlotMode.Burst
                                       : PlotMode.Plot;
                    }
                }
                else
                {
                    PlotMode = PlotMode.NotApplied;
                }

                // Bindings are refreshed after each symbol. PlotModeName is notified through the
                // PlotMode setter.
                OnPropertyChanged("PlotModeType");
                OnPropertyChanged("SymbolInXAxisPath");
                OnPropertyChanged("SymbolInYAxisPath");
            }
        }

        /// <summary>
        /// Inits the default values.
        /// </summary>
        private void InitDefaultValues()
        {
            // Clearing first makes every run start from an empty series. The samples appended
            // below are zero placeholders that the update methods overwrite by index.
            xyValues.Clear();

            switch (PlotMode)
            {
                case PlotMode.Burst:
                    // The series is sized from whichever configured symbol is a whole array, with
                    // X checked first. When both axes hold whole arrays, the longer array sets the
                    // length.
                    if (CurrentSerie.SymbolForXAxisConfigured && CurrentSerie.SymbolForXAxis.IsArray && !CurrentSerie.SymbolForXAxis.IsAnArrayElement)
                    {
                        // For example, a 16-element X array and a 10-element Y array give length
                        // 16, capacity 17 and 16 zero samples.
                        var length = CurrentSerie.SymbolForXAxis.GetArrayTotalLength();
                        if (CurrentSerie.SymbolForYAxisConfigured && CurrentSerie.SymbolForYAxis.IsArray && !CurrentSerie.SymbolForYAxis.IsAnArrayElement)
                        {
                            length = Math.Max(length, CurrentSerie.SymbolForYAxis.GetArrayTotalLength());
                        }

                        // Create a FIFO DataSeries with capacity equal to the longest array total length plus and extra element to differentiate when you need to wrap to zero
                        xyValues.FifoCapacity = length + 1;

                        // Append values to the DataSeries
                        for (var index = 0; index < length; index++)
                        {
                            xyValues.Append(0.0, 0.0);
                        }
                    }
                    else if (CurrentSerie.SymbolForYAxisConfigured && CurrentSerie.SymbolForYAxis.IsArray && !CurrentSerie.SymbolForYAxis.IsAnArrayElement)
                    {
                        // Create a FIFO DataSeries with capacity equal to the Y-Array total length plus and extra element to differentiate when you need to wrap to zero
                        xyValues.FifoCapacity = CurrentSerie.SymbolForYAxis.GetArrayTotalLength() + 1;

                        // Append values to the DataSeries
                        for (var index = 0; index < CurrentSerie.SymbolForYAxis.GetArrayTotalLength(); index++)
                        {
                            xyValues.Append(0.0, 0.0);
                        }
                    }
                    // A Burst run with no whole-array symbol leaves the series empty.
                    break;
                case PlotMode.Plot:
                    // Each slot gets one sample and one point holder, so slot k in PlotPoints
                    // matches sample k in the series. With BufferSize 200, that gives 200 zero
                    // samples in a series of capacity 201.
                    PlotPoints = new List<XYPlotModePoint>(BufferSize);
                    
                    // Create a FIFO DataSeries with capacity equal to the buffer size plus and extra element to differentiate when you need to wrap to zero
                    xyValues.FifoCapacity = BufferSize + 1;

                    // Initializes the plot points
                    for (var index = 0; index < BufferSize; index++)
                    {
                        // Append values to the DataSeries
                        xyValues.Append(0.0, 0.0);

                        // Add new points
                        PlotPoints.Add(new XYPlotModePoint());
                    }
                    break;
            }

            // Binds the series to the scatter created by AddDefaultSeries. This step needs the
            // chart layout to have been built already.
            CurrentVisualSerie.DataSeries = XyValues;
        }
        /// <summary>
        /// Because of the else-if, a symbol assigned to both axes updates only X. An axis whose
        /// flag is set has been filled with indexes by the other axis, so its own updates are
        /// skipped.
        /// </summary>
        private void UpdateBurstMode(ControlUpdate update, XYSymbolSerie currentSerie)
        {
            // Check if the updated symbol is the symbol selected for the X-Axis
            if (currentSerie.SymbolForXAxisConfigured && currentSerie.SymbolPathForXAxis.Equals(update.Symbol.Path))
            {
                if (!_xAxisWasUpdated)
                {
                    UpdateValuesForXAxis(update);
                }     
            }

            // Check if the updated symbol is the symbol selected for the Y-Axis
            else if (currentSerie.SymbolForYAxisConfigured && currentSerie.SymbolPathForYAxis.Equals(update.Symbol.Path))
            {
                if (!_yAxisWasUpdated)
                {
                    UpdateValuesForYAxis(update);
                }
            }
        }

        /// <summary>
        /// Updates the graph with the new values of the Y-Axis array
        /// </summary>
        /// <param name="update">The update to process</param>
        private void UpdateValuesForYAxis(ControlUpdate update)
        {
            // Reset the index counter
            var i = 0;
            // Walks the raw bytes one element at a time, and element i goes to sample i. For
            // example, a 4-byte element type with a 12-byte value gives offsets 0, 4 and 8 and
            // samples 0, 1 and 2.
            for (var offset = 0; offset < update.Value.Length; offset += update.Symbol.SizeInBytes)
            {
                // Read one of the value of the symbol
                var valueBytes = new byte[update.Symbol.SizeInBytes];
                Array.Copy(update.Value, offset, valueBytes, 0, update.Symbol.SizeInBytes);

                // Convert the bytes to the appropriate data type
                var formattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, valueBytes, ControlModel.GetNode());

                // Try to parse the formatted value to Double
                double newValue;
                // A value that is null, unparsable or NaN leaves sample i unchanged, but i still
                // advances so later elements keep their positions. Double.Equals, unlike ==,
                // treats NaN as equal to NaN, so this test does catch NaN.
                if (formattedValue != null && double.TryParse(formattedValue.ToString(), out newValue) &&
                    !newValue.Equals(double.NaN))
                {
                    // Updates the array sample with the new value
                    xyValues.YValues[i] = newValue;

                    // Check if you need to update the X-values with the index of the array
                    if (CurrentSerie.UseIndexTable && CurrentSerie.UseIndexOfYSymbol_ForXValue)
                    {
                        // Update the X array value used the index counter
                        xyValues.XValues[i] = i;

                        // Flag that indicates that the X-Axis array was already updated
                        _xAxisWasUpdated = true;
                    }

                    // Send a notification to the graph that an update is done
                    XyValues.InvalidateParentSurface(RangeMode.None);
                }

                // Increase the index counter
                i++;
            }
        }

        /// <summary>
        /// Updates the graph with the new values of the X-Axis array
        /// </summary>
        /// <param name="update">The update to process</param>
        private void UpdateValuesForXAxis(ControlUpdate update)
        {
            // Reset the index counter
            var i = 0;
            // Mirrors UpdateValuesForYAxis with the axes swapped. Element i sets the X of sample
            // i, and with the index option on, the Y of sample i becomes i, which blocks Y-array
            // updates for the rest of the run.
            for (var offset = 0; offset < update.Value.Length; offset += update.Symbol.SizeInBytes)
            {
                // Read one of hte values of the symbol
                var valueBytes = new byte[update.Symbol.SizeInBytes];
                Array.Copy(update.Value, offset, valueBytes, 0, update.Symbol.SizeInBytes);

                // Convert the bytes to the appropriate data type
                var formattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, valueBytes, ControlModel.GetNode());

                // Try to parse the formatted value to Double
                double newValue;
                // Follows the same skip rule as the Y method: a failed or NaN element keeps its
                // old X but still uses up its index.
                if (formattedValue != null && double.TryParse(formattedValue.ToString(), out newValue) &&
                    !newValue.Equals(double.NaN))
                {
                    // Updates the array sample with the new value
                    xyValues.XValues[i] = newValue;

                    // Check if you need to update the Y-values with the index of the array
                    if (CurrentSerie.UseIndexTable && CurrentSerie.UseIndexOfXSymbol_ForYValue)
                    {
                        // Update the Y array value used the index counter
                        xyValues.YValues[i] = i;

                        // Flag that indicates that the Y-Axis array was already updated
                        _yAxisWasUpdated = true;
                    }

                    // Send a notification to the graph that an update is done
                    XyValues.InvalidateParentSurface(RangeMode.None);
                }

                // Increase the index counter
                i++;
            }
        }

        /// <param name="update">The update.</param>
        /// <param name="currentSerie">The currentSerie.</param>
        private void UpdatePlotMode(ControlUpdate update, XYSymbolSerie currentSerie)
        {
            // Convert the bytes to the appropriate data type
            var formattedValue = Definitions.GetFormattedValue(update.Symbol.DataType, update.Symbol.SizeInBytes, update.Value);

            // Checks if the current index position is still inside the buffer
            if (_currentPlotIndex < BufferSize)
            {
                // The point holder of the current slot collects that slot's X and Y as they
                // arrive.
                var plotPoint = PlotPoints[_currentPlotIndex];
                // Try to parse the value to double
                double newValue;
                // Only a parsable, non-NaN value that differs from the last value on its axis can
                // add a point. Repeats are ignored, so an unchanging signal draws nothing new.
                if (plotPoint != null && double.TryParse(formattedValue.ToString(), out newValue) && !newValue.Equals(double.NaN))
                {
                    // Check if the updated symbol is the symbol configured for the X-Axis
                    if (currentSerie.SymbolForXAxisConfigured && currentSerie.SymbolPathForXAxis.Equals(update.Symbol.Path))
                    {
                        // Check if the new value for the X-Axis is different than the last value
                        if (!_lastUpdatedXValue.Equals(newValue))
                        {
                            // Trace after Start: X = 1 arrives with Y still NaN, so only the
                            // slot's X is stored. Y = 2 then arrives with X known, so (1, 2) is
                            // written to slot 0 and the index moves to 1. A later X = 3 writes (3,
                            // 2) to slot 1.
                            _lastUpdatedXValue = newValue;
                            plotPoint.X = _lastUpdatedXValue;

                            // Check if already arrived a new value for the Y-Axis
                            if (!_lastUpdatedYValue.Equals(double.NaN))
                            {
                                // Check if it is necessary to erase the trace
                                if (_pendingEraseTrace)
                                {
                                    // Erase and restart the trace
                                    _pendingEraseTrace = false;
                                    // Clearing rebuilds the zero samples and a new PlotPoints
                                    // list. The point written next still comes from plotPoint and
                                    // the last Y, so it lands in the fresh series at the current
                                    // slot, which is 0 right after a wrap.
                                    InitDefaultValues();
                                }

                                // Add the new points of the serie
                                xyValues.XValues[_currentPlotIndex] = plotPoint.X;
                                xyValues.YValues[_currentPlotIndex] = _lastUpdatedYValue;
                                XyValues.InvalidateParentSurface(RangeMode.None);
                                // Advancing past the last slot, to an index equal to BufferSize,
                                // sends the next update to the wrap branch below.
                                _currentPlotIndex++;
                            }
                        }
                    }

                    // Check if the updated symbol is the symbol configured for the Y-Axis
                    else if (currentSerie.SymbolForYAxisConfigured && currentSerie.SymbolPathForYAxis.Equals(update.Symbol.Path))
                    {
                        // Check if the new value for the Y-Axis is different than the last value
                        if (!_lastUpdatedYValue.Equals(newValue))
                        {
                            // Same pairing as the X branch, with the new Y joined to the last X.
                            _lastUpdatedYValue = newValue;
                            plotPoint.Y = _lastUpdatedYValue;

                            // Check if already arrived a new value for the X-Axis
                            if (!_lastUpdatedXValue.Equals(double.NaN))
                            {
                                // Check if it is necessary to erase the trace
                                if (_pendingEraseTrace)
                                {
                                    // Erase and restart the trace
                                    _pendingEraseTrace = false;
                                    InitDefaultValues();
                                }

                                // Add the new points of the serie
                                xyValues.XValues[_currentPlotIndex] = _lastUpdatedXValue;
                                xyValues.YValues[_currentPlotIndex] = plotPoint.Y;
                                XyValues.InvalidateParentSurface(RangeMode.None);
                                _currentPlotIndex++;
                            }
                        }
                    }
                }
            }
            else
            {
                // The update reaching this branch is used only to wrap: it is not parsed or drawn,
                // and the next change is written to slot 0. For example, with BufferSize 200,
                // slots 0 to 199 fill, one update resets the index, and the one after that writes
                // slot 0.
                _currentPlotIndex = 0;
                // If configured EraseTrace then we set the flag to erase the trace
                if (EraseTrace)
                {
                    // Erasing is deferred until the next drawn point, so the old trace stays
                    // visible until new data replaces it.
                    _pendingEraseTrace = true;
                }
            }
        }

        #endregion
    }
}
