/*
 * Keeps a RichTextBox to a single paragraph and treats each VariableInline as one unit. Enter
 * inserts a line break instead of a new paragraph. Text typed inside a VariableInline goes into a
 * new Run at the selection end, and a caret or selection that lands partly inside one is widened
 * to cover all of it.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    class SingleParagraphRichTextBox : RichTextBox
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // InsertLineBreak returns the position just after the new break, so collapsing the
                // selection there puts the caret at the start of the next line.
                var rb = Selection.Start.InsertLineBreak();
                Selection.Select(rb, rb);
                e.Handled = true;
            }
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            if (CaretPosition.Parent is VariableInline)
            {
                var r = new System.Windows.Documents.Run(e.Text, Selection.End);
                Selection.Select(r.ElementEnd, r.ElementEnd);
                e.Handled = true;
            }
            else
            {
                base.OnTextInput(e);
            }
        }

        protected override void OnSelectionChanged(System.Windows.RoutedEventArgs e)
        {
            if (CaretPosition.Parent is VariableInline)
            {
                if (Selection.IsEmpty)
                {
                    // A caret that touches neither end of the inline, for example between its
                    // second and third characters, selects the whole inline. A caret on either end
                    // is left as it is.
                    if (!Selection.Contains((CaretPosition.Parent as VariableInline).ContentStart) &&
                        !Selection.Contains((CaretPosition.Parent as VariableInline).ContentEnd))
                    {
                        Selection.Select((CaretPosition.Parent as VariableInline).ContentStart, (CaretPosition.Parent as VariableInline).ContentEnd);
                        e.Handled = true;
                    }
                }
                else if (!Selection.Contains((CaretPosition.Parent as VariableInline).ContentStart) ||
                         !Selection.Contains((CaretPosition.Parent as VariableInline).ContentEnd))
                {
                    Selection.Select((CaretPosition.Parent as VariableInline).ContentStart, (CaretPosition.Parent as VariableInline).ContentEnd);
                    e.Handled = true;
                }
            }
            base.OnSelectionChanged(e);
        }
    }
}
