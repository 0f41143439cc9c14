/*
 * Dialog that lists the registered project types, takes a name, and on OK replaces any existing
 * projects with a new one of the chosen type. Each list entry takes its title, description and
 * icon from attributes on the project type. In single-project mode, the list and description are
 * hidden, and only the first type is loaded and preselected. OK is enabled only when there is both
 * a name and a selected type, and both the name and selection handlers recompute this.
 */
#pragma warning disable 1591

namespace Rennorel.Projects.UI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Rennorel.Settings;
    /// <summary>
    /// Interaction logic for NewProject.xaml
    /// </summary>
    public partial class NewProject : Window
    {
        private bool singleProjectInterface = false;

        public NewProject(bool singleProjectInterface)
        {
            this.singleProjectInterface = singleProjectInterface;
            InitializeComponent();
            if(this.singleProjectInterface)
            {
                this.lbItems.Visibility = Visibility.Collapsed;
                this.txtDescription.Visibility = Visibility.Collapsed;
                this.Height = 100;
            }
            // load 'create project'-interface
            this.btnOk.IsEnabled = false;
            // Runs after InitializeComponent because it fills lbItems, which exists only once the
            // markup has loaded.
            this.LoadProjectItems();
            this.txtProjectName.Focus();        
        }

        private string projectsPath = GlobalSettings.Current.ProjectsPath;
        /// <summary>
        /// add a new project item
        /// </summary>
        private void LoadProjectItems()
        {
            ListViewUIIconItem item;
            foreach (var projectType in ProjectsFactory.ProjectsTypes)
            {
                item = new ListViewUIIconItem();
                // Passing false skips inherited attributes, so a property whose attribute is
                // absent keeps its default.
                object[] attributes = projectType.GetCustomAttributes(false);
                foreach (object attribute in attributes)
                {
                    if (attribute is ItemDescriptionAttribute)
                    {
                        item.Description = ((ItemDescriptionAttribute)attribute).Description;
                    }
                    else if (attribute is ItemTitleAttribute)
                    {
                        item.Title = ((ItemTitleAttribute)attribute).Title;
                    }
                    else if (attribute is ItemIconAttribute)
                    {
                        item.Icon = ((ItemIconAttribute)attribute).Icon;
                    }
                }
                item.Type = projectType;
                this.lbItems.Items.Add(item);
                if (this.singleProjectInterface)
                {
                    // Selecting here fires lbItems_SelectionChanged, which fills the description;
                    // OK stays disabled because the name is still empty.
                    this.lbItems.SelectedIndex = 0;
                    // Stops after the first type, so single-project mode never offers a choice.
                    break;
                }
            }
        }
        /// <summary>
        /// create a new project
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Rejects names made only of whitespace, and the name is trimmed before use.
            if (!string.IsNullOrWhiteSpace(txtProjectName.Text))
            {
                // All existing projects are cleared first, so the new project replaces them rather
                // than joining them.
                ProjectsFactory.ClearProjects();
                ProjectsFactory.CreateProject(txtProjectName.Text.Trim(),string.Empty,
                    (lbItems.SelectedItem as ListViewUIIconItem).Type, false);
                // Setting DialogResult to true tells the ShowDialog caller that a project was
                // created.
                this.DialogResult = true;
                this.Close();
            }
        }
        /// <summary>
        /// browse location of where to save the new project
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {

        }

        private void txtProjectName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // For example, a name of "  " or no selected type leaves OK disabled.
            if (!string.IsNullOrWhiteSpace(txtProjectName.Text) && this.lbItems.SelectedItem != null)
            {
                btnOk.IsEnabled = true;
            }
            else
            {
                btnOk.IsEnabled = false;
            }
        }

        private void lbItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListViewUIIconItem selected = this.lbItems.SelectedItem as ListViewUIIconItem;
            // Clears the description when nothing is selected.
            this.txtDescription.Text = selected != null ? selected.Description : string.Empty;
            // OK needs a selected type as well as a name, so clearing either disables it.
            if (selected != null && this.txtProjectName.Text != string.Empty)
            {
                // This check compares against the empty string only, so a name of only spaces can
                // enable OK here, but btnOk_Click still ignores that click.
                this.btnOk.IsEnabled = true;
            }
            else
            {
                this.btnOk.IsEnabled = false;
            }
        }
    }
}
