// Stand-in for SciChart.Charting.Visuals.PointMarkers.EllipsePointMarker.
namespace SciChart.Charting.Visuals.PointMarkers
{
    public class EllipsePointMarker : BasePointMarker
    {
    }
}
