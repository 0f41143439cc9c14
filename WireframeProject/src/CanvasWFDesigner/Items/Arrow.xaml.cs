/*
 * Arrow sketch item whose visual is the sketchPath shape declared in its XAML. Only the
 * designer-bound constructor registers the eight interaction events (two clicks, hover in and out,
 * and four swipe directions) and sets a grey fill. ExplodeToBitmapParts renders the shape into a
 * single named bitmap.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    public partial class Arrow : SketchItemCommonUI
    {
        public Arrow()
        {
            this.InitializeComponent();
        }

        public Arrow(CanvasWFDesigner da)
            : base(da)
        {
            this.InitializeComponent();

            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());
            ObjectEvents.Add(new SwipeLeftEvent());
            ObjectEvents.Add(new SwipeRightEvent());
            ObjectEvents.Add(new SwipeUpEvent());
            ObjectEvents.Add(new SwipeDownEvent());
            this.sketchPath.InvalidateArrange();
            // RGB 121, 121, 121 is a mid grey.
            this.ItemBackground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(121, 121, 121));
        }

        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            // Holds one entry, keyed "shape", with the whole path rendered.
            var d = new Dictionary<string, BitmapSource>();
            d.Add("shape", sketchPath.ToBitmap());
            return d;
        }
    }
}
