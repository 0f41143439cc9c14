/*
 * Attribute carrying a category name. The constructor sets the name through the public Name
 * setter, so the name can still be replaced afterward.
 */
using System;

namespace Rennorel.Projects
{
    public class ItemCategory: Attribute
    {
        string name;
        public ItemCategory(string name)
        {
            Name = name;
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
