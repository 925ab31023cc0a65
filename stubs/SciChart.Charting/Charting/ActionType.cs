// Stand-in for SciChart.Charting.ActionType.
namespace SciChart.Charting
{
    public enum ActionType
    {
        Zoom,
        Pan
    }
}
