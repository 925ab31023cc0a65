// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.ViewsCollection.
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The views of a region, raising CollectionChanged as they are added and removed.
    /// </summary>
    public class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }
}
