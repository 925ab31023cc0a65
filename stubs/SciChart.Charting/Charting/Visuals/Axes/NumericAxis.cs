// Stand-in for SciChart.Charting.Visuals.Axes.NumericAxis.
namespace SciChart.Charting.Visuals.Axes
{
    public class NumericAxis : AxisBase
    {
    }
}
