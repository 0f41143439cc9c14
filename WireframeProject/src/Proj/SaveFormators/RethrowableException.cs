using System;

namespace Rennorel.Projects.Wireframe.Proj.SaveFormators
{
    /// <summary>
    /// A loading error that DhsketchFormat passes on to its caller instead of reporting it.
    /// </summary>
    public class RethrowableException : Exception
    {
        public RethrowableException(string message)
            : base(message)
        {
        }
    }
}
