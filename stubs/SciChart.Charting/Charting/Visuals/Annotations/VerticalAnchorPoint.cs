// Stand-in for SciChart.Charting.Visuals.Annotations.VerticalAnchorPoint.
namespace SciChart.Charting.Visuals.Annotations
{
    public enum VerticalAnchorPoint
    {
        Top,
        Center,
        Bottom
    }
}
