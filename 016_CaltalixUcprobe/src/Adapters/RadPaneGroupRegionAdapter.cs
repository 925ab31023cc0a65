/*
 * Hosts a Prism region's RadDocumentPane views inside a Telerik RadPaneGroup. Adapt stores the
 * region and the group in fields that all handlers share, then subscribes Views_CollectionChanged.
 * That handler sends Add, Remove, Replace and Reset to their own method; a Move notification
 * matches no case and changes nothing. Each handler filters with OfType, so views that are not
 * RadDocumentPane are skipped. Adapt has to run before any view change because the handlers read
 * those fields.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;

namespace Caltalix.Ucprobe.Adapters
{
    public class RadPaneGroupRegionAdapter : RegionAdapterBase<RadPaneGroup>
    {
        private IRegion region;
        private RadPaneGroup regionTarget;

        public RadPaneGroupRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        { }

        protected override void Adapt(IRegion region, RadPaneGroup regionTarget)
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
            foreach (RadDocumentPane element in e.NewItems.OfType<RadDocumentPane>())
            {
                this.regionTarget.Items.Add(element);
            }
        }

        private void RemoveRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (RadDocumentPane element in e.OldItems.OfType<RadDocumentPane>())
            {
                // RemoveFromParent acts on the pane's current parent rather than on regionTarget,
                // so a pane that was moved into another group is still taken out.
                element.RemoveFromParent();
            }
        }

        private void ReplaceRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            var oldElements = e.OldItems.OfType<RadDocumentPane>();
            // Old and new panes are paired by position through this enumerator. With two old panes
            // and one new pane, the first old pane is replaced, the loop returns at the second,
            // and that second pane stays. New panes beyond the old count are never added.
            var newPaneGroups = e.NewItems.OfType<RadDocumentPane>().GetEnumerator();

            foreach (var oldElement in oldElements)
            {
                if (!newPaneGroups.MoveNext())
                    return;

                var parent = oldElement.Parent as ItemsControl;

                if (parent != null && parent.Items.Contains(oldElement))
                {
                    // Assigning to the same index keeps the order: an old pane at index 2 is
                    // replaced by the new pane at index 2.
                    parent.Items[parent.Items.IndexOf(oldElement)] = newPaneGroups.Current;
                    continue;
                }

                oldElement.RemoveFromParent();
                this.regionTarget.Items.Add(newPaneGroups.Current);
            }
        }

        private void ResetRegion(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ToList takes a snapshot first, since detaching panes changes the tree that
            // EnumeratePanes walks.
            this.regionTarget.EnumeratePanes().ToList().ForEach(p => p.RemoveFromParent());
            // Panes the user moved into another group keep their place; adding them here would throw.
            foreach (RadDocumentPane element in this.region.Views.OfType<RadDocumentPane>().Where(p => p.Parent == null))
            {
                this.regionTarget.Items.Add(element);
            }
        }
    }
}
