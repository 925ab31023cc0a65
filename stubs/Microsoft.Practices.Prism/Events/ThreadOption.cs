// Stand-in for Prism 4's Microsoft.Practices.Prism.Events.ThreadOption.
namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Where a subscriber's action runs when the event is published.
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }
}
