/*
 * Adds project entries to the shared main menu and records each one it adds, so ClearProjectMenus
 * can remove them all again. MenuInstance must be set first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Holds the main menu; an open project adds its own entries, removed when projects close.
    /// </summary>
    public static class AppMenuService
    {
        static List<MenuItem> projectMenus = new List<MenuItem>();

        public static Menu MenuInstance { get; set; }

        public static void AddProjectMenuItem(AppMenuItem parent, MenuItem item)
        {
            // Matches a top menu by its header with access-key underscores removed, so "_Edit"
            // matches a parent whose text is "Edit".
            MenuItem top = MenuInstance.Items.OfType<MenuItem>().FirstOrDefault(m => (m.Header as string ?? "").Replace("_", "") == parent.ToString());
            if (top == null)
            {
                top = new MenuItem() { Header = "_" + parent };
                // A new top menu goes just before the last existing one. It is recorded too, so a
                // clear removes it as well.
                MenuInstance.Items.Insert(MenuInstance.Items.Count - 1, top);
                projectMenus.Add(top);
            }
            top.Items.Add(item);
            projectMenus.Add(item);
        }

        public static void ClearProjectMenus()
        {
            foreach (MenuItem item in projectMenus)
            {
                ItemsControl owner = item.Parent as ItemsControl;
                if (owner != null)
                {
                    owner.Items.Remove(item);
                }
            }
            projectMenus.Clear();
        }
    }
}
