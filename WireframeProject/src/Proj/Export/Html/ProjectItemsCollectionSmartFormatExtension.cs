/*
 * Formatter that writes the project tree as nested ul lists for the exported left panel. Each item
 * is matched to its wrapper in HtmlExporter.Wrappers. Checked items link to their page, named "a"
 * plus UniqueId plus ".html", in the screen frame; other wrapped items show as folders.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using SmartFormat.Core.Extensions;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Writes the left panel tree. Only wrapped items are listed, as only they get a page file;
    /// checked screens link to their page, opened in the "screen" frame.
    /// </summary>
    class ProjectItemsCollectionSmartFormatExtension : IFormatter
    {
        public string Name { get; set; } = "projectitems";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            ObservableCollection<ProjectItem> items = formattingInfo.CurrentValue as ObservableCollection<ProjectItem>;
            if (items == null)
            {
                return false;
            }

            StringBuilder html = new StringBuilder();
            WriteItems(items, html);
            formattingInfo.Write(html.ToString());
            return true;
        }

        private static void WriteItems(ObservableCollection<ProjectItem> items, StringBuilder html)
        {
            html.Append("<ul>");
            foreach (ProjectItem item in items)
            {
                // This is a linear search for the wrapper. An item without one is skipped together
                // with its children, since the recursion below is never reached.
                var wrapper = HtmlExporter.Wrappers.FirstOrDefault(i => i.Owner == item);
                if (wrapper == null)
                {
                    continue;
                }

                string title = WebUtility.HtmlEncode(item.Title);
                if (wrapper.IsChecked == true)
                {
                    // Only smartphone screens get the phone icon; every other checked item shows
                    // the screen icon.
                    string icon = item is SmartphoneScreen ? "smartphone_mini.png" : "screen_mini.png";
                    // "N" formats the id as 32 hex digits with no hyphens or braces, which keeps
                    // the file name plain.
                    html.AppendFormat("<li><a href=\"a{0}.html\" target=\"screen\"><img src=\"{1}\" /> {2}</a>", item.UniqueId.ToString("N"), icon, title);
                }
                else
                {
                    html.AppendFormat("<li><img src=\"folder_mini.png\" /> {0}", title);
                }

                if (item.Items.Any())
                {
                    WriteItems(item.Items, html);
                }
                // The li closes after any child list, so children nest inside their parent's
                // entry.
                html.Append("</li>");
            }
            html.Append("</ul>");
        }
    }
}
