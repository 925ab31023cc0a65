// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.RegionAdapterBase<T>.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Makes a region for a control of type T and lets the subclass tie the region's views to it.
    /// </summary>
    public abstract class RegionAdapterBase<T> where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        public IRegionBehaviorFactory RegionBehaviorFactory { get; set; }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionTarget == null)
                throw new ArgumentNullException(nameof(regionTarget));
            IRegion region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            return region;
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }
}
