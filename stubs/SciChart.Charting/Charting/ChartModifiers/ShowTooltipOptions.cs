// Stand-in for SciChart.Charting.ChartModifiers.ShowTooltipOptions.
namespace SciChart.Charting.ChartModifiers
{
    public enum ShowTooltipOptions
    {
        Always,
        MouseOver,
        MouseHover,
        MouseRightButtonDown,
        MouseLeftButtonDown,
        MouseMiddleButtonDown
    }
}
