// Stand-in for SciChart.Charting.ChartModifiers.ChartModifierBase.
using System.Windows.Controls;
using SciChart.Core.Utility.Mouse;

namespace SciChart.Charting.ChartModifiers
{
    /// <summary>
    /// Base of the chart's mouse behaviours; the stand-in's modifiers do nothing on input.
    /// </summary>
    public abstract class ChartModifierBase : ContentControl, IChartModifier
    {
        private bool isEnabled = true;

        public new bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public ExecuteOn ExecuteOn { get; set; }

        public virtual void OnModifierMouseDown(ModifierMouseArgs e)
        {
        }

        public virtual void OnModifierMouseMove(ModifierMouseArgs e)
        {
        }

        public virtual void OnModifierMouseUp(ModifierMouseArgs e)
        {
        }

        public virtual void OnModifierMouseWheel(ModifierMouseArgs e)
        {
        }
    }
}
