/*
 * Wraps adding one sketch item to a panel as an undoable step. Each of Execute, Undo and Redo
 * marks the owning project as changed.
 */
using Rennorel.Runtime;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    public class AddItemCommand : Command
    {
        private CanvasWFDesigner Designer { get; set; }
        private SketchItemBase item;
        private Panel parent;

        public AddItemCommand(CanvasWFDesigner designer, SketchItemBase item, Panel parent)
        {
            Title = "Add item";
            Designer = designer;
            this.item = item;
            this.parent = parent;
        }

        public override void Execute()
        {
            Designer.AddItem(item, parent);
            // Only the first execution raises the item to the top; Redo adds it back without
            // calling BringToFront.
            item.BringToFront();
            SavingService.SetDocumentToChangedTable(Designer.OwnerProjectItem.Project as ISaveableDocument);
        }

        public override void Undo()
        {
            // Undo and Redo work on the same item and panel given to the constructor, so both must
            // stay usable for as long as the command is kept.
            Designer.RemoveItem(item, parent);
            SavingService.SetDocumentToChangedTable(Designer.OwnerProjectItem.Project as ISaveableDocument);
        }

        public override void Redo()
        {
            Designer.AddItem(item, parent);
            SavingService.SetDocumentToChangedTable(Designer.OwnerProjectItem.Project as ISaveableDocument);
        }
    } 
}
