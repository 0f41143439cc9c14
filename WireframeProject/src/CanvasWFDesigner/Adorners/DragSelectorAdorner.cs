/*
 * Created at the press point; UpdateSelector moves the opposite corner and redraws, and
 * GetCurrentSelection returns the area. Hit testing is off, so mouse input passes to the element
 * underneath during the drag.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners
{
    /// <summary>
    /// Rubber-band rectangle drawn from the start point to the current mouse point.
    /// </summary>
    class DragSelectorAdorner : Adorner
    {
        private Point start;
        private Point current;
        private Brush brush;
        private Pen pen;

        public DragSelectorAdorner(UIElement adornedElement, Point start)
            : base(adornedElement)
        {
            this.start = start;
            this.current = start;
            // An alpha of 0x30 out of 0xFF keeps the blue fill mostly see-through.
            brush = new SolidColorBrush(Color.FromArgb(0x30, 0x00, 0x00, 0xCD));
            pen = new Pen(Brushes.MediumBlue, 1);
            IsHitTestVisible = false;
        }

        public Rect GetCurrentSelection()
        {
            // Rect(Point, Point) normalises the corners, so a drag from (100,100) to (40,70) gives
            // X=40, Y=70, width 60, height 30.
            return new Rect(start, current);
        }

        public void UpdateSelector(Point current)
        {
            this.current = current;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(brush, pen, GetCurrentSelection());
        }
    }
}
