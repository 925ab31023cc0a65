// Stand-in for SciChart.Charting.ChartModifiers.LegendModifier.
using System.Windows;

namespace SciChart.Charting.ChartModifiers
{
    public class LegendModifier : ChartModifierBase
    {
        public static readonly DependencyProperty ShowLegendProperty =
            DependencyProperty.Register("ShowLegend", typeof(bool), typeof(LegendModifier));

        public bool ShowLegend
        {
            get { return (bool)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }
    }
}
