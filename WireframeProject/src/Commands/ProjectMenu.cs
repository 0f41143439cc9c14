using System.Linq;
using System.Windows.Controls;
using Rennorel.Projects.Designers;
using Rennorel.Projects.Wireframe.Dialogs;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.Proj.Export.Html;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.Commands
{
    /// <summary>
    /// The project's entries in the main menu; they stay until the project is closed.
    /// </summary>
    public static class ProjectMenu
    {
        public static void Register(WebWireframeProject project)
        {
            DialogsService.RegisterDialog("LoremIpsumGenerator", typeof(LoremIpsumGenerator));

            MenuItem deleteScreen = new MenuItem() { Header = "Delete current screen" };
            deleteScreen.Click += (s, e) => DeleteCurrentScreen();
            AppMenuService.AddProjectMenuItem(AppMenuItem.Project, deleteScreen);

            MenuItem loremIpsum = new MenuItem() { Header = "Lorem ipsum generator..." };
            loremIpsum.Click += (s, e) => DialogsService.ShowAsDialog("LoremIpsumGenerator", null);
            AppMenuService.AddProjectMenuItem(AppMenuItem.Project, loremIpsum);

            MenuItem exportHtml = new MenuItem() { Header = "Export to HTML..." };
            exportHtml.Click += (s, e) => HtmlExporter.ExportProject(project);
            AppMenuService.AddProjectMenuItem(AppMenuItem.Project, exportHtml);
        }

        /// <summary>
        /// The current screen is the item of the designer in the selected tab; layouts are deleted
        /// from the layouts panel instead.
        /// </summary>
        static void DeleteCurrentScreen()
        {
            Designer designer = Designer.Current;
            if (designer == null || designer.OwnerProjectItem == null || designer.OwnerProjectItem is MasterPageItem)
                return;
            if (!TabsService.Tabs.Any(t => t.IsSelected && (System.Guid)t.Tag == designer.OwnerProjectItem.UniqueId))
                return;

            UndoRedoService.GetService().Execute(new DeleteScreenItemCommand(designer.OwnerProjectItem));
        }
    }
}
