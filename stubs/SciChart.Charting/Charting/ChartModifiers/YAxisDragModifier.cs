// Stand-in for SciChart.Charting.ChartModifiers.YAxisDragModifier.
namespace SciChart.Charting.ChartModifiers
{
    public class YAxisDragModifier : ChartModifierBase
    {
        public string AxisId { get; set; }

        public AxisDragModes DragMode { get; set; }
    }
}
