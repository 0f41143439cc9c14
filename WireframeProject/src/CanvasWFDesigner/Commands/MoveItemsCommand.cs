/*
 * Records a move of one element on a canvas so it can be undone and redone, with an optional
 * change of parent panel. Execute reads the old coordinates just before it applies the new ones.
 * Undo moves the element back into oldParent and remembers the panel it came from, and Redo
 * returns it to that panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    public class MoveItemsCommand : Command
    {
        private CanvasWFDesigner designer;
        private FrameworkElement item;
        private double left;
        private double top;

        private double oldLeft;
        private double oldTop;

        /// <summary>
        /// This field is set only by Undo when oldParent is given; until then Redo leaves the
        /// element in its current panel.
        /// </summary>
        private FrameworkElement parent;
        private FrameworkElement oldParent;

        public MoveItemsCommand(CanvasWFDesigner designer, FrameworkElement item, double left, double top, FrameworkElement oldParent)
        {
            Title = "Move item";
            this.designer = designer;
            this.item = item;
            this.left = left;
            this.top = top;

            this.oldParent = oldParent;
        }

        public override void Execute()
        {
            // The old position is whatever the element holds at the moment Execute runs, so Undo
            // restores that position and not the one at construction time.
            oldLeft = Canvas.GetLeft(item);
            oldTop = Canvas.GetTop(item);

            Canvas.SetLeft(item, left);
            Canvas.SetTop(item, top);
            SavingService.SetDocumentToChangedTable(designer.OwnerProjectItem.Project as ISaveableDocument);
        }

        public override void Undo()
        {
            if (oldParent != null)
            {
                // Both parents are cast to Panel, so moving between parents works only when each
                // of them is a Panel.
                parent = item.Parent as FrameworkElement;
                (item.Parent as Panel).Children.Remove(item);
                (oldParent as Panel).Children.Add(item);
            }

            // Canvas.Left and Canvas.Top are attached properties stored on the element itself, so
            // they stay with it when it changes panels.
            Canvas.SetLeft(item, oldLeft);
            Canvas.SetTop(item, oldTop);
        }

        public override void Redo()
        {
            if (parent != null)
            {
                (item.Parent as Panel).Children.Remove(item);
                (parent as Panel).Children.Add(item);
            }
            
            Canvas.SetLeft(item, left);
            Canvas.SetTop(item, top);
        }
    }    
}
