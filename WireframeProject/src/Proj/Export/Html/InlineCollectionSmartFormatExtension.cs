/*
 * Formatter that walks a WPF InlineCollection recursively and writes HTML. Spans pass their
 * underline state down to their children, runs become styled spans, line breaks become br tags and
 * variables become placeholder spans. An inline that matches none of these four kinds writes
 * nothing.
 */
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using SmartFormat.Core.Extensions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Writes rich text as HTML: bold, italic and underlined runs become styled spans, variables
    /// become spans that functions.js fills with the variable's current value.
    /// </summary>
    class InlineCollectionSmartFormatExtension : IFormatter
    {
        public string Name { get; set; } = "inlines";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            InlineCollection inlines = formattingInfo.CurrentValue as InlineCollection;
            if (inlines == null)
            {
                return false;
            }

            StringBuilder html = new StringBuilder();
            // Top-level inlines start with no inherited underline.
            WriteInlines(inlines, false, html);
            formattingInfo.Write(html.ToString());
            return true;
        }

        private static void WriteInlines(InlineCollection inlines, bool underline, StringBuilder html)
        {
            foreach (Inline inline in inlines)
            {
                // Underline is inherited: once a Span is underlined, every run inside it is
                // written underlined, even when the run has no decorations of its own.
                bool isUnderlined = underline || (inline.TextDecorations != null && inline.TextDecorations.Count > 0);
                // Variables are tested first, so a VariableInline is written as a variable even if
                // it also derives from one of the later types.
                if (inline is VariableInline)
                {
                    VariableInline variable = inline as VariableInline;
                    html.AppendFormat("<span class=\"variable\" data-variable=\"{0}\">{1}</span>", WebUtility.HtmlEncode(variable.VariableName), WebUtility.HtmlEncode(variable.DefaultValue));
                }
                else if (inline is Span)
                {
                    WriteInlines((inline as Span).Inlines, isUnderlined, html);
                }
                else if (inline is LineBreak)
                {
                    html.Append("<br />");
                }
                else if (inline is Run)
                {
                    // Bold and italic are written only when set on the inline itself; e.g. a bold
                    // Run gives style="font-weight:bold;". Newlines become br tags after encoding,
                    // so those tags are not escaped.
                    html.AppendFormat("<span style=\"{0}{1}{2}\">{3}</span>",
                        inline.FontWeight == FontWeights.Bold ? "font-weight:bold;" : string.Empty,
                        inline.FontStyle == FontStyles.Italic ? "font-style:italic;" : string.Empty,
                        isUnderlined ? "text-decoration:underline;" : string.Empty,
                        WebUtility.HtmlEncode((inline as Run).Text).Replace("\n", "<br />"));
                }
            }
        }
    }
}
