/*
 * Undoable command that sets or clears bold on an EditableRichLabel. It acts on the text selected
 * when the command was created or, outside edit mode, on the whole label.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers.Commands
{
    internal class ToggleBoldCommand: Rennorel.Runtime.Command
    {
        bool newValue;
        bool oldValue;

        TextBlock fullCtrl;
        bool isInEditMode;
        EditableRichLabel lbl;
        /// <summary>
        /// Captured in the constructor, so Execute and Redo act on that range even after the user's
        /// selection moves.
        /// </summary>
        TextPointer selStart, selEnd;

        public ToggleBoldCommand(EditableRichLabel lbl, bool newValue)
            : base()
        {
            this.Title = "Toggle bold";
            this.newValue = newValue;
            // Outside edit mode, Undo applies the opposite value rather than restoring the earlier
            // formatting.
            this.oldValue = !newValue;
            this.lbl = lbl;
            this.fullCtrl = lbl.GetFullCtrl();
            TextRange selection = lbl.GetCurrentSelection();
            this.selStart = selection.Start;
            this.selEnd = selection.End;
            this.isInEditMode = lbl.IsInEditMode;
        }

        private TextRange MakeSelection()
        {
            return new TextRange(this.selStart, this.selEnd);
        }

        public override void Execute()
        {
            if (isInEditMode)
            {
                lbl.ToggleSelectionBold(MakeSelection(), this.newValue);
            }
            else
            {
                lbl.ToggleFullCtrlBold(this.newValue);
            }
        }

        public override void Undo()
        {
            if (isInEditMode)
            {
                // In edit mode, undo is handed to the label's editor, and then the label view is
                // shown again.
                lbl.editor.Undo();
                lbl.ShowLabel();
            }
            else
            {
                lbl.ToggleFullCtrlBold(oldValue);
            }
        }

        public override void Redo()
        {
            this.Execute();
        }
    }
}
