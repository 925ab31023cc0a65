/*
 * Backs an XY chart on a SciChart surface: it turns probe symbols into chart series, keeps the
 * visible axis ranges, saves its settings to XML, hands its series models to a runtime update
 * request and toggles a pause state. Each symbol added gets a series model, a renderable series
 * and a series view model; the view model goes into VisualSeriesCollectionObj and the bundle into
 * Series, and adds and removes keep these two collections in step. The constructor runs
 * InitProperties, which must come before any other call because it creates both collections and
 * the color list. InitDefaultGraphicalLayout then applies axis defaults, and the Start/Stop pair
 * brackets runtime mode.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Common.Settings;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Model;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Model.Common;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Views;
using Caltalix.Ucprobe.Infrastructure.Model;
using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;
using Caltalix.Ucprobe.Infrastructure.Resources;
using Caltalix.Ucprobe.Infrastructure.Resources.Language;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Graphs;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Microsoft.Practices.Prism.Commands;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;
using SciChart.Data.Numerics;
using XyGraph = Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Model.XyGraph;
using InfrastructureResources = Caltalix.Ucprobe.Infrastructure.Resources.Language.Infrastructure;


#endregion

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.ViewModel
{
    /// <summary>
    /// This class represents the base chart.
    /// </summary>
    [CLSCompliant(false)]
    public class XyGraphViewModel : IControlViewModel, IGraphServices, IGraphUIBehavior,
                                            IScaleProperties
    {
        #region Fields

        /// <summary>
        /// Tag stamped on every SeriesToUpdateResponse built in OnRequestSeriesToUpdate.
        /// </summary>
        private const string EventAggregatorRequesterId = "GraphViewModel";
        /// <summary>
        /// Start of the X range; an int here, while the X end is a double.
        /// </summary>
        private int xAxisFrom;
        private double xAxisTo;
        private double primaryYAxisFrom;
        private double primaryYAxisTo;
        /// <summary>
        /// Backing field for PauseButtonImage, which shows the Pause image while updates run and
        /// the Run image while paused.
        /// </summary>
        private BitmapSource pauseButtonImage;
        /// <summary>
        /// Pause toggle state: starts true in InitProperties and is flipped and passed to the model
        /// on each button press.
        /// </summary>
        private bool isUpdateAllowed;

        /// <summary>
        /// Scale settings exposed through IScaleProperties, which GetScaleProperties returns as
        /// this object, and written to XML.
        /// </summary>
        private double scalingFactor;
        private double scalingOffset;
        private string scalingFormat;
        private int decimalPlaces;
        private int leadingZeroes;

        /// <summary>
        /// Palette indexed by the current series count in GetSeriesColor; filled by
        /// InitDefaultColors.
        /// </summary>
        private List<SolidColorBrush> defaultColors;

        private string xAxis_Legend;
        private string yAxis_Legend;
        private bool show_XAxisLabels;
        private bool showLegend;
        /// <summary>
        /// Series view models bound to the chart, held in step with Series so each entry has a
        /// matching Chart_SymbolSeries.
        /// </summary>
        private ObservableCollection<IChartSeriesViewModel> _visualSeriesCollectionObj;
        /// <summary>
        /// Visible Y range, set only by SetYAxisProperties when the bounds are in ascending order.
        /// </summary>
        private DoubleRange _yVisibleRange;
        private DoubleRange _xVisibleRange;
        /// <summary>
        /// Backing field for TypeOfUpdateStyle; its setter also re-aligns the axes.
        /// </summary>
        private UpdateStyle typeOfUpdateStyle;
        #endregion

        #region Constructor
        
        /// <summary>
        /// Calls InitProperties so both series collections, the command and the palette exist
        /// before anything else uses them.
        /// </summary>
        public XyGraphViewModel()
            :base()
        {
            InitProperties();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Collection the chart binds to; replacing it raises a change notification, and adding or
        /// removing items raises the collection's own events as well.
        /// </summary>
        public ObservableCollection<IChartSeriesViewModel> VisualSeriesCollectionObj
        {
            get
            {
                return _visualSeriesCollectionObj;
            }    
            set
            {
                _visualSeriesCollectionObj = value;
                OnPropertyChanged("VisualSeriesCollectionObj");
            }
        }

        /// <summary>
        /// Gets or sets the series.
        /// </summary>
        /// <value>The series.</value>
        public Collection<Chart_SymbolSeries> Series { get; set; }


        /// <summary>
        /// Chart surface of the attached view, or null when the view is not an IGraphView; callers
        /// that set axis properties check for null first.
        /// </summary>
        public SciChartSurface ChartMainObject
        {
            get
            {
                if (ControlView is IGraphView)
                {
                    return (ControlView as IGraphView).ChartMainObject;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the pause button image.
        /// </summary>
        /// <value>The pause button image.</value>
        public BitmapSource PauseButtonImage
        {
            // Raises a notification only when a different image reference is assigned.
            get { return pauseButtonImage; }
            set
            {
                if(pauseButtonImage != value)
                {
                    pauseButtonImage = value;

                    OnPropertyChanged("PauseButtonImage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the button command.
        /// </summary>
        /// <value>The button command.</value>
        public DelegateCommand<object> ButtonCommand { get; private set; }

        /// <summary>
        /// Specifies the type of update that will be applied to the chart.
        /// to write the data in it:
        /// If it is a Sweepmode then the data is written at the same initial position throughout the whole graph
        /// If it is a Phosphorsmode the data is moved to left side and the new data is written in the last samples of the Graph
        /// </summary>
        public UpdateStyle TypeOfUpdateStyle
        {
            // Setting the style raises no notification but immediately moves the Y axis side
            // through SetAxisPropertiesBasedOnUpdateStyle.
            get { return typeOfUpdateStyle; }
            set 
            { 
                typeOfUpdateStyle = value;

                // Has no effect while the chart surface is null, so InitDefaultGraphicalLayout
                // applies it again later.
                SetAxisPropertiesBasedOnUpdateStyle();
            }
        }


        /// <summary>
        /// Gets or sets the maximum number of points of the series.
        /// </summary>
        /// <value>The maximum number of samples.</value>
        public int MaxNumSamples { get; set; }

        /// <summary>
        /// Read when each series is created in GetNewSeries and again when settings are saved;
        /// GetXMLStructure assumes the existing series were built under the same value.
        /// </summary>
        public ChartType ChartType { get; set; }

        /// <summary>
        /// Passed to the update request and saved to XML.
        /// </summary>
        public bool EraseTrace { get; set; }


        /// <summary>
        /// Always raises a notification, even when the same range is assigned again.
        /// </summary>
        public DoubleRange YVisibleRange
        {
            get
            {
                return _yVisibleRange;
            }
            set
            {
                _yVisibleRange = value;
                OnPropertyChanged("YVisibleRange");
            }
        }


        /// <summary>
        /// Raises a notification only when the new range differs from the current one, so repeated
        /// callbacks from series models with the same bounds do not redraw.
        /// </summary>
        public DoubleRange XVisibleRange
        {
            get
            {
                return _xVisibleRange; 
            }
            set
            {
                if (!value.Equals(_xVisibleRange))
                {
                    _xVisibleRange = value;
                    OnPropertyChanged("XVisibleRange");
                }
            }
        }

        /// <summary>
        /// Each set recomputes XVisibleRange from this start and MaxNumSamples.
        /// </summary>
        public int XAxisFrom
        {
            get { return xAxisFrom; }
            set 
            {
                xAxisFrom = value;
                SetXAxisProperties();
            }
        }

        /// <summary>
        /// Stored and saved; assigning it also recomputes XVisibleRange, which is built from
        /// XAxisFrom and MaxNumSamples alone.
        /// </summary>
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
        /// Each set retries SetYAxisProperties, which applies the range only once To is greater
        /// than From.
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
        /// Plain stored value with no change notification.
        /// </summary>
        public UpdateFrequency UpdateRateInMs
        {
            get; set; 
        }

        /// <summary>
        /// Raises a notification only on a real change; the field starts at 0, so
        /// InitScaleProperties notifies unless the default is also 0.
        /// </summary>
        public double ScalingFactor
        {
            get { return scalingFactor; }
            set
            {
                if(scalingFactor != value)
                {
                    scalingFactor = value;
                    OnPropertyChanged("ScalingFactor");
                }
            }
        }

        public double ScalingOffset
        {
            get { return scalingOffset; }
            set
            {
                if(scalingOffset != value)
                {
                    scalingOffset = value;
                    OnPropertyChanged("ScalingOffset");
                }
            }
        }

        /// <summary>
        /// Compared by string value, so assigning equal text raises no notification.
        /// </summary>
        public string ScalingFormat
        {
            get { return scalingFormat; }
            set
            {
                if(scalingFormat != value)
                {
                    scalingFormat = value;
                    OnPropertyChanged("ScalingFormat");
                }
            }
        }

        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                if(decimalPlaces != value)
                {
                    decimalPlaces = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

        public int LeadingZeroes
        {
            get { return leadingZeroes; }
            set
            {
                if(leadingZeroes != value)
                {
                    leadingZeroes = value;
                    OnPropertyChanged("LeadingZeroes");
                }
            }
        }

        /// <summary>
        /// Null when the attached view does not implement IGraphView.
        /// </summary>
        public IGraphView GraphView { get { return ControlView as IGraphView; } }

        /// <summary>
        /// Null or empty text is ignored, so the previous title is kept.
        /// </summary>
        public string XAxis_Legend
        {
            get
            {
                return xAxis_Legend;
            }
            set
            {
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

        /// <summary>
        /// Always raises a notification, even when the value is the same.
        /// </summary>
        public bool Show_XAxisLabels
        {
            get
            {
                return show_XAxisLabels;
            }
            set
            {
                show_XAxisLabels = value;
                OnPropertyChanged("Show_XAxisLabels");
            }
        }

        /// <summary>
        /// Saved to XML as ShowLegend, separate from IsLegendVisible, which is always written as
        /// true.
        /// </summary>
        public bool ShowLegend
        {
            get { return showLegend; }
            set
            {
                showLegend = value;
                OnPropertyChanged("ShowLegend");            
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the properties.
        /// </summary>
        public void InitProperties()
        {
            // Both collections are created fresh here, so calling this again drops every existing
            // series.
            Series = new Collection<Chart_SymbolSeries>();
            VisualSeriesCollectionObj = new ObservableCollection<IChartSeriesViewModel>();
            // Goes through the property setter, which does nothing yet if no chart surface is
            // attached.
            TypeOfUpdateStyle = UpdateStyle.Sweep;
            EraseTrace = false;

            // Default sample count; AddSymbolsToControl may overwrite it when a whole array symbol
            // is added.
            MaxNumSamples = GraphDefinitions.MaxNumSamplesDefaultValue;

            PauseButtonImage = ResourceLocator.GetBitmapSource(InfrastructureResources.Toolbar_imgPause);

            // The command can run only when CanExecuteButtonCommand reports at least one series
            // and runtime mode.
            ButtonCommand = new DelegateCommand<object>(ExecuteButtonCommand, CanExecuteButtonCommand);
            // Updates start allowed, which matches the Pause image set just above.
            isUpdateAllowed = true;
            // The palette must exist before any series is added, because GetSeriesColor indexes
            // into it.
            InitDefaultColors();
            InitScaleProperties();
        }


        /// <summary>
        /// Puts the Y axis on the right for Sweep and on the left for any other style; the X axis
        /// is never flipped in either case.
        /// </summary>
        private void SetAxisPropertiesBasedOnUpdateStyle()
        {
            if(ChartMainObject != null)
            {
                switch(TypeOfUpdateStyle)
                {
                    case UpdateStyle.Sweep:
                        ChartMainObject.XAxis.FlipCoordinates = false;
                        ChartMainObject.YAxis.AxisAlignment = AxisAlignment.Right;
                        break;
                    default:
                        ChartMainObject.XAxis.FlipCoordinates = false;
                        ChartMainObject.YAxis.AxisAlignment = AxisAlignment.Left;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the default values for the different graphical objects of the control.
        /// </summary>
        public override void InitDefaultGraphicalLayout()
        {
            // Order matters: SetInitialAxisValues writes the Y bounds straight into the fields
            // without notifying, so the SetYAxisProperties call afterwards is what makes the
            // defaults visible.
            SetInitialGeneralValues();

            SetInitialAxisValues();
            SetXAxisProperties();
            // With the default Y bounds in ascending order this sets YVisibleRange; if To is not
            // greater than From the range stays as it was.
            SetYAxisProperties();
            // Re-applied here because the chart surface may now be available, when the earlier
            // setter call found none.
            SetAxisPropertiesBasedOnUpdateStyle();
        }

        /// <summary>
        /// Functions to be performed when the runtime mode of the control changes.
        /// </summary>
        /// <param name="settingsType"></param>
        public override void Start(SettingsType settingsType)
        {
            // Rebuilds the X range first so that any MaxNumSamples change made while adding array
            // symbols is shown before data starts to flow.
            SetXAxisProperties();
            (ControlModel as XyGraph).Start();
            // Makes the pause button re-check CanExecuteButtonCommand now that runtime mode has
            // changed.
            ButtonCommand.RaiseCanExecuteChanged();
        }


        /// <summary>
        /// Called when the control is stopping to change to runtime mode.
        /// </summary>
        public override void Stop()
        {
            (ControlModel as XyGraph).Stop();
            // Re-evaluates the pause button after leaving runtime mode, which disables it.
            ButtonCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called when series have been added.
        /// It is necessary to add a new series of the selected Probe symbol.
        /// It is also necessary to create a series model which will receive values when the Graph is updated and it will update its view.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            
            // Each symbol gets its own model, renderable series and view model, and these are
            // bundled into one Chart_SymbolSeries keyed by the symbol path.
            foreach(ProbeSymbol symbol in symbols)
            {
                //Create a new Model that will contain the way the data is shown in the graph
                SymbolSeries model = new SymbolSeries(symbol, ChartMainObject);

                //Create a new series controls that will compose all the data of the Seris.
                //The Series Model will be created too because the View model will never change during the whole cycle of the Control.
                Chart_SymbolSeries controlSerie = new Chart_SymbolSeries();
                // Called before the new view model is added, so GetSeriesColor uses the series
                // count before this add; for example, with two series already present the third
                // gets Lime.
                IRenderableSeries renderableSeries = GetNewSeries(symbol);
                
                // The view model wraps the model's XYValues, so values the model writes reach the
                // chart through this object.
                ChartSeriesViewModel renderableSeriesVM = new ChartSeriesViewModel(model.XYValues, renderableSeries);

                model.Symbol = symbol;
                model.TypeOfUpdateStyle = TypeOfUpdateStyle;

                // A whole array symbol (not a single element of one) resizes the graph to the full
                // array length, for example 256 samples for a 256-element array; that value then
                // applies to every later series, including the rest of this loop.
                if (symbol.IsArray && (!symbol.IsAnArrayElement))
                {
                    MaxNumSamples = symbol.GetArrayTotalLength();
                }

                // The graph-wide MaxNumSamples is copied here, and OnRequestSeriesToUpdate copies
                // it onto every model again, so all series end up sharing the last value.
                model.MaxNumSamples = MaxNumSamples;
                // Callbacks let the series model drive the X visible range and the X axis title
                // while it runs.
                model.SetVisibleRange = SetVisibleRange;
                model.SetXAxisTitle = SetXAxisTitle;

                controlSerie.Path = symbol.Path;
                controlSerie.SeriesModel = model;
                controlSerie.SeriesView = renderableSeries;
                controlSerie.VisualSeriesViewModel = renderableSeriesVM;

                // The view model and the bundle are added together; RemoveSymbolsToControl relies
                // on the bundle holding this same view model instance to remove it.
                VisualSeriesCollectionObj.Add(renderableSeriesVM);

                Series.Add(controlSerie);
            }
            // Raised once after the loop, in addition to the collection events raised by each Add.
            OnPropertyChanged("VisualSeriesCollectionObj");
        }


        /// <summary>
        /// Called when series have been removed.
        /// It is necessary to remove the series of the selected Probe symbol that correspond to the changed.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void RemoveSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
        {
            // Symbols whose path has no series are skipped; for each symbol only the first series
            // with that path is removed.
            foreach(ProbeSymbol symbol in symbols)
            {
                // Lookup by exact path string; returns null when there is no match.
                Chart_SymbolSeries s = FoundSymbolSeries(symbol.Path);
                if (s != null)
                {
                    // Removes the view model from the chart collection before the bundle, so both
                    // collections stay paired.
                    VisualSeriesCollectionObj.Remove(s.VisualSeriesViewModel);
                    Series.Remove(s);
                }
            }
            // Notifies once after all removals.
            OnPropertyChanged("VisualSeriesCollectionObj");
        }

        /// <summary>
        /// Called when series have been changed.
        /// It is necessary to update the value of the Symbol in the model that composes the view.
        /// </summary>
        /// <param name="symbols">The symbols.</param>
        public override void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
        {
            //To update the symbols in the control it is necesary to iterate aroudn the series. 
            //When found the serie that symbol corresponds to the control series it is necesary to update it.
            foreach(ProbeSymbol symbol in symbols)
            {
                // Unlike removal, no break is used here, so every series whose path matches gets
                // the new symbol object.
                foreach (Chart_SymbolSeries serie in Series)
                {
                    // Path comparison uses string.Equals, which is ordinal and case-sensitive.
                    if(serie.Path.Equals(symbol.Path))
                    {
                        // Only the model's symbol is replaced; the renderable series and its color
                        // stay as they are.
                        serie.SeriesModel.Symbol = symbol;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the control xml structure.
        /// </summary>
        /// <param name="fileName">The name of the file that will contain the control.</param>
        /// <param name="isSaveAsCall">If </param>
        /// <returns></returns>
        public override System.Xml.Linq.XElement GetXMLStructure(string fileName, bool isSaveAsCall)
        {
            // Builds a content element holding definitions with the graph-wide settings and
            // symbolseries with one serie element per series, each holding its seriesmodel and
            // seriesview children.
            var content = new System.Xml.Linq.XElement("content");
            var definitions = new System.Xml.Linq.XElement("definitions");
            var symbolSeries = new System.Xml.Linq.XElement("symbolseries");

            // Control identity is taken from the model, and the size from the attached view.
            content.SetAttributeValue("ControlType", ControlModel.ControlType);
            content.SetAttributeValue("Type", ControlModel.SpecifigControlType);

            definitions.SetAttributeValue("Width", ControlView.Width);
            definitions.SetAttributeValue("Height", ControlView.Height);
            // X values are always recorded as sample numbers, whatever the model holds.
            definitions.SetAttributeValue("TypeOfXAxisValues", "SampleNumber");
            definitions.SetAttributeValue("TypeOfUpdateStyle", TypeOfUpdateStyle);
            definitions.SetAttributeValue("MaxNumSamples", MaxNumSamples);
            // Written as a constant true, next to ShowLegend, which holds the actual setting.
            definitions.SetAttributeValue("IsLegendVisible", true);
            definitions.SetAttributeValue("ChartType", ChartType);
            definitions.SetAttributeValue("EraseTrace", EraseTrace);
            definitions.SetAttributeValue("XAxisFrom", XAxisFrom);
            definitions.SetAttributeValue("XAxisTo", XAxisTo);
            // Step values are not stored on this object; the defaults are written instead.
            definitions.SetAttributeValue("XAxisStep", GraphDefinitions.XAxisStepDefaultValue);
            definitions.SetAttributeValue("PrimaryYAxisFrom", PrimaryYAxisFrom);
            definitions.SetAttributeValue("PrimaryYAxisTo", PrimaryYAxisTo);
            definitions.SetAttributeValue("PrimaryYAxisStep", GraphDefinitions.YAxisStepDefaultValue);
            definitions.SetAttributeValue("ScalingFactor", ScalingFactor);
            definitions.SetAttributeValue("ScalingOffset", ScalingOffset);
            definitions.SetAttributeValue("ScalingFormat", ScalingFormat);
            definitions.SetAttributeValue("DecimalPlaces", DecimalPlaces);
            definitions.SetAttributeValue("LeadingZeroes", LeadingZeroes);
            // Legend position is always written as InsideTopRight.
            definitions.SetAttributeValue("LegendPosition", "InsideTopRight");
            definitions.SetAttributeValue("ShowLegend", ShowLegend);
            definitions.SetAttributeValue("XAxis_Legend", XAxis_Legend);
            definitions.SetAttributeValue("YAxis_Legend", YAxis_Legend);
            definitions.SetAttributeValue("Show_XAxisLabels", Show_XAxisLabels);
            


            // Series are written in the order they were added, which is also the order in which
            // their colors were assigned.
            foreach(Chart_SymbolSeries serie in Series)
            {
                var serieModel = new System.Xml.Linq.XElement("seriesmodel");
                var serieView = new System.Xml.Linq.XElement("seriesview");
                var serie1 = new System.Xml.Linq.XElement("serie");

                serie1.SetAttributeValue("YAxisFrom", XAxisFrom);
                serie1.SetAttributeValue("YAxisStep", GraphDefinitions.XAxisStepDefaultValue);
                serie1.SetAttributeValue("YAxisTo", XAxisTo);
                serie1.SetAttributeValue("Path", serie.Path);

                //SeriewModel atributes
                serieModel.SetAttributeValue("EraseTrace", serie.SeriesModel.EraseTrace);
                // Per-series values come from the model, which OnRequestSeriesToUpdate last synced
                // with the graph settings.
                serieModel.SetAttributeValue("MaxNumSamples", serie.SeriesModel.MaxNumSamples);
                serieModel.SetAttributeValue("TypeOfUpdateStyle", serie.SeriesModel.TypeOfUpdateStyle);
                serieModel.SetAttributeValue("TypeOfXAxisValues", "SampleNumber");
                serieModel.SetAttributeValue("XAxisOffset", serie.SeriesModel.XAxisOffset);

                // The view attributes depend on the current ChartType: lines only, area only, or
                // points only.
                if(ChartType == ChartType.ChartLine)
                {
                    serieView.SetAttributeValue("ShowArea", false);
                    serieView.SetAttributeValue("ShowLine", true);
                    serieView.SetAttributeValue("ShowPoints", false);
                    serieView.SetAttributeValue("AreaFill", serie.SeriesView.Stroke);
                    serieView.SetAttributeValue("PointStroke", serie.SeriesView.Stroke);
                    serieView.SetAttributeValue("PointStrokeThickness", serie.SeriesView.StrokeThickness);
                    serieView.SetAttributeValue("PointFill", serie.SeriesView.Stroke);
                    serieView.SetAttributeValue("PointSize", GraphDefinitions.DefaultPointSize);
                }
                else if(ChartType == ChartType.ChartMountain)
                {
                    // The cast assumes the series was built as a mountain series by GetNewSeries;
                    // if ChartType changed after the series was created, mSerie is null and
                    // reading Fill throws.
                    SciChart.Charting.Visuals.RenderableSeries.FastMountainRenderableSeries mSerie = serie.SeriesView as SciChart.Charting.Visuals.RenderableSeries.FastMountainRenderableSeries;
                    serieView.SetAttributeValue("ShowArea", true);
                    serieView.SetAttributeValue("ShowLine", false);
                    serieView.SetAttributeValue("ShowPoints", false);
                    serieView.SetAttributeValue("AreaFill", mSerie.Fill);
                    serieView.SetAttributeValue("PointStroke", serie.SeriesView.Stroke);
                    serieView.SetAttributeValue("PointStrokeThickness", serie.SeriesView.StrokeThickness);
                    serieView.SetAttributeValue("PointFill", serie.SeriesView.Stroke);
                    serieView.SetAttributeValue("PointSize", GraphDefinitions.DefaultPointSize);
                }
                else
                {
                    // Any ChartType other than line or mountain is treated as scatter, matching
                    // the else branch in GetNewSeries; the point marker is expected to be the
                    // EllipsePointMarker that branch attaches.
                    var scatterPie = serie.SeriesView as XyScatterRenderableSeries;
                    // Point size is read from the marker width, which GetNewSeries set equal to
                    // its height.
                    SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker pointSpecification = scatterPie.PointMarker as SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker;
                    serieView.SetAttributeValue("ShowArea", false);
                    serieView.SetAttributeValue("ShowLine", false);
                    serieView.SetAttributeValue("ShowPoints", true);
                    serieView.SetAttributeValue("AreaFill", serie.SeriesView.Stroke);
                    serieView.SetAttributeValue("PointStroke", pointSpecification.Stroke);
                    serieView.SetAttributeValue("PointStrokeThickness", pointSpecification.StrokeThickness);
                    serieView.SetAttributeValue("PointFill", pointSpecification.Fill);
                    serieView.SetAttributeValue("PointSize", pointSpecification.Width);
                }

                // Line stroke and thickness are written for every chart type, and the point shape
                // is always Ellipse.
                serieView.SetAttributeValue("LineStroke", serie.SeriesView.Stroke);
                serieView.SetAttributeValue("LineStrokeThickness", serie.SeriesView.StrokeThickness);
                serieView.SetAttributeValue("HighlightingEnabled", false);
                serieView.SetAttributeValue("PointShape", "Ellipse");


                // Each serie holds its model attributes first, then its view attributes.
                serie1.Add(serieModel);
                serie1.Add(serieView);
                symbolSeries.Add(serie1);
            }

            // definitions comes before symbolseries in the result.
            content.Add(definitions);
            content.Add(symbolSeries);
            return content;
        }

        /// <summary>
        /// Closes control.
        /// </summary>
        public override void Close()
        {
            // Only a GraphView has events to release; any other view type is left alone.
            GraphView graphView = ControlView as GraphView;
            if (graphView != null) graphView.UnsubscribeEvents();
        }

        /// <summary>
        /// Reloads the control properies.
        /// </summary>
        public void ReloadProperties()
        {
            // Re-applies both axis ranges from the stored bounds, for example after the scale
            // settings have been edited.
            SetXAxisProperties();
            SetYAxisProperties();
        }

        /// <summary>
        /// Requests the series to be updated.
        /// </summary>
        /// <returns></returns>
        public SeriesToUpdateResponse OnRequestSeriesToUpdate()
        {
            // A new response object is built on each call, tagged with this view model's requester
            // id.
            var seriesResponse = new SeriesToUpdateResponse(EventAggregatorRequesterId);
            // The collection is new, but it holds the series model objects that the
            // Chart_SymbolSeries entries refer to.
            Collection<ISymbolSeries> series = GetCurrentSeries();
            // The foreach casts each item to SymbolSeries, which is the only model type
            // AddSymbolsToControl creates.
            foreach(SymbolSeries serie in series)
            {
                // Brings every model in line with the current graph settings before the update,
                // including series added before an array symbol changed MaxNumSamples.
                serie.MaxNumSamples = MaxNumSamples;
                serie.TypeOfUpdateStyle = TypeOfUpdateStyle;
                serie.XAxisOffset = XAxisFrom;
            }
            // The update mode and erase flag are copied from the graph as well, so the receiver
            // does not need to read each series.
            seriesResponse.SeriesToBeUpdated = series;
            seriesResponse.UpdateMode = TypeOfUpdateStyle;
            seriesResponse.EraseTrace = EraseTrace;
            return seriesResponse;
        }


        /// <summary>
        /// Gets the scale properties.
        /// </summary>
        /// <returns></returns>
        public IScaleProperties GetScaleProperties()
        {
            // The class implements IScaleProperties itself, so callers work on this object's
            // scaling values directly.
            return this;
        }

        #endregion

        /// <summary>
        /// Reached through the callback that AddSymbolsToControl hands to each series model; the
        /// cast assumes the chart's X axis is a NumericAxis.
        /// </summary>
        private void SetXAxisTitle(string title)
        {
            (ChartMainObject.XAxis as NumericAxis).AxisTitle = title;
        }

        /// <summary>
        /// Sets the visible range of the axis.
        /// </summary>
        /// <param name="xMin">The X min.</param>
        /// <param name="xMax">The X max.</param>
        private void SetVisibleRange(double xMin, double xMax)
        {
            // Goes through the XVisibleRange setter, so a range equal to the current one raises no
            // notification.
            XVisibleRange = new DoubleRange(xMin, xMax);
        }

        /// <summary>
        /// Sets the properties of the primary Y axis.
        /// </summary>
        private void SetYAxisProperties()
        {
            // Applied only for ascending bounds: From 0 and To 100 gives 0..100, while From 5 and
            // To 5 leaves YVisibleRange as it was.
            if (PrimaryYAxisTo > primaryYAxisFrom)
            {
                YVisibleRange = new DoubleRange(primaryYAxisFrom, PrimaryYAxisTo);
            }
        }

        /// <summary>
        /// Sets the properties of the X axis.
        /// </summary>
        private void SetXAxisProperties()
        {
            // The width comes from MaxNumSamples, not from XAxisTo: with XAxisFrom 10 and
            // MaxNumSamples 500, the range is 10..510.
            XVisibleRange = new DoubleRange(XAxisFrom, XAxisFrom + MaxNumSamples);
        }

        /// <summary>
        /// Set the initial values for the axis properties if they are not yet initialized.
        /// </summary>
        private void SetInitialAxisValues()
        {
            // The X values go through their setters, each of which rebuilds XVisibleRange.
            XAxisFrom = GraphDefinitions.XAxisFromDefaultValue;
            XAxisTo = GraphDefinitions.XAxisToDefaultValue;
            // The Y values are written to the fields, bypassing the setters, so no Y range is
            // applied until SetYAxisProperties is called.
            primaryYAxisFrom = GraphDefinitions.YAxisFromDefaultValue;
            primaryYAxisTo = GraphDefinitions.YAxisToDefaulttValue;
        }

        private void InitScaleProperties()
        {
            // Each setter raises a notification only if the default differs from the field's
            // current value.
            ScalingFactor = CustomControl.DefaultScaleFactor;
            ScalingOffset = CustomControl.DefaultOffsetValue;
            ScalingFormat = CustomControl.DefaultScaleFormat;
            LeadingZeroes = CustomControl.DefaultLeadingZeroes;
            DecimalPlaces = CustomControl.DefaultDecimalPlaces;
        }

        /// <summary>
        /// Sets the values of the properties of the control in the diagram.
        /// </summary>
        private void SetInitialGeneralValues()
        {

        }

        /// <summary>
        /// Creates new series.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <returns></returns>
        private IRenderableSeries GetNewSeries(ProbeSymbol symbol)
        {
            // A line chart gets a FastLineRenderableSeries, a mountain chart a filled
            // FastMountainRenderableSeries, and any other ChartType a scatter series with ellipse
            // markers.
            if(ChartType == ChartType.ChartLine)
            {
                // Each branch applies the shared settings first, then takes one palette color for
                // the stroke.
                FastLineRenderableSeries newSeries = new FastLineRenderableSeries();
                SetNewSeriesCommonProperties(newSeries);
                SolidColorBrush color = GetSeriesColor();
                newSeries.Stroke = color.Color;
                newSeries.StrokeThickness = GraphDefinitions.DefaultStrokeThickness;
                return newSeries;
            }
            else if(ChartType == ChartType.ChartMountain)
            {
                FastMountainRenderableSeries newSeries = new FastMountainRenderableSeries();
                SetNewSeriesCommonProperties(newSeries);
                SolidColorBrush color = GetSeriesColor();
                newSeries.Stroke = color.Color;
                newSeries.StrokeThickness = GraphDefinitions.DefaultStrokeThickness;
                // The fill uses the same brush as the stroke color, and the opacity of .5 keeps
                // overlapping mountains visible.
                newSeries.Fill = color;
                newSeries.Opacity = .5;

                return newSeries;
            }
            else
            {
                // Fallback for every ChartType other than line and mountain.
                XyScatterRenderableSeries newSeries = new XyScatterRenderableSeries();
                SetNewSeriesCommonProperties(newSeries);
                SolidColorBrush color = GetSeriesColor();
                newSeries.Stroke = color.Color;
                newSeries.StrokeThickness = GraphDefinitions.DefaultStrokeThickness;
                // The marker is a square-sized ellipse, DefaultPointSize wide and high, filled and
                // outlined in the series stroke color.
                var pointMarker = new SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker()
                {
                    Width = GraphDefinitions.DefaultPointSize,
                    Height = GraphDefinitions.DefaultPointSize,
                    Fill = newSeries.Stroke,
                    Stroke = newSeries.Stroke,
                    StrokeThickness = (double) GraphDefinitions.DefaultStrokeThickness
                };
                // GetXMLStructure later reads the point size, fill and stroke back from this
                // marker.
                newSeries.PointMarker = pointMarker;
                return newSeries;
            }
        }

        /// <summary>
        /// Sets the properties that are common to all series.
        /// </summary>
        /// <param name="newSeries">The new series.</param>
        private void SetNewSeriesCommonProperties(IRenderableSeries newSeries)
        {
            // Anti-aliasing is off for every series type.
            newSeries.AntiAliasing = false;
            // No resampling, so the chart draws every stored sample without reducing them.
            newSeries.ResamplingMode = ResamplingMode.None;
        }



        /// <summary>
        /// Gets the series color.
        /// </summary>
        /// <returns></returns>
        private SolidColorBrush GetSeriesColor()
        {
            //To decide the color of the lines. The series should have a different color among them.
            if (VisualSeriesCollectionObj.Count >= defaultColors.Count)
            {
                // Once the count reaches the palette size of 11, every further series gets the
                // first color, Red; for example, a twelfth series also draws red.
                return defaultColors[0];    
            }
            // The index equals the number of series already present: the first series gets Red,
            // the second Blue, and so on; Red also sits at index 8, so the ninth series draws red
            // as well.
            return defaultColors[VisualSeriesCollectionObj.Count];
        }

        /// <summary>
        /// Initializes the default colors.
        /// </summary>
        private void InitDefaultColors()
        {
            // Fixed palette of 11 brushes, read in order by GetSeriesColor.
            defaultColors = new List<SolidColorBrush>
                                {
                                    Brushes.Red,
                                    Brushes.Blue,
                                    Brushes.Lime,
                                    Brushes.Yellow,
                                    Brushes.Magenta,
                                    Brushes.Gray,
                                    Brushes.Black,
                                    Brushes.Cyan,
                                    Brushes.Red,
                                    Brushes.Purple,
                                    Brushes.Peru
                                };
        }


        /// <summary>
        /// Finds the index of the symbol series by symbol path.
        /// </summary>
        /// <param name="symbolPath">The symbol path.</param>
        /// <returns></returns>
        private Chart_SymbolSeries FoundSymbolSeries(string symbolPath)
        {
            // Despite its name, this holds the matching series object, not a position.
            Chart_SymbolSeries index = null;

            // A null Series collection yields null rather than an exception.
            if (Series != null)
            {
                foreach (Chart_SymbolSeries serie in Series)
                {
                    // The break returns the first series whose path matches exactly.
                    if (serie.Path.Equals(symbolPath))
                    {
                        index = serie;
                        break;
                    }
                }
            }

            // Null tells callers the path was not found, which RemoveSymbolsToControl treats as
            // nothing to remove.
            return index;
        }

        /// <summary>
        /// Returns a list of the Current Series.
        /// </summary>
        /// <returns></returns>
        private Collection<ISymbolSeries> GetCurrentSeries()
        {
            // A new collection is built on each call, so callers can hold it without it changing
            // when Series changes later.
            Collection<ISymbolSeries> series = new Collection<ISymbolSeries>();

            foreach(Chart_SymbolSeries serie in Series)
            {
                // Only the models are collected; view data is not part of the update request.
                series.Add(serie.SeriesModel);
            }
            return series;
        }
        #region Command event handlers

        private void ExecuteButtonCommand(object arg)
        {
            // Does nothing unless the model is an XyGraph, so the pause state and image stay
            // unchanged.
            if ((ControlModel != null) && (ControlModel is XyGraph))
            { 
                // Flips the state and passes it to the model, then swaps the button image so it
                // shows the action the next press will take.
                isUpdateAllowed = !isUpdateAllowed;
                (ControlModel as XyGraph).SetUpdateAllowed(isUpdateAllowed);

                // Pause image while updates run, Run image while paused.
                if (isUpdateAllowed)
                {
                    PauseButtonImage = ResourceLocator.GetBitmapSource(InfrastructureResources.Toolbar_imgPause);
                }
                else
                {
                    PauseButtonImage = ResourceLocator.GetBitmapSource(InfrastructureResources.Toolbar_imgRun);
                }
            }
        }

        private bool CanExecuteButtonCommand(object arg)
        {
            // Enabled only when at least one series exists and the model is in runtime mode; Start
            // and Stop call RaiseCanExecuteChanged so this is checked again.
            return Series.Count > 0 && ControlModel.IsInRuntimeMode();
        }

        #endregion
    }
}
