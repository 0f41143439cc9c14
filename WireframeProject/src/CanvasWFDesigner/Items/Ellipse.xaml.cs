/*
 * Provides an ellipse sketch item. The constructor that takes a designer fills ObjectEvents with
 * click, hover and swipe entries, and the bitmap export hands back the drawn shape as one named
 * part.
 */
using System.Collections.Generic;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for Ellipse.xaml
    /// </summary>
    public partial class Ellipse : SketchItemCommonUI
    {
        /// <summary>
        /// Adds nothing to ObjectEvents, unlike the constructor that takes a designer.
        /// </summary>
        public Ellipse()
            : base()
        {
            InitializeComponent();
        }

        public Ellipse(CanvasWFDesigner da)
            : base(da)
        {
            InitializeComponent();
            // Eight entries in total: left and right click, mouse over and out, and the four swipe
            // directions.
            this.ObjectEvents.Add(new LeftButtonClickEvent());
            this.ObjectEvents.Add(new RightButtonClickEvent());
            this.ObjectEvents.Add(new MouseOverEvent());
            this.ObjectEvents.Add(new MouseOutEvent());
            this.ObjectEvents.Add(new SwipeLeftEvent());
            this.ObjectEvents.Add(new SwipeRightEvent());
            this.ObjectEvents.Add(new SwipeUpEvent());
            this.ObjectEvents.Add(new SwipeDownEvent());
        }

        /// <summary>
        /// Yields exactly one entry, keyed "shape", holding the ToBitmap result of the ellipse
        /// element from the XAML.
        /// </summary>
        internal override Dictionary<string, System.Windows.Media.Imaging.BitmapSource> ExplodeToBitmapParts()
        {
            var ret = new Dictionary<string, System.Windows.Media.Imaging.BitmapSource>();
            ret.Add("shape", ellipse.ToBitmap());           
            return ret;
        }
    }
}
