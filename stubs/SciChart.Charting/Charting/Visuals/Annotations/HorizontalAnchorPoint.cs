// Stand-in for SciChart.Charting.Visuals.Annotations.HorizontalAnchorPoint.
namespace SciChart.Charting.Visuals.Annotations
{
    public enum HorizontalAnchorPoint
    {
        Left,
        Center,
        Right
    }
}
