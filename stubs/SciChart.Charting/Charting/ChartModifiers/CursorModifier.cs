// Stand-in for SciChart.Charting.ChartModifiers.CursorModifier.
namespace SciChart.Charting.ChartModifiers
{
    public class CursorModifier : ChartModifierBase
    {
        public bool ShowAxisLabels { get; set; }
    }
}
