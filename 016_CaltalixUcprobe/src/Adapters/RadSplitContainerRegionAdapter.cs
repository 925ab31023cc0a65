/*
 * Hosts a Prism region's RadPaneGroup views inside a Telerik RadSplitContainer. Adapt stores the
 * region and the container in fields shared by the handlers, then subscribes
 * Views_CollectionChanged. That handler sends each change kind to its own method and ignores Move.
 * Only RadPaneGroup items are handled; OfType filters out anything else.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;

namespace Caltalix.Ucprobe.Adapters
{
    public class RadSplitContainerRegionAdapter : RegionAdapterBase<RadSplitContainer>
    {
        private IRegion region;
        private RadSplitContainer regionTarget;

        public RadSplitContainerRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, RadSplitContainer regionTarget)
        {
            this.region = region;
            this.regionTarget = regionTarget;
            this.region.Views.CollectionChanged += Views_CollectionChanged;
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }

        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.AddRegion(sender, e);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    this.RemoveRegion(sender, e);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    this.ReplaceRegion(sender, e);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    this.ResetRegion(sender, e);
                    break;
            }
        }

        private void AddRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (RadPaneGroup paneGroup in e.NewItems.OfType<RadPaneGroup>())
            {
                // Groups are appended in notification order. The event's starting index is not
                // read, so a group inserted in the middle of the view list still lands at the end.
                this.regionTarget.Items.Add(paneGroup);
            }
        }

        private void RemoveRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (RadPaneGroup paneGroup in e.OldItems.OfType<RadPaneGroup>())
            {
                paneGroup.RemoveFromParent();
            }
        }

        private void ReplaceRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            var oldPaneGroups = e.OldItems.OfType<RadPaneGroup>();
            // Old and new groups are paired by position. The loop stops once the new groups run
            // out, leaving any remaining old groups where they are.
            var newPaneGroups = e.NewItems.OfType<RadPaneGroup>().GetEnumerator();

            foreach (var oldPaneGroup in oldPaneGroups)
            {
                if (!newPaneGroups.MoveNext())
                    return;

                var parent = oldPaneGroup.Parent as ItemsControl;

                if (parent != null && parent.Items.Contains(oldPaneGroup))
                {
                    // A group still held by an ItemsControl is swapped in at the same index, which
                    // keeps its neighbours in order.
                    parent.Items[parent.Items.IndexOf(oldPaneGroup)] = newPaneGroups.Current;
                    continue;
                }

                // Otherwise the old group is detached from wherever it is, and the new group is
                // appended to this container.
                oldPaneGroup.RemoveFromParent();
                this.regionTarget.Items.Add(newPaneGroups.Current);
            }
        }

        private void ResetRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A reset removes the pane groups from the layout and adds the region's current groups
            // back to this container.
            this.regionTarget.EnumeratePanes().Select(p => p.Parent).OfType<RadPaneGroup>()
                .Concat(this.regionTarget.Items.OfType<RadPaneGroup>())
                .Distinct().ToList().ForEach(g => g.RemoveFromParent());

            // Groups hosted outside this container keep their place; adding them here would throw.
            foreach (RadPaneGroup paneGroup in this.region.Views.OfType<RadPaneGroup>().Where(g => g.Parent == null))
            {
                this.regionTarget.Items.Add(paneGroup);
            }
        }
    }
}
