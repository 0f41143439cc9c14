/*
 * Code-behind for a rectangle canvas item. The designer constructor registers the click, hover and
 * swipe event types the item offers. Radius drives both corner radii of the inner rect shape.
 * ExplodeToBitmapParts renders that shape as one named bitmap part.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Projects.Wireframe.PropertyGrid;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    ///     Interaction logic for Rectangle.xaml
    /// </summary>
    public partial class Rectangle
    {
        #region Constructor

        /// <summary>
        /// Loads only the XAML layout and, unlike the designer constructor, registers no object
        /// events.
        /// </summary>
        public Rectangle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the designer to the base class, then adds eight event types to ObjectEvents in the
        /// order listed.
        /// </summary>
        public Rectangle(CanvasWFDesigner da) : base(da)
        {
            InitializeComponent();

            //Available event for object
            ObjectEvents.Add(new LeftButtonClickEvent());
            ObjectEvents.Add(new RightButtonClickEvent());
            ObjectEvents.Add(new MouseOverEvent());
            ObjectEvents.Add(new MouseOutEvent());
            ObjectEvents.Add(new SwipeLeftEvent());
            ObjectEvents.Add(new SwipeRightEvent());
            ObjectEvents.Add(new SwipeUpEvent());
            ObjectEvents.Add(new SwipeDownEvent());
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Corner Radius
        /// </summary>
        /// <value>The corner.</value>
        [PropertyDecorName("Corner Radius")]
        [PropertyRange(0, 100)]
        [PropertySliderComponent]
        [PublicProperty]
        [PropertyCategory("Appearance")]
        public double Radius
        {
            // Reads only RadiusX, since the setter always keeps RadiusY equal to it.
            get { return rect.RadiusX; }
            set
            {
                // Equal values skip the redraw. Setting 10 makes both radii 10. The setter does
                // not clamp to the declared 0–100 range.
                if (value != rect.RadiusX)
                {
                    rect.RadiusX = value;
                    rect.RadiusY = value;
                    rect.InvalidateVisual();
                }
            }
        }

        #endregion

        #region Methods (public)

        /// <summary>
        ///     Explodes to bitmap parts.
        /// </summary>
        /// <returns>List of separate parts that compose item</returns>
        internal override Dictionary<string, BitmapSource> ExplodeToBitmapParts()
        {
            // Returns a single entry keyed "shape", holding the rect element rendered through
            // ToBitmap.
            return new Dictionary<string, BitmapSource>
            {
                {"shape", rect.ToBitmap()}
            };
        }

        #endregion
    }
}
