using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    /// <summary>
    /// Undoable removal of items; Undo puts each item, and each item its containers held, back into
    /// the panel it was taken from, with its style.
    /// </summary>
    public class DeleteItemsCommand : Command
    {
        protected CanvasWFDesigner designer;
        protected List<SketchItemBase> items;
        private Dictionary<SketchItemBase, Panel> parents = new Dictionary<SketchItemBase, Panel>();
        private Dictionary<SketchItemBase, Proj.Style> styles = new Dictionary<SketchItemBase, Proj.Style>();

        public DeleteItemsCommand(CanvasWFDesigner designer, List<SketchItemBase> items)
        {
            Title = "Delete items";
            this.designer = designer;
            this.items = items;
        }

        public override void Execute()
        {
            foreach (SketchItemBase item in items)
            {
                // Removing a tab or scroll panel also takes the items of its containers off the
                // page (OnRemoving), so they are kept to come back with it.
                foreach (SketchItemBase kept in item.Descendants().OfType<SketchContainer>().SelectMany(c => c.GetContainerControls()).Prepend(item))
                {
                    parents[kept] = kept.Parent as Panel;
                    styles[kept] = kept.ObjectStyle;
                }
                designer.RemoveItem(item);
            }
            SavingService.SetDocumentToChangedTable(designer.OwnerProjectItem.Project as ISaveableDocument);
        }

        public override void Undo()
        {
            foreach (SketchItemBase item in parents.Keys)
            {
                designer.AddItem(item, parents[item]);
                item.ObjectStyle = styles[item];
            }
        }

        public override void Redo()
        {
            Execute();
        }
    }
}
