// Stand-in for Prism 4's Microsoft.Practices.Prism.Events.EventBase.
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Base of the events that an EventAggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
        /// <summary>
        /// The context of the thread that built the aggregator; UIThread subscribers run there.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }
    }
}
