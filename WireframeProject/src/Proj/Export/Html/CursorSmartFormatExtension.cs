/*
 * Turns designer item cursor values into CSS cursor keywords while SmartFormat templates are
 * rendered for HTML export, leaving every other value to SmartFormat's other formatters.
 */
using SmartFormat.Core.Extensions;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    class CursorSmartFormatExtension: IFormatter
    {
        public string Name { get; set; } = "cursor";
        /// <summary>
        /// With auto-detect on, SmartFormat may try this formatter on placeholders that don't name
        /// "cursor".
        /// </summary>
        public bool CanAutoDetect { get; set; } = true;

        /// <summary>
        /// Only ItemCursor values are written; for any other value it returns false, so
        /// SmartFormat moves on to its other formatters.
        /// </summary>
        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            object current = formattingInfo.CurrentValue;

            if (current is Rennorel.Projects.Wireframe.CanvasWFDesigner.ItemCursor)
            {

                formattingInfo.Write(GetCursorString((Rennorel.Projects.Wireframe.CanvasWFDesigner.ItemCursor)current));
                return true;
            }
            return false;
        }

        private string GetCursorString(Rennorel.Projects.Wireframe.CanvasWFDesigner.ItemCursor cursor)
        {
            // Inherited becomes "auto" so the browser chooses. Arrow and any value not listed here
            // both give "default", so an added enum member renders as the arrow.
            switch (cursor)
            {

                case CanvasWFDesigner.ItemCursor.Inherited:
                    return "auto";
                case CanvasWFDesigner.ItemCursor.Arrow:
                    return "default";
                case CanvasWFDesigner.ItemCursor.Hand:
                    return "pointer";
                default:
                    return "default";
            }
        }


    }
}
