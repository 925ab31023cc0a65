// Stand-in for SciChart.Charting.ChartModifiers.ExecuteOn.
namespace SciChart.Charting.ChartModifiers
{
    public enum ExecuteOn
    {
        MouseLeftButton,
        MouseMiddleButton,
        MouseRightButton,
        MouseDoubleClick,
        MouseMove
    }
}
