using System;
using System.Collections.Generic;

namespace Rennorel.Runtime.Listening
{
    /// <summary>
    /// Keeps its listeners as weak references, so a listener does not live on through it.
    /// </summary>
    public class BaseListenerSubject<T> : IListenerSubject<T>
        where T : class
    {
        List<WeakReference> listeners = new List<WeakReference>();

        public List<WeakReference> Listeners { get { return listeners; } }

        public virtual void AddListener(T listener)
        {
            Listeners.Add(new WeakReference(listener));
        }

        public virtual void RemoveListener(T listener)
        {
            Listeners.RemoveAll(w => !w.IsAlive || w.Target == listener);
        }
    }
}
