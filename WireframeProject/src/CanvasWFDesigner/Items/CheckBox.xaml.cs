/*
 * Implements a checkbox item for the wireframe canvas: a text field beside a box and a checker
 * path, where the checked state is simply whether the checker path is visible. Init builds the
 * XAML tree, sets the defaults, points the quick panel's text tools at textField and registers
 * four object events. A double click on the label enters text edit mode, and losing focus leaves
 * it. All text formatting, both the overrides and the templated properties, goes to textField's
 * current selection. ExplodeToBitmapParts renders the box and the checker, in normal and disabled
 * form, into named bitmaps.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for CheckBox.xaml
    /// </summary>
    public partial class CheckBox : SketchItemCommonUIWithText
    {
        /// <summary>
        /// When true, the next LostFocus is ignored and the flag is cleared, so edit mode survives
        /// one loss of focus; while it is false, every LostFocus ends editing.
        /// </summary>
        private bool isFirstTime;       

        public CheckBox()
        {
            Init();
        }

        public CheckBox(CanvasWFDesigner da):base(da)
        {
            Init();
        }

        /// <summary>
        /// Shared by both constructors. InitializeComponent must run first, because textField and
        /// the other named elements only exist after it.
        /// </summary>
        private void Init()
        {
            
            InitializeComponent();
            
            ItemBorderThickness = 2;
            ItemBackground = Brushes.Transparent;
            
            textField.TextContent = "Check Box";

            // quick panel config
            QuickPanelConfiguration = new QuickPanelConfiguration(this);
            // Text and alignment tools are enabled together so the quick panel can style the
            // label.
            QuickPanelConfiguration.ShowTextTools = true;
            QuickPanelConfiguration.ShowTextAlignTools = true;
            // Quick panel text commands act on the label's text element, not on the item as a
            // whole.
            QuickPanelConfiguration.TextToolsTarget = this.textField;

            // action stuff
            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());            
        }
        

        private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click starts editing. A single click does nothing here, so the item
            // can still be selected and dragged.
            if (e.ClickCount == 2)
            {
                textField.IsInEditMode = true;
                IsInEditingMode = true;
            }
        }



        /// <summary>
        /// Leaves the text field's edit mode only; IsInEditingMode on the item is cleared
        /// separately by the caller.
        /// </summary>
        private void TurnOffEditBox()
        {
            textField.IsInEditMode = false;
        }

        private void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!isFirstTime)
            {                
                TurnOffEditBox();
                IsInEditingMode = false;
            }            
            else
                isFirstTime = false;
        }

        #region Overrides

        /// <summary>
        /// Reads the current selection state and applies its opposite. A bold selection becomes
        /// plain, and a plain one becomes bold.
        /// </summary>
        public override void ToggleBold()
        {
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
        #region PropertyTemplated - TextFormating

        [PropertyDecorName("Bold")]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        public bool StyleIsBold
        {
            // Reflects the current selection, so the value shown in the property grid follows
            // whatever text is selected.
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

        [PropertyDecorName("Underline")]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        public bool StyleIsUnderline
        {
            get { return textField.IsSelectionUnderline; }
            set { textField.SetSelectionUnderline(value); }
        }


        [PropertyDecorName("Font Size")]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        public int? StyleFontSize
        {
            // Converts the text field's nullable size to a nullable int. Null passes through, and
            // any other value is truncated, so 12.7 becomes 12.
            get
            {
                var result = textField.SelectedFontSize;
                if (result == null) return null;
                return (int)result.GetValueOrDefault();
            }
            set { textField.SelectedFontSize = value; }
        }

        [PropertyDecorName("Font Family")]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        [PropertyCollectionComponent("AvailableFontsLoader")]
        public FontFamily StyleFontFamily
        {
            get { return textField.SelectedFont; }
            set { textField.SelectedFont = value; }
        }
        /// <summary>
        /// Named by the PropertyCollectionComponent attribute on StyleFontFamily, so it supplies
        /// the property grid's list of font choices.
        /// </summary>
        protected static System.Collections.IEnumerable AvailableFontsLoader()
        {
            return CheckBox.fonts;
        }


        /// <summary>
        /// Read-only text shown in the property grid; it is excluded from templating.
        /// </summary>
        [PropertyNonTemplating]
        public String TextContent
        {
            get { return textField.TextContent; }
        }

        #endregion

        #region  CheckerSettings

        [PropertyCategory("Checker")]
        [PropertyToClone]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Checker Width")]
        [PropertyOtherComponent(PropertyGridComponent.SizeElement)]
        public int ItemCheckerWidth
        {
            get
            {
                // Uses the column's explicit width unless its value is NaN, in which case it falls
                // back to the laid-out ActualWidth. The result is truncated to an int.
                if (!checkerWidth.Width.Value.Equals(Double.NaN))
                    return (int)this.checkerWidth.Width.Value;
                else
                    return (int)this.checkerWidth.ActualWidth;
            }
            set
            {
                // Stores a fixed pixel width; the column no longer sizes itself to its content.
                this.checkerWidth.Width = new GridLength(value);                
            }
        }
        [PropertyCategory("Checker")]
        [PropertyToClone]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Checker Height")]
        [PropertyOtherComponent(PropertyGridComponent.SizeElement)]
        public int ItemCheckerHeight
        {
            get
            {
                // Same rule as the width: the explicit row height unless NaN, otherwise the actual
                // rendered height.
                if (!checkerHeight.Height.Value.Equals(Double.NaN))
                    return (int)this.checkerHeight.Height.Value;
                else
                    return (int)this.checkerHeight.ActualHeight;
            }
            set
            {
                this.checkerHeight.Height = new GridLength(value);
            }
        }


        private RenderTargetBitmap CheckerToBitmap(Path checker)
        {
            // The outline is stroked with the fill brush, so the stroke and the fill draw in one
            // color at the path's stroke thickness.
            Pen p = new Pen(checker.Fill, checker.StrokeThickness);

            // Sizes the bitmap to the geometry bounds plus one pixel, so truncation cannot cut off
            // the edge. For example, a width of 10.6 gives (int)10.6 + 1 = 11 pixels. At 96 dpi,
            // one pixel equals one device-independent unit.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)checker.RenderedGeometry.Bounds.Width + 1, (int)checker.RenderedGeometry.Bounds.Height + 1, 96, 96, PixelFormats.Pbgra32);
            var dv = new DrawingVisual();

            
            using (var ctx = dv.RenderOpen())
            {
                ctx.DrawGeometry(checker.Fill, p, checker.RenderedGeometry);
                // The drawing context must be closed so its content is committed before the visual
                // is rendered into the bitmap.
                ctx.Close();
                rtb.Render(dv);
            }
            
            return rtb;
        }

        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {                        
            // The keys name the normal and disabled box and checker images that are consumed by
            // whoever exports this item.
            var result = new Dictionary<string, BitmapSource>(){{"checkBox", this.checkBoxRect.ToBitmap()},
                                                                {"checker",  CheckerToBitmap(this.checker)},
                                                                {"checkBox_disabled", this.checkBoxRectDisabled.ToBitmap()},
                                                                {"checker_disabled",  CheckerToBitmap(this.checkerDisabled)}};
            return result;
        }


        #endregion

        #region RTFText

        [PropertyToClone]
        [SaveLoadProperty]
        public InlineCollection FlowContent 
        {
            get 
            {
                return textField.FlowContent;
            }
            // Replaces the label's rich text with the given inlines. They are first copied into a
            // list, so the enumeration of value is not disturbed while the same Inline objects are
            // added to textField.
            set 
            {
                textField.FlowContent.Clear();
                List<Inline> previous = new List<Inline>();
                foreach (var item in value)
                    previous.Add(item);
                foreach (var prev in previous)
                    textField.FlowContent.Add(prev);
            }
        }

        #endregion

        private void checkBoxRect_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the box flips the checked state, which shows or hides the checker.
            this.IsChecked = !this.IsChecked;
        }

        [PropertyToClone]
        [SaveLoadProperty]
        public bool IsChecked 
        {
            get 
            {
                // The checked state has no backing field and is read from the checker's
                // visibility. Any value other than Visible, including Collapsed, reads as
                // unchecked.
                if (this.checker.Visibility == Visibility.Visible)
                    return true;
                return false;
            }
            set 
            {
                // Hidden, not Collapsed, is used for false, so the checker keeps its layout space
                // and the box does not resize when toggled.
                if (value)
                    checker.Visibility = Visibility.Visible;
                else
                    checker.Visibility = Visibility.Hidden;
            }
        }

        [PropertyToClone]
        [PropertyCategory("Text Formatting")]
        [PropertyOnlyTemplating]
        [PropertyDecorName("Text Alignment")]
        public override TextAlignment TextAlignment
        {
            get
            {
                return textField.TextAlignment;
            }
            set
            {
                textField.TextAlignment = value;
            }
        }
    }
}
