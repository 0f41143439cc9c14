/*
 * Attribute carrying an icon string for the type it marks. The setter is private, so the value is
 * fixed once the constructor sets it.
 */
using System;

namespace Rennorel.Projects
{
    public class ItemIconAttribute: Attribute
    {
        string icon;
        /// <summary>
        /// Represents the icon of this type
        /// </summary>
        public string Icon
        {
            get
            {
                return icon;
            }
            private set
            {
                icon = value;
            }
        }
        public ItemIconAttribute(string icon)
        {
            Icon = icon;
        }
    }
}
