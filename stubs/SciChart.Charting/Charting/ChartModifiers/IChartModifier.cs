// Stand-in for SciChart.Charting.ChartModifiers.IChartModifier.
using SciChart.Core.Utility.Mouse;

namespace SciChart.Charting.ChartModifiers
{
    public interface IChartModifier
    {
        bool IsEnabled { get; set; }

        void OnModifierMouseDown(ModifierMouseArgs e);

        void OnModifierMouseMove(ModifierMouseArgs e);

        void OnModifierMouseUp(ModifierMouseArgs e);

        void OnModifierMouseWheel(ModifierMouseArgs e);
    }
}
