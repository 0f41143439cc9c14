/*
 * Formatter for a dropdown's item collection. Each item becomes an HTML option, marked selected
 * when IsSelected is set, and its text is HTML-encoded.
 */
using System.Collections.ObjectModel;
using System.Net;
using SmartFormat.Core.Extensions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Writes the items of a dropdown list as the options of a select element.
    /// </summary>
    class DropdownListCollectionSmartFormatExtension : IFormatter
    {
        public string Name { get; set; } = "dropdownitems";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            ObservableCollection<DropdownListItem> items = formattingInfo.CurrentValue as ObservableCollection<DropdownListItem>;
            if (items == null)
            {
                return false;
            }

            foreach (DropdownListItem item in items)
            {
                // Encoding keeps characters such as < or & from breaking the select markup. An
                // empty collection writes nothing but still counts as handled.
                formattingInfo.Write(string.Format("<option{0}>{1}</option>", item.IsSelected ? " selected=\"selected\"" : string.Empty, WebUtility.HtmlEncode(item.Text)));
            }
            return true;
        }
    }
}
