using System;

namespace Rennorel.Projects
{
    /// <summary>
    /// Holds the description text shown for an item type.
    /// </summary>
    public class ItemDescriptionAttribute: Attribute
    {
        string desc;
        public string Desctiption { get { return desc; } private set { desc = value; } }
        public ItemDescriptionAttribute(string description)
        {
            this.Desctiption = description;
        }
    }
}
