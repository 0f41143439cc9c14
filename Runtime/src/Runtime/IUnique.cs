using System;

namespace Rennorel.Runtime
{
    /// <summary>
    /// A unique interface
    /// </summary>
    public interface IUnique
    {
        /// <summary>
        /// Unique ID
        /// </summary>
        Guid UniqueId { get; }
    }
}
