/*
 * Renders an ObservableCollection<LBItem> as HTML for SmartFormat. On first use it reads the
 * ListBoxItem.html template from application resources and caches it in a static field; it then
 * formats that template once per item and writes each result in collection order. Selected items
 * also get a class attribute built from their owner's UniqueId.
 */
using System;
using SmartFormat.Core.Extensions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;


namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    class LBItemsCollectionSmartFormatExtension : IFormatter
    {
        static string itemTemplate = string.Empty;

        /// <summary>
        /// Placeholders that name this formatter "lbitems" select it explicitly, and CanAutoDetect
        /// lets SmartFormat also try it when a placeholder names no formatter.
        /// </summary>
        public string Name { get; set; } = "lbitems";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            object current = formattingInfo.CurrentValue;
            // Only LBItem collections are handled here; anything else returns false for other
            // formatters.
            if (current is ObservableCollection<LBItem>)
            {
                // The empty-string check means the resource is read only on first use, and every
                // later call reuses the cached text.
                if (itemTemplate == string.Empty)
                {
                    var res = Application.GetResourceStream(new Uri("pack://application:,,,/WireframeProject;component/Resources/Export/Html/items/ListBox/ListBoxItem.html"));
                    using (StreamReader reader = new StreamReader(res.Stream))
                    {
                        itemTemplate = reader.ReadToEnd();
                    }
                }
                
                foreach (var item in (current as ObservableCollection<LBItem>))
                {
                    // For example, a selected item whose Owner.UniqueId is X yields
                    // "class=itemSelectedX", while an unselected item yields "", so the template's
                    // IsSelected placeholder adds nothing.
                    var selectedCss = new { IsSelected = item.IsSelected ? string.Format("class=itemSelected{0}", item.Owner.UniqueId) : "" };
                    formattingInfo.Write(SmartFormat.Smart.Format(itemTemplate, new { Item = item, PropertyHolder = selectedCss }));
                }
                return true;
            }
            return false;
        }
    }

}
