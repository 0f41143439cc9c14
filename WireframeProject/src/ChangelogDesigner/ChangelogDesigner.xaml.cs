/*
 * Edits the changelog of the ChangelogPage that owns this designer. Init binds the "viewSource"
 * resource to the page's Logs collection. The add handler builds a ChangelogItem from the input
 * fields, appends it to Logs, resets the fields and marks the project as changed. The remove
 * handler asks for confirmation, then removes the item carried in the clicked button's Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Rennorel.Projects.Designers;
using Rennorel.Runtime.IO;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.Proj;
using Wireframe = Rennorel.Projects.Wireframe;

namespace Rennorel.Projects.Wireframe.ChangelogDesigner
{
    /// <summary>
    /// Interaction logic for ChangelogDesigner.xaml
    /// </summary>
    public partial class ChangelogDesigner : Designer
    {
        #region Constructor

        public ChangelogDesigner()
        {
            this.InitializeComponent();
            this.Init();
        }

        public ChangelogDesigner(bool skipInteractions, ProjectItem pi)
            : base(skipInteractions, pi)
        {
            this.InitializeComponent();
            this.Init();
        }

        /// <summary>
        /// Both constructors call this after InitializeComponent, because it needs the named fields
        /// and the XAML resource to exist.
        /// </summary>
        private void Init()
        {
            // Defaults for a new entry are the current time and the logged-in user's name.
            this.newDate.SelectedDate = DateTime.Now;
            this.newName.Text = Environment.UserName;

            CollectionViewSource viewSource = this.FindResource("viewSource") as CollectionViewSource;
            if (viewSource != null)
            {
                // The view's source is the Logs collection itself, so both handlers edit Logs
                // directly rather than the view.
                viewSource.Source = (this.OwnerProjectItem as ChangelogPage).Logs;
            }
        }

        #endregion
        #region Methods

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            ChangelogItem newItem = new ChangelogItem();
            newItem.Content = newContent.Text;
            newItem.Date = newDate.SelectedDate;
            newItem.Name = newName.Text;

            (this.OwnerProjectItem as ChangelogPage).Logs.Add(newItem);

            // The fields are reset to the same defaults as Init, so the next entry starts fresh.
            newContent.Text = string.Empty;
            newDate.SelectedDate = DateTime.Now;
            newName.Text = Environment.UserName;

            // Flags the owning project as changed so that its edits get saved.
            SavingService.SetDocumentToChangedTable(this.OwnerProjectItem.Project as WebWireframeProject);
        }

        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            var result = MessagingService.ShowQuestionMessage("Remove the selected item?", MessageBoxButton.YesNo);
            if(result == MessageBoxResult.Yes)
            {
                // Each row's button carries its ChangelogItem in Tag. If it is null, nothing is
                // removed, but the project is still flagged as changed.
                var item = (sender as Button).Tag as ChangelogItem;
                if (item != null)
                {
                    (this.OwnerProjectItem as ChangelogPage).Logs.Remove(item);
                }
                SavingService.SetDocumentToChangedTable(this.OwnerProjectItem.Project as WebWireframeProject);
            }
        }

        #endregion Methods



    }
}
