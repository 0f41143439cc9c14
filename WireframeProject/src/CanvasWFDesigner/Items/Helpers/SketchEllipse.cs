/*
 * On every arrange it builds an ellipse from the arranged size, sketches it, and then lets the
 * base arrange the sketch and content.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// Ellipse filling the control, inset by half the border like SketchRectangle.
    /// </summary>
    public class SketchEllipse : SketchyControl
    {
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // With 100x50 and a border of 2, the ellipse sits at (1,1) with size 98x48; Math.Max
            // keeps the size at 0 when the control is thinner than its border.
            double w = Math.Max(0, arrangeBounds.Width - this.BorderThickness);
            double h = Math.Max(0, arrangeBounds.Height - this.BorderThickness);
            ProcessSketching2(new EllipseGeometry(new Rect(this.BorderThickness / 2, this.BorderThickness / 2, w, h)));
            return base.ArrangeOverride(arrangeBounds);
        }
    }
}
