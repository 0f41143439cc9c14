/*
 * Attribute carrying a title string. The title is fixed by the constructor because the Title
 * setter is private.
 */
using System;

namespace Rennorel.Projects
{
    public class ItemTitleAttribute: Attribute
    {
        string title;
        public string Title
        {
            get
            {
                return title;
            }
            private set
            {
                title = value;
            }
        }
        public ItemTitleAttribute(string title)
        {
            Title = title;

        }
    }
}
