using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// Content control that draws a hand-drawn outline (SketchPath) behind its content: stroke
    /// from BorderBrush/BorderThickness, fill from Background.
    /// </summary>
    public class SketchyControl : UserControl
    {
        public static readonly new DependencyProperty BorderThicknessProperty = DependencyProperty.Register("BorderThickness", typeof(double), typeof(SketchyControl),
            new FrameworkPropertyMetadata(2d, FrameworkPropertyMetadataOptions.AffectsArrange));

        static ControlTemplate contentOnlyTemplate = new ControlTemplate(typeof(SketchyControl)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };

        protected readonly Path SketchPath = new Path();

        public SketchyControl()
        {
            // Only the content is templated; the background is painted by the sketch, not by a box.
            Template = contentOnlyTemplate;
            BorderBrush = Brushes.Black;
            SketchPath.SetBinding(Shape.StrokeProperty, new Binding("BorderBrush") { Source = this });
            SketchPath.SetBinding(Shape.StrokeThicknessProperty, new Binding("BorderThickness") { Source = this });
            SketchPath.SetBinding(Shape.FillProperty, new Binding("Background") { Source = this });
            AddVisualChild(SketchPath);
        }

        public new double BorderThickness
        {
            get { return (double)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount + 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return index == 0 ? SketchPath : base.GetVisualChild(index - 1);
        }

        /// <summary>
        /// The template's ContentPresenter, the child after the sketch; null until the template is
        /// applied. The base lays out only the first child, the sketch.
        /// </summary>
        UIElement TemplateRoot
        {
            get { return VisualChildrenCount > 1 ? GetVisualChild(1) as UIElement : null; }
        }

        /// <summary>
        /// The control is sized from its content; the sketch follows the arranged size.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            SketchPath.Measure(constraint);
            UIElement content = TemplateRoot;
            if (content == null)
            {
                return new Size();
            }
            content.Measure(constraint);
            return content.DesiredSize;
        }

        /// <summary>
        /// The sketch is always arranged to the control's size, so a new sketch (whose bounds
        /// differ) must not start another layout pass.
        /// </summary>
        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            if (child != SketchPath)
            {
                base.OnChildDesiredSizeChanged(child);
            }
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            SketchPath.Arrange(new Rect(arrangeBounds));
            if (TemplateRoot != null)
            {
                TemplateRoot.Arrange(new Rect(arrangeBounds));
            }
            return base.ArrangeOverride(arrangeBounds);
        }

        protected void ProcessSketching(Geometry geometry, bool isLine)
        {
            PathGeometry sketched = SketchLineConvertor.Convert(geometry) as PathGeometry;
            // A line has no inside: its bent strokes must not be filled.
            if (isLine && sketched != null)
            {
                foreach (PathFigure figure in sketched.Figures)
                {
                    figure.IsFilled = false;
                }
            }
            SketchPath.Data = sketched;
        }

        protected void ProcessSketching2(Geometry geometry)
        {
            ProcessSketching(geometry, false);
        }

        /// <summary>
        /// Renders the sketched outline alone (not the content) at the control's size; works for
        /// Hidden parts too, as long as they have been laid out.
        /// </summary>
        public RenderTargetBitmap ToBitmap()
        {
            Pen pen = new Pen(SketchPath.Stroke, SketchPath.StrokeThickness);
            Size size = RenderSize;
            if (SketchPath.Data != null)
            {
                Rect bounds = SketchPath.Data.GetRenderBounds(pen);
                size = new Size(Math.Max(size.Width, bounds.Right), Math.Max(size.Height, bounds.Bottom));
            }

            RenderTargetBitmap rtb = new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)), 96, 96, PixelFormats.Pbgra32);
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {
                if (SketchPath.Data != null)
                {
                    ctx.DrawGeometry(SketchPath.Fill, pen, SketchPath.Data);
                }
            }
            rtb.Render(dv);
            return rtb;
        }
    }
}
