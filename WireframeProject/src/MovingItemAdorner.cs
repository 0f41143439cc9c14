/*
 * Marks one edge of an element with a red line and a dot at each end: the top edge when
 * constructed with top true, the bottom edge otherwise. The edge cannot be changed after
 * construction.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe
{
    public class MovingItemAdorner:Adorner
    {
        private bool top;
        public MovingItemAdorner(UIElement adornedElement, bool top)
            : base(adornedElement)
        {
            this.top = top;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The rect starts at (0,0) because an adorner draws in the adorned element's
            // coordinates; for a 100x40 element the bottom line runs from (0,40) to (100,40).
            Rect adornedElementRect = new Rect(this.AdornedElement.RenderSize);
            

            SolidColorBrush brs = new SolidColorBrush(Colors.Red);
            brs.Opacity = .8;
            Pen renderPen = new Pen(new SolidColorBrush(Colors.Red), 1.0);
            
            // The dots are centred on the corners, so each reaches 5 units past the element's
            // edges.
            double renderRadius = 5.0;

            if (top)
            {
                drawingContext.DrawLine(renderPen, adornedElementRect.TopLeft, adornedElementRect.TopRight);
                //draw point in left upcorner
                drawingContext.DrawEllipse(brs, renderPen, adornedElementRect.TopLeft, renderRadius, renderRadius);
                //draw point in right upcorner
                drawingContext.DrawEllipse(brs, renderPen, adornedElementRect.TopRight, renderRadius, renderRadius);
            }
            else
            {
                drawingContext.DrawLine(renderPen, adornedElementRect.BottomLeft, adornedElementRect.BottomRight);
                //draw point in left Bottomcorner
                drawingContext.DrawEllipse(brs, renderPen, adornedElementRect.BottomLeft, renderRadius, renderRadius);
                //draw point in right downcorner
                drawingContext.DrawEllipse(brs, renderPen, adornedElementRect.BottomRight, renderRadius, renderRadius);
            }
        }
    }
}
