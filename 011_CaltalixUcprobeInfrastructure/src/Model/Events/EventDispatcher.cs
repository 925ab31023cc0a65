/*
 * Thin instance wrapper over WPF's static EventManager, reached through a lazily created shared
 * instance, that lists routed events and registers class handlers and new routed events by passing
 * each call straight through.
 */
using System;
using System.Windows;

namespace Caltalix.Ucprobe.Infrastructure.Model.Events
{
    /// <summary>
    /// Common mechanism to read info about routed events.
    /// </summary>
    public sealed class EventDispatcher
    {
        static EventDispatcher instance;
        public EventDispatcher()
        {
        }
        public static EventDispatcher Instance
        {
            get
            {
                if (instance == null)
                    instance = new EventDispatcher();
                return instance;
            }

        }
        #region RoutedEvents
        public System.Windows.RoutedEvent[] GetRoutedEvents()
        {
            return EventManager.GetRoutedEvents();
        }
        public System.Windows.RoutedEvent[] GetRoutedEventsForOwner(Type ownerType)
        {
            return EventManager.GetRoutedEventsForOwner(ownerType);
        }

        public void RegisterClassHandler(Type classType, System.Windows.RoutedEvent routedEvent, Delegate handler)
        {
            EventManager.RegisterClassHandler(classType, routedEvent, handler);
        }

        /// <summary>
        /// With handledEventsToo true, the class handler also runs for events that are already
        /// marked handled.
        /// </summary>
        public void RegisterClassHandler(Type classType, System.Windows.RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            EventManager.RegisterClassHandler(classType, routedEvent, handler, handledEventsToo);
        }

        /// <summary>
        /// WPF rejects a second registration of the same name for the same owner type, so each
        /// routed event must be registered only once per owner.
        /// </summary>
        public RoutedEvent RegisterRoutedEvent(string name, System.Windows.RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            return EventManager.RegisterRoutedEvent(name, routingStrategy, handlerType, ownerType);
        }



        #endregion

    } /* EventDispatcher */



}
