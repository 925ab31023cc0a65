// Stand-in for Prism 4's Microsoft.Practices.Prism.Events.CompositePresentationEvent<TPayload>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// An event that publishes a payload to its subscribers. Unless asked to keep it alive, a
    /// subscriber's action (and filter) is held by a weak reference, so a collected subscriber
    /// stops receiving and is dropped at the next publish.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            // This stub needs a SynchronizationContext captured when the aggregator was built,
            // throws without one, and later posts UIThread actions to that context. Prism 4 raises
            // no such error: it sends UIThread actions through the WPF application's dispatcher,
            // or calls them at once when there is no application.
            if (threadOption == ThreadOption.UIThread && SynchronizationContext == null)
                throw new InvalidOperationException("To use the UIThread option, the EventAggregator must be constructed on the UI thread.");

            var subscription = new Subscription
            {
                Action = new DelegateReference(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption,
                Token = new SubscriptionToken()
            };
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        /// <summary>
        /// Removes the subscription whose action equals the given one.
        /// </summary>
        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscriptions)
            {
                Subscription match = subscriptions.FirstOrDefault(s => Equals(s.Action.Target, subscriber));
                if (match != null)
                    subscriptions.Remove(match);
            }
        }

        public virtual void Publish(TPayload payload)
        {
            List<Subscription> live;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Action.Target == null || (s.Filter != null && s.Filter.Target == null));
                live = subscriptions.ToList();
            }

            foreach (Subscription subscription in live)
            {
                var action = (Action<TPayload>)subscription.Action.Target;
                var filter = (Predicate<TPayload>)subscription.Filter?.Target;
                if (action == null || (subscription.Filter != null && filter == null))
                    continue;
                if (filter != null && !filter(payload))
                    continue;

                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread:
                        SynchronizationContext.Post(o => action((TPayload)o), payload);
                        break;
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(o => action((TPayload)o), payload);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            public DelegateReference Action;
            public DelegateReference Filter;
            public ThreadOption ThreadOption;
            public SubscriptionToken Token;
        }

        /// <summary>
        /// Holds a delegate strongly, or only its target weakly and rebuilds it on demand.
        /// </summary>
        private sealed class DelegateReference
        {
            private readonly Delegate strong;
            private readonly WeakReference weakTarget;
            private readonly MethodInfo method;
            private readonly Type delegateType;

            public DelegateReference(Delegate value, bool keepAlive)
            {
                if (keepAlive || value.Target == null)
                {
                    strong = value;
                    return;
                }
                weakTarget = new WeakReference(value.Target);
                method = value.Method;
                delegateType = value.GetType();
            }

            public Delegate Target
            {
                get
                {
                    if (strong != null)
                        return strong;
                    object target = weakTarget.Target;
                    return target == null ? null : Delegate.CreateDelegate(delegateType, target, method);
                }
            }
        }
    }
}
