/*
 * Code-behind for a wireframe text input item: it gives the item a dark grey two-pixel border and
 * default text, links the quick panel text tools and the formatting properties to the inner
 * textField, and switches between display and editing. A double click puts both textField and the
 * item into edit mode, and losing focus normally takes both out again. The Style properties and
 * Toggle methods act on the current selection of textField, while FlowContent carries the whole
 * text through save and load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Rennorel.Projects.Wireframe.PropertyGrid;

using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;
using System.Collections;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interakční logika pro TextInput.xaml
    /// </summary>
    public partial class TextInput : SketchItemCommonUIWithText
    {
        #region Declaration
        
        /// <summary>
        /// When true, the next LostFocus only clears this flag and leaves edit mode as it is; it
        /// starts false, in which case each focus loss ends editing.
        /// </summary>
        private bool isFirstTime;


        #endregion

        #region Constructors

        /// <summary>
        /// Both constructors run Init after the base constructor, so either way of creating the
        /// item gets the same border, default text, quick panel and events.
        /// </summary>
        public TextInput()
            :base()
        {
            this.Init();
        }

        public TextInput(CanvasWFDesigner da)
            : base(da)
        {
            this.Init();
        }

        #endregion

        #region Functions

        private void Init()
        {
            // The lines below use textField, so InitializeComponent has to run before them.
            this.InitializeComponent();

            this.ItemBorderThickness = 2;
            this.ItemBorderBrush = new SolidColorBrush(Color.FromArgb(255, 92, 92, 92));

            this.textField.TextContent = "Text Input";

            // Defaults
            this.QuickPanelConfiguration = new QuickPanelConfiguration(this);
            this.QuickPanelConfiguration.ShowTextTools = true;
            // Text tools in the quick panel act on textField, the same element the Toggle methods
            // and Style properties change.
            this.QuickPanelConfiguration.TextToolsTarget = this.textField;

            // events
            this.ObjectEvents.Add(new LeftButtonClickEvent());
            // Together with the line above, four object events are registered: left click, right
            // click, key down and key up.
            this.ObjectEvents.Add(new RightButtonClickEvent());
            this.ObjectEvents.Add(new KeyDownEvent());
            this.ObjectEvents.Add(new KeyUpEvent());
        }

        private void label_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a double click starts editing; a single click has ClickCount 1 and a triple
            // click has ClickCount 3, so neither matches.
            if (e.ClickCount == 2)
            {                
                this.textField.IsInEditMode = true;
                // Both the text field and the item enter edit mode; SketchItemBase_LostFocus
                // clears both.
                this.IsInEditingMode = true;
                

            }
        }

        #endregion

        #region Additional processing and primary operations with control properties

        /// <summary>
        /// Clears only the text field's edit mode; SketchItemBase_LostFocus resets IsInEditingMode
        /// itself right after calling this.
        /// </summary>
        private void TurnOffEditBox()
        {
            this.textField.IsInEditMode = false;
        }

        #endregion

        #region Events

        private void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!isFirstTime)
            {
                this.TurnOffEditBox();

                this.IsInEditingMode = false;
            }
            else
                isFirstTime = false;
        }

        #endregion
        #region Propeties and overrided stuff
        #region FormattingToolsSupport
        /// <summary>
        /// Each Toggle reads the current state of the selection and sets the opposite, so a bold
        /// selection becomes plain and a plain one becomes bold.
        /// </summary>
        public override void ToggleBold()
        {
            this.textField.SetSelectionBold(!this.textField.IsSelectionBold);
        }

        public override void ToggleItalic()
        {
            this.textField.SetSelectionItalic(!this.textField.IsSelectionItalic);
        }

        public override void ToggleUnderline()
        {
            this.textField.SetSelectionUnderline(!this.textField.IsSelectionUnderline);
        }


        /// <summary>
        /// These Style properties are views of the selection in textField: reading reports the
        /// selection's state and writing formats the selection, not the whole text.
        /// </summary>
        [PropertyDecorName("Bold")]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        public bool StyleIsBold
        {
            get
            {
                return this.textField.IsSelectionBold;
            }
            set
            {
                this.textField.SetSelectionBold(value);
            }
        }

        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Italic")]
        public bool StyleIsItalic
        {
            get
            {
                return this.textField.IsSelectionItalic;
            }
            set
            {
                this.textField.SetSelectionItalic(value);
            }
        }

        [PropertyDecorName("Underline")]
        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        public bool StyleIsUnderline
        {
            get
            {
                return this.textField.IsSelectionUnderline;
            }
            set
            {
                this.textField.SetSelectionUnderline(value);
            }
        }


        [PropertyOnlyTemplating]
        [PropertyDecorName("Font Size")]
        [PropertyCategory("Text Formatting")]
        public int? StyleFontSize
        {
            get
            {
                double? favg = this.textField.SelectedFontSize;
                // The cast cuts a fractional size toward zero, so 12.7 reads as 12; a null size
                // stays null.
                return favg != null ? (int?)favg : null;
            }
            set
            {
                // The int? widens to double?, so 14 sets 14.0 and null is passed on as null.
                this.textField.SelectedFontSize = value;
            }
        }

        [PropertyOnlyTemplating]
        [PropertyCollectionComponent("AvailableFontsLoader")]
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

        // this refers to SketchItemCommonUIWithText.fonts
        // because TextInput has no member of its own, it returns value from parent
        protected static IEnumerable AvailableFontsLoader()
        {
            return SketchItemCommonUIWithText.fonts;
        }

        /// <summary>
        /// Reads content of text tag
        /// </summary>
        [PropertyNonTemplating]
        public string TextContent
        {
            get
            {
                // Read-only; the same text is written through FlowContent during load.
                return this.textField.TextContent;
            }
        }

        #endregion
        /// <summary>
        /// Renders the two border rectangles into bitmaps, keyed "border" for the normal one and
        /// "border_disabled" for the disabled one.
        /// </summary>
        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            return new Dictionary<string, BitmapSource>()
            {
                { "border", this.btnRect.ToBitmap() },
                { "border_disabled", this.btnRectDisabled.ToBitmap() }
            };
        }

        /// <summary>
        /// Saved and loaded as the whole text of textField; TextContent exposes the same value
        /// read-only.
        /// </summary>
        [SaveLoadProperty]
        public string FlowContent
        {
            get { return this.textField.TextContent; }
            set { this.textField.TextContent = value; }
        }

        #endregion
    }
}
