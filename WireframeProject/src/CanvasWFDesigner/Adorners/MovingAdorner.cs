/*
 * Draws a dashed, transparent-filled outline rectangle on an element's adorner layer to show where
 * something is being moved. The rectangle's size comes either from a given visual's render size or
 * from explicit width and height. A rotation on that visual is copied and recentred on each
 * render. Callers set the start point with SetCurrentPosition, then call Redraw as the position
 * changes, and read both points back through the getters.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners
{
    class MovingAdorner : Adorner
    {
        private Brush brush;
        private Pen pen;
        private Point position;
        private Visual visual;
        private double width;
        private double height;
        Transform transform = Transform.Identity;
        Point clickedPoint = new Point(0, 0);
        Point startPosition = new Point(0, 0);

        public MovingAdorner(UIElement element, UIElement visual)
            : base(element)
        {
            this.visual = visual;
            brush = Brushes.Transparent;
            width = visual.RenderSize.Width;
            height = visual.RenderSize.Height;
            if (visual.RenderTransform is RotateTransform)
            {
                // Only the angle matters here; the centre set now is replaced in OnRender before
                // drawing.
                transform = new RotateTransform((visual.RenderTransform as RotateTransform).Angle, width / 2, height / 2);
            }
            if (visual is SketchItemBase)
            {
                // This offset is added to the position in OnRender to place the rotation centre.
                clickedPoint = (visual as SketchItemBase).ComputedClickedPoint;
            }
            Init();
        }

        public MovingAdorner(UIElement element, double width, double height)
            : base(element)
        {
            brush = Brushes.Transparent;
            this.width = width;
            this.height = height;
            Init();
        }

        private void Init()
        {
            Brushes.Black.Freeze();
            pen = new Pen(Brushes.Black, 0.5);
            pen.DashStyle = DashStyles.Dash;
            pen.Freeze();
            // The outline ignores hit testing, so mouse input passes through to the elements
            // beneath it.
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // For example, position (100,50) with clicked point (10,5) rotates the rectangle about
            // (110,55).
            if (transform as RotateTransform != null)
            {
                (transform as RotateTransform).CenterX = position.X+ clickedPoint.X;
                (transform as RotateTransform).CenterY = position.Y+ clickedPoint.Y;
            }
            drawingContext.PushTransform(transform);
            drawingContext.DrawRectangle(brush, pen, new Rect(position.X, position.Y, width, height));
            drawingContext.Pop();
        }

        public void Redraw(Point position)
        {
            this.position = position;
            InvalidateVisual();
        }

        public Point GetCurrentPosition()
        {
            return position;
        }

        public Point GetStartPosition()
        {
            return startPosition;
        }

        public void SetCurrentPosition(Point point)
        {
            // Redraw changes only position, so the start point keeps the value set here.
            startPosition = point;
            position = point;
        }

    }
}
