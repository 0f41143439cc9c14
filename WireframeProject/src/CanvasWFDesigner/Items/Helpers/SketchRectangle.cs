/*
 * Sketch-style rectangle that rebuilds its outline geometry during arrange, but only when the size
 * has changed or a radius or the border thickness has changed since the last build. The
 * property-changed callbacks only set isDirty. ArrangeOverride turns the current size, border and
 * radii into a RectangleGeometry and passes it to ProcessSketching2.
 */
using System.Windows;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    public class SketchRectangle : SketchyControl
    {
        #region ..DependencyProperty's..
        public static readonly DependencyProperty RadiusXProperty;
        public static readonly DependencyProperty RadiusYProperty;
        #endregion

        static SketchRectangle()
        {
			
			RadiusXProperty = DependencyProperty.Register("RadiusX", typeof(double), typeof(SketchRectangle),
                                                  new UIPropertyMetadata((double)0, OnRadiusXPropertyChanged));

			RadiusYProperty = DependencyProperty.Register("RadiusY", typeof(double), typeof(SketchRectangle),
												  new UIPropertyMetadata((double)0, OnRadiusYPropertyChanged));
			// BorderThickness defaults to 2 here and affects arrange, so a change both marks the
			// shape dirty and triggers the arrange pass that rebuilds it.
			BorderThicknessProperty.OverrideMetadata(typeof(SketchRectangle), new FrameworkPropertyMetadata((double)2, FrameworkPropertyMetadataOptions.AffectsArrange, OnBorderThicknessPropertyChanged));
        }

        #region ..properties..
        public double RadiusX
        {
            get { return (double)GetValue(RadiusXProperty); }
            set { SetValue(RadiusXProperty, value); }
        }

        public double RadiusY
        {
            get { return (double)GetValue(RadiusYProperty); }
            set { SetValue(RadiusYProperty, value); }
        }
        #endregion

		/// <summary>
		/// Starts true so the first arrange always builds the geometry.
		/// </summary>
		protected bool isDirty = true;

		private Size oldSize;

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
			if (this.oldSize != arrangeBounds || this.isDirty)
			{
				// Insets by half the border on each side so the stroke stays inside the bounds;
				// for example, 100x50 with a border of 2 gives the rect (1, 1, 98, 48).
				double w = arrangeBounds.Width - this.BorderThickness;
				double h = arrangeBounds.Height - this.BorderThickness;
				double x = this.BorderThickness / 2;
				double y = this.BorderThickness / 2;

				// When the inset would leave less than one unit, for example a width of 2 with a
				// border of 2, the full bounds are used without an inset.
				if (w < 1 || h < 1)
				{
					w = arrangeBounds.Width;
					h = arrangeBounds.Height;
					x = 0;
					y = 0;
				}

				RectangleGeometry geometry = new RectangleGeometry(new Rect(x, y, w, h), this.RadiusX, this.RadiusY);
				ProcessSketching2(geometry);

				this.oldSize = arrangeBounds;
				this.isDirty = false;
			}
            return base.ArrangeOverride(arrangeBounds);
        }

        #region ..change callbacks..
        /// <summary>
        /// Only marks the shape dirty; the geometry is rebuilt in ArrangeOverride.
        /// </summary>
        private static void OnRadiusXPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SketchRectangle ctrl = sender as SketchRectangle;
			ctrl.isDirty = true;
        }

        private static void OnRadiusYPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SketchRectangle ctrl = sender as SketchRectangle;
			ctrl.isDirty = true;
        }
        private static void OnBorderThicknessPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SketchRectangle ctrl = sender as SketchRectangle;
			ctrl.isDirty = true;
        }
        #endregion
    }
}
