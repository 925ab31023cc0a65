// Stand-in for SciChart.Charting.ChartModifiers.ZoomExtentsModifier.
namespace SciChart.Charting.ChartModifiers
{
    public class ZoomExtentsModifier : ChartModifierBase
    {
        public XyDirection XyDirection { get; set; }
    }
}
