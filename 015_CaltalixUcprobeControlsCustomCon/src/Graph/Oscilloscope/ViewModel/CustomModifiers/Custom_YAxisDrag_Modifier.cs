/*
 * Y-axis drag modifier bound to one axis id that decides, at every mouse-down, whether the drag
 * scales or pans that axis.
 */
using System.Windows.Input;
using SciChart.Charting;
using SciChart.Charting.ChartModifiers;
using SciChart.Core.Utility.Mouse;

namespace Caltalix.Ucprobe.Controls.CustomControls.Graph.Oscilloscope.ViewModel.CustomModifiers
{
    [System.CLSCompliant(false)]
    public class Custom_YAxisDrag_Modifier : YAxisDragModifier
    {
        public Custom_YAxisDrag_Modifier(string axisId)
        {
            AxisId = axisId;
            IsEnabled = true;
            DragMode = AxisDragModes.Scale;
        }

        /// <summary>
        /// The mode is set again before each press reaches the base class, so the constructor's
        /// Scale default only holds until the first press.
        /// </summary>
        public override void OnModifierMouseDown(ModifierMouseArgs e)
        {
            if (IsZoomOperation())
            {
                DragMode = AxisDragModes.Scale;
            }
            else
            {
                DragMode = AxisDragModes.Pan;
            }

            base.OnModifierMouseDown(e);
        }

        private bool IsZoomOperation()
        {
            bool isZoomOperation = false;

            // Reads the live WPF keyboard state rather than the event's modifier flags; either
            // Shift or Ctrl alone is enough to scale.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) || Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                isZoomOperation = true;
            }

            return isZoomOperation;
        }
    }
}
