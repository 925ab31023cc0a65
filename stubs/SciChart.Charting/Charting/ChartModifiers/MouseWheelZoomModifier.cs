// Stand-in for SciChart.Charting.ChartModifiers.MouseWheelZoomModifier.
namespace SciChart.Charting.ChartModifiers
{
    public class MouseWheelZoomModifier : ChartModifierBase
    {
        public ActionType ActionType { get; set; }

        public XyDirection XyDirection { get; set; }
    }
}
