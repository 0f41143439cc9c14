/*
 * Attribute for classes listing loader Types; its Loaders setter is public, so the array can be
 * replaced after construction.
 */
using System;
namespace Rennorel.Projects {
    [AttributeUsage(AttributeTargets.Class)]
    public class ProjectLoadingFormatorsAttribute : Attribute {
        Type[] loaders;
        public Type[] Loaders { get { return loaders; } set { loaders = value; } }
        public ProjectLoadingFormatorsAttribute(params Type[] formators)
        {
            this.Loaders = formators;
        }
    }
}
