/*
 * Places one overlay element in the adorner layer and sizes it to match the adorned element, so it
 * covers it; the trial overlay is built this way.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.UI
{
    /// <summary>
    /// Shows one child element over the whole adorned element.
    /// </summary>
    public class TestAdorner : Adorner
    {
        private UIElement child;

        public TestAdorner(UIElement adornedElement, UIElement child)
            : base(adornedElement)
        {
            this.child = child;
            // Registering it as a visual child lets it render and take input.
            AddVisualChild(child);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The adorned element's rendered size sets both the measured size and the size
            // returned, and the constraint is ignored.
            child.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
