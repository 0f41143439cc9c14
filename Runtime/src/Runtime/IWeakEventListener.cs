using System;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Listener for an event but with weak reference
    /// </summary>
    public interface IWeakEventListener
    {
        /// <summary>
        /// Gets called once the even comming
        /// </summary>
        /// <param name="eventType">Type of the event that is comming</param>
        /// <param name="eventInstance">instance of the object</param>
        void ReceiveEvent(Type eventType, object eventInstance);
    }
}
