/*
 * Keeps one list of typed subscriptions per event name and delivers each broadcast to them.
 * SubscribeToEvent wraps every listener in a Subscription that stores its argument type and a
 * casting invoker. BroadcastEvent checks that type at run time, so one event name can serve
 * listeners of several argument types. UnSubscribeFromEvent finds an entry by delegate equality
 * and by that same type. The only state is the dictionary, which all three calls share.
 */
using System;
using System.Collections.Generic;
using Communication.Interface;

namespace Communication.Implementation.Communication
{
    /// <summary>
    /// The event bus. A broadcast reaches every listener of that event name whose argument type
    /// the broadcast arguments are an instance of, in subscription order.
    /// </summary>
    public class CommunicationComponent : ICommunication
    {
        #region Nested types

        /// <summary>
        /// One registration. Listener and ArgsType identify it for removal, and Invoke casts the
        /// untyped arguments back to the listener's type.
        /// </summary>
        private class Subscription
        {
            public Delegate Listener;
            public Type ArgsType;
            public Action<object> Invoke;
        }

        #endregion

        #region Members

        private readonly Dictionary<string, List<Subscription>> _subscriptions =
            new Dictionary<string, List<Subscription>>();

        #endregion

        #region Implementation of ICommunication

        public void SubscribeToEvent<T>(string eventName, EventListener<T> listener)
        {
            List<Subscription> list;
            // An event name's list is made on its first subscription and stays in the dictionary,
            // even when empty.
            if (!_subscriptions.TryGetValue(eventName, out list))
            {
                list = new List<Subscription>();
                _subscriptions[eventName] = list;
            }

            // Duplicates are kept. Subscribing the same listener twice adds two entries, so a
            // broadcast calls it twice and one unsubscribe removes only one of them.
            list.Add(new Subscription
            {
                Listener = listener,
                ArgsType = typeof(T),
                Invoke = args => listener((T)args)
            });
        }

        public void UnSubscribeFromEvent<T>(string eventName, EventListener<T> listener)
        {
            List<Subscription> list;
            if (listener == null || !_subscriptions.TryGetValue(eventName, out list))
            {
                return;
            }

            // Both the delegate and T must match, so unsubscribing with a different T than the one
            // subscribed removes nothing. FindIndex takes the earliest match.
            int index = list.FindIndex(s => s.ArgsType == typeof(T) && s.Listener.Equals(listener));
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }

        public void BroadcastEvent<T>(string eventName, T args)
        {
            List<Subscription> list;
            if (!_subscriptions.TryGetValue(eventName, out list))
            {
                return;
            }

            // Handlers may subscribe, unsubscribe and broadcast while this runs, so a copy is walked;
            // a listener removed meanwhile is skipped.
            foreach (Subscription subscription in list.ToArray())
            {
                // A null argument has no runtime type, so the static T decides. Broadcasting a
                // null string reaches object and string listeners but not int listeners.
                bool fits = args == null
                    ? subscription.ArgsType.IsAssignableFrom(typeof(T))
                    : subscription.ArgsType.IsInstanceOfType(args);

                if (fits && list.Contains(subscription))
                {
                    subscription.Invoke(args);
                }
            }
        }

        #endregion
    }
}
