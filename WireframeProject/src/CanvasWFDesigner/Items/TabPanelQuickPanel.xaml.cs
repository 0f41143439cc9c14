using System.Windows;
using System.Windows.Controls;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Quick panel of TabPanel: selects, renames, adds and deletes tabs.
    /// </summary>
    public partial class TabPanelQuickPanel : UserControl
    {
        public TabPanelQuickPanel(TabPanel owner)
        {
            Owner = owner;
            DataContext = this;
            InitializeComponent();
            // Made before the panel has tabs, so the current tab is picked when it is shown.
            Loaded += (s, e) => tabs.SelectedItem = Owner.SelectedItem;
        }

        public TabPanel Owner { get; private set; }

        void tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabs.SelectedItem != null)
            {
                Owner.SelectedItem = tabs.SelectedItem as TabPanelItem;
            }
        }

        void header_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (header.IsFocused)
            {
                SetProjectChanged();
            }
        }

        void add_Click(object sender, RoutedEventArgs e)
        {
            TabPanelItem item = new TabPanelItem() { HeaderText = "Tab " + (Owner.Panels.Count + 1) };
            Owner.Panels.Add(item);
            tabs.SelectedItem = item;
            SetProjectChanged();
        }

        /// <summary>
        /// The last tab stays. The items of the deleted tab leave the designer with it.
        /// </summary>
        void remove_Click(object sender, RoutedEventArgs e)
        {
            TabPanelItem item = tabs.SelectedItem as TabPanelItem;
            if (item == null || Owner.Panels.Count < 2)
            {
                return;
            }

            SketchContainer container = (item.Content as ItemsContainer).Content as SketchContainer;
            foreach (var child in container.GetContainerControls())
            {
                Owner.Designer.RemoveItem(child, container.itemsArea);
            }
            Owner.Panels.Remove(item);
            tabs.SelectedItem = Owner.SelectedItem;
            SetProjectChanged();
        }

        void SetProjectChanged()
        {
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }
    }
}
