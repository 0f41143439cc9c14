using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using SmartFormat.Core.Extensions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Writes a tab panel's header buttons and one content block per tab, holding the tab's
    /// items. Only the selected tab is shown; SelectTab in functions.js switches them.
    /// </summary>
    class TabPanelContentSmartFormatExtension : IFormatter
    {
        public string Name { get; set; } = "tabpanel";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            ObservableCollection<TabPanelItem> panels = formattingInfo.CurrentValue as ObservableCollection<TabPanelItem>;
            if (panels == null)
            {
                return false;
            }

            StringBuilder headers = new StringBuilder("<div class=\"tabHeaders\">");
            StringBuilder contents = new StringBuilder();
            foreach (TabPanelItem panel in panels)
            {
                bool selected = panel.Owner != null && panel.Owner.SelectedItem == panel;
                string ownerId = panel.Owner != null ? panel.Owner.UniqueId.ToString("N") : string.Empty;
                headers.AppendFormat("<a href=\"#\" id=\"h{0}\" class=\"tabHeader{1}\" onclick=\"SelectTab('{2}', '{0}'); return false;\">{3}</a>",
                    panel.Uid.ToString("N"), selected ? " tabSelected" : string.Empty, ownerId, WebUtility.HtmlEncode(panel.HeaderText));

                contents.AppendFormat("<div class=\"tabContent\" id=\"t{0}\" style=\"display:{1}\">", panel.Uid.ToString("N"), selected ? "block" : "none");
                var container = panel.Content as ItemsContainer;
                if (container != null && container.Content is SketchContainer)
                {
                    // The items sit in an element named by the tab's container id, the id that
                    // Scroll To Item names for them ("c" + id, as a scroll panel's).
                    contents.AppendFormat("<div id=\"c{0}\" style=\"position:absolute;left:0;top:0;width:100%;height:100%;overflow:auto;\">", container.UniqueId.ToString("N"));
                    foreach (SketchItemBase sib in (container.Content as SketchContainer).GetContainerControls())
                    {
                        contents.Append(HtmlExporter.GetHtmlForItem(sib, HtmlExporter.CurrentPath));
                    }
                    contents.Append("</div>");
                }
                contents.Append("</div>");
            }
            headers.Append("</div>");

            formattingInfo.Write(headers.ToString() + contents.ToString());
            return true;
        }
    }
}
