using System.Collections.Generic;
using System.Linq;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.Commands
{
    /// <summary>
    /// Undoable removal of one style from the project that was current when the command was built.
    /// </summary>
    public class DeleteStyleItemCommand : Runtime.Command
    {
        Style child;
        WebWireframeProject project;
        List<IStylable> users = new List<IStylable>();


        /// <summary>
        /// Re-adding appends, so the restored style may end up at a different position than before.
        /// The items that followed the style follow it again.
        /// </summary>
        public override void Undo()
        {
            project.Styles.Add(child);
            users.ForEach(u => u.ObjectStyle = child);

            Runtime.IO.SavingService.SetDocumentToChangedTable(project);
        }

        /// <summary>
        /// The items that follow the style are released from it first, so no saved item names a
        /// style the file no longer holds.
        /// </summary>
        public override void Execute()
        {
            users = child.Listeners.Where(w => w.IsAlive).Select(w => w.Target).OfType<IStylable>().ToList();
            users.ForEach(u => u.ObjectStyle = null);
            project.Styles.Remove(child);

            Runtime.IO.SavingService.SetDocumentToChangedTable(project);
        }

        public override void Redo()
        {
            Execute();
        }

        public DeleteStyleItemCommand(Proj.Style item)
        {
            Title = "Delete style";
            child = item;
            // Captured once here, so undo and redo keep acting on this project even if the current
            // project changes later.
            project = Projects.ProjectsFactory.CurrentProject as WebWireframeProject;
        }
    }
}
