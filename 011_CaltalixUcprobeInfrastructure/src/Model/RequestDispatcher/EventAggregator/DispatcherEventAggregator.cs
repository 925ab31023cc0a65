/*
 * Wraps a Prism event aggregator so that callers publish and subscribe by message type alone.
 * Every method fetches the CompositePresentationEvent<T> for T, and the aggregator returns the
 * same instance for a given type, so SendMessage<T> reaches exactly the subscribers registered for
 * that T.
 */
using System;
using Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces;
using Microsoft.Practices.Prism.Events;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.EventAggregator
{
    public class DispatcherEventAggregator : IDispatcherEventAggregator
    {
        private IEventAggregator eventAggregator;

        public DispatcherEventAggregator(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public void SendMessage<T>(T message)
        {
            GetEventBus<T>().Publish(message);
        }

        public void Subscribe<T>(Action<T> action)
        {
            GetEventBus<T>().Subscribe(action);
        }

        /// <summary>
        /// The overloads that take reference and thread options are explicit interface members,
        /// reachable only through IDispatcherEventAggregator.
        /// </summary>
        void IDispatcherEventAggregator.Subscribe<T>(Action<T> action, bool keepSubscriberReferenceAlive)
        {
            GetEventBus<T>().Subscribe(action, keepSubscriberReferenceAlive);
        }

        void IDispatcherEventAggregator.Subscribe<T>(Action<T> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<T> where)
        {
            GetEventBus<T>().Subscribe(action, threadOption, keepSubscriberReferenceAlive, where);
        }

        public void Unsubscribe<T>(Action<T> action)
        {
            GetEventBus<T>().Unsubscribe(action);
        }

        private CompositePresentationEvent<T> GetEventBus<T>()
        {
            return eventAggregator.GetEvent<CompositePresentationEvent<T>>();
        }
    }
}
