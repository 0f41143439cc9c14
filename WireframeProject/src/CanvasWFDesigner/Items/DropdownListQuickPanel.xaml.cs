/*
 * The panel is its own DataContext, so its XAML binds through Owner. Once the panel has loaded,
 * the list shows the owner's current entry. Every user edit, addition, removal or switch of entry
 * marks the current project as changed.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Quick panel of DropDownList: the chosen entry becomes the shown one; it can be renamed,
    /// and entries added or deleted.
    /// </summary>
    public partial class DropdownListQuickPanel : UserControl
    {
        public DropdownListQuickPanel(DropDownList owner)
        {
            Owner = owner;
            DataContext = this;
            InitializeComponent();
            // This sync fires SelectionChanged, but the entry is already IsSelected, so the
            // project is not marked changed.
            Loaded += (s, e) => entries.SelectedItem = Owner.SelectedItem;
        }

        public DropDownList Owner { get; private set; }

        void entries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DropdownListItem item = entries.SelectedItem as DropdownListItem;
            // Only an entry that is not yet selected changes anything, so picking the shown entry
            // again does nothing.
            if (item != null && !item.IsSelected)
            {
                item.IsSelected = true;
                SetProjectChanged();
            }
        }

        void entryText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only typing counts; text set while the box is unfocused, for example when switching
            // entries, does not mark the project changed.
            if (entryText.IsFocused)
            {
                SetProjectChanged();
            }
        }

        void add_Click(object sender, RoutedEventArgs e)
        {
            // The name comes from the count, so with 3 entries the new one is "Item4", and after a
            // deletion a name can repeat.
            DropdownListItem item = new DropdownListItem(Owner) { Text = "Item" + (Owner.LBItems.Count + 1) };
            Owner.LBItems.Add(item);
            // Selecting the new entry runs entries_SelectionChanged, which makes it the shown
            // entry.
            entries.SelectedItem = item;
            SetProjectChanged();
        }

        void remove_Click(object sender, RoutedEventArgs e)
        {
            DropdownListItem item = entries.SelectedItem as DropdownListItem;
            if (item == null)
            {
                return;
            }
            if (item.IsSelected)
            {
                item.IsSelected = false;
            }
            // Nothing else is chosen in place of a removed shown entry.
            Owner.LBItems.Remove(item);
            SetProjectChanged();
        }

        void SetProjectChanged()
        {
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }
    }
}
