/*
 * A wireframe drop-down that keeps an observable list of DropdownListItem entries and tracks one
 * as selected. All font styling lives on dummyTextBlock. The designer-aware constructor points the
 * quick panel's text tools and a custom panel at this control, adds three starter items, and binds
 * the selected-text element and the list. GetObjectInfo and SetObjectInfo_Version_1_0 save and
 * restore the items, the selected item by UniqueId, and the font settings under "#"-prefixed keys.
 * ExplodeToBitmapParts briefly changes the visibility of the list and the selector so that each
 * visual part can be rendered into a named bitmap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Microsoft.Win32;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Runtime;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for DropDownList.xaml
    /// </summary>
    public partial class DropDownList : SketchItemCommonUIWithText
    {
        /// <summary>
        /// This always returns the same collection instance. Loading clears and refills it instead
        /// of replacing it, so the DataContext given to items in the constructor stays bound.
        /// </summary>
        public ObservableCollection<DropdownListItem> LBItems
        {
            get
            {
                return lbItems;
            }
        }

        ObservableCollection<DropdownListItem> lbItems = new ObservableCollection<DropdownListItem>();

        /// <summary>
        /// Only the XAML is initialized here: there is no quick panel, no starter items and no
        /// DataContext.
        /// </summary>
        public DropDownList()
        {
            InitializeComponent();
        }

        public DropDownList(CanvasWFDesigner da):base(da)
        {
            InitializeComponent();

            QuickPanelConfiguration = new QuickPanelConfiguration(this);
            QuickPanelConfiguration.ShowTextTools = true;
            // Font edits from the quick panel land on dummyTextBlock, the same block whose
            // settings GetObjectInfo saves.
            QuickPanelConfiguration.TextToolsTarget = this.dummyTextBlock;
            QuickPanelConfiguration.CustomPanels.Add(new DropdownListQuickPanel(this));

            // None of the starter items is selected, so SelectedItem stays null until it is set.
            LBItems.Add(new DropdownListItem(this) { IsSelected = false, Text = "Item1" });
            LBItems.Add(new DropdownListItem(this) { IsSelected = false, Text = "Item2" });
            LBItems.Add(new DropdownListItem(this) { IsSelected = false, Text = "Item3" });

            this.selectedItemText.DataContext = this;
            this.items.DataContext = LBItems;
        }

        internal override Dictionary<string,BitmapSource> ExplodeToBitmapParts()
        {
            // The list must be visible and laid out before its scrollbar can be found and
            // rendered. The selector is Hidden rather than Collapsed so that it keeps its layout
            // space while itemSelectorBorder is captured.
            items.Visibility = System.Windows.Visibility.Visible;
            itemSelector.Visibility = System.Windows.Visibility.Hidden;
            this.items.InvalidateVisual();
            this.items.UpdateLayout();
            this.itemSelector.UpdateLayout();
            var selectorButton = this.itemSelectorBorder.ToBitmap();
            itemSelector.Visibility = System.Windows.Visibility.Collapsed;

            SketchyScrollbar listBoxScrollbar = UIHelpers.FindVisualChild<SketchyScrollbar>(this.items);
            // These stay null when no visible scrollbar is found, and in that case the dictionary
            // stores null under topBtn, bottomBtn and thumb.
            RenderTargetBitmap topBtn_listBoxScrollbar = null,
                                thumb_listBoxScrollbar = null,
                                bottomBtn_listBoxScrollbar = null;

            if (listBoxScrollbar != null && listBoxScrollbar.Visibility == System.Windows.Visibility.Visible)
            {
                topBtn_listBoxScrollbar = listBoxScrollbar.topBtn.ToBitmap();
                thumb_listBoxScrollbar = listBoxScrollbar.thumb.ToBitmap();
                bottomBtn_listBoxScrollbar = listBoxScrollbar.bottomBtn.ToBitmap();
            }
            
            var dict = new Dictionary<string, BitmapSource>()
            {
                { "border", this.rect.ToBitmap() },
                { "border_disabled", this.rectDisabled.ToBitmap() },
                { "selector", selectorButton},
                { "topBtn", topBtn_listBoxScrollbar},
                { "bottomBtn", bottomBtn_listBoxScrollbar},
                { "thumb", thumb_listBoxScrollbar},
                { "toggleBtn", this.toggleBtnPath.ToBitmap() },
                { "toggleBtn_disabled", this.toggleBtnPathDisabled.ToBitmap() }
            };

            // The list ends up collapsed whatever its visibility was before the call.
            items.Visibility = System.Windows.Visibility.Collapsed;
            return dict;

        }

        DropdownListItem selectedItem;
        public DropdownListItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            // The new item is flagged through IsSelectedInternal. This setter does not touch the
            // flag on the item that was selected before.
            internal set
            {
                selectedItem = value;
                if (value != null)
                {
                    value.IsSelectedInternal = true;
                }
                this.OnPropertyChanged("SelectedItem");
            }
        }

        public override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            List<SerializationInfo> infoItems = new List<SerializationInfo>();
            foreach(var item in LBItems)
            {
                infoItems.Add(item.GetObjectInfo());
            }

            info.AddItem("#Items",infoItems);

            // The key is written only when there is a selection, which is why the loader checks
            // ContainsKey before reading it.
            if(SelectedItem != null)
                info.AddItem("#SelectedItem", SelectedItem.UniqueId);

            // BoundTextBlock props

            info.AddItem("#FontSize", dummyTextBlock.SelectedFontSize);
            info.AddItem("#FontColor", dummyTextBlock.SelectedFontColor.ConvertToOrdinary());
            info.AddItem("#FontFamily", dummyTextBlock.SelectedFont.ConvertToOrdinary());
            info.AddItem("#IsItalic", dummyTextBlock.IsSelectionItalic);
            info.AddItem("#IsBold", dummyTextBlock.IsSelectionBold);
            info.AddItem("#IsUnderline", dummyTextBlock.IsSelectionUnderline);
            
        }

        public override void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            base.SetObjectInfo_Version_1_0(info);

            // Each saved entry is rebuilt as a new DropdownListItem owned by this control and then
            // filled from its own SerializationInfo.
            LBItems.Clear();

            var items = info.Items["#Items"] as List<SerializationInfo>;
            foreach(var item in items)
            {
                var toAdd = new DropdownListItem(this);
                toAdd.SetObjectInfo_Version_1_0(item);
                LBItems.Add(toAdd);
            }

            if (info.Items.ContainsKey("#SelectedItem"))
            {
               // First throws if no loaded item carries the stored UniqueId, so the saved id must
               // match one of the entries in "#Items".
               this.SelectedItem  = LBItems.Where(i => i.UniqueId == (Guid)info.Items["#SelectedItem"]).First();
            }

            // These keys are indexed and cast directly, so all six must be present. GetObjectInfo
            // writes every one of them unconditionally.
            dummyTextBlock.SelectedFont = (System.Windows.Media.FontFamily)info.Items["#FontFamily"].ConvertToWpf();
            dummyTextBlock.SelectedFontColor = (System.Windows.Media.Brush)info.Items["#FontColor"].ConvertToWpf();
            dummyTextBlock.SelectedFontSize = (double)info.Items["#FontSize"];
            dummyTextBlock.SetSelectionBold( (bool)info.Items["#IsBold"]);
            dummyTextBlock.SetSelectionItalic((bool)info.Items["#IsItalic"]);
            dummyTextBlock.SetSelectionUnderline((bool)info.Items["#IsUnderline"]);
        }


        public EditableTextBlock TextInfo
        {
            get
            {
                return dummyTextBlock;
            }
        }

        /// <summary>
        /// This hands out the inherited SortedFonts as-is.
        /// </summary>
        protected static System.Collections.IEnumerable AvailableFontsLoader()
        {
            return SortedFonts;
        }

        /// <summary>
        /// Each toggle reads the current state from dummyTextBlock and writes back its opposite.
        /// For example, bold true becomes false.
        /// </summary>
        public override void ToggleBold()
        {
            dummyTextBlock.SetSelectionBold(!dummyTextBlock.IsSelectionBold);
        }

        public override void ToggleItalic()
        {
            dummyTextBlock.SetSelectionItalic(!dummyTextBlock.IsSelectionItalic);
        }

        public override void ToggleUnderline()
        {
            dummyTextBlock.SetSelectionUnderline(!dummyTextBlock.IsSelectionUnderline);
        }
        /// <summary>
        /// These setters write straight to dummyTextBlock, so their values are what GetObjectInfo
        /// later saves.
        /// </summary>
        public override void SetFontBrush(System.Windows.Media.Brush brush)
        {
            dummyTextBlock.SelectedFontColor = brush;
        }
        public override void SetFontSize(double size)
        {
            dummyTextBlock.SelectedFontSize = size;
        }
        public override void SetFontFamily(System.Windows.Media.FontFamily font)
        {
            dummyTextBlock.SelectedFont = font;
        }
    }
}
