/*
 * An undoable removal of a screen from its parent project item. Executing it removes the child,
 * closes its tab, marks the project changed and raises a Deleted weak event; undoing it re-adds
 * the child and marks the project changed.
 */
namespace Rennorel.Projects.Wireframe.Commands
{
    public class DeleteScreenItemCommand : Runtime.Command
    {
        ProjectItem child;
        ProjectItem parent;

        public override void Undo()
        {
            // Undo appends the screen to the parent's items rather than restoring its old
            // position, and it does not reopen the closed tab.
            parent.Items.Add(child);
            Runtime.IO.SavingService.SetDocumentToChangedTable(child.Project as Runtime.IO.ISaveableDocument);
        }

        public override void Execute()
        {
            parent.Items.Remove(child);
            Runtime.TabsService.CloseTab(child.UniqueId);

            Runtime.IO.SavingService.SetDocumentToChangedTable(child.Project as Runtime.IO.ISaveableDocument);

            Runtime.WeakEventService.RaiseEvent<WeakEvents.ScreenManipulatingWeakEvent>(
                new WeakEvents.ScreenManipulatingWeakEvent { 
                    ManipulationType = WeakEvents.ManipulationType.Deleted 
                });
        }

        public override void Redo()
        {
            Execute();
        }

        public DeleteScreenItemCommand(ProjectItem item)
        {
            Title = "Delete screen";
            parent = item.ParentProjectItem;
            child = item;
        }
    }
}
