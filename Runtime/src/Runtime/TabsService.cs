using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace Rennorel.Runtime
{
    public static class TabsService
    {
        private static ObservableCollection<TabItem> tabs;

        static TabsService()
        {
            tabs = new ObservableCollection<TabItem>();
            tabs.CollectionChanged += new NotifyCollectionChangedEventHandler(tabs_CollectionChanged);
        }

        static void tabs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Tabs.Count() == 1) //If only 1 item left then hide close button
            {
                if (Tabs[0] is CloseableTabItem)
                {
                    (Tabs[0] as CloseableTabItem).HideCloseButton();
                }
            }
        }

        public static ObservableCollection<TabItem> Tabs
        {
            get
            {
                return tabs;
            }
        }

        /// <summary>
        /// Returns the content contained in all the open tabs
        /// </summary>
        public static IEnumerable<T> GetOpenContents<T>() where T : DependencyObject
        {
            List<T> openDocuments = new List<T>();
            IEnumerable<T> c;

            foreach (TabItem x in tabs)
            {
                c = UIHelpers.FindLogicalChildren<T>(x);

                if (c.Count() > 0)
                {
                    openDocuments.Add(c.First());
                }
            }

            return openDocuments;
        }

        /// <summary>
        /// Opens a new tab with the given name and content. If a tab with the same Guid exists then it will
        /// select that tab instead of making a new one.
        /// </summary>
        public static void AddTab(Guid id, string name, UserControl content)
        {
            var existing = tabs.Where(i => (Guid)i.Tag == id);

            if (existing.Count() == 0) //If tab does not already exist
            {
                var newTab = new CloseableTabItem(name);
                var grid = new Grid();

                content.Width = double.NaN;
                content.Height = double.NaN;

                grid.Children.Add(content); //Add user control to content grid - otherwise DynamicResource markup extension wont work
                
                newTab.Tag = id;
                newTab.Content = grid;
                newTab.IsSelected = true;
                newTab.Closing += new EventHandler(newTab_Closing);

                tabs.Add(newTab);

                //Set focus on new tab - otherwise when a user clicks ctrl+p (print) the preview doesn't work because it isn't focused
                content.Focusable=true; //Have to set this property in case the textbox isn't already focusable - without this it'll crash when trying to focus.
                content.Focus();

                Keyboard.Focus(content); //and set keyboard focus so we can take input from keyboard immediately.
            }
            else
            {
                existing.First().IsSelected=true; //If it exists just select the tab
            }
        }

        /// <summary>
        /// Closes the tab with the given guid
        /// </summary>
        public static void CloseTab(Guid guid)
        {
            var t = tabs.Where(i => (Guid)i.Tag == guid);

            if (t.Count() != 0)
            {
                // closes it as its close button does, which also unhooks the content, so the
                // same designer can be shown in a new tab later
                newTab_Closing(t.First(), EventArgs.Empty);
            }
        }


        public static void ShowTab(Guid id)
        {
            var t = tabs.Where(i => (Guid)i.Tag == id);

            if (t.Count() != 0)
            {
                t.First().IsSelected = true;
            }
        }


        /// <summary>
        /// Finds the tab with the given Guid and changes its title
        /// </summary>
        public static void RenameTab(Guid id, string newName)
        {
            var t = tabs.Where(i => (Guid)i.Tag == id);

            if (t.Count() != 0)
            {
                (t.First() as CloseableTabItem).Title = newName;
            }
        }

        /// <summary>
        /// Returns if the list contains the tab with the Guid supplied
        /// </summary>
        public static bool ContainsTab(Guid id)
        {
            var t = tabs.Where(i => (Guid)i.Tag == id);

            if (t.Count() == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the selected tab or null
        /// </summary>
        public static TabItem SelectedTab
        {
            get
            {
                var t = tabs.Where(i => i.IsSelected);

                if (t.Any())
                {
                    return t.First();
                }

                return null;
            }
        }


        #region Events

        static void newTab_Closing(object sender, EventArgs e)
        {

            //unhook content from tabs
            (((sender as TabItem).Content) as Grid).Children.Clear(); //Unhook user control 
            tabs.Remove(sender as TabItem);

            (sender as CloseableTabItem).Closing -= new EventHandler(newTab_Closing);
        }

    
        #endregion

        /// <summary>
        /// Closes all open tabs
        /// </summary>
        public static void CloseAll()
        {
            tabs.Clear();
        }

        /// <summary>
        /// Gets all the content contined in the tabItem
        /// </summary>
        public static IEnumerable<T> GetOpenContentsOf<T>(TabItem item) where T : DependencyObject
        {
            return UIHelpers.FindLogicalChildren<T>(item);
        }

        /// <summary>
        /// Gets the visible tabs
        /// </summary>
        public static IEnumerable<TabItem> OpenItems
        {
            get { return tabs.Where(i => i.IsVisible); }
        }      
    }
}
