/*
 * Highlights interrupt-disable-time cells in a task grid by changing the cell's TextBlock directly
 * instead of supplying a style. A row flagged as holding the maximum is shown red and bold; other
 * rows are black and normal weight. Every styled cell gets a microsecond tooltip. It returns null,
 * so the grid applies no style from this selector.
 */
using Caltalix.Ucprobe.Modules.Docking.Screens.Model.KernelAwarenessScreen.Common;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace Caltalix.Ucprobe.Modules.Docking.Screens.ViewModel.KernelAwarenessScreen.Common
{
    public class InterruptDisableTime_Selector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var cell = container as GridViewCell;
            var task = item as Ka3TaskRow;
            // Items that are not task rows, and cells whose content is not a TextBlock, are left
            // untouched.
            if (task != null && cell != null && cell.Content is TextBlock)
            {
                var content = cell.Content as TextBlock;
                if (task.IsInterruptDisableTime_Max)
                {
                    content.Foreground = Brushes.Red;
                    content.FontWeight = System.Windows.FontWeights.Bold;
                }
                else
                {
                    // Setting the normal look explicitly means a TextBlock that was red earlier
                    // returns to black once the row stops being the maximum.
                    content.Foreground = Brushes.Black;
                    content.FontWeight = System.Windows.FontWeights.Normal;
                }
                content.ToolTip = "µS";
            }
            return null;
        }
    }
}
