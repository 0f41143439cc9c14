/*
 * Attribute carrying a description string, set once through the constructor because the
 * Description setter is private.
 */
using System;

namespace Rennorel.Projects
{
    public class ItemDescriptionAttribute: Attribute
    {
        string desc;
        public string Description { get { return desc; } private set { desc = value; } }
        public ItemDescriptionAttribute(string description)
        {
            this.Description = description;
        }
    }
}
