/*
 * Undoable command that removes a master page (layout) from a project. The page, its tab and the
 * project's saved state are handled together.
 */
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.Commands
{
	internal class DeleteLayoutItemCommand : Command
	{
		WebWireframeProject proj;
		MasterPageItem item;

		public override void Execute()
		{
			// The page is notified before removal, while it is still in MasterPages.
			item.OnDeleting();
			proj.MasterPages.Remove(item);
			TabsService.CloseTab(item.UniqueId);
			// Marks the project changed so the deletion is saved.
			SavingService.SetDocumentToChangedTable(proj);
		}

		public override void Undo()
		{
			// Undo re-adds the page but leaves its tab closed; Redo repeats the full deletion.
			proj.MasterPages.Add(item);
			TabsService.CloseTab(item.UniqueId);
			SavingService.SetDocumentToChangedTable(proj);
		}

		public override void Redo()
		{
			Execute();
		}

		public DeleteLayoutItemCommand(WebWireframeProject project, MasterPageItem item)
		{
			Title = "Delete layout";
			this.proj = project;
			this.item = item;
		}
	}
}
