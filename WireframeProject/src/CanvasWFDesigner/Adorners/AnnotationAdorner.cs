using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners
{
    /// <summary>
    /// Mark shown on items in annotation mode: a small square at the item's top-left corner, filled
    /// yellow when the item has annotations and left empty when it has none.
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
            Brush fill = (AdornedElement as SketchItemBase).HasAnnotations ? Brushes.Yellow : null;
            drawingContext.DrawRectangle(fill, new Pen(Brushes.DarkGoldenrod, 1), new Rect(-6, -6, 12, 12));
        }
    }
}
