// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.Docking): panes, pane groups and split
// containers as plain WPF item controls, no docking logic.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadPane : HeaderedContentControl
    {
        /// <summary>Takes the pane out of the items of the control that holds it.</summary>
        public void RemoveFromParent() => DockingHelper.Remove(this);
    }

    public class RadDocumentPane : RadPane
    {
    }

    /// <summary>A group of panes shown as tabs.</summary>
    public class RadPaneGroup : TabControl
    {
        /// <summary>The panes of this group.</summary>
        public IEnumerable<RadPane> EnumeratePanes() => Items.OfType<RadPane>();

        /// <summary>Takes the group out of the items of the control that holds it.</summary>
        public void RemoveFromParent() => DockingHelper.Remove(this);
    }

    /// <summary>Lays out pane groups and nested split containers side by side.</summary>
    public class RadSplitContainer : ItemsControl
    {
        /// <summary>The panes of every group in this container and in the containers it holds.</summary>
        public IEnumerable<RadPane> EnumeratePanes() =>
            Items.OfType<RadPaneGroup>().SelectMany(g => g.EnumeratePanes())
                .Concat(Items.OfType<RadSplitContainer>().SelectMany(c => c.EnumeratePanes()));
    }

    internal static class DockingHelper
    {
        internal static void Remove(System.Windows.FrameworkElement element)
        {
            if (ItemsControl.ItemsControlFromItemContainer(element) is ItemsControl owner)
                owner.Items.Remove(element);
            else if (element.Parent is ItemsControl parent)
                parent.Items.Remove(element);
        }
    }
}
