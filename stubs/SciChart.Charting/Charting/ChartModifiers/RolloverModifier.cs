// Stand-in for SciChart.Charting.ChartModifiers.RolloverModifier.
namespace SciChart.Charting.ChartModifiers
{
    public class RolloverModifier : ChartModifierBase
    {
        public bool ShowAxisLabels { get; set; }

        public bool UseInterpolation { get; set; }

        public ShowTooltipOptions ShowTooltipOn { get; set; }

        public bool DrawVerticalLine { get; set; }
    }
}
