using System.Linq;

namespace Rennorel.Runtime.Listening
{
    /// <summary>
    /// The subject of a Listener
    /// </summary>
    /// <typeparam name="T">The type of the listener</typeparam>
    public interface IListenerSubject<T>
        where T : class
    {
        /// <summary>
        /// Adds another listener to the notification chain
        /// </summary>
        /// <param name="listener">Listener object</param>
        void AddListener(T listener);

        /// <summary>
        /// Removes an listener from the notification chain
        /// </summary>
        /// <param name="listener">Listener object</param>
        void RemoveListener(T listener);
    }
}
