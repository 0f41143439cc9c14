#region Using Directives

using System;

#endregion

namespace Rennorel.Projects
{
    /// <summary>
    /// Provides the generic method to add child <see cref="ProjectItem"/>s.
    /// </summary>
    public interface IParentItem
    {
        /// <summary>
        /// Creates the inner ProjectItem's items - can create only <see cref="DocumentItem"/>s.
        /// </summary>
        /// <typeparam name="T">Type of <see cref="DocumentItem"/>'s children to be created.</typeparam>
        /// <returns>Created <see cref="ProjectItem"/>.</returns>
        /// <exception cref="ArgumentException">If <see cref="ProjectItem.Path"/> or <see cref="ProjectItem.Project"/> were not set in 'this' parent.</exception>
        T CreateChildItem<T>(string title, Guid? guid);
    }
}
