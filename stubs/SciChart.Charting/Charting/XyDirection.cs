// Stand-in for SciChart.Charting.XyDirection.
namespace SciChart.Charting
{
    public enum XyDirection
    {
        XDirection,
        YDirection,
        XYDirection
    }
}
