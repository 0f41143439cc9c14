/*
 * Side panel over the project's master pages. Adding and deleting go through the undo/redo service
 * as commands, while opening a layout adds a tab that shows its designer.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.Commands;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.Panels
{
    /// <summary>
    /// Lists the project's layouts (master pages); adds, opens and deletes them.
    /// </summary>
    public partial class LayoutsPanel : UserControl
    {
        WebWireframeProject project;

        public LayoutsPanel(WebWireframeProject project)
        {
            // The project is stored before InitializeComponent and becomes DataContext afterwards,
            // so the panel's bindings resolve against it.
            this.project = project;
            InitializeComponent();
            this.DataContext = project;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The default name numbers from the current count; with two layouts the new one is
            // "Layout 3".
            UndoRedoService.GetService().Execute(new AddLayoutItemCommand(project, "Layout " + (project.MasterPages.Count + 1)));
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            MasterPageItem item = lbLayouts.SelectedItem as MasterPageItem;
            if (item != null)
            {
                // Nothing happens when no layout is selected; the tab gets the layout's UniqueId,
                // file name and designer control.
                TabsService.AddTab(item.UniqueId, item.Filename, item.GetDesignerInstance() as UserControl);
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            MasterPageItem item = lbLayouts.SelectedItem as MasterPageItem;
            if (item != null)
            {
                // Deleting runs as a command through the same undo/redo service as adding.
                UndoRedoService.GetService().Execute(new DeleteLayoutItemCommand(project, item));
            }
        }
    }
}
