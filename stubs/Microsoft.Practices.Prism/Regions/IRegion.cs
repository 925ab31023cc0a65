// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions.IRegion.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A named place in the shell that holds views.
    /// </summary>
    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        void Add(object view);

        void Remove(object view);
    }
}
