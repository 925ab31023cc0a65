/*
 * Remaps mouse-wheel gestures for SciChart: Ctrl+Shift+wheel zooms and Shift+wheel pans, while the
 * wheel with any other key state is ignored because the base handler is never called.
 */
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Core.Utility.Mouse;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.CustomModifiers
{
    [System.CLSCompliant(false)]
    public class Custom_MouseWheel_Modifier : MouseWheelZoomModifier
    {
        /// <summary>
        /// Ctrl + Shift + Scroll = zoom
        /// Shift + Scroll = pan
        /// </summary>
        public override void OnModifierMouseWheel(ModifierMouseArgs e)
        {
            bool bothModifiers = (e.Modifier & MouseModifier.Ctrl) == MouseModifier.Ctrl
                    && (e.Modifier & MouseModifier.Shift) == MouseModifier.Shift;

            // The bitwise test still matches when extra keys are held (Ctrl+Shift+Alt zooms), but
            // the pan branch needs Shift exactly, so Shift+Alt does nothing.
            if (bothModifiers)
            {
                ActionType = ActionType.Zoom;
                e.Modifier = MouseModifier.None;
                base.OnModifierMouseWheel(e);
            }
            else if (e.Modifier == MouseModifier.Shift)
            {
                ActionType = ActionType.Pan;
                e.Modifier = MouseModifier.Ctrl;
                base.OnModifierMouseWheel(e);
            }
        }
    }
}
