// Stand-in for SciChart's RangeMode, passed when a data series asks its surface to redraw.
namespace SciChart.Charting.Model.DataSeries
{
    public enum RangeMode
    {
        None,
        ZoomToFit,
        ZoomToFitY
    }
}
