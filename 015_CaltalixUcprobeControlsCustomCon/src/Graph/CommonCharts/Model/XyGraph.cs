/*
 * A custom graph control that holds an XyGraphBase, forwards device updates to it while updates
 * are allowed, and restores saved graph and series settings from XML when the control loads.
 * InitControl must run before Start or any scaling lookup, because it wires GetSeriesToUpdate and
 * GetScalingPropertiesCommand to the XyGraphViewModel. Start then asks the view model for the
 * series and erase flag and hands them to the base. Loading reads graph-wide attributes into the
 * view model and per-series attributes onto the matching Chart_SymbolSeries model and view, looked
 * up by path.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.ViewModel;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Interfaces;
using Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects;
using static Caltalix.Ucprobe.Controls.CustomControls.Graph.Common.Objects.GraphDefinitions;
using Caltalix.Ucprobe.Infrastructure.Model;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Infrastructure.View.Diagram;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties;
using SciChart.Charting.Visuals.RenderableSeries;
using System.Linq;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.CommonCharts.Model
{
    public class XyGraph : CustomControl
    {
        /// <summary>
        /// Start passes this as the update rate.
        /// </summary>
        private const int DefaultUpdateRate_NotApplied = 0;
        /// <summary>
        /// While false, Update drops incoming data instead of forwarding it.
        /// </summary>
        public bool IsUpdateAllowed { get; set; }
        private readonly XyGraphBase xyGraphBase;
        /// <summary>
        ///     Series list.
        /// </summary>
        public List<ISymbolSeries> Series
        {
            get
            {
                // The list lives in the base; this property only forwards to it.
                return xyGraphBase.Series;
            }
            set
            {
                xyGraphBase.Series = value;
            }
        }

        public GetSeriesToUpdateResponseDelegate GetSeriesToUpdate { get; set; }

        public GetScaleProperties GetScalingPropertiesCommand { get; set; }

        public XyGraph()
        {
            // The base gets this object's GetScaleProperties method, which calls
            // GetScalingPropertiesCommand; until InitControl assigns that delegate, a scaling
            // lookup throws NullReferenceException.
            xyGraphBase = new XyGraphBase {GetScalingProperties = GetScaleProperties};
            IsUpdateAllowed = true;
        }

        public override void InitControl(bool initColors)
        {
            ControlViewModel.InitDefaultGraphicalLayout();
            // Both casts require ControlViewModel to be an XyGraphViewModel; any other type yields
            // null, and the member access throws.
            GetSeriesToUpdate = (ControlViewModel as XyGraphViewModel).OnRequestSeriesToUpdate;
            GetScalingPropertiesCommand = (ControlViewModel as XyGraphViewModel).GetScaleProperties;
        }

        public override void Update(ControlUpdate update)
        {
            if (IsUpdateAllowed)
            {
                xyGraphBase.OnUpdateReceived(update);
            }
        }

        /// <summary>
        ///     Handle the View's loaded event.
        ///     Note: This event is not present in the designer, only in run-time.
        /// </summary>
        public override void OnControlLoaded(XElement node)
        {
            // A null node means nothing was saved, so current values stay.
            if (node != null)
            {
                LoadSavedProperties(node);
            }
        }

        /// <summary>
        ///     Return the object's prefix.
        /// </summary>
        public override string GetObjectPrefix()
        {
            return "Graph_";
        }

        /// <summary>
        /// Both this and GetScaleProperties forward to delegates assigned in InitControl;
        /// GetScaleProperties is also the method handed to the base at construction.
        /// </summary>
        public SeriesToUpdateResponse OnRequestSeriesToUpdate()
        {
            return GetSeriesToUpdate();
        }

        public IScaleProperties GetScaleProperties()
        {
            return GetScalingPropertiesCommand();
        }

        internal void Start()
        {
            // Needs InitControl to have run, since GetSeriesToUpdate is assigned there.
            var response = GetSeriesToUpdate();
            xyGraphBase.OnStartGraphUpdate(DefaultUpdateRate_NotApplied, response.SeriesToBeUpdated, response.EraseTrace);
        }

        internal void Stop()
        {
            // Stops the base's graph updates; IsUpdateAllowed is left as it is.
            xyGraphBase.OnStopGraphUpdate();
        }

        internal void SetUpdateAllowed(bool value)
        {
            // Updates the local gate used by Update and passes the same flag to the base.
            IsUpdateAllowed = value;
            xyGraphBase.SetUpdateAllowed(value);
        }

        private void LoadSavedProperties(XElement node)
        {
            // Expected layout: innercontent/content holding optional definitions and symbolseries
            // elements; a missing level silently skips the rest.
            var innerContent = node.Element("innercontent");
            if (innerContent != null)
            {
                var content = innerContent.Element("content");
                if (content != null)
                {
                    var properties = content.Element("definitions");
                    var symbolseries = content.Element("symbolseries");
                    if (properties != null)
                    {
                        // Graph-wide settings are applied before per-series settings.
                        SetGraphProperties(properties);
                    }
                    if (symbolseries != null)
                    {
                        SetGraphSymbolSeries(symbolseries);
                    }
                }
            }
        }

        private void SetGraphSymbolSeries(XElement symbolSeries)
        {
            // Elements never returns null, so only the count check matters; an empty list does
            // nothing.
            var series = symbolSeries.Elements("serie");
            if (series != null && series.Count() > 0)
            {
                // Entries are applied in reverse document order, so when two entries share a path,
                // the first one in the file is applied last and its values remain.
                series = series.Reverse();
                foreach (var serie in series)
                {
                    // The Path attribute is required; a missing one throws NullReferenceException.
                    var path = serie.Attribute("Path").Value;
                    var dataObject = FindSeries(path);
                    // Saved series whose path matches no current view-model series are skipped.
                    if (dataObject != null)
                    {
                        var serieModel = serie.Element("seriesmodel");
                        var serieView = serie.Element("seriesview");
                        if (serieModel != null)
                        {
                            LoadSeriesModel(dataObject, serieModel);
                        }
                        if (serieView != null)
                        {
                            LoadSeriesView(dataObject, serieView);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All four attributes are required; bool.Parse accepts "True" or "false" in any case, and
        /// the integers are read with the invariant culture.
        /// </summary>
        private void LoadSeriesModel(Chart_SymbolSeries dataObject, XElement seriesModel)
        {
            //SeriesModel
            var eraseTrace = seriesModel.Attribute("EraseTrace").Value;
            var maxNumSamples = seriesModel.Attribute("MaxNumSamples").Value;
            var typeOfUpdateStyle = seriesModel.Attribute("TypeOfUpdateStyle").Value;
            var xAxistFrom = seriesModel.Attribute("XAxisOffset").Value;
            dataObject.SeriesModel.EraseTrace = bool.Parse(eraseTrace);
            dataObject.SeriesModel.MaxNumSamples = int.Parse(maxNumSamples, System.Globalization.CultureInfo.InvariantCulture);
            dataObject.SeriesModel.TypeOfUpdateStyle = Definitions.GetTypeOfUpdateStyle(typeOfUpdateStyle);
            dataObject.SeriesModel.XAxisOffset = int.Parse(xAxistFrom, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Every listed attribute must exist and parse, even when the series type does not use it.
        /// Which values apply depends on the series view: a line series takes stroke color and
        /// thickness, a mountain series also takes the area fill, a scatter series takes the stroke
        /// plus point-marker size, fill, stroke and thickness, and any other type is left
        /// unchanged.
        /// </summary>
        private void LoadSeriesView(Chart_SymbolSeries dataObject, XElement seriesView)
        {
            //SeriesView
            var showArea = seriesView.Attribute("ShowArea").Value;
            var showLine = seriesView.Attribute("ShowLine").Value;
            var showPoints = seriesView.Attribute("ShowPoints").Value;
            var lineStroke = seriesView.Attribute("LineStroke").Value;
            var lineStrokeThickness = seriesView.Attribute("LineStrokeThickness").Value;
            var enableHighlighting = seriesView.Attribute("HighlightingEnabled").Value;
            var fillArea = seriesView.Attribute("AreaFill").Value;
            var pointStroke = seriesView.Attribute("PointStroke").Value;
            var pointStrokeThickness = seriesView.Attribute("PointStrokeThickness").Value;
            var pointFill = seriesView.Attribute("PointFill").Value;
            var pointSize = seriesView.Attribute("PointSize").Value;
            var pointShape = seriesView.Attribute("PointShape").Value;
            bool.Parse(showArea);
            bool.Parse(showLine);
            bool.Parse(showPoints);
            // Colors are strings the WPF ColorConverter understands, such as "#FF0000FF" or "Red";
            // an unrecognized string throws.
            var lineStrokeBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(lineStroke));
            // Stroke thickness is parsed as a double but truncated to int when assigned, so "1.7"
            // draws as 1; point thickness and size keep their fractions.
            var strokeT = double.Parse(lineStrokeThickness, System.Globalization.CultureInfo.InvariantCulture);
            var areaFillBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(fillArea));
            var pointStrokeBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(pointStroke));
            var pointStrokeT = double.Parse(pointStrokeThickness, System.Globalization.CultureInfo.InvariantCulture);
            var pointFillBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(pointFill));
            var pointS = double.Parse(pointSize, System.Globalization.CultureInfo.InvariantCulture);

            // sciChart specific
            if (dataObject.SeriesView is FastLineRenderableSeries)
            {
                ((dataObject.SeriesView as FastLineRenderableSeries)).Stroke = lineStrokeBrush.Color;
                ((dataObject.SeriesView as FastLineRenderableSeries)).StrokeThickness = (int)strokeT;
            }
            else if (dataObject.SeriesView is FastMountainRenderableSeries)
            {
                (dataObject.SeriesView as FastMountainRenderableSeries).Stroke = lineStrokeBrush.Color;
                (dataObject.SeriesView as FastMountainRenderableSeries).StrokeThickness = (int)strokeT;
                (dataObject.SeriesView as FastMountainRenderableSeries).Fill = areaFillBrush;
            }
            else if (dataObject.SeriesView is XyScatterRenderableSeries)
            {
                (dataObject.SeriesView as XyScatterRenderableSeries).Stroke = lineStrokeBrush.Color;
                (dataObject.SeriesView as XyScatterRenderableSeries).StrokeThickness = (int)strokeT;
                // The scatter series must already carry a point marker; width and height both take
                // PointSize, e.g. "5" gives a 5 by 5 marker.
                var pointmarker = (dataObject.SeriesView as XyScatterRenderableSeries).PointMarker;
                pointmarker.Width = pointS;
                pointmarker.Height = pointS;
                pointmarker.Fill = pointFillBrush.Color;
                pointmarker.Stroke = pointStrokeBrush.Color;
                pointmarker.StrokeThickness = pointStrokeT;
            }

        }

        /// <summary>
        /// Linear search that returns the first view-model series whose path equals the given one
        /// exactly (ordinal, case-sensitive), or null when none does; the view model must be an
        /// XyGraphViewModel.
        /// </summary>
        private Chart_SymbolSeries FindSeries(string path)
        {
            var viewModel = (ControlViewModel as XyGraphViewModel);
            Chart_SymbolSeries returnValue = null;
            foreach (var viewModelSerie in viewModel.Series)
            {
                if (viewModelSerie.Path.Equals(path))
                {
                    returnValue = viewModelSerie;
                    break;
                }
            }
            return returnValue;
        }

        private void SetGraphProperties(XElement properties)
        {
            var viewModel = ControlViewModel as XyGraphViewModel;
            if (viewModel != null)
            {
                // These thirteen attributes are required, and all are read before any view-model
                // property is set, so a missing one throws without changing anything.
                var typeOfUpdateStyle = properties.Attribute("TypeOfUpdateStyle").Value;
                var maxNumSamples = properties.Attribute("MaxNumSamples").Value;
                var chartType = properties.Attribute("ChartType").Value;
                var eraseTrace = properties.Attribute("EraseTrace").Value;
                var xAxisFrom = properties.Attribute("XAxisFrom").Value;
                var xAxisTo = properties.Attribute("XAxisTo").Value;
                var primaryYAxisFrom = properties.Attribute("PrimaryYAxisFrom").Value;
                var primaryYAxisTo = properties.Attribute("PrimaryYAxisTo").Value;
                var scalingFactor = properties.Attribute("ScalingFactor").Value;
                var scalingOffset = properties.Attribute("ScalingOffset").Value;
                var scalingFormat = properties.Attribute("ScalingFormat").Value;
                var decimalPlaces = properties.Attribute("DecimalPlaces").Value;
                var leadingZeroes = properties.Attribute("LeadingZeroes").Value;

                // ShowLegend is optional, and an unparsable value is ignored, leaving the current
                // setting.
                var showLegend = properties.Attribute("ShowLegend");
                if (showLegend != null)
                {
                    bool showLegendValue;
                    if (bool.TryParse(showLegend.Value, out showLegendValue))
                    {
                        viewModel.ShowLegend = showLegendValue;
                    }
                }

                var xAxis = properties.Attribute("XAxis_Legend");
                var yAxis = properties.Attribute("YAxis_Legend");
                var xAxisLabels = properties.Attribute("Show_XAxisLabels");

                // Axis titles and Show_XAxisLabels are optional; a Show_XAxisLabels that is
                // present must parse as a bool, or bool.Parse throws.
                if (xAxis != null)
                {
                    viewModel.XAxis_Legend = xAxis.Value;
                }
                if (yAxis != null)
                {
                    viewModel.YAxis_Legend = yAxis.Value;
                }
                if (xAxisLabels != null)
                {
                    viewModel.Show_XAxisLabels = bool.Parse(xAxisLabels.Value);
                }

                // Parsing happens one assignment at a time, so a bad value here throws after the
                // optional settings and any earlier properties have already changed.
                viewModel.TypeOfUpdateStyle = Definitions.GetTypeOfUpdateStyle(typeOfUpdateStyle);
                viewModel.MaxNumSamples = int.Parse(maxNumSamples, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.ChartType = Definitions.GetChartType(chartType);
                viewModel.EraseTrace = bool.Parse(eraseTrace);
                // XAxisFrom must be integer text, e.g. "0", and "0.5" throws; XAxisTo and the Y
                // limits accept decimals written with a period under the invariant culture.
                viewModel.XAxisFrom = int.Parse(xAxisFrom, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.XAxisTo = double.Parse(xAxisTo, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.PrimaryYAxisFrom = double.Parse(primaryYAxisFrom, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.PrimaryYAxisTo = double.Parse(primaryYAxisTo, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.ScalingFactor = double.Parse(scalingFactor, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.ScalingOffset = double.Parse(scalingOffset, System.Globalization.CultureInfo.InvariantCulture);
                // ScalingFormat is stored as text without validation.
                viewModel.ScalingFormat = scalingFormat;
                viewModel.DecimalPlaces = int.Parse(decimalPlaces, System.Globalization.CultureInfo.InvariantCulture);
                viewModel.LeadingZeroes = int.Parse(leadingZeroes, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

    }
}
