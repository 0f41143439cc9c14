/*
 * Builds the button item placed on the designer canvas: a rounded box holding an editable text
 * field, with text style, corner radius and toggle state exposed as attributed properties. Init
 * builds the XAML tree, points the quick panel's text tools at textField and registers the events
 * the button can react to. The font methods and Style properties all forward to textField's
 * current selection, so they act on whatever text is selected. Three rectangles (normal, disabled,
 * selected) share one radius, and the two toggle properties decide whether the normal or selected
 * one shows, moving the text content into whichever is visible.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for Button.xaml
    /// </summary>
    public partial class Button : SketchItemCommonUIWithText
    {
        public Button()
        {
            Init();
            
        }

        /// <summary>
        /// Only this designer-bound constructor sets the default caption; the parameterless one
        /// leaves the text as the XAML defines it.
        /// </summary>
        public Button(CanvasWFDesigner da):base(da)
        {
            Init();
      
       
            textField.TextContent = "Button";
           

        }

        void Init()
        {
            // Must run first: textField and the btn rectangles used below are created here, and
            // the Radius setter touches them.
            InitializeComponent();
            QuickPanelConfiguration = new QuickPanelConfiguration(this);
            QuickPanelConfiguration.ShowTextTools = true;
            QuickPanelConfiguration.ShowTextAlignTools = true;
            
            // Makes the quick panel's text and alignment tools act on the inner text field rather
            // than on the item itself.
            QuickPanelConfiguration.TextToolsTarget = textField;

            this.ItemCursor = ItemCursor.Hand;

            // Goes through the hiding Radius property below, so all three rectangles get rounded
            // corners of 10.
            Radius = 10;
            ItemBackground=new SolidColorBrush(Color.FromRgb(200, 200, 200));
            ItemToggledBackground = new SolidColorBrush(Color.FromRgb(140, 140, 140)); ;
            ItemToggledBorderBrush = new SolidColorBrush(Color.FromRgb(69, 69, 69)); ;
            // Registers the eight event kinds this item offers (clicks, hover in and out, four
            // swipe directions) in the ObjectEvents collection.
            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());
            ObjectEvents.Add(new SwipeLeftEvent());
            ObjectEvents.Add(new SwipeRightEvent());
            ObjectEvents.Add(new SwipeUpEvent());
            ObjectEvents.Add(new SwipeDownEvent());
        }

        private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click enters edit mode; single clicks, and third clicks with
            // ClickCount 3, leave the text untouched.
            if (e.ClickCount == 2)
            {
   
                // Both flags are set: the text field becomes editable and the item reports that it
                // is being edited.
                textField.IsInEditMode = true;
             
                this.IsInEditingMode = true;
              
                  
            }
        }

      

        /// <summary>
        /// Leaving the editor ends editing on both the text field and the item, mirroring the
        /// double-click handler.
        /// </summary>
        private void editor_LostFocus(object sender, RoutedEventArgs e)
        {
            TurnOffEditBox();
            IsInEditingMode = false; 
        }

        void TurnOffEditBox()
        {
            
            textField.IsInEditMode = false; 
        }
        #region Font methods
        public override void ToggleBold()
        {
            // Flips the current selection's state, so a mixed or non-bold selection becomes bold
            // and a bold one becomes plain.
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


        #region Style Properties

        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        [PropertyDecorName("Bold")]
        public bool StyleIsBold
        {
            // Reads and writes the selection's formatting, not a stored value, so the grid shows
            // whatever the current selection has.
            get { return textField.IsSelectionBold; }
            set { textField.SetSelectionBold(value); }
            
        }

        [PropertyDecorName("Italic")]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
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

        [PropertyDecorName("Font Size")]
        [PropertyOnlyTemplating]
        [PropertyCategory("Text Formatting")]
        public int? StyleFontSize
        {
            get
            {
                // Casting double? to int? drops the fraction and keeps null, so 12.7 shows as 12
                // and a null size stays null.
                double? nSize = textField.SelectedFontSize;
                return (int?)nSize;
            }
            // The int? value widens to double? on assignment, so null passes through unchanged.
            set { textField.SelectedFontSize = value; }

        }


        [PropertyCollectionComponent("AvailableFontsLoader")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Font Family")]
        [PropertyCategory("Text Formatting")]
        public FontFamily StyleFontFamily
        {
            get { return textField.SelectedFont; }
            set { textField.SelectedFont = value; }

        }
        #endregion
    

        [PublicProperty]
        [PropertySliderComponent]
        [PropertyRange(0, 100)]
        [PropertyDecorName("Corner Radius")]
        [PropertyCategory("Appearance")]
        public new double Radius
        {
            // RadiusX is the source of truth; all three rectangles always receive the same value
            // in both axes.
            get { return btnRect.RadiusX; }
            set
            {
                // Assigning the current radius does nothing, so no redraw happens; changing it,
                // for example from 10 to 20, updates normal, disabled and selected shapes
                // together.
                if (value != btnRect.RadiusX)
                {
                    btnRect.RadiusX = value;
                    btnRect.RadiusY = value;

                    btnDisabledRect.RadiusX = value;
                    btnDisabledRect.RadiusY = value;

                    btnSelectedRect.RadiusX = value;
                    btnSelectedRect.RadiusY = value;
             
                    btnRect.InvalidateVisual();
                    btnDisabledRect.InvalidateVisual();
                    btnSelectedRect.InvalidateVisual();
               
                }
     
            }
        }

         [SaveLoadProperty]
        [PropertyToClone]
        public InlineCollection FlowContent
        {
            // Hands back the text field's live inline collection, not a copy.
            get { return textField.FlowContent; }
            set
            {

                textField.FlowContent.Clear();
                // The inlines are snapshotted first so the add loop never enumerates value while
                // inlines are being inserted into textField.
                var inlines = new List<Inline>();
                foreach (Inline inline in value)
                    inlines.Add(inline);

                foreach (Inline inline in inlines)
                    textField.FlowContent.Add(inline);
            }

        }



        /// <summary>
        /// Named as a string in the PropertyCollectionComponent attribute on StyleFontFamily; it
        /// returns the fonts list inherited from the base.
        /// </summary>
        protected static System.Collections.IEnumerable AvailableFontsLoader()
        {
            return fonts;
        }


       
        /// <summary>
        /// Same teardown as editor_LostFocus, run when the whole item loses focus.
        /// </summary>
        private void SketchItemCommonUIWithText_LostFocus(object sender, RoutedEventArgs e)
        {
            TurnOffEditBox();
            IsInEditingMode = false;
        }

        private bool itemIsToggled;
        private bool itemIsInToggleMode;
        public Brush itemToggledBackground;
        public Brush itemToggledBorderBrush;

        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            // Each visual state is rendered to a bitmap under a fixed key: border, border_disabled
            // and border_selected.
            var parts=new Dictionary<string,BitmapSource>();
            parts.Add("border", btnRect.ToBitmap());
            parts.Add("border_disabled", btnDisabledRect.ToBitmap());
            parts.Add("border_selected", btnSelectedRect.ToBitmap());
          
            return parts;
        }

        [PropertyOnlyTemplating]
        [PropertyDecorName("Text Alignment")]
        [PropertyToClone]
        [PropertyCategory("Text Formatting")]
        public override TextAlignment TextAlignment
       
        {
            get { return textField.TextAlignment; }
            set { textField.TextAlignment = value;}
        }

       
        [PublicProperty]
        [PropertyDecorName("Toggled")]
        [PropertyNonTemplating]
        [PropertyCategory("Toggle Mode")]

        public bool ItemIsToggled   
        {
            get { return itemIsToggled; }
            set
            {
                // The field is stored first so the getter used in the test below sees the new
                // value.
                itemIsToggled = value;

                // The selected look shows only when the button is toggled and toggle mode is on;
                // any other combination falls back to the normal rectangle.
                if (this.ItemIsToggled && this.ItemIsInToggleMode)
                {
                    btnSelectedRect.Visibility = Visibility.Visible;
                    btnRect.Visibility = Visibility.Collapsed;

                    // The text content lives in one rectangle at a time, so it is detached before
                    // being attached to the one that becomes visible.
                    if (btnRect.Content != null)
                    {
                        var prevRef = btnRect.Content;
                        btnRect.Content = null;
                        btnSelectedRect.Content=prevRef;
                        }
            }
                    else
                {
                    btnSelectedRect.Visibility = Visibility.Collapsed;
                    btnRect.Visibility = Visibility.Visible;

                    if (btnSelectedRect.Content != null)
                    {
                        var prevRef = btnSelectedRect.Content;
                        btnSelectedRect.Content = null;
                        btnRect.Content = prevRef;
                    }
                        }

                OnPropertyChanged("ItemIsToggled");
                
            }
            
        }


        [PublicProperty]
        [PropertyDecorName("Toggle Mode")]
        [PropertyNonTemplating]
        [PropertyCategory("Toggle Mode")]
        public bool ItemIsInToggleMode
        {
            get { return itemIsInToggleMode; }
            set
            {
                itemIsInToggleMode = value;
                // Turning toggle mode off always restores the normal rectangle, whatever
                // itemIsToggled says.
                if (!value)
                {
                    btnSelectedRect.Visibility = Visibility.Collapsed;
                    btnRect.Visibility = Visibility.Visible;

                    if (btnSelectedRect.Content != null)
                    {
                        var prevRef = btnSelectedRect.Content;
                        btnSelectedRect.Content = null;
                        btnRect.Content = prevRef;
                    }
                }
                else if (value && this.itemIsToggled)
                {
                    btnSelectedRect.Visibility = Visibility.Visible;
                    btnRect.Visibility = Visibility.Collapsed;

                    if (btnRect.Content != null)
                    {
                        var prevRef = btnRect.Content;
                        btnRect.Content = null;
                        btnSelectedRect.Content = prevRef;
                    }

                }

                OnPropertyChanged("ItemIsInToggleMode");
            }
        }

        [PropertyCategory("Toggle Mode")]
        [PublicProperty]
        [PropertyDecorName("Background")]
        public Brush ItemToggledBackground
        {
            get { return itemToggledBackground; }
            set
            {
                // The brush is stored and change notification raised only when it differs from the
                // current one.
                if (this.itemToggledBackground != value)
                {
                    itemToggledBackground = value;
                    OnPropertyChanged("ItemToggledBackground");
                }
  
            }
        }

        [PublicProperty]
        [PropertyDecorName("Border")]
        [PropertyCategory("Toggle Mode")]

        public Brush ItemToggledBorderBrush
        {
            // Backed by the item's BorderBrush, not a separate field, so reading and writing this
            // property reads and writes that border brush.
            get { return this.BorderBrush; }
            set
            {
                if (this.BorderBrush != value)
                {
                    this.BorderBrush = value;
                    OnPropertyChanged("ItemToggledBorderBrush");
                }
  
            }
        }
    }
}
