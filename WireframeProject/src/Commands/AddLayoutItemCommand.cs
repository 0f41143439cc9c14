/*
 * An undoable command that adds a master page item to a project. The item is created once, in the
 * constructor, so Execute, Undo and Redo all work on the same instance and each marks the project
 * changed.
 */
using System.Collections.Generic;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Designers;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Runtime.IO;
using System.Windows.Controls;
using System.Windows;
using Rennorel.Runtime;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.Commands
{
    class AddLayoutItemCommand : Runtime.Command
    {
        WebWireframeProject proj;
        MasterPageItem item;

        public override void Execute()
        {
            proj.MasterPages.Add(item);
            SavingService.SetDocumentToChangedTable(proj);
        }

        public override void Undo()
        {
            proj.MasterPages.Remove(item);
            // Undo also closes any open tab for the removed item, found by its UniqueId.
            TabsService.CloseTab(item.UniqueId);
            SavingService.SetDocumentToChangedTable(proj);
        }

        public override void Redo()
        {
            this.Execute();
        }

        //  Constructors
        public AddLayoutItemCommand(WebWireframeProject project, string name)
        {
            this.Title = "Add layout";
            this.proj = project;
            // The item is created here but not yet added; Execute performs the add.
            item = proj.CreateChildItem<MasterPageItem>(name);
            
        }
    }
}
