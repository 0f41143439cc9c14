/*
 * Builds the password input item placed on the designer canvas: a bordered box with an editable
 * text field preset to "Password" that registers click and key events. A double-click puts both
 * the text field and the item into edit mode, and losing focus takes them out of it unless
 * isFirstTime is set. FlowContent carries the text's inlines for saving and loading, and
 * ExplodeToBitmapParts renders the normal and disabled borders.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;



using Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel;
using Rennorel.Projects.Wireframe.PropertyGrid;


using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for PasswordInput.xaml
    /// </summary>
    public partial class PasswordInput : SketchItemCommonUI
    {
       
        
       

        public PasswordInput()
        {
            Init();
            
        }

        public PasswordInput(CanvasWFDesigner da):base(da)
        {
            Init();
        }

        void Init()
        {
            // Must come first so textField and the border rectangles exist before they are
            // configured.
            InitializeComponent();
            ItemBorderThickness = 2;
            ItemBorderBrush = new SolidColorBrush(new Color() { A = 255, R = 92, G = 92, B = 92 });
            textField.TextContent = "Password"; 
            // Registers click and key events; unlike the button, no hover or swipe events are
            // offered.
            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new KeyDownEvent());
            ObjectEvents.Add(new KeyUpEvent());
          
        }

        private void label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click starts editing; other click counts are ignored.
            if (e.ClickCount == 2)
            {
                textField.IsInEditMode = true;
                this.IsInEditingMode = true;



            }
        }

        void TurnOffEditBox()
        {
            textField.IsInEditMode = false;
        }

    
      

        private void SketchItemBase_LostFocus(object sender, RoutedEventArgs e)
        {
            // When isFirstTime is set, one focus loss is swallowed and the flag cleared; every
            // later loss ends editing.
            if (!isFirstTime)
            {
                TurnOffEditBox();
                IsInEditingMode = false;
            }
            else
                isFirstTime = false;
        }


        [PropertyNonTemplating]
        public string TextContent
        {
            // Read-only: the text can be read through this property, while writing goes through
            // FlowContent.
            get { return textField.TextContent; }
        }

        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            // Two bitmaps are produced, keyed border and border_disabled; this item has no
            // selected state.
            var parts = new Dictionary<string, BitmapSource>();
            parts.Add("border", btnRect.ToBitmap());
            parts.Add("border_disabled", btnRectDisabled.ToBitmap());
          
            return parts;
        }
        

       

        #region Style Properties

        [SaveLoadProperty]
        public InlineCollection FlowContent
        {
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
        /// Defaults to false and is cleared again in SketchItemBase_LostFocus; while true, the next
        /// focus loss keeps edit mode on.
        /// </summary>
        private bool isFirstTime;
       
        #endregion
    }
}
