// Stand-in for SciChart.Charting.Visuals.PointMarkers.BasePointMarker.
using System.Windows.Controls;
using System.Windows.Media;

namespace SciChart.Charting.Visuals.PointMarkers
{
    /// <summary>
    /// The marker drawn at each data point; the stand-in only holds its look.
    /// </summary>
    public abstract class BasePointMarker : ContentControl
    {
        public Color Fill { get; set; }

        public Color Stroke { get; set; }

        public double StrokeThickness { get; set; }
    }
}
