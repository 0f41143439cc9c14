using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners
{
    /// <summary>
    /// Mark shown on items in annotation mode: a small yellow square at the item's top-left corner.
    /// </summary>
    class AnnotationAdorner : Adorner
    {
        public AnnotationAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Yellow, new Pen(Brushes.DarkGoldenrod, 1), new Rect(-6, -6, 12, 12));
        }
    }
}
