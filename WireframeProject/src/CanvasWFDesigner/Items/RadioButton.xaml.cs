/*
 * Radio button sketch item built from a checker, a round mark and a rich text field declared in
 * XAML. Both constructors run Init, which assigns the owning WFItem's first radio group, sets up
 * the quick panel with a group panel and with text tools aimed at textField, and registers click
 * and hover events. Text commands and most property-grid properties pass straight through to
 * textField and act on its current selection. The checker size properties write the grid row or
 * column and then call the matching splitter handler, so the checker and its disabled copy are
 * resized from the same value.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.PropertyGrid;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    public partial class RadioButton : SketchItemCommonUIWithText
    {
        bool isFirstTime;
        /// <summary>
        /// Backing field for RadioGroup; the property setter raises PropertyChanged on each write.
        /// </summary>
        string radioGroup;

        #region ctor

        public RadioButton()
        {
            Init();
        }

        public RadioButton(CanvasWFDesigner da)
            : base(da)
        {
            Init();
        }

        void Init()
        {
            InitializeComponent();
            // The owner project item must be a WFItem with at least one entry in
            // RadioButtonGroups, or indexing [0] fails.
            RadioGroup = (Designer.OwnerProjectItem as WFItem).RadioButtonGroups[0];
            ItemBorderThickness = 2;
            ItemBackground = Brushes.Transparent;
            textField.TextContent = "Radio Button";

            QuickPanelConfiguration = new QuickPanelConfiguration(this);
            QuickPanelConfiguration.CustomPanels.Add(new
                RadioButtonQuickPanel(Designer.OwnerProjectItem as WFItem, this));
            QuickPanelConfiguration.ShowTextTools = true;
            QuickPanelConfiguration.ShowTextAlignTools = true;
            // Text and alignment tools in the quick panel act on textField, not on the item as a
            // whole.
            QuickPanelConfiguration.TextToolsTarget = textField;

            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());
        }

        #endregion

        #region Text Editing

        void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click starts editing. The text field and the item enter edit mode
            // together, and SketchItemBase_LostFocus takes both out again.
            if (e.ClickCount == 2)
            {
                textField.IsInEditMode = true;
                IsInEditingMode = true;
            }
        }

        private void TurnOffEditBox()
        {
            textField.IsInEditMode = false;
        }

        void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus ends editing unless isFirstTime is set; in that case this one call only
            // clears the flag, and the next LostFocus ends editing.
            if (!isFirstTime)
            {
                TurnOffEditBox();
                IsInEditingMode = false;
            }
            else
            {
                isFirstTime = false;
            }
        }

        public override void ToggleBold()
        {
            // Each toggle reads the selection's current state and writes its opposite, so a bold
            // selection becomes non-bold.
            textField.SetSelectionBold(!textField.IsSelectionBold);
        }

        public override void ToggleItalic()
        {
            textField.SetSelectionItalic(!textField.IsSelectionItalic);
        }

        public override void ToggleUnderline()
        {
            textField.SetSelectionUnderline(!textField.IsSelectionUnderline);
        }

        public override void SetFontBrush(Brush brush)
        {
            // Like the toggles, these setters go through textField's selection properties.
            textField.SelectedFontColor = brush;
        }

        public override void SetFontSize(double size)
        {
            textField.SelectedFontSize = size;
        }

        public override void SetFontFamily(FontFamily font)
        {
            textField.SelectedFont = font;
        }

        #endregion

        #region property grid

        /// <summary>
        /// Bold, Italic and Underline mirror the selection state of textField. Setting one writes
        /// the value directly instead of toggling it.
        /// </summary>
        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        [PropertyDecorName("Bold")]
        public bool StyleIsBold
        {
            get { return textField.IsSelectionBold; }
            set { textField.SetSelectionBold(value); }
        }

        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        [PropertyDecorName("Italic")]
        public bool StyleIsItalic
        {
            get { return textField.IsSelectionItalic; }
            set { textField.SetSelectionItalic(value); }
        }

        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Underline")]
        public bool StyleIsUnderline
        {
            get { return textField.IsSelectionUnderline; }
            set { textField.SetSelectionUnderline(value); }
        }

        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        [PropertyDecorName("Font Size")]
        public int? StyleFontSize
        {
            // The font size is cast to int?, so a fractional size such as 12.5 shows as 12.
            get { return (int?)textField.SelectedFontSize; }
            set { textField.SelectedFontSize = value; }
        }

        /// <summary>
        /// The grid fills its font choices from AvailableFontsLoader, which the attribute names by
        /// string.
        /// </summary>
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Font Family")]
        [PropertyCollectionComponent("AvailableFontsLoader")]
        public FontFamily StyleFontFamily
        {
            get { return textField.SelectedFont; }
            set { textField.SelectedFont = value; }
        }

        [PropertyOnlyTemplating]
        [PropertyToClone]
        [PropertyDecorName("Checker Width")]
        [PropertyCategory("Checker")]
        [PropertyOtherComponent((PropertyGridComponent.SizeElement))]
        public int ItemCheckerWidth
        {
            get
            {
                if (this.checkerWidth.Width.Value != double.NaN)
                    return (int)this.checkerWidth.Width.Value;
                else
                    return (int)this.checkerWidth.ActualWidth;
            }
            set
            {
                // Setting the column width alone would leave the checker at its old size. The
                // splitter handler is therefore called with null arguments to resize it from the
                // new width; the handler does not read either argument.
                this.checkerWidth.Width = new GridLength(value);
                split1_DragDelta(null, null);
            }
        }

        [PropertyToClone]
        [PropertyCategory("Checker")]
        [PropertyDecorName("Checker Height")]
        [PropertyOnlyTemplating]
        [PropertyOtherComponent((PropertyGridComponent.SizeElement))]
        public int ItemCheckerHeight
        {
            get
            {
                if (this.checkerHeight.Height.Value != double.NaN)
                    return (int)this.checkerHeight.Height.Value;
                else
                    return (int)this.checkerHeight.ActualHeight;
            }
            set
            {
                // Works like ItemCheckerWidth: the row height is set first, then split2_DragDelta
                // resizes the checker.
                this.checkerHeight.Height = new GridLength(value);
                split2_DragDelta(null, null);
            }
        }

        protected static IEnumerable AvailableFontsLoader()
        {
            // Returns the static fonts collection that StyleFontFamily's attribute points to.
            return fonts;
        }

        [PropertyNonTemplating]
        public string TextContent
        {
            // Read-only plain text, not marked for save or load; FlowContent carries the saved,
            // formatted text.
            get { return this.textField.TextContent; }
        }

        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            // Four named images: the round mark and the checker, each in enabled and disabled
            // form, rendered from their XAML elements at their current size.
            var d = new Dictionary<string, BitmapSource>();
            d.Add("radioRound", radioRound.ToBitmap());
            d.Add("checker", checker.ToBitmap());
            d.Add("radioRound_disabled", radioRoundDisabled.ToBitmap());
            d.Add("checker_disabled", checkerDisabled.ToBitmap());
            return d;
        }

        [SaveLoadProperty]
        [PropertyToClone]
        public InlineCollection FlowContent
        {
            get { return this.textField.FlowContent; }
            set
            {
                // Existing inlines are removed first, so the value replaces the text rather than
                // appending to it.
                this.textField.FlowContent.Clear();
                // The incoming inlines are copied to a list before any are added, so the
                // enumeration of value ends before textField's collection changes.
                List<Inline> runs = new List<Inline>();
                //Create an enumerable list of Inlines to add to target
                foreach (Inline i in value)
                    runs.Add(i);
                foreach (Inline i in runs)
                    this.textField.FlowContent.Add(i);
            }
        }

        [SaveLoadProperty]
        [PropertyToClone]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Radio Group")]
        public string RadioGroup
        {
            get
            {
                return radioGroup;
            }
            set
            {
                // Raises PropertyChanged with the property's name for any bound listeners.
                radioGroup = value;
                OnPropertyChanged("RadioGroup");
            }
        }

        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        [PropertyToClone]
        [PropertyDecorName("Text Alignment")]
        public override System.Windows.TextAlignment TextAlignment
        {
            // The alignment is stored on textField; this override only forwards it.
            get { return this.textField.TextAlignment; }
            set { this.textField.TextAlignment = value; }
        }

        #endregion

        #region resizers

        /// <summary>
        /// The checker follows the row height less 8, so the default 24 row gives the 16 set in
        /// XAML. The declared height comes first, since the splitter and ItemCheckerHeight set it
        /// before the next layout updates ActualHeight, which is the fallback. Rows of 10 or less
        /// leave the checker size unchanged, which keeps it above 2.
        /// </summary>
        private void split2_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (checkerHeight.Height.Value > 10)
            {
                this.checker.Height = checkerHeight.Height.Value - 8;
                // The disabled checker always gets the same height as the normal one.
                this.checkerDisabled.Height = checkerHeight.Height.Value - 8;
            }
            else
            {
                if (checkerHeight.ActualHeight > 10)
                {
                    this.checker.Height = checkerHeight.ActualHeight - 8;
                    this.checkerDisabled.Height = checkerHeight.ActualHeight - 8;
                }
            }
        }

        /// <summary>
        /// Mirrors split2_DragDelta for the column: the declared width less 8, falling back to the
        /// laid-out width, and unchanged at 10 or less.
        /// </summary>
        private void split1_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // For example, a 30 column gives a 22-wide checker. A 10 column fails this test and
            // falls back to ActualWidth.
            if (checkerWidth.Width.Value > 10)
            {
                this.checker.Width = checkerWidth.Width.Value - 8;
                this.checkerDisabled.Width = checkerWidth.Width.Value - 8;
            }
            else
            {
                // If ActualWidth is also 10 or less, as it is at 0 before the first layout,
                // neither checker changes.
                if (checkerWidth.ActualWidth > 10)
                {
                    this.checker.Width = checkerWidth.ActualWidth - 8;
                    this.checkerDisabled.Width = checkerWidth.ActualWidth - 8;
                }
            }
        }
        #endregion

    }
}
