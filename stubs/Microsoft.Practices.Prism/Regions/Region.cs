// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.Region.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    public class Region : IRegion
    {
        private readonly ViewsCollection views = new ViewsCollection();

        /// <summary>
        /// Any name can be set, and set again here; Prism's Region throws when a name already set
        /// is changed to a different one.
        /// </summary>
        public string Name { get; set; }

        public IViewsCollection Views
        {
            get { return views; }
        }

        public void Add(object view)
        {
            if (views.Contains(view))
                throw new InvalidOperationException("The view is already in the region.");
            views.Add(view);
        }

        public void Remove(object view)
        {
            if (!views.Remove(view))
                throw new ArgumentException("The view is not in the region.", nameof(view));
        }
    }
}
