/*
 * Trigger action that makes its target TreeViewAdv visible whenever it runs, ignoring its
 * parameter.
 */
using System.Windows;
using System.Windows.Interactivity;
using Syncfusion.Windows.Tools.Controls;

namespace Caltalix.Ucprobe.Modules.Docking.SymbolBrowser.View.Common
{
    public class TreeViewVisibility : TargetedTriggerAction<TreeViewAdv>
    {
        protected override void Invoke(object parameter)
        {
            Target.Visibility = Visibility.Visible;
        }
    }
}
