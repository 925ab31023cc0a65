// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.AllActiveRegion.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A region in which every view is active at once.
    /// </summary>
    public class AllActiveRegion : Region
    {
    }
}
