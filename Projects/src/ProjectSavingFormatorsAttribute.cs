/*
 * Attribute for classes listing the saving formator Types given to its constructor; its Formators
 * setter is public, so the array can be replaced later.
 */
using System;

namespace Rennorel.Projects {
    [AttributeUsage(AttributeTargets.Class)]
    public class ProjectSavingFormatorsAttribute: Attribute
    {
        Type[] formators;
        public Type[] Formators { get { return formators; } set { formators = value; } }
        public ProjectSavingFormatorsAttribute(params Type[] formators)
        {
            this.Formators = formators;
        }
    }
}
