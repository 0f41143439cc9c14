using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel
{
    /// <summary>
    /// Floats the quick panel of the selected item over the designer: the QuickPanelContainer
    /// followed by the item's custom panels. The position is static, so a panel shown for another
    /// item opens where the last one was dragged to.
    /// </summary>
    public class QuickPanelAdorner : Adorner
    {
        internal static double x = 0;
        internal static double y = 0;

        private VisualCollection visualChildren;
        private StackPanel panel;
        private QuickPanelConfiguration config;

        public QuickPanelContainer Container { get; private set; }

        public QuickPanelAdorner(AdornerDecorator decorator, QuickPanelConfiguration config, CanvasWFDesigner designer, SketchItemBase item)
            : base(decorator)
        {
            visualChildren = new VisualCollection(this);
            InternalInit(config, designer, item);
        }

        public void InternalInit(QuickPanelConfiguration config, CanvasWFDesigner designer, SketchItemBase item)
        {
            this.config = config;
            Container = new QuickPanelContainer(this, config, designer, item);
            panel = new StackPanel() { Orientation = Orientation.Horizontal, Background = Brushes.WhiteSmoke };
            panel.Children.Add(Container);
            foreach (FrameworkElement customPanel in config.CustomPanels)
            {
                panel.Children.Add(customPanel);
            }
            visualChildren.Add(panel);
            InvalidateMeasure();
        }

        /// <summary>
        /// Detaches the custom panels too, since they belong to the item and are shown again later.
        /// </summary>
        public void RemoveChild()
        {
            if (panel != null)
            {
                panel.Children.Clear();
                visualChildren.Remove(panel);
                panel = null;
            }
        }

        public bool IsSameOwner(QuickPanelConfiguration config)
        {
            return this.config == config;
        }

        public void SetPosition(double x, double y)
        {
            QuickPanelAdorner.x = x;
            QuickPanelAdorner.y = y;
            InvalidateArrange();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (panel != null)
            {
                panel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (panel != null)
            {
                panel.Arrange(new Rect(new Point(x, y), panel.DesiredSize));
            }
            return finalSize;
        }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }
    }
}
