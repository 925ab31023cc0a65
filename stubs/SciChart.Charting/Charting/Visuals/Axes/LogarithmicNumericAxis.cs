// Stand-in for SciChart.Charting.Visuals.Axes.LogarithmicAxis.LogarithmicNumericAxis.
namespace SciChart.Charting.Visuals.Axes.LogarithmicAxis
{
    public class LogarithmicNumericAxis : NumericAxis
    {
    }
}
