using SmartFormat.Core.Extensions;
using SmartFormat.Core.Parsing;
using SmartFormat.Core.Output;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    class GuidFormatorSmartFormatExtension: IFormatter
    {

        /// <summary>
        /// Only ItemCursor values are written; for any other value handled stays untouched, so
        /// SmartFormat moves on to its other formatters.
        /// </summary>
        public void EvaluateFormat(object current, SmartFormat.Core.Parsing.Format format, ref bool handled, SmartFormat.Core.Output.IOutput output, SmartFormat.Core.Extensions.FormatDetails formatDetails)
        {

            if (current is Rennorel.Projects.Wireframe.CanvasWFDesigner.ItemCursor)
            {

                output.Write(GetCursorString((Rennorel.Projects.Wireframe.CanvasWFDesigner.ItemCursor)current), null);
                handled = true;
            }
        }

        private string GetCursorString(Rennorel.Projects.Wireframe.CanvasWFDesigner.ItemCursor cursor)
        {
            switch (cursor)
            {

                // Inherited maps to CSS auto so the browser picks the cursor from context.
                case CanvasWFDesigner.ItemCursor.Inherited:
                    return "auto";
                case CanvasWFDesigner.ItemCursor.Arrow:
                    return "default";
                case CanvasWFDesigner.ItemCursor.Hand:
                    return "pointer";
                // Any cursor value not listed, including ones added to ItemCursor later, falls
                // back to the CSS default arrow.
                default:
                    return "default";
            }
        }


    }
}
