/*
 * Lines up a set of canvas items with a leading item, along one edge or centre line, as an
 * undoable command. Execute reads the leader's Left and Top first, then moves each item. Before
 * moving an item, it records that item's old Left and Top in oldCoords. Undo writes those saved
 * values back. Redo empties the record and runs Execute again. Execute and Undo both end by
 * marking the owning project as changed.
 */
using System.Collections.Generic;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using System.Windows.Controls;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    public class AlignItemsCommand : Command
    {
        private CanvasWFDesigner designer;
        private List<SketchItemBase> items;
        private AlignDirection direction;
        private SketchItemBase leadingItem;
        /// <summary>
        /// The values are anonymous objects with OldLeft and OldTop. Undo reads them back through
        /// dynamic.
        /// </summary>
        private Dictionary<SketchItemBase, object> oldCoords = new Dictionary<SketchItemBase, object>();

        public AlignItemsCommand(CanvasWFDesigner designer,
            List<SketchItemBase> items, 
            AlignDirection direction,
            SketchItemBase leadingItem)
        {
            this.Title = "Align item";
            this.designer = designer;
            this.items = items;
            this.direction = direction;
            this.leadingItem = leadingItem;
        }

        public override void Execute()
        {
            // The leader's position is captured once, before any item moves.
            var leadingItemCoord = new { Left = Canvas.GetLeft(leadingItem), Top = Canvas.GetTop(leadingItem) };
            if (direction == AlignDirection.Left)
            {
                // The leader is included here, but setting its Left to its own Left leaves it in
                // place.
                foreach (var item in items)
                {
                    oldCoords.Add(item, new
                    {
                        OldLeft = Canvas.GetLeft(item),
                        OldTop = Canvas.GetTop(item),
                    });
                    Canvas.SetLeft(item, leadingItemCoord.Left);
                }
            }
            else if (direction == AlignDirection.Right)
            {
                foreach (var item in items)
                {
                    oldCoords.Add(item, new
                    {
                        OldLeft = Canvas.GetLeft(item),
                        OldTop = Canvas.GetTop(item),
                    });
                    // This lines up right edges. With the leader at Left 100 and width 200, an
                    // item of width 50 goes to 100 + 150 = 250, so both right edges end at 300.
                    Canvas.SetLeft(item, leadingItemCoord.Left + (leadingItem.ItemWidth - item.ItemWidth));
                }
            }
            else if (direction == AlignDirection.Center)
            {
                foreach (var item in items)
                {
                    if (item != leadingItem)
                    {
                        oldCoords.Add(item, new
                        {
                            OldLeft = Canvas.GetLeft(item),
                            OldTop = Canvas.GetTop(item),
                        });
                        // This lines up horizontal centres. For the same leader, an item of width
                        // 50 goes to 100 - 25 + 100 = 175, so both centres sit at 200.
                        Canvas.SetLeft(item, leadingItemCoord.Left - item.ItemWidth / 2 + leadingItem.ItemWidth / 2);
                    }
                }
            }
            else if (direction == AlignDirection.Top)
            {
                foreach (var item in items)
                {
                    if (item != leadingItem)
                    {
                        oldCoords.Add(item, new
                        {
                            OldLeft = Canvas.GetLeft(item),
                            OldTop = Canvas.GetTop(item),
                        });
                        Canvas.SetTop(item, leadingItemCoord.Top);
                    }
                }
            }
            else if (direction == AlignDirection.Bottom)
            {
                foreach (var item in items)
                {
                    oldCoords.Add(item, new
                    {
                        OldLeft = Canvas.GetLeft(item),
                        OldTop = Canvas.GetTop(item),
                    });
                    // This lines up bottom edges with the same arithmetic as Right, using heights
                    // and Top.
                    Canvas.SetTop(item, leadingItemCoord.Top + (leadingItem.ItemHeight - item.ItemHeight));
                }
            }
            else if (direction == AlignDirection.Middle)
            {
                foreach (var item in items)
                {
                    if (item != leadingItem)
                    {
                        oldCoords.Add(item, new
                        {
                            OldLeft = Canvas.GetLeft(item),
                            OldTop = Canvas.GetTop(item),
                        });
                        // This lines up vertical centres: Top is set to the leader's Top minus
                        // half the item's height plus half the leader's height.
                        Canvas.SetTop(item, leadingItemCoord.Top - item.ItemHeight / 2 + leadingItem.ItemHeight / 2);
                    }
                }
            }
            SavingService.SetDocumentToChangedTable(this.designer.OwnerProjectItem.Project as ISaveableDocument);
        }

        public override void Undo()
        {
            foreach (var ol in oldCoords)
            {
                // Both coordinates are restored, even though each direction changed only one of
                // them.
                Canvas.SetLeft(ol.Key, ((dynamic)ol.Value).OldLeft);
                Canvas.SetTop(ol.Key, ((dynamic)ol.Value).OldTop);
            }
            SavingService.SetDocumentToChangedTable(this.designer.OwnerProjectItem.Project as ISaveableDocument);
        }

        public override void Redo()
        {
            // The record is cleared first because Execute stores entries with Dictionary.Add,
            // which throws on a key that is already present.
            oldCoords.Clear();
            Execute();
        }
    }
}
