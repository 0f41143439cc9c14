/*
 * Hosts a WPF canvas editor for wireframe pages. Sketch items are dragged from a toolbar onto the
 * canvas, then selected, moved, grouped, layered, copied and restyled, and most structural edits
 * run as UndoRedoService commands. The mouse handlers on the default canvas and on each layer
 * canvas share the selection list, lastSelected and the click offsets stored on items: a press
 * records them, a move draws moving adorners, and the release commits MoveItemsCommand or, with
 * Alt held, pastes copies. SetItemsInteractions pushes the current selection to the property grid
 * and the annotation, action, layer and styling panels. Grid, snapping, quick panels and editing
 * mode come from type-wide CWFDMetadata, which every designer listens to.
 */
using Rennorel.Projects.Designers;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Copying;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.ToolPanels;
using Rennorel.Projects.Wireframe.Panels;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.PropertyGrid.Cmds;
using Rennorel.Projects.Wireframe.UIElements;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Shapes;
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    public partial class CanvasWFDesigner : Designer, ITypeMetadataChangedListener, INotifyPropertyChanged
    {
        #region commands
        /// <summary>
        /// Each selected item changes its own z-order directly, not through an undo command. The
        /// project is marked changed even when nothing is selected, because that call sits outside
        /// the Any check.
        /// </summary>
        private void BringForwardCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            List<SketchItemBase> validObjects = SelectedObjects;
            if (validObjects.Any())
            {
                foreach (var item in validObjects)
                {
                    item.BringForward();
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// The send-to-back binding is enabled only while at least one item is in selectedObjects.
        /// </summary>
        private void SendToBackCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsObjectSelected;
        }

        /// <summary>
        /// Calls SendToBack on each selected item in selection order. Like the other z-order
        /// handlers, this step cannot be undone through UndoRedoService.
        /// </summary>
        private void SendToBackCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            List<SketchItemBase> validObjects = SelectedObjects;
            if (validObjects.Any())
            {
                foreach (var item in validObjects)
                {
                    item.SendToBack();
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Calls SendBackward on each selected item. No CanExecute handler for this command appears
        /// here, so with an empty selection the only effect is that the project is marked changed.
        /// </summary>
        private void SendBackwardCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            List<SketchItemBase> validObjects = SelectedObjects;
            if (validObjects.Any())
            {
                foreach (var item in validObjects)
                {
                    item.SendBackward();
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Select all is always enabled. On an empty canvas, running it only clears the selection
        /// and resets the side panels.
        /// </summary>
        private void SelectAllCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// UnselectAll without arguments also resets the panels and hides the quick panel. Items
        /// are then added with preventInteractions, so the panels are refreshed once, by
        /// SetSelectedItemsInteractions, instead of once per item. Only direct SketchItemBase
        /// children of the active DesignerCanvas are taken, so items inside containers or on other
        /// layers stay unselected.
        /// </summary>
        private void SelectAllCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UnselectAll();
            foreach (SketchItemBase item in DesignerCanvas.Children.OfType<SketchItemBase>())
            {
                ToggleItemMultiSelection(item, true);
            }
            SetSelectedItemsInteractions();
        }

        private void BringToFrontCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsObjectSelected;
        }

        /// <summary>
        /// Calls BringToFront on each selected item, then marks the project changed.
        /// </summary>
        private void BringToFrontCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            List<SketchItemBase> validObjects = SelectedObjects;
            if (validObjects.Any())
            {
                foreach (var item in validObjects)
                {
                    item.BringToFront();
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Copy is enabled only while something is selected.
        /// </summary>
        private void CopyCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsObjectSelected;
        }

        /// <summary>
        /// Paste needs both the clipboard marker and at least one entry in CopyService. When either
        /// is missing, the copy list is emptied as a side effect, so items copied before another
        /// application replaced the clipboard cannot be pasted later.
        /// </summary>
        private void PasteCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Clipboard.ContainsData("SketchItemFormat") && CopyService.Items.Count > 0;
            if (!e.CanExecute)
            {
                CopyService.ClearCopyItems();
            }
        }

        /// <summary>
        /// SelectedObjects returns the live selection list. ToList hands CopyService a snapshot, so
        /// later selection changes do not alter what was copied.
        /// </summary>
        private void CopyCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var tempEl = SelectedObjects;
            if (tempEl.Any())
            {
                // The clipboard holds only the marker string "copy". The items themselves live in
                // CopyService, and the marker sends a later paste to CreateClone.
                Clipboard.SetData("SketchItemFormat", "copy");
                CopyService.AddCopyItems(tempEl.ToList(), true);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void CutCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A cut runs as an undoable CutItemCommand on a snapshot of the selection. The panels
            // are refreshed afterwards because the cut items leave the canvas.
            var tempEl = SelectedObjects;
            if (tempEl.Any())
            {
                CutItemCommand cut = new CutItemCommand(this, tempEl.ToList());
                UndoRedoService.GetService().Execute(cut);
                SetSelectedItemsInteractions();
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// The clipboard marker picks the paste path: "copy" makes new clones offset from the
        /// sources, and "cut" recreates the stored items through PasteItems. With a missing or
        /// different marker nothing is pasted, but the project is still marked changed.
        /// </summary>
        private void PasteCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            object data = Clipboard.GetData("SketchItemFormat");
            if (data != null)
            {
                if (((string)data) == "copy")
                {
                    CreateClone();
                }
                else if (((string)data) == "cut")
                {
                    PasteItems();
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void DeleteItemCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsObjectSelected;
        }

        /// <summary>
        /// MakeMovingFullList expands the selection to whole groups, so deleting one member of a
        /// group deletes every live member of that group in one undoable command.
        /// </summary>
        private void DeleteItemCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItemsCommand delete = new DeleteItemsCommand(this, MakeMovingFullList().Item1);
            UndoRedoService.GetService().Execute(delete);
        }

        /// <summary>
        /// Paste here is enabled only when exactly one item is in CopyService, even though both
        /// paste paths below loop over every stored item.
        /// </summary>
        private void PasteHereCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Clipboard.ContainsData("SketchItemFormat") && CopyService.Items.Count == 1;
        }

        /// <summary>
        /// Pastes at a chosen point instead of at the offset that CreateClone and PasteItems would
        /// compute.
        /// </summary>
        private void PasteHereCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            object data = Clipboard.GetData("SketchItemFormat");
            if (data != null)
            {
                Point position;
                // The parameter "ctxMenu" marks a call from the context menu. Its point was
                // recorded when the right button went down, so the item lands where the menu
                // opened, not where the mouse is when the entry is clicked. Any other caller uses
                // the current mouse position on the active canvas.
                if ((string)e.Parameter == "ctxMenu")
                {
                    position = _pasteClickedPoint;
                }
                else
                {
                    position = Mouse.GetPosition(DesignerCanvas);
                }
                if (((string)data) == "copy")
                {
                    CreateClone(position);
                }
                else if (((string)data) == "cut")
                {
                    PasteItems(position);
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// These bindings are added window-wide for every open designer, so IsSelected keeps
        /// designers on hidden tabs from enabling them. The same handler also serves as CanExecute
        /// for italic and underline.
        /// </summary>
        private void ToggleBoldCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            e.CanExecute = selected.Any() && IsSelected;
        }

        /// <summary>
        /// Only selected items of type SketchItemCommonUIWithText are affected, and each one
        /// toggles on its own, so a mixed selection stays mixed.
        /// </summary>
        private void ToggleBoldCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                (item as SketchItemCommonUIWithText).ToggleBold();
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void ToggleItalicCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                (item as SketchItemCommonUIWithText).ToggleItalic();
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void ToggleUnderlineCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                (item as SketchItemCommonUIWithText).ToggleUnderline();
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// The quick panel toggle is always enabled, whether or not anything is selected.
        /// </summary>
        private void ToggleQuickPanelCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The flag lives in metadata shared by every CanvasWFDesigner. Flipping it notifies each
        /// registered designer through ITypeMetadataChangedListener.Changed, which then sets its
        /// own ShowQuickPanels property.
        /// </summary>
        private void ToggleQuickPanelCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
            if (metadata != null)
            {
                metadata.ShowQuickPanels = !metadata.ShowQuickPanels;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Alignment needs at least two selected items, because a single item has nothing to line
        /// up with.
        /// </summary>
        private void AlignLeftCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsMoreObjectsSelected;
        }

        private void AlignLeftCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The reference item for AlignItemsCommand comes from Aggregate: the running winner y
            // is replaced by x only when x's Canvas top is strictly smaller, so the earliest of
            // equal values wins. For example, tops 40, 20 and 20 pick the second item. Aggregate
            // without a seed throws on an empty sequence, and CanExecute prevents that here by
            // requiring more than one item.
            SketchItemBase item = SelectedObjects.Aggregate((y, x) => Canvas.GetTop(x) < Canvas.GetTop(y) ? x : y);
            if (item != null)
            {
                AlignItemsCommand align = new AlignItemsCommand(this, SelectedObjects.ToList(), AlignDirection.Left, item);
                UndoRedoService.GetService().Execute(align);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Uses the same Aggregate rule on Canvas top as the left alignment, with
        /// AlignDirection.Right passed to the undoable command.
        /// </summary>
        private void AlignRightCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SketchItemBase item = SelectedObjects.Aggregate((y, x) => Canvas.GetTop(x) < Canvas.GetTop(y) ? x : y);
            if (item != null)
            {
                AlignItemsCommand align = new AlignItemsCommand(this, SelectedObjects.ToList(), AlignDirection.Right, item);
                UndoRedoService.GetService().Execute(align);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void AlignCenterCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SketchItemBase item = SelectedObjects.Aggregate((y, x) => Canvas.GetTop(x) < Canvas.GetTop(y) ? x : y);
            if (item != null)
            {
                AlignItemsCommand align = new AlignItemsCommand(this, SelectedObjects.ToList(), AlignDirection.Center, item);
                UndoRedoService.GetService().Execute(align);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// The top, bottom and middle alignments pick the reference by smallest Canvas left in the
        /// same way. For example, lefts 30, 10 and 10 pick the second item.
        /// </summary>
        private void AlignTopCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SketchItemBase item = SelectedObjects.Aggregate((y, x) => Canvas.GetLeft(x) < Canvas.GetLeft(y) ? x : y);
            if (item != null)
            {
                AlignItemsCommand align = new AlignItemsCommand(this, SelectedObjects.ToList(), AlignDirection.Top, item);
                UndoRedoService.GetService().Execute(align);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void AlignBottomCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SketchItemBase item = SelectedObjects.Aggregate((y, x) => Canvas.GetLeft(x) < Canvas.GetLeft(y) ? x : y);
            if (item != null)
            {
                AlignItemsCommand align = new AlignItemsCommand(this, SelectedObjects.ToList(), AlignDirection.Bottom, item);
                UndoRedoService.GetService().Execute(align);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void AlignMiddleCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SketchItemBase item = SelectedObjects.Aggregate((y, x) => Canvas.GetLeft(x) < Canvas.GetLeft(y) ? x : y);
            if (item != null)
            {
                AlignItemsCommand align = new AlignItemsCommand(this, SelectedObjects.ToList(), AlignDirection.Middle, item);
                UndoRedoService.GetService().Execute(align);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// The lock commands are enabled while anything is selected. The toggle binding added in
        /// InitDesigner reuses this handler.
        /// </summary>
        private void LockCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsObjectSelected;
        }

        /// <summary>
        /// The lock flag is set directly and is not undoable. PreviewMouseMove checks ItemIsLocked
        /// on the selection expanded to whole groups, so a single locked member stops the whole
        /// drag.
        /// </summary>
        private void LockCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var item in SelectedObjects)
            {
                item.ItemIsLocked = true;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void UnlockCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var item in SelectedObjects)
            {
                item.ItemIsLocked = false;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Each item flips on its own, so a selection of one locked and one unlocked item ends as
        /// one unlocked and one locked.
        /// </summary>
        private void ToggleItemLockCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var item in SelectedObjects)
            {
                item.ItemIsLocked = !item.ItemIsLocked;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// The parameter must be a Brush. With any other value nothing happens, and the project is
        /// not marked changed, unlike most handlers here.
        /// </summary>
        private void SetItemFontColorCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Brush brush = e.Parameter as Brush;
            if (brush != null)
            {
                foreach (var item in SelectedObjects)
                {
                    if (item is SketchItemCommonUIWithText)
                    {
                        (item as SketchItemCommonUIWithText).SetFontBrush(brush);
                    }
                }
                SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
            }
        }

        /// <summary>
        /// Only a boxed int is accepted. A double or a string parameter is ignored, and the project
        /// stays unchanged.
        /// </summary>
        private void SetItemFontSizeCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                int size = (int)e.Parameter;
                foreach (var item in SelectedObjects)
                {
                    if (item is SketchItemCommonUIWithText)
                    {
                        (item as SketchItemCommonUIWithText).SetFontSize(size);
                    }
                }
                SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
            }
        }

        /// <summary>
        /// Non-text items in the selection are skipped. A parameter that is not a FontFamily leaves
        /// everything untouched.
        /// </summary>
        private void SetItemFontFamilyCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            FontFamily family = e.Parameter as FontFamily;
            if (family != null)
            {
                foreach (var item in SelectedObjects)
                {
                    if (item is SketchItemCommonUIWithText)
                    {
                        (item as SketchItemCommonUIWithText).SetFontFamily(family);
                    }
                }
                SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
            }
        }

        /// <summary>
        /// Grouping needs at least two selected items.
        /// </summary>
        private void GroupItemsCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsMoreObjectsSelected;
        }

        /// <summary>
        /// CreateGroup first dissolves every existing group that touches the selection, then groups
        /// exactly the selected items.
        /// </summary>
        private void GroupItemsCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CreateGroup();
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// Ungroup is enabled as soon as any selected item belongs to a group, and the loop stops
        /// at the first one it finds.
        /// </summary>
        private void UngroupItemsCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            foreach (var item in SelectedObjects)
            {
                if (item.IsInGroup)
                {
                    e.CanExecute = true;
                    return;
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Item2 of MakeMovingFullList lists each distinct group that a selected item belongs to,
        /// so every group is removed only once.
        /// </summary>
        private void UngroupItemsCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var fullItemsList = MakeMovingFullList();
            foreach (var group in fullItemsList.Item2)
            {
                RemoveGroup(group);
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        /// <summary>
        /// This handler also serves as CanExecute for the font family, colour and size bindings set
        /// up in InitDesigner.
        /// </summary>
        private void AlignTextCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            e.CanExecute = selected.Any() && IsSelected;
        }

        private void AlignTextLeftCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                (item as SketchItemCommonUIWithText).TextAlignment = System.Windows.TextAlignment.Left;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void AlignTextCenterCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                (item as SketchItemCommonUIWithText).TextAlignment = System.Windows.TextAlignment.Center;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void AlignTextRightCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                (item as SketchItemCommonUIWithText).TextAlignment = System.Windows.TextAlignment.Right;
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }

        private void InsertVariableCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            e.CanExecute = selected.Any() && IsSelected;
        }

        /// <summary>
        /// The parameter is checked inside the loop, so a parameter that is not a GlobalVariable
        /// inserts nothing into any item. The project is still marked changed in that case.
        /// </summary>
        private void InsertVariableCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<SketchItemBase> selected = SelectedObjects.Where(i => i is SketchItemCommonUIWithText);
            foreach (var item in selected)
            {
                var variable = e.Parameter as GlobalVariable;
                if (variable != null)
                {
                    (item as SketchItemCommonUIWithText).InsertVariable(variable);
                }
            }
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }
        #endregion
        /// <summary>
        /// ShowQuickPanels defaults to true, and its change callback shows or hides the adorner at
        /// once.
        /// </summary>
        public static readonly DependencyProperty ShowQuickPanelsProperty;
        /// <summary>
        /// ShowGrid defaults to true, and its callback sets or clears the grid rectangle's fill.
        /// </summary>
        public static readonly DependencyProperty ShowGridProperty;
        /// <summary>
        /// SnappingMode defaults to SnapToGrid and has no callback; AdjustPositionToGrid reads it
        /// on every drag step.
        /// </summary>
        public static readonly DependencyProperty SnappingModeProperty;
        /// <summary>
        /// This grid size is static, so SetGridSize on any designer changes snapping for all of
        /// them. The static constructor starts it at 8.
        /// </summary>
        private static double gridSize;
        public EditMode EditingMode { get; set; }
        AdornerLayer canvasAdornerLayer;
        QuickPanelAdorner quickPanelAdorner;
        AdornerLayer dropLayer;
        Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.MovingAdorner dropAdorner;
        AdornerLayer dragSelectorLayer;
        Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.DragSelectorAdorner dragSelectorAdorner;
        /// <summary>
        /// This point is recorded on each right-button press. The context-menu paste reads it
        /// later.
        /// </summary>
        Point _pasteClickedPoint = new Point(0, 0);
        /// <summary>
        /// Holds the items in the order they were selected. Index 0 is the style source in
        /// clone-style mode and the owner of the quick panel.
        /// </summary>
        List<SketchItemBase> selectedObjects = new List<SketchItemBase>();
        /// <summary>
        /// HitTestResultCallback fills this list during OnObjectMovingEnd, and it is cleared before
        /// each hit test.
        /// </summary>
        List<DependencyObject> hitResultsList = new List<DependencyObject>();
        /// <summary>
        /// The toolbar hosts and settings panels are static and shared by every designer instance,
        /// so each child element is added to its host only once.
        /// </summary>
        static WrapPanel panCanvasToolbar;
        static WrapPanel panDrawingToolbar;
        ///the settings panel that will appear in editor panels
        static CanvasSettingsPanel panelCanvas;
        ///the drawing panel that will appear in editor panels
        static DrawingPanel drawingPanel;
        LayerItem selectedLayer;
        /// <summary>
        /// The left tool panel is created lazily by the first designer and then returned by
        /// LeftPanel for every instance.
        /// </summary>
        static LeftTools leftTools;
        /// <summary>
        /// Holds the item under the last press, or null when the press hit empty canvas.
        /// PreviewMouseMove uses it to choose between moving items and drawing a drag-selection
        /// rectangle.
        /// </summary>
        SketchItemBase lastSelected;
        /// <summary>
        /// This static panel is shared across instances and is read and cleared by HandleMovingEnd.
        /// Null there means the items go back onto the active canvas.
        /// </summary>
        internal static Panel newParent;
        /// <summary>
        /// Holds the metadata seen by the last Registered or Changed call. It is null when that
        /// item was not a CWFDMetadata.
        /// </summary>
        protected CWFDMetadata lastMetadata;

        public bool ShowQuickPanels
        {
            get { return (bool)GetValue(ShowQuickPanelsProperty); }
            set { SetValue(ShowQuickPanelsProperty, value); }
        }

        public bool ShowGrid
        {
            get { return (bool)GetValue(ShowGridProperty); }
            set { SetValue(ShowGridProperty, value); }
        }

        public SnapMode SnappingMode
        {
            get { return (SnapMode)GetValue(SnappingModeProperty); }
            set { SetValue(SnappingModeProperty, value); }
        }

        /// <summary>
        /// When the grid is shown, the gridRect is filled with the shared gridBackgroundBrush
        /// resource, whose tile size SetGridSize adjusts. When it is hidden, the fill is cleared.
        /// FindResource throws if the key is missing.
        /// </summary>
        public static void OnShowGridPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            CanvasWFDesigner canvasDesigner = sender as CanvasWFDesigner;
            if (canvasDesigner != null)
            {
                if ((bool)args.NewValue)
                {
                    canvasDesigner.gridRect.Fill = canvasDesigner.FindResource("gridBackgroundBrush") as DrawingBrush;
                }
                else
                {
                    canvasDesigner.gridRect.Fill = null;
                }
            }
        }

        /// <summary>
        /// Turning quick panels off removes the adorner. Turning them on rebuilds it for the
        /// current selection, and ShowQuickPanel does nothing when the selection is empty.
        /// </summary>
        public static void OnShowQuickPanelsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            CanvasWFDesigner canvasDesigner = sender as CanvasWFDesigner;
            if (canvasDesigner != null)
            {
                if (!(bool)args.NewValue)
                {
                    canvasDesigner.HideQuickPanel();
                }
                else
                {
                    canvasDesigner.ShowQuickPanel(canvasDesigner.SelectedObjects);
                }
            }
        }

        /// <summary>
        /// Runs once per application, before any designer exists, and sets the type-wide defaults
        /// that each new designer then reads through the Registered listener.
        /// </summary>
        static CanvasWFDesigner()
        {
            // The default spacing of 8 is used by snapping and by the paste offsets until metadata
            // sets another value.
            gridSize = 8;
            ShowQuickPanelsProperty = DependencyProperty.Register("ShowQuickPanels", typeof(bool), typeof(CanvasWFDesigner), new UIPropertyMetadata(true, new PropertyChangedCallback(OnShowQuickPanelsPropertyChanged)));
            ShowGridProperty = DependencyProperty.Register("ShowGrid", typeof(bool), typeof(CanvasWFDesigner), new UIPropertyMetadata(true, new PropertyChangedCallback(OnShowGridPropertyChanged)));
            SnappingModeProperty = DependencyProperty.Register("SnappingMode", typeof(SnapMode), typeof(CanvasWFDesigner), new UIPropertyMetadata(SnapMode.SnapToGrid));
            panCanvasToolbar = new WrapPanel();
            panDrawingToolbar = new WrapPanel();
            leftTools = null;
            newParent = null;
            CWFDMetadata metadata = new CWFDMetadata();
            metadata.SelectedPanelIndex = 0;
            metadata.EditingMode = EditMode.EditingMode;
            metadata.ShowGrid = true;
            metadata.ShowQuickPanels = true;
            metadata.Drawing = false;
            TypeMetadata.RegisterMetadata(typeof(CanvasWFDesigner), metadata);
            // The panels read the registered metadata when they are built.
            panelCanvas = new CanvasSettingsPanel();
            drawingPanel = new DrawingPanel();
        }

        /// <summary>
        /// A tab becoming active pushes its own selection or project item to the shared panels
        /// again, because another designer may have replaced them while this tab was hidden.
        /// </summary>
        public override void OnDesignerTabSelected()
        {
            base.OnDesignerTabSelected();
            SetSelectedItemsInteractions();
            if (IsObjectSelected)
            {
                OnSelectedObjectChanged(SelectedObjects);
            }
            else
            {
                OnSelectedObjectChanged(OwnerProjectItem);
            }
            // The metadata is read again so the annotation marks match the current mode.
            // ShowAnnotationMarks skips unloaded items, so running it here also reaches items that
            // were not loaded when the mode changed.
            metadata = TypeMetadata.GetMetadata(typeof(CanvasWFDesigner), typeof(CWFDMetadata));
            if (Metadata is CWFDMetadata)
            {
                if ((Metadata as CWFDMetadata).EditingMode == EditMode.AnnotationMode)
                {
                    ShowAnnotationMarks();
                }
                else
                {
                    HideAnnotationMarks();
                }
            }
            // Setting IsSelected enables the text-formatting commands for this designer only.
            IsSelected = true;
        }

        internal void HideAnnotationMarks()
        {
            foreach (SketchItemBase item in (OwnerProjectItem as WFItem).DesignerItems)
            {
                item.HideAnnotationMark();
            }
        }

        /// <summary>
        /// Only loaded items get a mark. Hiding, below, goes to every item regardless.
        /// </summary>
        internal void ShowAnnotationMarks()
        {
            foreach (SketchItemBase item in (OwnerProjectItem as WFItem).DesignerItems)
            {
                if (item.IsLoaded)
                {
                    item.ShowAnnotationMark();
                }
            }
        }

        /// <summary>
        /// Leaving the tab removes the quick panel and disables the window-wide text commands for
        /// this designer.
        /// </summary>
        public override void OnDesignerTabDeselected()
        {
            base.OnDesignerTabDeselected();
            HideQuickPanel();
            IsSelected = false;
        }

        protected bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// With skipInteractions true the designer does not take over the shared property grid.
        /// </summary>
        internal CanvasWFDesigner(bool skipInteractions, ProjectItem pi): base(skipInteractions, pi)
        {
            // InitializeComponent must run before InitDesigner, which reaches named XAML elements
            // such as itemsArea and layersShortPanel.
            this.InitializeComponent();
            InitDesigner();
            designerArea.Margin = new Thickness(0.0, 0.0, 5.0, 5.0);
            if (!skipInteractions)
            {
                (OwnerProjectItem.Project as WebWireframeProject).PropertyGrid.Item = this;
            }
            // The listener is registered for the whole type, so metadata changes made from any
            // designer reach this one.
            TypeMetadata.RegisterListenerForType(typeof(CanvasWFDesigner), this);
            Rennorel.Projects.Designers.UI.Interop.Panel p = new Rennorel.Projects.Designers.UI.Interop.Panel();
            p.Title = "Sketchy Components";
            p.Toolbars.Add(CreateSketchyItemsToolbar());
            Panels.Add(p);

            p = new Rennorel.Projects.Designers.UI.Interop.Panel();
            p.Title = "Settings";
            p.Toolbars.Add(CreateCanvasToolbar());
            Panels.Add(p);

            // Applies the static grid size, which may already have been changed by another
            // designer, to the brush resource.
            SetGridSize(CanvasWFDesigner.GridSize);
            // Only items with no visual parent are added, so items already hosted in a container
            // are left where they are.
            AddItemsFromParent();
        }

        ///<summary> Creates the UI for settings toolbar</summary>
        private System.Windows.Controls.Panel CreateCanvasToolbar()
        {
            // A WPF element can have only one parent. Because the panel and its host are both
            // static, the settings panel is added on the first call only, and every designer
            // returns the same host.
            if (!panCanvasToolbar.Children.Contains(panelCanvas))
            {
                panCanvasToolbar.Children.Add(panelCanvas);
            }
            return panCanvasToolbar;
        }

        ///<summary> Creates the UI for drawing toolbar</summary>
        private System.Windows.Controls.Panel CreateDrawingToolbar()
        {
            if (!panDrawingToolbar.Children.Contains(drawingPanel))
            {
                panDrawingToolbar.Children.Add(drawingPanel);
            }
            return panDrawingToolbar;
        }
        ///<summary> Initializes designer</summary>
        private void InitDesigner()
        {
            // Selection starts empty, and dragging is neither allowed nor in duplicate mode until
            // the first mouse press.
            IsDuplicatingByDragging = false;
            IsMovingAllowed = false;
            UnselectAll();
            if (leftTools == null)
            {
                leftTools = new LeftTools();
            }
            // The default canvas starts on top with z-index 1000. The SelectedLayer setter swaps
            // that value with the chosen layer's canvas.
            Panel.SetZIndex(itemsArea, 1000);
            // The layers panel lists Layers through a CollectionViewSource declared in its
            // resources, and binds back to this designer for the other values.
            var canvasLayersSource = layersShortPanel.FindResource("layersCollSource") as CollectionViewSource;
            if (canvasLayersSource != null)
            {
                canvasLayersSource.Source = Layers;
                layersShortPanel.DataContext = this;
            }

            // Every designer adds its own bindings to GlobalBindingsService, so several handlers
            // can exist for one command. The IsSelected test in the CanExecute handlers keeps only
            // the active designer enabled.
            CommandBinding toggleBold = new CommandBinding(Commands.UICommands.ToggleBold, new ExecutedRoutedEventHandler(ToggleBoldCommandBinding_Executed), new CanExecuteRoutedEventHandler(ToggleBoldCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(toggleBold);

            CommandBinding toggleItalic = new CommandBinding(Commands.UICommands.ToggleItalic, new ExecutedRoutedEventHandler(ToggleItalicCommandBinding_Executed), new CanExecuteRoutedEventHandler(ToggleBoldCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(toggleItalic);

            CommandBinding toggleUnderline = new CommandBinding(Commands.UICommands.ToggleUnderline, new ExecutedRoutedEventHandler(ToggleUnderlineCommandBinding_Executed), new CanExecuteRoutedEventHandler(ToggleBoldCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(toggleUnderline);

            CommandBinding alignTextLeft = new CommandBinding(Commands.UICommands.AlignTextLeft, new ExecutedRoutedEventHandler(AlignTextLeftCommandBinding_Executed), new CanExecuteRoutedEventHandler(AlignTextCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(alignTextLeft);

            CommandBinding alignTextCenter = new CommandBinding(Commands.UICommands.AlignTextCenter, new ExecutedRoutedEventHandler(AlignTextCenterCommandBinding_Executed), new CanExecuteRoutedEventHandler(AlignTextCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(alignTextCenter);

            CommandBinding alignTextRight = new CommandBinding(Commands.UICommands.AlignTextRight, new ExecutedRoutedEventHandler(AlignTextRightCommandBinding_Executed), new CanExecuteRoutedEventHandler(AlignTextCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(alignTextRight);

            CommandBinding toggleItemLock = new CommandBinding(Commands.UICommands.ToggleItemLock, new ExecutedRoutedEventHandler(ToggleItemLockCommandBinding_Executed), new CanExecuteRoutedEventHandler(LockCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(toggleItemLock);

            // Font family, colour and size need a selected text item on the active designer, as
            // every open designer adds these window-wide bindings.
            CommandBinding setItemFontFamily = new CommandBinding(Commands.UICommands.SetItemFontFamily, new ExecutedRoutedEventHandler(SetItemFontFamilyCommandBinding_Executed), new CanExecuteRoutedEventHandler(AlignTextCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(setItemFontFamily);

            CommandBinding setItemFontColor = new CommandBinding(Commands.UICommands.SetItemFontColor, new ExecutedRoutedEventHandler(SetItemFontColorCommandBinding_Executed), new CanExecuteRoutedEventHandler(AlignTextCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(setItemFontColor);

            CommandBinding setItemFontSize = new CommandBinding(Commands.UICommands.SetItemFontSize, new ExecutedRoutedEventHandler(SetItemFontSizeCommandBinding_Executed), new CanExecuteRoutedEventHandler(AlignTextCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(setItemFontSize);

            CommandBinding insertVariable = new CommandBinding(Commands.UICommands.InsertVariable, new ExecutedRoutedEventHandler(InsertVariableCommandBinding_Executed), new CanExecuteRoutedEventHandler(InsertVariableCommandBinding_CanExecute));
            GlobalBindingsService.AddBinding(insertVariable);
            // Derived designers can override this hook to take values from a parent before the
            // constructor builds the panels.
            SetPropertiesFromParent();
        }

        protected virtual void SetPropertiesFromParent()
        {

        }

        ///<summary> Creates the toolbar with sketchy items</summary>
        private System.Windows.Controls.Panel CreateSketchyItemsToolbar()
        {
            // Builds four groups (shapes, basic items, form controls, containers). Each button's
            // Tag holds the item type that a drop onto the canvas will create.
            WrapPanel retValue = new WrapPanel();
            retValue.Orientation = Orientation.Horizontal;
            retValue.Height = 82;

            WrapPanel shapesGroup = CreateToolbarItemsGroup();
            shapesGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Rectangle>("Rectangle", "rectangle.png"));
            shapesGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Ellipse>("Ellipse", "ellipse.png"));
            shapesGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Line>("Line", "line.png"));
            shapesGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Arrow>("Arrow", "arrow.png"));
            retValue.Children.Add(shapesGroup);

            WrapPanel itemsGroup = CreateToolbarItemsGroup();
            itemsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Label>("Label", "label.png"));
            itemsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button>("Button", "button.png"));
            itemsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.ImageItem>("Image", "image.png"));
            retValue.Children.Add(itemsGroup);

            WrapPanel formsGroup = CreateToolbarItemsGroup();
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.RadioButton>("Radio Button", "radiobutton.png"));
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.CheckBox>("Check Box", "checkbox.png"));
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.TextInput>("Text Input", "textbox.png"));
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.TextArea>("Text Area", "textarea.png"));
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.PasswordInput>("Password Input", "passwordbox.png"));
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.ListBox>("List Box", "listbox.png"));
            formsGroup.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.DropDownList>("Dropdown List", "combobox.png"));
            retValue.Children.Add(formsGroup);

            WrapPanel containers = CreateToolbarItemsGroup();
            containers.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.TabPanel>("Tab Panel", "tabs.png"));
            containers.Children.Add(CreateItemButton<Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.ScrollPanel>("Scroll Panel", "scrollpanel.png"));
            retValue.Children.Add(containers);

            return retValue;
        }

        ///<summary> Creates the wrapper that contains tool buttons</summary>
        private WrapPanel CreateToolbarItemsGroup()
        {
            return new WrapPanel() { Background = FindResource("ControlsGroupBackground") as Brush, Margin = new Thickness(2, 2, 2, 2) };
        }

        /// <summary>
        /// The Tag set to typeof(T) is the drag payload. CreateItemFromDragDrop creates it with
        /// Activator.CreateInstance(type, this), so T needs a public constructor that takes the
        /// designer.
        /// </summary>
        private System.Windows.Controls.Button CreateItemButton<T>(string toolTip, string image)
        {
            System.Windows.Controls.Button itemButton = new System.Windows.Controls.Button();
            itemButton.Height = 41;
            itemButton.Width = 41;
            itemButton.FontSize = 10;
            itemButton.PreviewMouseDown += new MouseButtonEventHandler(b_PreviewMouseDown);
            itemButton.Content = CreateItemImageContent(image);
            itemButton.Tag = typeof(T);
            itemButton.ToolTip = toolTip;
            itemButton.Style = FindResource("itemButton") as System.Windows.Style;
            itemButton.BorderBrush = null;
            itemButton.Background = System.Windows.Media.Brushes.Transparent;
            return itemButton;
        }

        ///<summary> Creates the Image with component icon</summary>
        ///<param name="internalPath">the Project relative path to icon</param>
        private Image CreateItemImageContent(string internalPath)
        {
            // Icons load from the WireframeProject assembly's Resources/Items folder through a
            // pack URI. If creating the bitmap throws, the button is left with no content instead
            // of failing the toolbar.
            try
            {
                Image content = new Image()
                {
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(String.Format(@"pack://application:,,,/WireframeProject;component/Resources/Items/{0}", internalPath)))
                };
                return content;
            }
            catch (Exception)
            {
                return null;
            }
        }

        ///<summary> Creates default toolbar of components</summary>
        private System.Windows.Controls.Panel CreateClassicItemsToolbar()
        {
            // Builds a text-labelled toolbar for Label, Image and Button that uses the same drag
            // handler and Tag convention as the sketchy toolbar.
            WrapPanel toolPanel1 = new WrapPanel();
            System.Windows.Controls.Button itemButton = new System.Windows.Controls.Button();
            itemButton.Height = 41;
            itemButton.Width = 41;
            itemButton.FontSize = 10;
            itemButton.PreviewMouseDown += new MouseButtonEventHandler(b_PreviewMouseDown);
            itemButton.Content = "Label";
            itemButton.Tag = typeof(Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Label);
            toolPanel1.Children.Add(itemButton);

            itemButton = new System.Windows.Controls.Button();
            itemButton.Height = 41;
            itemButton.Width = 41;
            itemButton.FontSize = 10;
            itemButton.PreviewMouseDown += new MouseButtonEventHandler(b_PreviewMouseDown);
            itemButton.Content = "Image";
            itemButton.Tag = typeof(Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.ImageItem);
            toolPanel1.Children.Add(itemButton);

            itemButton = new System.Windows.Controls.Button();
            itemButton.Height = 41;
            itemButton.Width = 41;
            itemButton.FontSize = 10;
            itemButton.PreviewMouseDown += new MouseButtonEventHandler(b_PreviewMouseDown);
            itemButton.Content = "Button";
            itemButton.Tag = typeof(Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button);
            toolPanel1.Children.Add(itemButton);

            return toolPanel1;
        }
        #region common-drag-drop-move
        /// <summary>
        /// Starts a WPF drag-and-drop from a toolbar button, with the item Type placed under the
        /// "controlItem" format.
        /// </summary>
        void b_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Button currentItem = sender as System.Windows.Controls.Button;
            if (currentItem == null)
            {
                return;
            }

            DataObject data = new DataObject("controlItem", currentItem.Tag);

            // DoDragDrop blocks until the drop finishes or is cancelled. Meanwhile the canvas
            // DragEnter, DragOver and Drop handlers draw the preview adorner and create the item.
            DragDrop.DoDragDrop(currentItem, data, DragDropEffects.Copy);
        }

        public ObservableCollection<LayerItem> Layers
        {
            get
            {
                // The layers belong to the WFItem project item, not to the designer, so they
                // survive as long as the document does.
                return (OwnerProjectItem as WFItem).Layers;
            }
        }

        internal LayerItem SelectedLayer
        {
            get { return selectedLayer; }
            // Setting a layer hides every layer that is not in preview and puts the chosen canvas
            // on top. Null goes back to the default canvas.
            set
            {
                selectedLayer = value;
                foreach (var layer in Layers)
                {
                    // Layers in preview mode stay visible beneath the active one, and every other
                    // layer is hidden and dropped to z-index 0.
                    if (!layer.IsInPreviewMode)
                    {
                        layer.Canvas.Visibility = System.Windows.Visibility.Hidden;
                        Panel.SetZIndex(layer.Canvas, 0);
                    }
                    layer.IsSelected = false;
                }
                if (value != null)
                {
                    SelectedLayer.IsSelected = true;
                    SelectedLayer.IsInPreviewMode = false;
                    SelectedLayer.Canvas.Visibility = System.Windows.Visibility.Visible;
                    // The default canvas stays visible under a layer only while
                    // DefaultLayerPreview is on.
                    if (!DefaultLayerPreview)
                    {
                        itemsArea.Visibility = System.Windows.Visibility.Hidden;
                    }
                    // A layer canvas is attached to designerArea on first use if it has no parent
                    // yet.
                    if (SelectedLayer.Canvas.Parent == null)
                    {
                        designerArea.Children.Add(SelectedLayer.Canvas);
                    }
                    Panel.SetZIndex(itemsArea, 0);
                    Panel.SetZIndex(SelectedLayer.Canvas, 1000);
                    // The default layer is no longer active, so bindings on IsDefaultLayerActive
                    // are notified.
                    OnPropertyChanged("IsDefaultLayerActive");
                }
                else
                {
                    // Going back to the default canvas turns its preview off, restores full
                    // opacity through that setter, and puts it on top again.
                    DefaultLayerPreview = false;
                    Panel.SetZIndex(itemsArea, 1000);
                    itemsArea.Visibility = System.Windows.Visibility.Visible;
                    OnPropertyChanged("IsDefaultLayerActive");
                }
                // The selection is cleared because the selected items belong to the previous
                // canvas.
                UnselectAll();
            }
        }
        public bool IsDefaultLayerActive
        {
            get
            {
                return SelectedLayer == null;
            }
        }

        private bool defaultLayerPreview = false;
        /// <summary>
        /// Shows the default canvas at 40% opacity beneath the active layer. Turning it on is
        /// refused while the default canvas is itself the active one, and turning it off is always
        /// allowed.
        /// </summary>
        public bool DefaultLayerPreview
        {
            get { return defaultLayerPreview; }
            set
            {
                if (this.DesignerCanvas == itemsArea)
                {
                    if (value == true)
                    {
                        return;
                    }
                }
                defaultLayerPreview = value;
                if (defaultLayerPreview)
                {
                    itemsArea.Visibility = System.Windows.Visibility.Visible;
                    itemsArea.Opacity = 0.4d;
                }
                else
                {
                    itemsArea.Visibility = System.Windows.Visibility.Hidden;
                    itemsArea.Opacity = 1;
                }
                OnPropertyChanged("DefaultLayerPreview");
            }
        }
        internal Grid FullDesignerArea
        {
            get
            {
                return designerArea;
            }
        }
        /// <summary>
        /// Each selection, hit test, drop and paste works on this canvas: the selected layer's
        /// canvas when one is chosen, otherwise the default itemsArea.
        /// </summary>
        public Canvas DesignerCanvas
        {
            get
            {
                if (Layers.Count() == 0)
                {
                    return itemsArea;
                }
                if (SelectedLayer != null)
                {
                    return SelectedLayer.Canvas;
                }
                return itemsArea;
            }
        }

        public Canvas DefaultLayer
        {
            get
            {
                return itemsArea;
            }
        }

        /// <summary>
        /// Layer canvases get the same drop, mouse and context-menu handlers as the default canvas,
        /// so editing works the same on every layer. They start hidden beneath it at z-index 0.
        /// </summary>
        internal Canvas CreateLayerCanvas()
        {
            LayerCanvas canvas = new LayerCanvas();
            canvas.Margin = new Thickness(12);
            canvas.ClipToBounds = true;
            canvas.Background = System.Windows.Media.Brushes.Transparent;
            canvas.AllowDrop = true;
            canvas.Drop += new DragEventHandler(itemsArea_Drop);
            canvas.PreviewMouseDown += new MouseButtonEventHandler(itemsArea_PreviewMouseDown);
            canvas.PreviewMouseMove += new MouseEventHandler(itemsArea_PreviewMouseMove);
            canvas.PreviewMouseUp += new MouseButtonEventHandler(itemsArea_PreviewMouseUp);
            
            canvas.DragEnter += new DragEventHandler(itemsArea_DragEnter);
            canvas.DragOver += new DragEventHandler(itemsArea_DragOver);
            canvas.DragLeave += new DragEventHandler(itemsArea_DragLeave);
            canvas.ContextMenu = FindResource("designerCtxMenu") as ContextMenu;

            // Derived designers can adjust the canvas here before it is added to the designer
            // area.
            OnCreatingLayerCanvas(canvas);

            designerArea.Children.Add(canvas);
            Panel.SetZIndex(canvas, 0);
            return canvas;
        }

        internal void RemoveLayerCanvas(Canvas canvas)
        {
            designerArea.Children.Remove(canvas);
        }

        protected virtual void OnCreatingLayerCanvas(Canvas canvas)
        {

        }

        public static double GridSize
        {
            get
            {
                return gridSize;
            }
        }
        /// <summary>
        /// Sets the tile Viewport width and height of the shared grid brush to size, then stores
        /// size in the static field that snapping and paste offsets use.
        /// </summary>
        public void SetGridSize(double size)
        {
            DrawingBrush drawingBrush = FindResource("gridBackgroundBrush") as DrawingBrush;
            Rect viewport = drawingBrush.Viewport;
            viewport.Width = size;
            viewport.Height = size;
            drawingBrush.Viewport = viewport;

            gridSize = size;
        }
        /// <summary>
        /// Reads the spacing back from the brush, which matches the static GridSize after any
        /// SetGridSize call.
        /// </summary>
        public double GetGridSize()
        {
            DrawingBrush drawingBrush = FindResource("gridBackgroundBrush") as DrawingBrush;
            return drawingBrush.Viewport.Width;
        }

        #region drag_n_drop

        /// <summary>
        /// Drops on the canvas itself pass no parent, so the new item goes onto the active
        /// DesignerCanvas.
        /// </summary>
        void itemsArea_Drop(object sender, DragEventArgs e)
        {
            CreateItemFromDragDrop(null, e);
        }

        /// <summary>
        /// The drop point comes from the preview adorner, not from the event, so the item lands
        /// where the snapped preview was last drawn.
        /// </summary>
        internal void CreateItemFromDragDrop(Panel parent, DragEventArgs e)
        {
            // Removing the adorner first does not lose its position, which is still read from the
            // adorner object.
            HideDropLayer();

            //getting drop position
            Point dropPoint = dropAdorner.GetCurrentPosition();

            //getting control type
            Type controlType = e.Data.GetData("controlItem") as Type;

            //getting metadata
            Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Metadata metadata = Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.ItemsMetadata.GetMetadata(controlType);
            // The item is built with the designer as its constructor argument and named after its
            // type. A Rectangle, for example, becomes "Unnamed Rectangle", sized from the type's
            // metadata.
            SketchItemBase newItem = Activator.CreateInstance(controlType, this) as SketchItemBase;
            newItem.ItemName = "Unnamed " + controlType.Name;
            newItem.Height = metadata.ItemInitHeight;
            newItem.Width = metadata.ItemInitWidth;

            //consider if item dropped in container: scroll panel or tabspanel
            if (parent != null)
            {
                // For a container drop the canvas point is converted into the container's
                // coordinates, so Canvas.Left and Canvas.Top are relative to that container.
                dropPoint = this.DesignerCanvas.TranslatePoint(dropPoint, parent);
            }
            Canvas.SetLeft(newItem, dropPoint.X);
            Canvas.SetTop(newItem, dropPoint.Y);

            //add newly created element
            AddItemCommand adding = new AddItemCommand(this, newItem, parent);
            // Adding runs as an undoable AddItemCommand. The new item is then selected alone and
            // given focus for keyboard commands.
            UndoRedoService.GetService().Execute(adding);

            //select the added item
            SelectSingleItem(newItem);
            ShowQuickPanel(SelectedObjects);

            DesignerCanvas.Focus();
        }

        /// <summary>
        /// Safe to call before any drag has begun, because it skips the removal while dropLayer is
        /// null.
        /// </summary>
        internal void HideDropLayer()
        {
            if (dropLayer != null)
                dropLayer.Remove(dropAdorner);
        }
        #endregion
        #endregion
        #region selection
        public bool IsObjectSelected
        {
            get { return selectedObjects.Count > 0; }
        }

        /// <summary>
        /// This flag is set on every canvas press and cleared on release, so PreviewMouseMove only
        /// moves items while the button is held down after a press.
        /// </summary>
        protected bool IsMovingAllowed
        {
            get;
            set;
        }

        public override UIElement LeftPanel
        {
            get { return leftTools; }
        }
        /// <summary>
        /// The nearest sketch item, obj itself included (an item that draws itself is hit
        /// directly), wins; a container inside an item stands for that item. Parts with no
        /// logical parent (template parts, the sketched outline) are walked up visually.
        /// </summary>
        SketchItemBase GetSketchItemParentBase(DependencyObject obj)
        {
            DependencyObject parent = obj;
            while (parent != null)
            {
                if (parent is SketchItemBase && !(parent is SketchContainer))
                {
                    return parent as SketchItemBase;
                }
                // The logical parent is tried first, and the visual parent only for Visual
                // objects. A content element with no logical parent, such as an orphan Run, ends
                // the walk with null.
                parent = LogicalTreeHelper.GetParent(parent) ?? (parent is Visual ? VisualTreeHelper.GetParent(parent) : null);
            }
            return null;
        }
        /// <summary>
        /// A press on the canvas chooses the target item, updates the selection, and records the
        /// click offset on each selected item. It also notes a right-click point and handles focus.
        /// </summary>
        void itemsArea_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsMovingAllowed = true;
            SketchItemBase itemBase = null;

            // A press on empty canvas or an ink canvas clears lastSelected, so a following move
            // draws a drag-selection rectangle. Ctrl keeps the current selection so the rectangle
            // adds to it.
            if (e.Source == DesignerCanvas || e.Source is InkCanvas)
            {
                lastSelected = null;
                if (!Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    UnselectAll();
                }
            }
            else
            {
                // The element under the mouse is walked up to its sketch item. The routed Source
                // is the fallback, and an ink canvas with no item above it ends handling here.
                itemBase = GetSketchItemParentBase(Mouse.DirectlyOver as DependencyObject);
                if (itemBase == null)
                {
                    if (e.Source is InkCanvas)
                    {
                        return;
                    }
                    itemBase = e.Source as SketchItemBase;
                }
                if (Mouse.DirectlyOver is FrameworkElement)
                {
                    // Any ancestor with Tag "cancel" opts its subtree out of selection, and
                    // PreviewMouseMove and PreviewMouseUp apply the same test.
                    if ((Mouse.DirectlyOver as FrameworkElement).Ancestors().Any(i => i is FrameworkElement && (i as FrameworkElement).Tag is string && (string)(i as FrameworkElement).Tag == "cancel"))
                    {
                        return;
                    }
                }
                // lastSelected is recorded before the selection changes, because the move handler
                // reads it to know which item captures the mouse.
                lastSelected = itemBase;
                // In clone-style mode the item selected first is the source; each other item
                // clicked takes its look and the selection stays.
                if (EditingMode == EditMode.CloneStyleMode && IsObjectSelected && !SelectedObjects.Contains(itemBase))
                {
                    CloneStyle(SelectedObjects[0], itemBase);
                }
                else if (!itemBase.IsInEditingMode)
                {
                    //selecting of items in case of mouse down
                    if (Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl))
                    {
                        // Ctrl-click adds the item or, when it is already selected, removes it.
                        ToggleItemMultiSelection(itemBase, true);
                    }
                    else
                    {
                        //if element that has just been pressed is already selected and there are more than one selected:
                         if (!(SelectedObjects.Count > 1 && SelectedObjects.Contains(itemBase)))
                         {
                            // A plain click selects only this item. Panels are left alone here and
                            // refreshed once on mouse-up by SetSelectedItemsInteractions.
                            SelectSingleItem(itemBase, true);
                         }
                         else
                         {
                             // Pressing an item that is already part of a multi-selection keeps
                             // the whole selection, and the press is marked handled, so the
                             // following drag moves every selected item.
                             e.Handled = true;
                         }
                    }
                }

                //calculate clicked points for this item and for other items
                foreach (var item in SelectedObjects)
                {
                    // Stores where the mouse sits inside each selected item, and inside every live
                    // member of its groups. Moving subtracts these offsets so items keep their
                    // place under the cursor.
                    item.ComputedClickedPoint = e.GetPosition(item);
                    if (item.IsInGroup)
                    {
                        foreach (WeakReference x in item.Group)
                        {
                            if (x.IsAlive)
                            {
                                (x.Target as SketchItemBase).ComputedClickedPoint = e.GetPosition(x.Target as SketchItemBase);
                            }
                        }
                    }
                }
            }
            // In annotation and clone-style modes the press is marked handled, so items do not
            // react to it as in normal editing.
            if (EditingMode != EditMode.EditingMode)
            {
                e.Handled = true;
            }
            if (e.RightButton == MouseButtonState.Pressed)
            {
                // The right-click point is stored in canvas coordinates for the context-menu
                // paste.
                _pasteClickedPoint = e.GetPosition(this.DesignerCanvas);
            }

            // Keyboard focus moves to the designer unless the pressed item is being edited in
            // place, where taking focus would end the text edit.
            if (itemBase != null)
            {
                if (!itemBase.IsInEditingMode)
                    Focus();
            }
            else
            {
                Focus();
            }
        }

        /// <summary>
        /// The target follows the source's style when it has one (setting the style applies it);
        /// otherwise it takes the values of the properties a style would carry. Each change is a
        /// property command, which marks the project changed.
        /// </summary>
        private void CloneStyle(SketchItemBase source, SketchItemBase target)
        {
            if (source.ObjectStyle != null)
            {
                UndoRedoService.GetService().Execute(new PublicPropertyChangedCommand(new PropertyGridItem() { ItemLink = target }, "ObjectStyle", source.ObjectStyle));
                return;
            }
            foreach (PropertyInfo pi in source.GetType().GetProperties())
            {
                if (Proj.Style.Carries(pi))
                {
                    UndoRedoService.GetService().Execute(new PublicPropertyChangedCommand(new PropertyGridItem() { ItemLink = target }, pi.Name, pi.GetValue(source, null)));
                }
            }
        }

        /// <summary>
        /// Shows the selector adorner on every selected item again, for example after the canvas
        /// was re-hosted.
        /// </summary>
        public void ReselectSelectedElement()
        {
            foreach (var item in SelectedObjects)
            {
                item.ShowSelectorAdorner();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a handler that changes the selection while
        /// iterating it would disturb the loop. Copy and Cut pass ToList snapshots on for that
        /// reason.
        /// </summary>
        public List<SketchItemBase> SelectedObjects
        {
            get
            {
                return selectedObjects;
            }
        }
        /// <summary>
        /// Returns null both for an empty selection and for a multi-selection.
        /// </summary>
        public SketchItemBase SingleSelectedObject
        {
            get
            {
                if (selectedObjects.Count == 1)
                {
                    return selectedObjects[0];
                }
                else
                {
                    return null;
                }
            }
        }
        public bool IsSingleObjectSelected
        {
            get
            {
                return selectedObjects.Count == 1;
            }
        }
        public bool IsMoreObjectsSelected
        {
            get
            {
                return selectedObjects.Count > 1;
            }
        }

        /// <summary>
        /// Preforms the selecting of new objects.
        /// </summary>
        public void ToggleItemMultiSelection(SketchItemBase obj, bool preventInteractions = false)
        {
            // Adds the item with its selector adorner when it is absent, or removes it and hides
            // the adorner when present. The side panels are not refreshed here.
            if (!selectedObjects.Contains(obj))
            {
                selectedObjects.Add(obj);
                obj.ShowSelectorAdorner();
                return;
            }
            else
            {
                selectedObjects.Remove(obj);
                obj.HideSelectorAdorner();
            }
        }
        /// <summary>
        /// UnselectAll(true) clears the list without resetting the panels or hiding the quick
        /// panel, so the panels switch straight to the new item with no flicker through the project
        /// item.
        /// </summary>
        public void SelectSingleItem(SketchItemBase obj, bool preventInteractions = false)
        {
            UnselectAll(true);
            selectedObjects.Add(obj);
            if (!preventInteractions)
            {
                SetItemsInteractions(obj, obj, obj);
            }
            obj.ShowSelectorAdorner();
        }
        /// <summary>
        /// Shows the quick panel for the first item of the given list, or retargets it. The adorner
        /// is created only in editing mode, only while ShowQuickPanels is on, and only when that
        /// item has a QuickPanelConfiguration.
        /// </summary>
        protected void ShowQuickPanel(List<SketchItemBase> objs)
        {
            if (objs == null)
            {
                return;
            }
            if (objs.Count > 0)
            {
                SketchItemBase obj = objs[0];

                if (quickPanelAdorner == null)
                {
                    if (ShowQuickPanels && obj.QuickPanelConfiguration != null)
                    {
                        if (EditingMode == EditMode.EditingMode)
                        {
                            // The adorner sits in the quickPanelDecorator part of the scroll
                            // viewer's template, so it stays above the canvas. Its adorner layer
                            // is looked up once and cached.
                            quickPanelAdorner = new QuickPanelAdorner(scrlViewer.Template.FindName("quickPanelDecorator", scrlViewer) as AdornerDecorator, obj.QuickPanelConfiguration, this, obj);
                            CheckQuickPanelPosition(obj);
                            if (canvasAdornerLayer == null)
                            {
                                canvasAdornerLayer = AdornerLayer.GetAdornerLayer(scrlViewer.Template.FindName("quickPanelDecorator", scrlViewer) as AdornerDecorator);
                            }
                            canvasAdornerLayer.Add(quickPanelAdorner);
                        }
                    }
                }
                else
                {
                    if (obj.QuickPanelConfiguration != null && EditingMode == EditMode.EditingMode)
                    {
                        // An existing adorner is rebuilt only when the first item's configuration
                        // differs. Moving between items of the same configuration keeps it.
                        if (!quickPanelAdorner.IsSameOwner(obj.QuickPanelConfiguration))
                        {
                            quickPanelAdorner.RemoveChild();
                            quickPanelAdorner.InternalInit(obj.QuickPanelConfiguration, this, obj);
                        }
                    }
                    else
                    {
                        // The panel is removed when the first item has no configuration or the
                        // designer has left editing mode.
                        HideQuickPanel();
                    }
                }
            }
            // The focus round trip is skipped while an item is edited in place: its editor's
            // LostFocus would end the edit that a double click has just started.
            if (quickPanelAdorner != null && !objs.Exists(i => i.IsInEditingMode))
            {
                // The container is made focusable and focused for a moment, then focus goes back
                // to the element that had it, so the adorner content takes part in keyboard focus.
                quickPanelAdorner.Container.Focusable = true;
                IInputElement el = Keyboard.FocusedElement;
                Keyboard.Focus(quickPanelAdorner.Container);
                Keyboard.Focus(el);
            }
        }
        protected void HideQuickPanel()
        {
            // Focus moves to the canvas before the adorner is removed, so focus does not stay on a
            // control that is leaving the visual tree.
            Keyboard.Focus(this.DesignerCanvas);
            Focus();
            DesignerCanvas.Focus();
            if (canvasAdornerLayer != null)
            {
                if (quickPanelAdorner != null)
                {
                    canvasAdornerLayer.Remove(quickPanelAdorner);
                    quickPanelAdorner.RemoveChild();
                    quickPanelAdorner = null;
                }
            }
        }

        /// <summary>
        /// Preforms deselecting of all components included in canvas.
        /// </summary>
        public void UnselectAll(bool preventInteractions = false)
        {
            // Every selector adorner is hidden. Unless preventInteractions is set, the panels are
            // also pointed back at the project item and the quick panel is removed.
            foreach (var obj in selectedObjects)
            {
                obj.HideSelectorAdorner();
            }
            if (!preventInteractions)
            {
                SetItemsInteractions(OwnerProjectItem, null, OwnerProjectItem);
                HideQuickPanel();
            }
            // The list is cleared last, because the loop and the panel reset above still read the
            // old selection.
            selectedObjects.Clear();
        }

        /// <summary>
        /// Hides the quick panel even when other items stay selected. Callers such as RemoveItem
        /// refresh the panels afterwards.
        /// </summary>
        public void UnselectItem(SketchItemBase obj)
        {
            selectedObjects.Remove(obj);
            obj.HideSelectorAdorner();
            HideQuickPanel();
        }

        /// <summary>
        /// The property grid and styling panel get propertyGridObject, the annotation panel
        /// annotationsObject, and the actions panel actionsObject. This happens only when the
        /// project is a WebWireframeProject, but the selection event is raised in every case.
        /// </summary>
        protected void SetItemsInteractions(Object propertyGridObject, Object annotationsObject, Object actionsObject)
        {
            if (OwnerProjectItem.Project is WebWireframeProject)
            {
                WebWireframeProject wfproject = OwnerProjectItem.Project as WebWireframeProject;

                wfproject.PropertyGrid.Item = propertyGridObject;
                wfproject.AnnotationsPanel.ObjectToShow = annotationsObject;
                wfproject.ActionsPanel.ObjectToShow = actionsObject;
                wfproject.LayersPanel.Designer = this;
                wfproject.StylingPart.ItemToShow = propertyGridObject;
            }
            // Subscribers receive the list itself for any selection, or the project item when
            // nothing is selected, whatever objects were passed in.
            if (IsObjectSelected)
            {
                OnSelectedObjectChanged(SelectedObjects);
            }
            else
            {
                OnSelectedObjectChanged(OwnerProjectItem);
            }
        }
        /// <summary>
        /// One item goes to all panels. Several items go as a list to the property grid and actions
        /// panel, while annotations get null because they are per item. No selection falls back to
        /// the project item.
        /// </summary>
        internal void SetSelectedItemsInteractions()
        {
            if (IsSingleObjectSelected)
            {
                SetItemsInteractions(SingleSelectedObject, SingleSelectedObject, SingleSelectedObject);
                ShowQuickPanel(SelectedObjects);
            }
            else if (IsMoreObjectsSelected)
            {
                SetItemsInteractions(SelectedObjects, null, SelectedObjects);
                ShowQuickPanel(SelectedObjects);
            }
            else
            {
                SetItemsInteractions(OwnerProjectItem, null, OwnerProjectItem);
            }
        }

        public delegate void SelectedObjectChangedHandler(Object obj);
        /// <summary>
        /// The event is static, so each subscriber hears selection changes from every designer
        /// instance.
        /// </summary>
        public static event SelectedObjectChangedHandler SelectedObjectChanged;
        private void OnSelectedObjectChanged(Object obj)
        {
            if (SelectedObjectChanged != null)
            {
                SelectedObjectChanged(obj);
            }
        }
        #endregion
        #region object-moving

        /// <summary>
        /// With lastSelected set, a held left button drags the selection through moving adorners.
        /// Without it, the same gesture draws and grows a drag-selection rectangle.
        /// </summary>
        void itemsArea_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            SketchItemBase moveItem = lastSelected;
            if (moveItem != null)
            {
                if (Mouse.DirectlyOver is FrameworkElement)
                {
                    if ((Mouse.DirectlyOver as FrameworkElement).Ancestors().Any(i => i is FrameworkElement && (i as FrameworkElement).Tag is string && (string)(i as FrameworkElement).Tag == "cancel"))
                    {
                        return;
                    }
                }
                if (EditingMode == EditMode.EditingMode)
                {
                    var fullItemsList = MakeMovingFullList();
                    if (IsObjectSelected && e.LeftButton == MouseButtonState.Pressed && !moveItem.IsInEditingMode)
                    {
                        // The whole selection stays put if any item in it, including group
                        // members, is locked.
                        if (!fullItemsList.Item1.Exists(i => i.ItemIsLocked))
                        {
                            if (IsMovingAllowed)
                            {
                                // The pressed item captures the mouse so the release arrives even
                                // outside it, and PreviewMouseUp uses the captured element to
                                // finish the move.
                                moveItem.CaptureMouse();
                                // The first move of a drag places the moving adorners, and each
                                // later move only redraws them.
                                if (!IsObjectMoving)
                                {
                                    OnObjectMovingStart(moveItem, e);
                                    IsObjectMoving = true;
                                }
                                OnObjectMoving(moveItem, e);
                            }
                        }
                    }
                }
            }
            else
            {
                if (e.Source is InkCanvas)
                {
                    return;
                }
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (!IsDragSelectionShown)
                    {
                        // The rectangle starts at the first move, not at the press, and the canvas
                        // captures the mouse so the release ends it even outside the canvas.
                        ShowDragSelection(e.GetPosition(this.DesignerCanvas));
                        DesignerCanvas.CaptureMouse();
                    }
                    else
                    {
                        UpdateDragSelection(e.GetPosition(DesignerCanvas));
                    }
                }
            }
        }

        /// <summary>
        /// Expands the selection to every live member of each group it touches, once each, and
        /// lists each distinct group once. For example, selecting A from group G {A, B} and an
        /// ungrouped C gives items [A, B, C] and groups [G]. Dead weak references are skipped.
        /// </summary>
        Tuple<List<SketchItemBase>, List<ItemsGroup>> MakeMovingFullList()
        {
            List<SketchItemBase> resultList = new List<SketchItemBase>();
            List<ItemsGroup> groupList = new List<ItemsGroup>();
            foreach (SketchItemBase item in SelectedObjects)
            {
                if (item.IsInGroup)
                {
                    foreach (WeakReference x in item.Group)
                    {
                        if (x.IsAlive)
                        {
                            if (!resultList.Contains(x.Target as SketchItemBase))
                            {
                                resultList.Add(x.Target as SketchItemBase);
                            }
                        }
                    }
                    if (!groupList.Contains(item.Group))
                    {
                        groupList.Add(item.Group);
                    }
                }
                if (!resultList.Contains(item))
                {
                    resultList.Add(item);
                }
            }
            return new Tuple<List<SketchItemBase>, List<ItemsGroup>>(resultList, groupList);
        }
        protected bool IsDuplicatingByDragging
        {
            get;
            set;
        }
        /// <summary>
        /// Places each moving adorner at the mouse position minus that item's click offset. With
        /// the mouse at (100, 60) and an offset of (10, 5), the adorner starts at (90, 55).
        /// </summary>
        protected void OnObjectMovingStart(UIElement el, MouseEventArgs e)
        {
            Point startPosition = e.GetPosition(DesignerCanvas);
            Point dragPosition = startPosition;
            // Holding Alt when the drag starts turns it into a copy. The flag lasts until
            // mouse-up.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                IsDuplicatingByDragging = true;
            }
            var fullItemsList = MakeMovingFullList();
            // Group selection adorners are hidden during the move and shown again by
            // OnObjectMovingEnd or HandleMovingEnd.
            foreach (ItemsGroup group in fullItemsList.Item2)
            {
                group.HideSelectionAdorner();
            }

            foreach (SketchItemBase item in fullItemsList.Item1)
            {
                Point clickedPoint = item.ComputedClickedPoint;
                dragPosition.X -= clickedPoint.X;
                dragPosition.Y -= clickedPoint.Y;
                (item.GetMovingAdorner()).SetCurrentPosition(dragPosition);
                // The start position is restored before the next item, because each offset is
                // subtracted from the same mouse point.
                dragPosition = startPosition;
            }
        }
        /// <summary>
        /// Finishes a drag. It finds the container under the mouse, re-parents each moved item into
        /// it when allowed, turns adorner positions into parent coordinates, and runs a move or a
        /// paste command for each item.
        /// </summary>
        protected void OnObjectMovingEnd(UIElement el, Point mousePosition)
        {
            var fullItemsList = MakeMovingFullList();
            hitResultsList.Clear();
            // Only AutoSizableCanvas and SketchContainerCanvas hits are collected, and WPF hit
            // testing reports the topmost visual first, so the innermost container under the mouse
            // comes first.
            VisualTreeHelper.HitTest(DesignerCanvas, null, HitTestResultCallback, new PointHitTestParameters(mousePosition));

            DependencyObject parent = null;
            if (hitResultsList.Any())
            {
                parent = hitResultsList.FirstOrDefault() as Panel;
            }
            if (parent == null)
            {
                // Without a container under the mouse, items drop onto the active canvas.
                parent = this.DesignerCanvas;
            }

            List<SketchItemBase> copyItems = new List<SketchItemBase>();
            foreach (SketchItemBase item in fullItemsList.Item1)
            {
                Point itemNewPosition = (item.GetMovingAdorner()).GetCurrentPosition();
                Point itemStartPosition = (item.GetMovingAdorner()).GetStartPosition();
                FrameworkElement itemPrevParent = null;
                FrameworkElement itemStartParent = item.Parent as FrameworkElement;
                Point itemPrevPoint = new Point(item.ItemLeft, item.ItemTop);

                
                if (item.Parent != parent)
                {
                    var all = parent.Ancestors();
                    // The target is skipped when the item is among its ancestors, so an item is
                    // never put inside itself or inside one of its own child containers.
                    if (!all.Any(i => i == item))
                    {
                        itemPrevParent = item.Parent as FrameworkElement;
                        (item.Parent as Panel).Children.Remove(item);
                        (parent as Panel).Children.Add(item);
                        // After re-parenting, the previous parent stands in as the start parent
                        // for the rotated-item conversion below.
                        itemStartParent = itemPrevParent;
                    }
                }

                if (item.RenderTransform is System.Windows.Media.RotateTransform)
                {
                    // For a rotated item the adorner's movement is added to the item's stored left
                    // and top in its start parent, then turned into canvas coordinates. For
                    // example, stored (50, 40) moved by (20, -10) becomes (70, 30) in that parent.
                    Vector dist = itemNewPosition - itemStartPosition;
                    itemNewPosition = new Point(itemPrevPoint.X + dist.X, itemPrevPoint.Y + dist.Y);
                    itemNewPosition = itemStartParent.TranslatePoint(itemNewPosition, this.DesignerCanvas);
                }

                // Adorner positions are in canvas coordinates, and Canvas.Left and Canvas.Top are
                // relative to the item's parent, which may now be a container.
                itemNewPosition = this.DesignerCanvas.TranslatePoint(itemNewPosition, item.Parent as UIElement);

                if (!IsDuplicatingByDragging)
                {
                    // A plain drag moves each item as its own undoable command and passes the
                    // previous parent, which is null unless the item was re-parented.
                    MoveItemsCommand move = new MoveItemsCommand(this, item, itemNewPosition.X, itemNewPosition.Y, itemPrevParent);
                    UndoRedoService.GetService().Execute(move);
                }
                else
                {
                    // Alt-drag leaves the original in place and pastes a new instance with its
                    // public property values at the drop position.
                    SketchItemBase newItem = Activator.CreateInstance(item.GetType(), this) as SketchItemBase;
                    ClonePublicPropertiesValues(item, newItem);
                    Canvas.SetLeft(newItem, itemNewPosition.X);
                    Canvas.SetTop(newItem, itemNewPosition.Y);
                    PasteItemCommand paste = new PasteItemCommand(this, newItem, item);
                    UndoRedoService.GetService().Execute(paste);
                    copyItems.Add(newItem);
                }

                // The click offset is reset so that a later drag without a new press does not
                // reuse it.
                item.HideMovingAdorner();
                item.ComputedClickedPoint = new Point(0,0);
            }

            if (IsDuplicatingByDragging)
            {
                // After a copy drag the copies, not the originals, become the selection.
                UnselectAll();
                foreach (var copyItem in copyItems)
                {
                    ToggleItemMultiSelection(copyItem);
                }
            }
            foreach (ItemsGroup group in fullItemsList.Item2)
            {
                group.ShowSelectionAdorner();
            }

            CheckQuickPanelPosition(el as SketchItemBase);
        }

        /// <summary>
        /// Only the two container canvas types are kept, and Continue keeps the hit test running
        /// over all results.
        /// </summary>
        public HitTestResultBehavior HitTestResultCallback(HitTestResult result)
        {
            if (result.VisualHit is AutoSizableCanvas || result.VisualHit is SketchContainerCanvas)
            {
                hitResultsList.Add(result.VisualHit);
            }
            return HitTestResultBehavior.Continue;
        }

        void itemsArea_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Finishes a move that was left pending by PreviewMouseUp, placing each item into the
        /// static newParent or back onto the active canvas. The work runs only while
        /// IsBetweenMovingStates is set, and both the flag and newParent are reset at the end.
        /// </summary>
        internal void HandleMovingEnd()
        {
            if (IsBetweenMovingStates)
            {
                var fullItemsList = MakeMovingFullList();
                foreach (ItemsGroup group in fullItemsList.Item2)
                {
                    group.ShowSelectionAdorner();
                }

                foreach (SketchItemBase item in fullItemsList.Item1)
                {
                    Point itemNewPosition = (item.GetMovingAdorner()).GetCurrentPosition();
                    FrameworkElement itemPrevParent = item.Parent as FrameworkElement;
                    if (newParent != null && newParent != item.Parent)
                    {
                        var all = item.Descendants();
                        // The item is not moved into newParent when that panel is one of its own
                        // descendants.
                        if (!all.Any(i => i == newParent))
                        {
                            (item.Parent as Panel).Children.Remove(item);
                            newParent.Children.Add(item);
                        }
                    }
                    else
                    {
                        // With no target container, every item is taken from its current parent
                        // and put on the active canvas.
                        if (newParent == null)
                        {
                            (item.Parent as Panel).Children.Remove(item);
                            DesignerCanvas.Children.Add(item);
                        }
                    }
                    // The position is converted from canvas coordinates into the final parent
                    // before the undoable move command runs.
                    itemNewPosition = this.DesignerCanvas.TranslatePoint(itemNewPosition, item.Parent as UIElement);
                    MoveItemsCommand move = new MoveItemsCommand(this, item, itemNewPosition.X, itemNewPosition.Y, itemPrevParent);
                    UndoRedoService.GetService().Execute(move);
                    item.HideMovingAdorner();
                    item.ComputedClickedPoint = new Point(0, 0);
                }
                newParent = null;
                IsBetweenMovingStates = false;
            }
        }

        protected bool IsObjectMoving
        {
            get;
            set;
        }
        /// <summary>
        /// Redraws each moving adorner at the mouse position minus that item's click offset, after
        /// snapping.
        /// </summary>
        protected void OnObjectMoving(UIElement el, MouseEventArgs e)
        {
            Point position = e.GetPosition(DesignerCanvas);
            Point dragPosition = position;

            foreach (SketchItemBase item in MakeMovingFullList().Item1)
            {
                Point clickedPoint = item.ComputedClickedPoint;
                dragPosition.X -= clickedPoint.X;
                dragPosition.Y -= clickedPoint.Y;
                // An adorner is redrawn only when snapping accepts the point. Otherwise it keeps
                // its last drawn position, which makes it jump between grid points.
                if (AdjustPositionToGrid(ref dragPosition))
                {
                    item.GetMovingAdorner().Redraw(dragPosition);
                }

                dragPosition = position;

            }
        }

        /// <summary>
        /// Snapping applies only when both remainders are small. With a grid of 8 and the point
        /// (13, 10), 13 % 8 = 5 exceeds 4, though 10 % 8 = 2 does not, so the result is false. The
        /// point (12, 11) gives remainders 4 and 3 and snaps to (8, 8). Negative coordinates have
        /// negative remainders in C# and are not snapped.
        /// </summary>
        protected bool AdjustPositionToGrid(ref Point position)
        {
            if (SnappingMode == SnapMode.SnapToGrid)
            {
                if ((position.X % GridSize >= 0 && position.X % GridSize <= GridSize / 2.0) || (position.Y % GridSize >= 0 && position.Y % GridSize <= GridSize / 2.0))
                {
                    position.X -= position.X % GridSize;
                    position.Y -= position.Y % GridSize;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // With snapping off every point is accepted unchanged.
                return true;
            }
        }
        #endregion
        #region finishing-move-and-resize
        /// <summary>
        /// Mouse-up ends a drag selection, finishes an item drag, and refreshes the panels for the
        /// final selection. The refresh is skipped while a text box inside an item is being edited.
        /// </summary>
        void itemsArea_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (IsDragSelectionShown)
            {
                // The rectangle is evaluated before the canvas releases its capture.
                HideAndEvaluateDragSelection();
                DesignerCanvas.ReleaseMouseCapture();
            }
            IsMovingAllowed = false;
            bool textBoxMode = false;
            if (e.Source != DesignerCanvas)
            {
                if (Mouse.DirectlyOver is FrameworkElement)
                {
                    if ((Mouse.DirectlyOver as FrameworkElement).Ancestors().Any(i => i is FrameworkElement && (i as FrameworkElement).Tag is string && (string)(i as FrameworkElement).Tag == "cancel"))
                    {
                        return;
                    }
                }

                UIElement el = GetSketchItemParentBase(Mouse.DirectlyOver as DependencyObject);
                // The captured element takes priority over the element under the mouse, because
                // the dragged item keeps the capture until it is released here.
                if (Mouse.Captured != null)
                {
                    el = Mouse.Captured as UIElement;
                }

                if (el != null)
                {
                    if (el.IsMouseCaptured)
                    {
                        // Text controls keep their capture so text selection inside an edited item
                        // is not cut short. For anything else the drag is finalised.
                        if (!(el is RichTextBox) && !(el is TextBox))
                        {
                            el.ReleaseMouseCapture();
                            OnObjectMovingEnd(el, e.GetPosition(DesignerCanvas));
                            IsObjectMoving = false;
                            // The move stays marked as pending so that HandleMovingEnd can still
                            // run its container placement afterwards.
                            IsBetweenMovingStates = true;
                        }
                    }
                    if (el is RichTextBox || el is TextBox)
                    {
                        textBoxMode = true;
                    }
                }
            }

            if (!textBoxMode)
            {
                SetSelectedItemsInteractions();
            }
            // The Alt copy mode lasts for one drag only.
            IsDuplicatingByDragging = false;
            
        }

        internal bool IsBetweenMovingStates { get => isBetweenMovingStates; set => isBetweenMovingStates = value; }

        bool isBetweenMovingStates = false;
        #endregion
        #region adorner-positioning
        /// <summary>
        /// A drag that carries no "controlItem" Type is refused. Otherwise a preview adorner sized
        /// by the type's metadata is added to the active canvas.
        /// </summary>
        private void itemsArea_DragEnter(object sender, DragEventArgs e)
        {
            //get type of dragged object and check if this can be handled
            Type controlType = e.Data.GetData("controlItem") as Type;
            if (controlType == null)
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            // The quick panel is removed so it does not cover the drop preview.
            HideQuickPanel();
            //getting metadata
            Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Metadata metadata = Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.ItemsMetadata.GetMetadata(controlType);
            dropLayer = AdornerLayer.GetAdornerLayer(DesignerCanvas);
            dropAdorner = new Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.MovingAdorner(DesignerCanvas, metadata.ItemInitWidth, metadata.ItemInitHeight);
            dropLayer.Add(dropAdorner);

            Point newPoint = e.GetPosition(DesignerCanvas);
            if (AdjustPositionToGrid(ref newPoint))
            {
                dropAdorner.Redraw(newPoint);
            }
        }
        /// <summary>
        /// The preview follows the mouse with the same snapping rule used when moving items.
        /// </summary>
        private void itemsArea_DragOver(object sender, DragEventArgs e)
        {
            //redraw adorner that indicated the position where new item will be dropped

            Point newPoint = e.GetPosition(DesignerCanvas);
            if (AdjustPositionToGrid(ref newPoint))
            {
                dropAdorner.Redraw(newPoint);
            }
        }

        /// <summary>
        /// Leaving the canvas only removes the preview adorner. The adorner object remains, and a
        /// later DragEnter replaces it.
        /// </summary>
        private void itemsArea_DragLeave(object sender, DragEventArgs e)
        {
            //hide the layer where drop adorner is placed
            if (dropLayer != null)
                dropLayer.Remove(dropAdorner);
        }
        #endregion
        #region item-adorners
        /// <summary>
        /// Measures the quick panel with unlimited size and arranges it at its desired size, so its
        /// DesiredSize is current after the selected item moves.
        /// </summary>
        public void CheckQuickPanelPosition(SketchItemBase item)
        {
            if (quickPanelAdorner != null)
            {
                quickPanelAdorner.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                quickPanelAdorner.Arrange(new Rect(quickPanelAdorner.DesiredSize));
                Rect b = item.Bounds;
                b.IntersectsWith(new Rect(QuickPanelAdorner.x, QuickPanelAdorner.y, quickPanelAdorner.Container.Width, quickPanelAdorner.Container.DesiredSize.Height));
            }
        }
        #endregion
        #region items-management
        /// <summary>
        /// Without a logical parent the item goes onto the active canvas, otherwise into that
        /// container. In both cases it is registered with the WFItem as a design item.
        /// </summary>
        public void AddItem(SketchItemBase item, Panel logicalParent = null)
        {
            if (logicalParent == null)
            {
                DesignerCanvas.Children.Add(item);
            }
            else
            {
                logicalParent.Children.Add(item);
            }
            (OwnerProjectItem as WFItem).AddDesignItem(item);
            Keyboard.Focus(this);
        }
        /// <summary>
        /// Adds the stored items of the WFItem that have no visual parent to the active canvas,
        /// after binding each one to this designer.
        /// </summary>
        public void AddItemsFromParent()
        {
            foreach (var item in (OwnerProjectItem as WFItem).DesignerItems)
            {
                if (item.Parent == null)
                {
                    item.SetDesigner(this);
                    DesignerCanvas.Children.Add(item);
                }
            }
            Keyboard.Focus(this);
        }

        /// <summary>
        /// Removes the item from the selection and its style, detaches it from its parent or the
        /// given panel, refreshes the panels, and unregisters it from the WFItem.
        /// </summary>
        public void RemoveItem(SketchItemBase item, Panel logicalParent = null)
        {
            UnselectItem(item);
            // Clearing ObjectStyle first drops the item's link to its shared style object before
            // the item leaves the document.
            item.ObjectStyle = null;
            if (logicalParent == null)
            {
                if (item.Parent is Panel)
                {
                    (item.Parent as Panel).Children.Remove(item);
                }
            }
            else
            {
                logicalParent.Children.Remove(item);
            }
            SetSelectedItemsInteractions();
            (OwnerProjectItem as WFItem).RemoveDesignItem(item);
        }

        #endregion
        #region type-metadata
        /// <summary>
        /// Runs when the type metadata is registered and copies every setting into this designer at
        /// once.
        /// </summary>
        void ITypeMetadataChangedListener.Registered()
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
            if (metadata != null)
            {
                ShowGrid = metadata.ShowGrid;
                SetGridSize(metadata.GridSize);
                EditingMode = metadata.EditingMode;
                ShowQuickPanels = metadata.ShowQuickPanels;
                SnappingMode = metadata.SnapToGrid ? SnapMode.SnapToGrid : SnapMode.None;
            }
            lastMetadata = metadata;
        }

        /// <summary>
        /// Applies only the named setting. Changing EditingMode also shows or hides the annotation
        /// marks on the items.
        /// </summary>
        void ITypeMetadataChangedListener.Changed(TypeMetadataItem item, string propertyName)
        {
            CWFDMetadata metadata = item as CWFDMetadata;
            if (metadata != null)
            {
                if (propertyName == "ShowGrid")
                {
                    ShowGrid = metadata.ShowGrid;
                }
                else if (propertyName == "GridSize")
                {
                    SetGridSize(metadata.GridSize);
                }
                else if (propertyName == "EditingMode")
                {
                    EditingMode = metadata.EditingMode;
                    if (EditingMode == EditMode.AnnotationMode)
                    {
                        ShowAnnotationMarks();
                    }
                    else
                    {
                        HideAnnotationMarks();
                    }
                }
                else if (propertyName == "ShowQuickPanels")
                {
                    ShowQuickPanels = metadata.ShowQuickPanels;
                }
                else if (propertyName == "SnapToGrid")
                {
                    if (metadata.SnapToGrid == true)
                    {
                        SnappingMode = SnapMode.SnapToGrid;
                    }
                    else
                    {
                        SnappingMode = SnapMode.None;
                    }
                }
            }
            // lastMetadata is set even when the cast fails, and is then null.
            lastMetadata = metadata;
        }
        #endregion

        /// <summary>
        /// Pastes cut items by making new instances and copying their public property values. With
        /// no explicit point, each item goes to its stored paste point, which then moves two grid
        /// steps on. With a grid of 8 and a stored (40, 40), the item lands at (40, 40) and the
        /// next paste uses (56, 56).
        /// </summary>
        private void PasteItems(Point? pastePoint = null)
        {
            UnselectAll();
            foreach (CopyService.CopyingItem c in CopyService.Items)
            {
                SketchItemBase newItem = Activator.CreateInstance(c.Item.GetType(), this) as SketchItemBase;
                ClonePublicPropertiesValues(c.Item, newItem);
                double left = 0;
                double top = 0;
                if (!pastePoint.HasValue)
                {
                    left = c.LastPastePoint.X;
                    top = c.LastPastePoint.Y;
                }
                else
                {
                    left = pastePoint.Value.X;
                    top = pastePoint.Value.Y;
                }

                Canvas.SetLeft(newItem, left);
                Canvas.SetTop(newItem, top);

                // The next paste point always moves on from the stored point, even after a paste
                // at an explicit position. A paste at (200, 100) still turns a stored (40, 40)
                // into (56, 56).
                left = c.LastPastePoint.X + GetGridSize() * 2;
                top = c.LastPastePoint.Y + GetGridSize() * 2;

                c.LastPastePoint = new Point(left, top);
                PasteItemCommand paste = new PasteItemCommand(this, newItem, c.Item);
                UndoRedoService.GetService().Execute(paste);
                ToggleItemMultiSelection(newItem, true);
            }
            SetSelectedItemsInteractions();
        }

        /// <summary>
        /// Pastes copies offset from their sources. Each item remembers where its last copy went,
        /// so repeated pastes walk diagonally by two grid steps.
        /// </summary>
        private void CreateClone(Point? point = null)
        {
            UnselectAll();
            foreach (CopyService.CopyingItem c in CopyService.Items)
            {
                SketchItemBase newItem = Activator.CreateInstance(c.Item.GetType(), this) as SketchItemBase;
                ClonePublicPropertiesValues(c.Item, newItem);

                double left = 0;
                double top = 0;

                if (!point.HasValue)
                {
                    // A stored point of (0, 0) stands for no copy yet. The first copy of an item
                    // at (100, 50) with a grid of 8 lands at (116, 66), and the next at (132, 82).
                    if (c.LastPastePoint.X == 0 && c.LastPastePoint.Y == 0)
                    {
                        left = Canvas.GetLeft(c.Item) + GetGridSize() * 2;
                        top = Canvas.GetTop(c.Item) + GetGridSize() * 2;
                    }
                    else
                    {
                        left = c.LastPastePoint.X + GetGridSize() * 2;
                        top = c.LastPastePoint.Y + GetGridSize() * 2;
                    }
                }
                else
                {
                    left = point.Value.X;
                    top = point.Value.Y;
                }

                // An item copied from another designer keeps its source position and leaves its
                // stored paste point alone.
                if (c.Item.Designer != this)
                {
                    left = Canvas.GetLeft(c.Item);
                    top = Canvas.GetTop(c.Item);
                }
                else
                {
                    c.LastPastePoint = new Point(left, top);
                }

                Canvas.SetLeft(newItem, left);
                Canvas.SetTop(newItem, top);

                PasteItemCommand paste = new PasteItemCommand(this, newItem, c.Item);
                UndoRedoService.GetService().Execute(paste);
                ToggleItemMultiSelection(newItem, true);
            }
            SetSelectedItemsInteractions();
        }

        /// <summary>
        /// Copies each property marked with PublicPropertyAttribute, PropertyToClone or
        /// PropertyOnlyTemplating from source to target, then copies each event action onto the
        /// target's event of the same name.
        /// </summary>
        private void ClonePublicPropertiesValues(SketchItemBase source, SketchItemBase target)
        {
            foreach (var p in source.GetType().GetProperties())
            {
                var publicAttrs = p.GetCustomAttributes(typeof(PublicPropertyAttribute), true);
                var copyAttrs = p.GetCustomAttributes(typeof(PropertyToClone), true);
                var propOnlyAttrs = p.GetCustomAttributes(typeof(PropertyOnlyTemplating), true);
                if (publicAttrs.Any() || copyAttrs.Any() || propOnlyAttrs.Any())
                {
                    string name = p.Name;
                    object value = p.GetValue(source, null);
                    PropertyInfo prop = target.GetType().GetProperty(name);
                    // A list property is not replaced. The target keeps its own collection, which
                    // is cleared and refilled from a copy of the source's items.
                    if (IsCollectionToCopy(value))
                    {
                        IList targetCollection = prop.GetValue(target, null) as IList;
                        IList sourceCollection = GetDeepCopyOfCollection(value as IList);
                        targetCollection.Clear();
                        foreach (var val in sourceCollection)
                        {
                            targetCollection.Add(val);
                        }
                    }
                    else
                    {
                        // Other values are assigned directly, so reference-type values such as
                        // brushes end up shared by source and copy.
                        prop.SetValue(target, value, null);
                    }
                }
            }

            //copy object events
            foreach (var itemEvent in source.ObjectEvents)
            {
                // Actions are cloned into the target event that has the same name. An action whose
                // event name the target lacks is dropped.
                foreach (var actionCase in itemEvent.Actions)
                {
                    var matchingEvents = target.ObjectEvents.Where(i => i.Name == itemEvent.Name);
                    if (matchingEvents.Any())
                    {
                        matchingEvents.First().Actions.Add(actionCase.Clone());
                    }
                }
            }
        }

        private bool IsCollectionToCopy(object obj)
        {
            if (obj is IList)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only an InlineCollection is rebuilt: VariableInline, Run and LineBreak entries become
        /// new instances, and any other inline kind is left out. Any other list comes back as the
        /// same instance, so its elements are shared.
        /// </summary>
        private IList GetDeepCopyOfCollection(IList obj)
        {
            if (obj is InlineCollection)
            {
                InlineCollection coll = obj as InlineCollection;
                List<Inline> inlines = new List<Inline>();
                foreach (var item in coll)
                {
                    // VariableInline is tested before Run, so an inline that passes both tests is
                    // cloned as a variable with its name and default value.
                    if (item is VariableInline)
                    {
                        var varInline = item as VariableInline;
                        var cloned = new VariableInline(varInline.VariableName, varInline.DefaultValue);
                        CopyFormatting(item, cloned);
                        inlines.Add(cloned);
                    }
                    else if (item is System.Windows.Documents.Run)
                    {
                        var cloned = new System.Windows.Documents.Run((item as System.Windows.Documents.Run).Text);
                        CopyFormatting(item, cloned);
                        inlines.Add(cloned);
                    }
                    else if (item is System.Windows.Documents.LineBreak)
                    {
                        var cloned = new System.Windows.Documents.LineBreak();
                        inlines.Add(cloned);
                    }
                }
                return inlines;
            }
            return obj;
        }

        /// <summary>
        /// Copies only values set locally on the source inline. ReadLocalValue returns UnsetValue
        /// for inherited or styled values, so those are left for the target to inherit.
        /// </summary>
        private void CopyFormatting(Inline source, Inline target)
        {
            if (source.ReadLocalValue(TextElement.FontFamilyProperty) != DependencyProperty.UnsetValue)
            {
                target.FontFamily = source.FontFamily;
            }
            if (source.ReadLocalValue(TextElement.FontSizeProperty) != DependencyProperty.UnsetValue)
            {
                target.FontSize = source.FontSize;
            }
            if (source.ReadLocalValue(TextElement.FontStretchProperty) != DependencyProperty.UnsetValue)
            {
                target.FontStretch = source.FontStretch;
            }
            if (source.ReadLocalValue(TextElement.FontStyleProperty) != DependencyProperty.UnsetValue)
            {
                target.FontStyle = source.FontStyle;
            }
            if (source.ReadLocalValue(TextElement.FontWeightProperty) != DependencyProperty.UnsetValue)
            {
                target.FontWeight = source.FontWeight;
            }
            if (source.ReadLocalValue(TextElement.ForegroundProperty) != DependencyProperty.UnsetValue)
            {
                target.Foreground = source.Foreground;
            }
            if (source.ReadLocalValue(Inline.TextDecorationsProperty) != DependencyProperty.UnsetValue)
            {
                target.TextDecorations = source.TextDecorations;
            }
        }

        /// <summary>
        /// Pressing Return in the zoom box pushes the typed value to its binding source without
        /// waiting for focus to leave.
        /// </summary>
        private void zoomTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UpdateBoundTextBox(sender as FrameworkElement);
            }
        }

        private void zoomTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateBoundTextBox(e.Source as FrameworkElement);
        }

        /// <summary>
        /// Only a bound Text is updated, and focus then returns to the designer so that keyboard
        /// commands apply to the canvas again.
        /// </summary>
        private void UpdateBoundTextBox(FrameworkElement element)
        {
            var be = element.GetBindingExpression(TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateSource();
                this.Focus();
            }
        }

        /// <summary>
        /// The rectangle adorner is placed on the active canvas's adorner layer, anchored at the
        /// first point of the drag.
        /// </summary>
        internal void ShowDragSelection(Point topLeftPoint)
        {
            dragSelectorLayer = AdornerLayer.GetAdornerLayer(DesignerCanvas);
            dragSelectorAdorner = new Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.DragSelectorAdorner(DesignerCanvas, topLeftPoint);
            dragSelectorLayer.Add(dragSelectorAdorner);
        }

        /// <summary>
        /// Removes the rectangle and checks every direct child item of the active canvas against
        /// it. Items inside containers or on other layers are not considered.
        /// </summary>
        internal void HideAndEvaluateDragSelection()
        {
            Rect dragRect = new Rect();
            if (dragSelectorAdorner != null)
            {
                dragRect = dragSelectorAdorner.GetCurrentSelection();
                dragSelectorLayer.Remove(dragSelectorAdorner);
                dragSelectorAdorner = null;
            }

            foreach (SketchItemBase item in DesignerCanvas.Children.OfType<SketchItemBase>())
            {
                GeneralTransform gt = item.TransformToVisual(DesignerCanvas);
                // Bounds go through TransformToVisual, so a rotated item is tested by its bounding
                // box in canvas coordinates.
                Rect elementBounds = gt.TransformBounds(new Rect(0, 0, item.ActualWidth, item.ActualHeight));
                if (dragRect.IntersectsWith(elementBounds))
                {
                    // Hit items are toggled, not simply added. After a Ctrl-press, an already
                    // selected item inside the rectangle is deselected.
                    ToggleItemMultiSelection(item, true);
                }
            }
            SetSelectedItemsInteractions();
        }

        internal bool IsDragSelectionShown
        {
            get
            {
                return dragSelectorAdorner != null;
            }
        }

        internal void UpdateDragSelection(Point curPosition)
        {
            if (dragSelectorAdorner != null)
            {
                dragSelectorAdorner.UpdateSelector(curPosition);
            }
        }

        /// <summary>
        /// Existing groups of the selection are dissolved first, and only the selected items join
        /// the new group. Selecting A from group {A, B} together with C gives a group {A, C}, and B
        /// is left ungrouped.
        /// </summary>
        internal void CreateGroup()
        {
            WFItem wfItem = OwnerProjectItem as WFItem;
            if (wfItem != null)
            {
                ItemsGroup group = new ItemsGroup();

                //check for groups intersections
                var fullItemsList = MakeMovingFullList();
                foreach (ItemsGroup g in fullItemsList.Item2)
                {
                    RemoveGroup(g);
                }
                
                foreach (var item in SelectedObjects)
                {
                    group.Add(item);
                }
                wfItem.Groups.Add(group);
                group.ShowSelectionAdorner();
            }
        }

        /// <summary>
        /// Live members are gathered into a list first, so enumerating the group is finished before
        /// AssignGroup(null) changes any member. The group is then taken out of the WFItem.
        /// </summary>
        internal void RemoveGroup(ItemsGroup group)
        {
            group.HideSelectionAdorner();
            List<SketchItemBase> members = new List<SketchItemBase>();
            foreach (WeakReference item in group)
            {
                if (item.IsAlive)
                {
                    members.Add(item.Target as SketchItemBase);
                }
            }
            foreach (SketchItemBase item in members)
            {
                item.AssignGroup(null);
            }
            (this.OwnerProjectItem as WFItem).Groups.Remove(group);
        }

        /// <summary>
        /// A double click resets the zoom slider to 1.
        /// </summary>
        private void zoomSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Slider zSlider = sender as Slider;
            if (zSlider != null)
            {
                zSlider.Value = 1;
            }
        }

        /// <summary>
        /// Ctrl with the mouse wheel scrolls sideways: wheeling up scrolls left and down scrolls
        /// right. The event is handled so the view does not also scroll vertically.
        /// </summary>
        private void ScrollViewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                ScrollViewer sv = sender as ScrollViewer;
                if (sv != null)
                {
                    if (e.Delta > 0)
                    {
                        sv.LineLeft();
                    }
                    else
                    {
                        sv.LineRight();
                    }
                    e.Handled = true;
                }
            }
        }

        #region notifying
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region items-interactions
        /// <summary>
        /// Clicking a layer's name in the layers panel activates that layer. A TextBlock without a
        /// LayerItem tag stands for the default canvas and selects it through null.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var el = sender as TextBlock;
            if (el != null)
            {
                LayerItem item = el.Tag as LayerItem;
                if (item != null)
                {
                    SelectedLayer = item;
                }
                else
                {
                    SelectedLayer = null;
                }
            }
        }

        /// <summary>
        /// The eye ellipse toggles a layer's preview, or the default canvas's preview when it has
        /// no LayerItem tag.
        /// </summary>
        private void previewEl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var el = sender as System.Windows.Shapes.Ellipse;
            if (el != null)
            {
                LayerItem item = el.Tag as LayerItem;
                if (item != null)
                {
                    item.IsInPreviewMode = !item.IsInPreviewMode;
                }
                else
                {
                    DefaultLayerPreview = !DefaultLayerPreview;
                }
            }
        }

        /// <summary>
        /// A new layer takes the highest index plus one: existing indexes 1 and 3 give "Layer #4",
        /// and no layers give "Layer #1".
        /// </summary>
        private void txtAddNewLayer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int maxLayerIndex = 0;
            if (Layers.Count > 0)
            {
                maxLayerIndex = Layers.Max(i => i.LayerIndex);
            }
            Layers.Add(new LayerItem(maxLayerIndex + 1, "Layer #" + (maxLayerIndex + 1), this));
            SavingService.SetDocumentToChangedTable(OwnerProjectItem.Project as ISaveableDocument);
        }
        #endregion
    }
}
