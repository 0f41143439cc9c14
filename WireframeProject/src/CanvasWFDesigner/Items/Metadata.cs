/*
 * Keeps a static table from item type to the initial width and height used for that kind of item.
 * The static constructor fills the table through Gather before first use. Gather clears the table
 * and then adds every entry, so it can be called again to rebuild the table. It cannot append to
 * the table, because Dictionary.Add throws on a repeated key. GetMetadata reads from the same
 * dictionary that the Metadata property exposes.
 */
using System;
using System.Collections.Generic;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    public static class ItemsMetadata
    {
        /// <summary>
        /// Shared by every caller; entries are replaced only by Gather.
        /// </summary>
        static Dictionary<Type, Metadata> metadata = new Dictionary<Type, Metadata>();

        static ItemsMetadata()
        {
            Gather();
        }

        public static Dictionary<Type, Metadata> Metadata
        {
            get
            {
                // Returns the live dictionary itself, so changes made by callers affect every
                // later lookup.
                return metadata;
            }
        }

        public static void Gather()
        {
            // Clearing first lets a repeated call rebuild the table instead of failing on Add with
            // a key that already exists.
            Metadata.Clear();
            Metadata.Add(typeof(Label), new Metadata() { ItemInitWidth = 152, ItemInitHeight = 32 });
            Metadata.Add(typeof(ImageItem), new Metadata() { ItemInitWidth = 208, ItemInitHeight = 208 });
            Metadata.Add(typeof(Rectangle), new Metadata() { ItemInitWidth = 208, ItemInitHeight = 208 });
            // For example, GetMetadata(typeof(Ellipse)) yields width 208 and height 144.
            Metadata.Add(typeof(Ellipse), new Metadata() { ItemInitWidth = 208, ItemInitHeight = 144 });
            Metadata.Add(typeof(Button), new Metadata() { ItemInitWidth = 120, ItemInitHeight = 24 });
            Metadata.Add(typeof(TabPanel), new Metadata() { ItemInitWidth = 450, ItemInitHeight = 400 });
            Metadata.Add(typeof(RadioButton), new Metadata() { ItemInitWidth = 96, ItemInitHeight = 24 });
            Metadata.Add(typeof(CheckBox), new Metadata() { ItemInitWidth = 96, ItemInitHeight = 24 });
            Metadata.Add(typeof(TextInput), new Metadata() { ItemInitWidth = 152, ItemInitHeight = 24 });
            Metadata.Add(typeof(PasswordInput), new Metadata() { ItemInitWidth = 152, ItemInitHeight = 24 });
            Metadata.Add(typeof(ListBox), new Metadata() { ItemInitWidth = 232, ItemInitHeight = 112 });
            Metadata.Add(typeof(TextArea), new Metadata() { ItemInitWidth = 232, ItemInitHeight = 112 });
            Metadata.Add(typeof(DropDownList), new Metadata() { ItemInitWidth = 152, ItemInitHeight = 24});
            Metadata.Add(typeof(ScrollPanel), new Metadata() { ItemInitWidth = 450, ItemInitHeight = 400 });
            Metadata.Add(typeof(Arrow), new Metadata() { ItemInitWidth = 72, ItemInitHeight = 32 });
            Metadata.Add(typeof(Line), new Metadata() { ItemInitWidth = 208, ItemInitHeight = 8 });
        }

        /// <summary>
        /// Lookup is by exact type, so a subclass of a listed kind is not found; throws when the
        /// kind is unlisted.
        /// </summary>
        public static Metadata GetMetadata(Type type)
        {
            if (Metadata.ContainsKey(type))
                return Metadata[type];

            // A plain Exception is thrown, not KeyNotFoundException.
            throw new Exception("Item metadata not found!");
        }
    }

    /// <summary>
    /// Holds the starting size for one item kind, as set in Gather.
    /// </summary>
    public class Metadata
    {
        public double ItemInitWidth
        {
            get;
            set;
        }

        public double ItemInitHeight
        {
            get;
            set;
        }
    }
}
