/*
 * Marks scheduler-lock-time cells in a task grid by editing the cell's TextBlock in place. The row
 * holding the maximum lock time turns red and bold; every other row is black and normal weight.
 * Each styled cell also gets a microsecond tooltip. Returning null leaves the grid without a
 * selected style.
 */
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common
{
    public class SchedulerLockTime_Selector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var cell = container as GridViewCell;
            var task = item as Ka3TaskRow;
            // Requires a task row and a GridViewCell whose content is a TextBlock; anything else
            // passes through unchanged.
            if (task != null && cell != null && cell.Content is TextBlock)
            {
                var content = cell.Content as TextBlock;
                if (task.IsSchedulerLockTime_Max)
                {
                    content.Foreground = Brushes.Red;
                    content.FontWeight = System.Windows.FontWeights.Bold;
                }
                else
                {
                    // The explicit reset keeps a TextBlock that earlier showed the maximum from
                    // staying red after the flag clears.
                    content.Foreground = Brushes.Black;
                    content.FontWeight = System.Windows.FontWeights.Normal;
                }
                content.ToolTip = "µS";
            }
            return null;
        }
    }
}
