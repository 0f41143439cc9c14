/*
 * Pastes an item onto the designer canvas as an undoable command. Execute adds the item to the
 * canvas, brings it to the front, and flags the owning project as changed. Undo removes the item
 * again. Redo re-adds it without restacking it and without flagging a change.
 */
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Windows.Controls;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    public class PasteItemCommand : Command
    {
        private CanvasWFDesigner Designer
        {
            get;
            set;
        }

        private SketchItemBase item = null;
        private SketchItemBase original = null;

        public override void Execute()
        {
            Designer.AddItem(item, Designer.DesignerCanvas);
            // Bringing to front is done after the add, so the pasted copy sits above existing
            // items.
            item.BringToFront();

            SavingService.SetDocumentToChangedTable(Designer.OwnerProjectItem.Project as ISaveableDocument);
        }
        public override void Undo()
        {
            // Null is passed as the second argument, unlike the canvas passed on add.
            Designer.RemoveItem(item, null);
        }

        public override void Redo()
        {
            // Redo re-adds to the designer canvas, as Execute does.
            Designer.AddItem(item, Designer.DesignerCanvas);
        }

        public PasteItemCommand(CanvasWFDesigner designer, SketchItemBase item, SketchItemBase original)
        {
            Title = "Paste item";
            this.Designer = designer;
            this.item = item;
            this.original = original;
        }
    }
}
