// Stand-in for SciChart.Charting.ChartModifiers.LegendModifier.
namespace SciChart.Charting.ChartModifiers
{
    public class LegendModifier : ChartModifierBase
    {
        public bool ShowLegend { get; set; }
    }
}
