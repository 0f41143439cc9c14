/*
 * Dialog for choosing a project item type and a name for it. The list holds either the children
 * allowed under a preselected type or all project item types. Each row carries the title,
 * description and icon read from the type's attributes. Picking a row stores its type and proposes
 * a name, and OK copies the name box into ItemName and closes with a true DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Projects.UI
{
    /// <summary>
    /// Row model for the list view; Type is the item type the row stands for.
    /// </summary>
    class ListViewUIIconItem
    {
        public string Description { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }

        public Type Type { get; set; }
    }

    /// <summary>
    /// Interaction logic for AddProjectItem.xaml
    /// </summary>
    public partial class AddProjectItem : Window
    {
        public Type SelectedType { get; private set; }

        public string ItemName { get; private set; }

        public AddProjectItem(Project project, Type selectedType = null)
        {
            InitializeComponent();

            SelectedType = selectedType;

            // With a preselected type, the list holds only the types GetAvailableChildren returns
            // for it, and the constructor returns before the full list is loaded.
            if (selectedType != null)
            {
                LoadListView(ProjectItem.GetAvailableChildren(selectedType, project));
                return;
            }

            LoadListView(Project.GetAllProjectItems(project));
        }

        private void LoadListView(IEnumerable<Type> items)
        {
            foreach (var type in items)
            {
                var item = new ListViewUIIconItem();
                var attributes = type.GetCustomAttributes(false);

                // Attributes of other kinds are ignored, so a type lacking one of these three
                // leaves that property null.
                foreach (var attribute in attributes)
                {
                    if (attribute is ItemDescriptionAttribute)
                        item.Description = ((ItemDescriptionAttribute)attribute).Description;
                    else if (attribute is ItemTitleAttribute)
                        item.Title = ((ItemTitleAttribute)attribute).Title;
                    else if (attribute is ItemIconAttribute)
                        item.Icon = ((ItemIconAttribute)attribute).Icon;
                }

                item.Type = type;
                lvItems.Items.Add(item);
            }

            // Preselects the first listed row whose Type equals the type passed to the
            // constructor.
            if(this.SelectedType != null)
            this.lvItems.SelectedItem = lvItems.Items.Cast<ListViewUIIconItem>().Where(i => i.Type == this.SelectedType).First();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ItemName = txtName.Text;
            DialogResult = true;
            this.Close();
        }

        private void lvItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection keeps the type and name last picked.
            if (lvItems.SelectedItem == null) return;
            SelectedType = (lvItems.SelectedItem as ListViewUIIconItem).Type;
            // The proposed name is the title plus "1", so "Form" becomes "Form1"; the focus and
            // SelectAll calls let typing replace it at once.
            txtName.Text = (lvItems.SelectedItem as ListViewUIIconItem).Title + "1";
            this.txtName.Focus();
            this.txtName.SelectAll();
        }
    }
}
