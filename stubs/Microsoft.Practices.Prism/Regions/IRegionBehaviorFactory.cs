// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionBehaviorFactory.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Handed to region adapters; the parts only pass it on to the adapter base.
    /// </summary>
    public interface IRegionBehaviorFactory
    {
    }
}
