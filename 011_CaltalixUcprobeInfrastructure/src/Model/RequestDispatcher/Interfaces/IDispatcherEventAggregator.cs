/*
 * Messaging contract built on Prism event types: subscribe typed handlers (optionally kept alive,
 * on a chosen ThreadOption and filtered by a predicate), unsubscribe them, and publish messages.
 */
using System;
using Microsoft.Practices.Prism.Events;

namespace Caltalix.Ucprobe.Infrastructure.Model.RequestDispatcher.Interfaces
{
    public interface IDispatcherEventAggregator
    {
        void Subscribe<T>(Action<T> action);
        void Subscribe<T>(Action<T> action, bool keepSubscriberReferenceAlive);
        void Subscribe<T>(Action<T> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<T> where);
        void Unsubscribe<T>(Action<T> action);
        void SendMessage<T>(T message);
    }
}
