/*
 * Serves as the view model for a time-based line chart: it keeps axis ranges, scaling settings and
 * update settings, turns probe symbols into paired data and SciChart line series, and writes its
 * state to XML. AddSymbolsToControl builds one container per symbol in Series and one visual
 * series view model in VisualSeriesCollectionObj, and removal and update later find entries by
 * symbol path. The constructor fills only collections, colors and scaling defaults.
 * InitDefaultGraphicalLayout then sets axis defaults and pushes them to the chart surface, so the
 * control view must already expose one. Start turns the chosen update frequency into milliseconds
 * for the model, and OnRequestSeriesToUpdate copies the current sample count, update style and X
 * offset onto every series before returning them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.Related;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Model.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.Views;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs.TimeBased;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;
using SciChart.Data.Numerics;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.TimeBased.ViewModel
{
    /// <summary>
    /// Returns itself from GetScaleProperties, so the scaling properties below are the ones callers
    /// read through IScaleProperties.
    /// </summary>
    public class TBChart_ViewModel : IControlViewModel, ITimeBasedChartProperties, IScaleProperties
    {
        #region private fields
        private const int Default_XAxis_To = 10;
        private const int Default_XAxis_From = 0;
        private const int Default_XAxis_Step = 1;
        private const UpdateFrequency Default_UpdateFreq = UpdateFrequency.Ms50;
        private const int Default_UpdateFreqInMS = 50;
        private const int Default_MaxNumSamples = 100;

        /// <summary>
        /// Each axis range is split into 10 major divisions, and each major division into 5 minor
        /// ones; the delta properties divide by these counts.
        /// </summary>
        private const int MAJOR_GRIDLINESCOUNT = 10;
        private const int MINOR_GRIDLINESCOUNT = 5;

        private double xAxisFrom;
        private double xAxisTo;
        private double primaryYAxisFrom;
        private double primaryYAxisTo;

        /// <summary>
        /// Scaling settings for value-based graphs, filled from CustomControl defaults by
        /// InitScaleProperties and written out by GetXMLStructure.
        /// </summary>
        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;
        private int decimalPlaces;
        private int leadingZeroes;

        /// <summary>
        /// Palette for new line series, picked by the current number of visual series; see
        /// GetSeriesColor.
        /// </summary>
        private List<SolidColorBrush> defaultColors;

        private string xAxis_Legend;
        private string yAxis_Legend;

        private UpdateStyle _typeOfUpdateStyle;
        private ObservableCollection<IChartSeriesViewModel> _visualSeriesCollectionObj;
        private DoubleRange _yVisibleRange;
        private DoubleRange _xVisibleRange;

        private int _maxNumSamples;
        private UpdateFrequency _updateRateInMs;

        #endregion

        #region constructor

        /// <summary>
        /// Only collections, colors, update style and scaling are set here; axis ranges and label
        /// providers stay unset until InitDefaultGraphicalLayout runs.
        /// </summary>
        public TBChart_ViewModel()
            : base()
        {
            InitProperties();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Holds one entry per symbol, added and removed together with the matching container in
        /// Series, so both collections stay the same length.
        /// </summary>
        public ObservableCollection<IChartSeriesViewModel> VisualSeriesCollectionObj
        {
            get { return _visualSeriesCollectionObj; }
            set
            {
                _visualSeriesCollectionObj = value;
                OnPropertyChanged("VisualSeriesCollectionObj");
            }
        }

        /// <summary>
        /// One container per added symbol, linking its path, data model, line series and visual
        /// view model; lookups compare Path with string equality.
        /// </summary>
        public Collection<Chart_SymbolSeries> Series { get; set; }

        /// <summary>
        /// Returns null when the control view is not an IGraphView, and every axis helper below
        /// dereferences the result without a null check.
        /// </summary>
        public SciChartSurface ChartMainObject
        {
            get
            {
                IGraphView graphView =
                    ControlView as IGraphView;

                return graphView != null ? graphView.ChartMainObject : null;
                
            }
        }

        public UpdateStyle TypeOfUpdateStyle
        {
            get { return _typeOfUpdateStyle; }
            set
            {
                _typeOfUpdateStyle = value;

                // IsFlipCoordinates is computed from this value, so its change is raised here as
                // well.
                OnPropertyChanged("IsFlipCoordinates");
                OnPropertyChanged("TypeOfUpdateStyle");
            }
        }

        public bool IsFlipCoordinates
        {
            get
            {
                bool styleResult = false;

                var updateStyle = TypeOfUpdateStyle;

                // Coordinates are flipped only for Sweep.
                if (updateStyle == UpdateStyle.Sweep)
                    styleResult = true;

                return styleResult;
            }
        }

        /// <summary>
        /// Raises no change notification and does not touch the axis; a new value reaches the X
        /// range only on the next SetXAxisProperties call, such as from Start or ReloadProperties.
        /// </summary>
        public int MaxNumSamples
        {
            get { return _maxNumSamples; }

            set
            {
                _maxNumSamples = value;
            }
        }

        /// <summary>
        /// Holds the enum choice, not a number; GetUpdateRateInMs converts it to milliseconds
        /// whenever a number is needed.
        /// </summary>
        public UpdateFrequency UpdateRateInMs
        {
            get { return _updateRateInMs; }

            set
            {
                _updateRateInMs = value;
            }
        }

        public bool EraseTrace { get; set; }

        public Charts_AxisLabelProvider_XAxis LabelProvider_XAxis { get; set; }
        public Charts_AxisLabelProvider_YAxis LabelProvider_YAxis { get; set; }

        /// <summary>
        /// Raises the change every time, even for an equal range, and also raises the Y deltas
        /// because they are derived from the primary Y bounds.
        /// </summary>
        public DoubleRange YVisibleRange
        {
            get { return _yVisibleRange; }
            set
            {
                _yVisibleRange = value;
                OnPropertyChanged("YVisibleRange");

                OnPropertyChanged("YAxisMajorDelta");
                OnPropertyChanged("YAxisMinorDelta");
            }
        }

        public DoubleRange XVisibleRange
        {
            get { return _xVisibleRange; }
            set
            {
                // Uses DoubleRange equality so that setting an identical range raises no
                // notifications.
                if (!value.Equals(_xVisibleRange))
                {
                    _xVisibleRange = value;
                    OnPropertyChanged("XVisibleRange");

                    OnPropertyChanged("XAxisMajorDelta");
                    OnPropertyChanged("XAxisMinorDelta");
                }
            }
        }

        /// <summary>
        /// Every assignment rebuilds the X visible range and axis settings, so the chart surface
        /// must be available when this is set.
        /// </summary>
        public double XAxisFrom
        {
            get { return xAxisFrom; }
            set
            {
                xAxisFrom = value;
                SetXAxisProperties();
            }
        }

        public double XAxisTo
        {
            get { return xAxisTo; }
            set
            {
                xAxisTo = value;
                SetXAxisProperties();
            }
        }

        /// <summary>
        /// Goes through SetYAxisProperties, which applies the range only when the upper bound is
        /// greater than the lower one.
        /// </summary>
        public double PrimaryYAxisFrom
        {
            get { return primaryYAxisFrom; }
            set
            {
                primaryYAxisFrom = value;
                SetYAxisProperties();
            }
        }

        public double PrimaryYAxisTo
        {
            get { return primaryYAxisTo; }
            set
            {
                primaryYAxisTo = value;

                SetYAxisProperties();
            }
        }

        /// <summary>
        /// Computed on each read; the XVisibleRange setter raises its change so bound axes pick up
        /// the new spacing.
        /// </summary>
        public double XAxisMajorDelta
        {
            get { return GetMajorDelta_X(); }
        }

        public double XAxisMinorDelta
        {
            get { return GetMinorDelta_X(); }
        }

        /// <summary>
        /// With the Y range 0 to 100 this gives 10 per major division, and YAxisMinorDelta gives 2.
        /// </summary>
        public double YAxisMajorDelta
        {
            get { return GetMajorDelta_Y(); }
        }

        public double YAxisMinorDelta
        {
            get { return GetMinorDelta_Y(); }
        }

        /// <summary>
        /// Scaling factor to be applied for value-based graphs.\n Range: Any valid double
        /// </summary>
        public double ScalingFactor
        {
            get { return scalingFactor; }

            set
            {
                if (scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                }
            }
        }

        /// <summary>
        /// Scaling offset to be applied for value-based graphs.\n Range: Any valid double
        /// </summary>
        public double ScalingOffset
        {
            get { return scalingOffset; }

            set
            {
                if (scalingOffset != value)
                {
                    scalingOffset = value;
                    OnPropertyChanged("ScalingOffset");
                }
            }
        }

        /// <summary>
        /// Scaling format to be applied for value-based graphs.
        /// </summary>
        public string ScalingFormat
        {
            get { return scalingFormat; }

            set
            {
                if (scalingFormat != value)
                {
                    scalingFormat = value;
                    OnPropertyChanged("ScalingFormat");
                }
            }
        }

        /// <summary>
        /// Decimal places to be displayed for value-based graphs.
        /// </summary>
        public int DecimalPlaces
        {
            get { return decimalPlaces; }

            set
            {
                if (decimalPlaces != value)
                {
                    decimalPlaces = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

        /// <summary>
        /// Leading zeroes to be displayed for value-based graphs.
        /// </summary>
        public int LeadingZeroes
        {
            get { return leadingZeroes; }

            set
            {
                if (leadingZeroes != value)
                {
                    leadingZeroes = value;
                    OnPropertyChanged("LeadingZeroes");
                }
            }
        }

        [CLSCompliant(false)]
        public IGraphView GraphView
        {
            get
            {
                return ControlView as IGraphView;
            }
        }

        public string XAxis_Legend
        {
            get
            {
                return xAxis_Legend;
            }

            set
            {
                // A null or empty legend is ignored and the previous text stays, so a legend
                // cannot be cleared through this setter.
                if (!string.IsNullOrEmpty(value))
                {
                    xAxis_Legend = value;
                    OnPropertyChanged("XAxis_Legend");
                }
            }
        }

        public string YAxis_Legend
        {
            get
            {
                return yAxis_Legend;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    yAxis_Legend = value;
                    OnPropertyChanged("YAxis_Legend");
                }
            }
        }

        #endregion

        #region IControlViewModel Interface Members

        /// <summary>
        /// Assigns VisualSeriesCollectionObj before the palette is built, and GetSeriesColor needs
        /// both, so both must exist before the first symbol is added.
        /// </summary>
        public void InitProperties()
        {
            Series = new Collection<Chart_SymbolSeries>();

            VisualSeriesCollectionObj = new ObservableCollection<IChartSeriesViewModel>();

            // Sweep is the default, which also turns coordinate flipping on.
            TypeOfUpdateStyle = UpdateStyle.Sweep;

            EraseTrace = false;

            InitDefaultColors();
            InitScaleProperties();
        }

        /// <summary>
        /// Axis defaults are written first, then the X and Y settings are applied explicitly, then
        /// the X label provider gets the update interval; the label providers must exist before
        /// SetPropertiesOnTimeLabelProvider, which skips a null X provider.
        /// </summary>
        public override void InitDefaultGraphicalLayout()
        {
            LabelProvider_XAxis = new Charts_AxisLabelProvider_XAxis() { TimeScale = TimeScale.s };
            LabelProvider_YAxis = new Charts_AxisLabelProvider_YAxis();

            SetInitialGeneralValues();
            SetInitialAxisValues();

            SetXAxisProperties();
            SetYAxisProperties();

            SetPropertiesOnTimeLabelProvider();
        }

        /// <summary>
        /// Refreshes the X range so a changed MaxNumSamples takes effect before sampling starts;
        /// ControlModel must be a TBChart_Model or the call fails.
        /// </summary>
        public override void Start(SettingsType settingsType)
        {
            SetXAxisProperties();

            var updateRateMs = GetUpdateRateInMs(UpdateRateInMs);

            (ControlModel as TBChart_Model).Start(updateRateMs);
        }

        /// <summary>
        /// Maps each listed frequency to its interval in milliseconds, for example S5 to 5000 and
        /// M2 to 120000.
        /// </summary>
        private int GetUpdateRateInMs(UpdateFrequency updateRateInMs)
        {
            // Any value without a case falls back to 50 ms, the same interval as Ms50.
            int updRateInMs = Default_UpdateFreqInMS;
            switch (updateRateInMs)
            {
                case UpdateFrequency.Ms50:
                    updRateInMs = Default_UpdateFreqInMS;
                    break;

                case UpdateFrequency.Ms100:
                    // Ms100 reuses the default sample count, 100, as the interval in
                    // milliseconds.
                    updRateInMs = Default_MaxNumSamples;
                    break;

                case UpdateFrequency.Ms200:
                    updRateInMs = 200;
                    break;

                case UpdateFrequency.Ms500:
                    updRateInMs = 500;
                    break;

                case UpdateFrequency.S1:
                    updRateInMs = 1000;
                    break;

                case UpdateFrequency.S2:
                    updRateInMs = 2000;
                    break;

                case UpdateFrequency.S5:
                    updRateInMs = 5000;
                    break;

                case UpdateFrequency.S10:
                    updRateInMs = 10000;
                    break;

                case UpdateFrequency.S20:
                    updRateInMs = 20000;
                    break;

                case UpdateFrequency.S30:
                    updRateInMs = 30000;
                    break;

                case UpdateFrequency.S60:
                    updRateInMs = 60000;
                    break;

                case UpdateFrequency.M2:
                    updRateInMs = 120000;
                    break;

                case UpdateFrequency.M5:
                    updRateInMs = 300000;
                    break;

                case UpdateFrequency.M10:
                    updRateInMs = 600000;
                    break;

                case UpdateFrequency.M30:
                    updRateInMs = 1800000;
                    break;
            }

            return updRateInMs;
        }

        /// <summary>
        /// Like Start, this expects ControlModel to be a TBChart_Model.
        /// </summary>
        public override void Stop()
        {
            (ControlModel as TBChart_Model).Stop();
        }

        /// <summary>
        /// Each symbol gets a new data series, a colored line series and a visual view model, and
        /// the change is raised once after the loop. An existing path is not checked, so adding the
        /// same symbol twice creates two entries.
        /// </summary>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (ProbeSymbol symbol in symbols)
            {
                // Color comes from the count of visual series before this one is added, so the
                // first symbol gets red and the second blue.
                SymbolSeries serie = new SymbolSeries(symbol, ChartMainObject);
                Chart_SymbolSeries seriesContainer = new Chart_SymbolSeries();

                FastLineRenderableSeries tbSerieR2DObj = GetNewSeries(symbol);

                ChartSeriesViewModel serieVisualObj = new ChartSeriesViewModel(serie.XyValues,
                                                                               tbSerieR2DObj);

                serie.Symbol = symbol;
                serie.TypeOfUpdateStyle = TypeOfUpdateStyle;
                serie.MaxNumSamples = MaxNumSamples;
                // Hands the data series two callbacks into this view model, so it can move the X
                // visible range and retitle the X axis while running.
                serie.SetVisibleRange = SetVisibleRange;
                serie.SetXAxisTitle = SetXAxisTitle;

                seriesContainer.Path = symbol.Path;
                seriesContainer.SeriesModel = serie;
                seriesContainer.SeriesView = tbSerieR2DObj;
                seriesContainer.VisualSeriesViewModel = serieVisualObj;

                VisualSeriesCollectionObj.Add(serieVisualObj);

                Series.Add(seriesContainer);
            }

            OnPropertyChanged("VisualSeriesCollectionObj");
        }

        /// <summary>
        /// Removes the first container whose path matches, along with its visual view model;
        /// symbols with no match are skipped.
        /// </summary>
        public override void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (ProbeSymbol symbol in symbols)
            {
                Chart_SymbolSeries serie = FoundSymbolSeries(symbol.Path);

                if (serie != null)
                {
                    VisualSeriesCollectionObj.Remove(serie.VisualSeriesViewModel);
                    Series.Remove(serie);
                }
            }

            OnPropertyChanged("VisualSeriesCollectionObj");
        }

        /// <summary>
        /// Replaces the symbol on every container with a matching path, not just the first, and
        /// raises no notification.
        /// </summary>
        public override void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
            foreach (ProbeSymbol symbol in symbols)
            {
                foreach (Chart_SymbolSeries serie in Series)
                {
                    if (serie.Path.Equals(symbol.Path))
                    {
                        serie.SeriesModel.Symbol = symbol;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a content element with the control type attributes, a definitions child holding
        /// size, axis, scaling, update and legend settings, and a symbolseries child with one serie
        /// per container. XElement.SetAttributeValue drops an attribute whose value is null, so a
        /// null format or legend is left out.
        /// </summary>
        public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            XElement content = new XElement("content");
            XElement def = new XElement("definitions");
            XElement symbolSeriesXelement = new XElement("symbolseries");

            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            def.SetAttributeValue("Width", ControlView.Width);
            def.SetAttributeValue("Height", ControlView.Height);

            def.SetAttributeValue("TypeOfUpdateStyle", TypeOfUpdateStyle);
            def.SetAttributeValue("MaxNumSamples", MaxNumSamples);
            def.SetAttributeValue("EraseTrace", EraseTrace);

            def.SetAttributeValue("XAxisFrom", XAxisFrom);
            def.SetAttributeValue("XAxisTo", XAxisTo);
            def.SetAttributeValue("PrimaryYAxisFrom", PrimaryYAxisFrom);
            def.SetAttributeValue("PrimaryYAxisTo", PrimaryYAxisTo);

            def.SetAttributeValue("ScalingFactor", ScalingFactor);
            def.SetAttributeValue("ScalingOffset", ScalingOffset);
            def.SetAttributeValue("ScalingFormat", ScalingFormat);
            def.SetAttributeValue("DecimalPlaces", DecimalPlaces);
            def.SetAttributeValue("LeadingZeroes", LeadingZeroes);

            def.SetAttributeValue("UpdateRateInMs", UpdateRateInMs);

            def.SetAttributeValue("XAxis_Legend", XAxis_Legend);
            def.SetAttributeValue("YAxis_Legend", YAxis_Legend);

            // Each serie stores its path plus a seriesmodel child (erase, samples, style, X
            // offset) and a seriesview child (stroke color and thickness).
            foreach (Chart_SymbolSeries serie in Series)
            {
                XElement serieModel = new XElement("seriesmodel");
                XElement serieView = new XElement("seriesview");
                XElement mainElement = new XElement("serie");

                mainElement.SetAttributeValue("Path", serie.Path);

                serieModel.SetAttributeValue("EraseTrace", serie.SeriesModel.EraseTrace);
                serieModel.SetAttributeValue("MaxNumSamples", serie.SeriesModel.MaxNumSamples);
                serieModel.SetAttributeValue("TypeOfUpdateStyle", serie.SeriesModel.TypeOfUpdateStyle);
                serieModel.SetAttributeValue("XAxisOffset", serie.SeriesModel.XAxisOffset);

                serieView.SetAttributeValue("LineStroke", serie.SeriesView.Stroke);
                serieView.SetAttributeValue("LineStrokeThickness", serie.SeriesView.StrokeThickness);

                mainElement.Add(serieModel);
                mainElement.Add(serieView);

                symbolSeriesXelement.Add(mainElement);
            }

            content.Add(def);
            content.Add(symbolSeriesXelement);

            return content;
        }

        /// <summary>
        /// Unsubscribes view events only when the view is a TBChart_View; any other view is left as
        /// it is.
        /// </summary>
        public override void Close()
        {
            TBChart_View chartView =
                ControlView as TBChart_View;

            if (chartView != null)
            {
                chartView.UnsubscribeEvents();
            }
        }

        /// <summary>
        /// Reapplies both axes and the label provider from the values already stored, with the same
        /// order as InitDefaultGraphicalLayout but without resetting defaults.
        /// </summary>
        public void ReloadProperties()
        {
            SetXAxisProperties();
            SetYAxisProperties();
            SetPropertiesOnTimeLabelProvider();
        }

        /// <summary>
        /// The settings are copied onto the series objects themselves, which are the same instances
        /// held in Series, so the containers see them too.
        /// </summary>
        public SeriesToUpdateResponse OnRequestSeriesToUpdate()
        {
            string id = "TBChart";

            SeriesToUpdateResponse seriesToUpdate = new SeriesToUpdateResponse(id);

            Collection<ISymbolSeries> series = GetCurrentSeries();

            // Casts each ISymbolSeries to SymbolSeries, which holds for series built by
            // AddSymbolsToControl.
            foreach (SymbolSeries serie in series)
            {
                serie.MaxNumSamples = MaxNumSamples;
                serie.TypeOfUpdateStyle = TypeOfUpdateStyle;
                // The cast truncates toward zero, so an XAxisFrom of 2.9 gives an offset of 2 and
                // -1.5 gives -1.
                serie.XAxisOffset = (int) XAxisFrom;
            }

            seriesToUpdate.SeriesToBeUpdated = series;
            seriesToUpdate.UpdateMode = TypeOfUpdateStyle;
            seriesToUpdate.EraseTrace = EraseTrace;

            return seriesToUpdate;
        }

        public IScaleProperties GetScaleProperties()
        {
            return this;
        }

        #endregion

        /// <summary>
        /// Assumes the chart X axis is a NumericAxis; another axis type leaves xAxis null.
        /// </summary>
        private void SetXAxisTitle(string title)
        {
            NumericAxis xAxis = ChartMainObject.XAxis as NumericAxis;

            xAxis.AxisTitle = title;
        }

        /// <summary>
        /// Callback used by each data series to shift the X window, for example to 200 to 300 as
        /// samples arrive.
        /// </summary>
        private void SetVisibleRange(double xMin, double xMax)
        {
            XVisibleRange = new DoubleRange(xMin, xMax);
        }

        /// <summary>
        /// With From 0 and To 100 the range becomes 0 to 100; with equal bounds or To below From
        /// nothing changes, keeping the previous range and axis flags.
        /// </summary>
        private void SetYAxisProperties()
        {
            if (PrimaryYAxisTo > primaryYAxisFrom)
            {
                // Mixes the property getter for the upper bound with the raw field for the lower
                // one; both read the same stored values.
                YVisibleRange = new DoubleRange(primaryYAxisFrom, PrimaryYAxisTo);
                var yAxis = ChartMainObject.YAxis as NumericAxis;

                yAxis.DrawMinorTicks = false;
                yAxis.DrawMinorGridLines = false;

                yAxis.DrawMajorGridLines = true;
            }
        }

        /// <summary>
        /// The range runs from XAxisFrom up to MaxNumSamples, so with defaults it is 0 to 100.
        /// </summary>
        private void SetXAxisProperties()
        {
            XVisibleRange = new DoubleRange(XAxisFrom, MaxNumSamples);

            var xAxis = ChartMainObject.XAxis as NumericAxis;

            // X shows minor ticks but no minor gridlines, while Y turns both off.
            xAxis.DrawMinorTicks = true;
            xAxis.DrawMinorGridLines = false;

            xAxis.DrawMajorGridLines = true;
        }

        private double GetMinorDelta_X()
        {
            return GetMajorDelta_X() / MINOR_GRIDLINESCOUNT;
        }

        private double GetMinorDelta_Y()
        {
            return GetMajorDelta_Y() / MINOR_GRIDLINESCOUNT;
        }

        private double GetMajorDelta_Y()
        {
            return (PrimaryYAxisTo - PrimaryYAxisFrom) / MAJOR_GRIDLINESCOUNT;
        }

        /// <summary>
        /// Integer division before the result becomes a double: 100 samples give 10, and 105
        /// samples also give 10, with minor deltas of 2.
        /// </summary>
        private double GetMajorDelta_X()
        {
            return MaxNumSamples / MAJOR_GRIDLINESCOUNT;
        }

        /// <summary>
        /// XAxisFrom and XAxisTo go through their setters and so apply the X axis before
        /// MaxNumSamples is set; InitDefaultGraphicalLayout applies it again afterwards.
        /// </summary>
        private void SetInitialAxisValues()
        {
            UpdateRateInMs = Default_UpdateFreq;

            XAxisFrom = Default_XAxis_From;
            XAxisTo = Default_XAxis_To;

            MaxNumSamples = Default_MaxNumSamples;

            // Writing the fields directly avoids running SetYAxisProperties on a half-set range;
            // the caller applies the Y axis once both bounds are in place.
            primaryYAxisFrom = GraphDefinitions.YAxisFromDefaultValue;
            primaryYAxisTo = GraphDefinitions.YAxisToDefaulttValue;
        }

        /// <summary>
        /// Uses the setters, so each value that differs from the current one raises a change.
        /// </summary>
        private void InitScaleProperties()
        {
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces;
        }

        private void SetInitialGeneralValues()
        {
        }

        /// <summary>
        /// Lines are drawn one pixel wide, without anti-aliasing or resampling, in the next palette
        /// color.
        /// </summary>
        private FastLineRenderableSeries GetNewSeries(ProbeSymbol symbol)
        {
            FastLineRenderableSeries newSerie = new FastLineRenderableSeries();

            SolidColorBrush color = GetSeriesColor();

            newSerie.Stroke = color.Color;
            newSerie.StrokeThickness = 1;

            newSerie.AntiAliasing = false;

            newSerie.ResamplingMode = ResamplingMode.None;

            return newSerie;
        }

        private SolidColorBrush GetSeriesColor()
        {
            // With 10 palette entries, the eleventh and every later series gets the first color,
            // red. Since the index is the current count, removing series can make new ones reuse
            // colors.
            if (VisualSeriesCollectionObj.Count >= defaultColors.Count)
                return defaultColors[0];

            return defaultColors[VisualSeriesCollectionObj.Count];
        }

        private void InitDefaultColors()
        {
            defaultColors = new List<SolidColorBrush>()
                                    {
                                        Brushes.Red, Brushes.Blue, Brushes.Lime,
                                        Brushes.Yellow, Brushes.Magenta, Brushes.Gray,
                                        Brushes.Black, Brushes.Cyan, Brushes.Purple,
                                        Brushes.Peru
                                    };
        }

        /// <summary>
        /// Returns the first container whose path equals symbolPath, or null when none matches or
        /// Series is null.
        /// </summary>
        private Chart_SymbolSeries FoundSymbolSeries(string symbolPath)
        {
            Chart_SymbolSeries found = null;

            if (Series != null)
            {
                foreach (Chart_SymbolSeries serie in Series)
                {
                    if (serie.Path.Equals(symbolPath))
                    {
                        found = serie;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Builds a new collection, so callers can change its membership without affecting Series,
        /// though the series objects are shared.
        /// </summary>
        private Collection<ISymbolSeries> GetCurrentSeries()
        {
            Collection<ISymbolSeries> seriesCollection = new Collection<ISymbolSeries>();

            foreach (Chart_SymbolSeries serie in Series)
            {
                seriesCollection.Add(serie.SeriesModel);
            }

            return seriesCollection;
        }

        private void SetPropertiesOnTimeLabelProvider()
        {
            if (LabelProvider_XAxis != null)
            {
                // Gives the label provider the interval in milliseconds, for example 50 for Ms50;
                // nothing happens before the provider is created.
                LabelProvider_XAxis.SelectedFrequency = GetUpdateRateInMs(UpdateRateInMs);
                LabelProvider_XAxis.TimeScale = TimeScale.s;
            }
        }
    }
}
