// Stand-in for SciChart.Charting.Visuals.Axes.AxisCollection.
using System.Collections.ObjectModel;

namespace SciChart.Charting.Visuals.Axes
{
    public class AxisCollection : ObservableCollection<IAxis>
    {
    }
}
