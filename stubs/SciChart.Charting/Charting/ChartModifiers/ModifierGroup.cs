// Stand-in for SciChart.Charting.ChartModifiers.ModifierGroup.
using System.Collections.ObjectModel;
using SciChart.Core.Utility.Mouse;

namespace SciChart.Charting.ChartModifiers
{
    /// <summary>
    /// Passes each mouse event on to its enabled child modifiers, in order.
    /// </summary>
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup(params IChartModifier[] childModifiers)
        {
            ChildModifiers = new ObservableCollection<IChartModifier>(childModifiers);
        }

        public ObservableCollection<IChartModifier> ChildModifiers { get; set; }

        public override void OnModifierMouseDown(ModifierMouseArgs e)
        {
            foreach (IChartModifier m in ChildModifiers)
                if (m.IsEnabled) m.OnModifierMouseDown(e);
        }

        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            foreach (IChartModifier m in ChildModifiers)
                if (m.IsEnabled) m.OnModifierMouseMove(e);
        }

        public override void OnModifierMouseUp(ModifierMouseArgs e)
        {
            foreach (IChartModifier m in ChildModifiers)
                if (m.IsEnabled) m.OnModifierMouseUp(e);
        }

        public override void OnModifierMouseWheel(ModifierMouseArgs e)
        {
            foreach (IChartModifier m in ChildModifiers)
                if (m.IsEnabled) m.OnModifierMouseWheel(e);
        }
    }
}
