// Stand-in for SciChart.Charting.AxisDragModes.
namespace SciChart.Charting
{
    public enum AxisDragModes
    {
        Scale,
        Pan
    }
}
