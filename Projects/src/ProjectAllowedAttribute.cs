/*
 * Attribute naming one project Type, set only by the constructor because the Project setter is
 * private.
 */
using System;

namespace Rennorel.Projects
{
    public class ProjectAllowedAttribute: Attribute
    {
        Type project;
        public Type Project { get { return project; } private set { project = value; } }
        public ProjectAllowedAttribute(Type project)
        {
            this.Project = project;
        }
    }
}
