/*
 * A sketch item that shows a bordered, editable text field on the designer canvas. Both
 * constructors run Init, which loads the XAML, sets a default border and placeholder text, points
 * the quick panel's text tools at textField and registers click and key events. A double click
 * turns editing on, and losing focus turns it off unless isFirstTime is set. The formatting
 * properties read and write the current selection of textField, so property grid values follow
 * that selection. FlowContent carries the text through save and load, while TextContent only
 * exposes it.
 */
using Actions = Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;

using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for TextArea.xaml
    /// </summary>
    public partial class TextArea : SketchItemCommonUIWithText
    {
        /// <summary>
        /// When true, the next LostFocus only clears this flag and leaves edit mode on; as a bool
        /// field it starts false.
        /// </summary>
        bool isFirstTime;
        public TextArea()
        {
            Init();
        }

        public TextArea(CanvasWFDesigner da)
            : base(da)
        {
            Init();
        }

        

        private void Init()
        {
            InitializeComponent();

            this.ItemBorderThickness = 2.0;
            // A 2-unit border in opaque gray with red, green and blue each at 92.
            this.ItemBorderBrush = new SolidColorBrush(Color.FromArgb(0xff, 92, 92, 92));
            textField.TextContent = "Text Area...";

            this.QuickPanelConfiguration = new global::Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel.QuickPanelConfiguration(this);
            this.QuickPanelConfiguration.ShowTextTools = true;
            // Quick panel formatting then acts on textField rather than on the item itself.
            this.QuickPanelConfiguration.TextToolsTarget = textField;

            ObjectEvents.Add(new Actions.LeftButtonClickEvent());
            ObjectEvents.Add(new Actions.RightButtonClickEvent());
            ObjectEvents.Add(new Actions.KeyDownEvent());
            ObjectEvents.Add(new Actions.KeyUpEvent());
        }


        void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click enters editing; single clicks leave the edit state unchanged.
            if (e.ClickCount == 2)
            {
                textField.IsInEditMode = true;
                // The field and the item are switched together so both agree, and
                // SketchItemBase_LostFocus turns both off again.
                this.IsInEditingMode = true;
            }

        }

        void TurnOffEditBox()
        {
            textField.IsInEditMode = false;
        }

        private void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
        {
            // The isFirstTime branch lets one focus loss pass without leaving edit mode and resets
            // the flag, so later focus losses close editing.
            if (!isFirstTime)
            {
                TurnOffEditBox();
                this.IsInEditingMode = false;
            }
            else
            {
                isFirstTime = false;
            }
        }

        public override void ToggleBold()
        {
            // Applies the opposite of the selection's current state, so a bold selection turns
            // plain and a plain one turns bold.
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

        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Bold")]
        public bool StyleIsBold
        {
            get { return textField.IsSelectionBold; }
            set { textField.SetSelectionBold(value); }
        }

        [PropertyOnlyTemplating]
        [PropertyDecorName("Italic")]
        [PropertyCategory("Text Formatting")]
        public bool StyleIsItalic
        {
            get { return textField.IsSelectionItalic; }
            set { textField.SetSelectionItalic(value); }
        }

        [PropertyOnlyTemplating]
        [PropertyDecorName("Underline")]
        [PropertyCategory("Text Formatting")]
        public bool StyleIsUnderline
        {
            get { return textField.IsSelectionUnderline; }
            set { textField.SetSelectionUnderline(value); }
        }

        [PropertyOnlyTemplating]
        [PropertyDecorName("Font Size")]
        [PropertyCategory("Text Formatting")]
        public int? StyleFontSize
        {
            get { return (int?)textField.SelectedFontSize; }
            set { textField.SelectedFontSize = value; }
        }

        /// <summary>
        /// The attribute names AvailableFontsLoader, which supplies the font choices, so the string
        /// must match that method's name.
        /// </summary>
        [PropertyCollectionComponent("AvailableFontsLoader")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Font Family")]
        [PropertyCategory("Text Formatting")]
        public FontFamily StyleFontFamily
        {
            get
            {
                return this.textField.SelectedFont;
            }
            set
            {
                this.textField.SelectedFont = value;
            }
        }

        /// <summary>
        /// Returns the shared fonts collection as the list of choices for StyleFontFamily.
        /// </summary>
        protected static IEnumerable AvailableFontsLoader()
        {
            return fonts;
        }

        [PropertyNonTemplating]
        public string TextContent { get { return textField.TextContent; } }

        /// <summary>
        /// Renders btnRect and btnRectDisabled into bitmaps, keyed "border" and "border_disabled".
        /// </summary>
        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            return new Dictionary<string, BitmapSource>
            {
                {"border", btnRect.ToBitmap() },
                {"border_disabled", btnRectDisabled.ToBitmap() } 
            };
        }

        /// <summary>
        /// The setter replaces the whole text of textField on load, and the getter returns the same
        /// text that TextContent exposes.
        /// </summary>
        [SaveLoadProperty]
        public string FlowContent { get { return textField.TextContent; } set { textField.TextContent = value; } }
    }
}
