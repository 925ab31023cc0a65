/*
 * Connects a Prism region to a Syncfusion DockingManager so that the region's views become the
 * manager's children. Adapt subscribes once to the region's view collection, and that handler
 * keeps Children in step with it on every change. CreateRegion supplies the region type the base
 * class builds.
 */
using Microsoft.Practices.Prism.Regions;
using Syncfusion.Windows.Tools.Controls;
using System.Linq;
using System.Windows;

namespace Caltalix.Ucprobe.Adapters
{
    public class DockingAdapter : RegionAdapterBase<DockingManager>
    {
        public DockingAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        { }

        protected override void Adapt(IRegion region, DockingManager regionTarget)
        {
            // On every change removed views are taken out of the manager, then the whole view
            // list is rescanned and only missing elements are added.
            region.Views.CollectionChanged +=
                (s, e) =>
                    {
                        if (e.OldItems != null)
                        {
                            foreach (FrameworkElement element in e.OldItems)
                            {
                                regionTarget.Children.Remove(element);
                            }
                        }

                        foreach (FrameworkElement element in region.Views.Cast<FrameworkElement>())
                        {
                            if (!regionTarget.Children.Contains(element))
                            {
                                // Each single add gets its own BeginInit/EndInit pair, so the
                                // manager sees one initialization block per missing element rather
                                // than one for the whole loop.
                                regionTarget.BeginInit();
                                regionTarget.Children.Add(element);
                                regionTarget.EndInit();
                            }
                        }
                    };
        }

        protected override IRegion CreateRegion()
        {
            // AllActiveRegion treats every added view as active, so there is no single active view
            // to switch between.
            return new AllActiveRegion();
        }
    }
}
