/*
 * Lets listeners subscribe to event types through weak references, so a subscription does not keep
 * a listener alive. Listeners are kept in a list per exact event type. CleanUp removes entries
 * whose targets were collected, and it runs at the start of every AddListener call. RaiseEvent
 * passes the event to live listeners in subscription order until one of them marks it handled.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Rennorel.Runtime
{
    public static class WeakEventService
    {
        static Dictionary<Type, List<WeakReference>> listeners = new Dictionary<Type, List<WeakReference>>();

        /// <summary>
        /// The same listener added twice gets two entries, so it receives each event twice.
        /// </summary>
        public static void AddListener<T>(IWeakEventListener listener)
            where T : BaseWeakEvent
        {
            CleanUp();

            Type type = typeof(T);
            if (!listeners.ContainsKey(type))
            {
                listeners.Add(type, new List<WeakReference>());
            }

            listeners[type].Add(new WeakReference(listener));
        }
        public static void CleanUp()
        {
            List<WeakReference> deadlisteners = new List<WeakReference>();
            // Dead references are collected first and removed afterwards, because removing from a
            // list while enumerating it would throw.
            foreach (var entry in listeners)
            {
                foreach (var item in entry.Value)
                {
                    if (!item.IsAlive)
                        deadlisteners.Add(item);
                }
                foreach (var item in deadlisteners)
                {
                    entry.Value.Remove(item);
                }
                deadlisteners.Clear();
            }
        }
        /// <summary>
        /// The lookup uses the compile-time type T, so a derived event raised as its base type
        /// reaches the base type's listeners only. The method returns false when no listener ever
        /// subscribed to T, or when no listener set Handled. After a listener sets Handled, the
        /// loop keeps running but delivers to no one else.
        /// </summary>
        public static bool RaiseEvent<T>(T eventInstance) where T : BaseWeakEvent
        {
            if (!listeners.ContainsKey(typeof(T)))
                return false;

            bool handled = false;
            foreach (var item in listeners[typeof(T)])
            {
                // Collected listeners are skipped, not removed; removal happens in CleanUp. The
                // target is read once, so a collection after the check cannot make it null.
                IWeakEventListener listener = item.Target as IWeakEventListener;
                if (listener != null && !handled)
                {
                    listener.ReceiveEvent(typeof(T), eventInstance);
                    handled = eventInstance.Handled;
                }
            }

            return handled;
        }
    }

    /// <summary>
    /// Carries the Handled flag that listeners set to stop delivery of the event to later
    /// listeners.
    /// </summary>
    public class BaseWeakEvent
    {
        bool handled = false;
        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
