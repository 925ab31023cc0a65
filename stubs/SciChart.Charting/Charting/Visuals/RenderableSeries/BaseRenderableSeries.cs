// Stand-in for SciChart.Charting.Visuals.RenderableSeries.BaseRenderableSeries.
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.PointMarkers;
using SciChart.Data.Numerics;

namespace SciChart.Charting.Visuals.RenderableSeries
{
    /// <summary>
    /// A series shown on a chart surface, pairing a data series with its look; nothing is drawn.
    /// </summary>
    public abstract class BaseRenderableSeries : ContentControl, IRenderableSeries
    {
        public IDataSeries DataSeries { get; set; }

        public Color Stroke { get; set; }

        public int StrokeThickness { get; set; }

        public bool AntiAliasing { get; set; }

        public ResamplingMode ResamplingMode { get; set; }

        public string XAxisId { get; set; }

        public string YAxisId { get; set; }

        public BasePointMarker PointMarker { get; set; }
    }
}
