using System.Collections.Generic;
using System.Windows;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Copying;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    /// <summary>
    /// Puts the items into CopyService with a "cut" clipboard marker, so Paste places them at
    /// their old positions, and deletes them from the canvas.
    /// </summary>
    public class CutItemCommand : DeleteItemsCommand
    {
        public CutItemCommand(CanvasWFDesigner designer, List<SketchItemBase> items)
            : base(designer, items)
        {
            Title = "Cut items";
        }

        public override void Execute()
        {
            Clipboard.SetData("SketchItemFormat", "cut");
            CopyService.AddCopyItems(items, false);
            base.Execute();
        }
    }
}
