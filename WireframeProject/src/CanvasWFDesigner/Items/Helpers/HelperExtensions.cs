/*
 * Moves formatted text between a TextBlock and a RichTextBox by moving the Inline objects
 * themselves, not copies of them. FromTextBlock puts the TextBlock's inlines into a one-paragraph
 * document, and ToTextBlock gathers them back from every paragraph.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    static class HelperExtensions
    {
        public static void FromTextBlock(this RichTextBox rtb, TextBlock tb)
        {
            // The inlines are copied to a list first, so the second loop does not enumerate
            // tb.Inlines while those same inlines are added to another collection.
            List<Inline> inlines = new List<Inline>();
            foreach (Inline item in tb.Inlines)
            {
                inlines.Add(item);
            }

            var ph = new Paragraph();
            ph.TextAlignment = tb.TextAlignment;
            foreach (Inline item in inlines)
            {
                ph.Inlines.Add(item);
            }

            rtb.Document = new FlowDocument(ph);
            // Underline set on the TextBlock as a whole is not copied to the paragraph, so it is
            // applied again to the full document content.
            if (tb.TextDecorations == TextDecorations.Underline)
            {
                ConvertUnderline(rtb);
            }
        }

        private static void ConvertUnderline(RichTextBox rtb)
        {
            TextRange textRange = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            textRange.ApplyPropertyValue(Inline.TextDecorationsProperty, TextDecorations.Underline);
        }

        public static void ToTextBlock(this RichTextBox rtb, TextBlock tb)
        {
            List<Inline> inlines = new List<Inline>();
            // Inlines from all paragraphs are joined with no break between them. Alignment ends up
            // as the last paragraph's, other block types are skipped, and an empty document just
            // clears tb.
            foreach (Block b in rtb.Document.Blocks)
            {
                if (b is Paragraph)
                {
                    tb.TextAlignment = b.TextAlignment;
                    foreach (Inline i in (b as Paragraph).Inlines)
                    {
                        inlines.Add(i);
                    }
                }
            }
            tb.Inlines.Clear();
            foreach (Inline item in inlines)
            {
                tb.Inlines.Add(item);
            }
        }
    }
}
