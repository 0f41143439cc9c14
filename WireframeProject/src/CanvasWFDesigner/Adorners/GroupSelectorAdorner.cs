/*
 * Draws a selection frame around a group of canvas items, with eight small thumbs placed on its
 * corners and edge midpoints. The constructor creates the thumbs and the frame once and adds them
 * to a VisualCollection. Each layout pass then places them from the bounds of the group's
 * outermost items. Releasing the mouse over the adorner asks the project's property grid to
 * reload.
 */
using Rennorel.Runtime;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners
{
    class GroupSelectorAdorner : Adorner
    {
        /// <summary>
        /// The corner thumbs use the diagonal resize cursors.
        /// </summary>
        private Thumb topLeft, topRight, bottomLeft, bottomRight; //corner thumbs  
        /// <summary>
        /// The side thumbs use the vertical or horizontal resize cursors.
        /// </summary>
        private Thumb top, bottom, left, right; //side thumbs  
        private Rectangle adornerRect;

        // To store and manage the adorner’s visual children.  
        private VisualCollection visualChildren;
        private Canvas designerCanvas;
        private CanvasWFDesigner designer;
        private ItemsGroup group;
        
        // Initialize the GroupSelectorAdorner.  
        public GroupSelectorAdorner(UIElement adornedElement, Canvas designerCanvas, CanvasWFDesigner designer, ItemsGroup group)
          : base(adornedElement)
        {
            // Children must be added to this collection, which WPF reaches through
            // VisualChildrenCount and GetVisualChild, to be drawn and arranged at all.
            visualChildren = new VisualCollection(this);

            this.designerCanvas = designerCanvas;
            this.designer = designer;
            this.group = group;
            //Call a helper method to initialize the Thumbs with a customized cursors.  
            BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
            BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);
            BuildAdornerCorner(ref top, Cursors.SizeNS);
            BuildAdornerCorner(ref bottom, Cursors.SizeNS);
            BuildAdornerCorner(ref left, Cursors.SizeWE);
            BuildAdornerCorner(ref right, Cursors.SizeWE);

            adornerRect = new Rectangle();
            adornerRect.Opacity = 0.7;
            adornerRect.StrokeThickness = 1;
            adornerRect.Stroke = Brushes.Black;
            // With hit testing off, mouse input passes through the frame to whatever lies under
            // it.
            adornerRect.IsHitTestVisible = false;
            adornerRect.Effect = new System.Windows.Media.Effects.DropShadowEffect()
            {
                ShadowDepth = 0.1
            };

            // The frame is added after the thumbs, so it is the last child in the collection.
            visualChildren.Add(adornerRect);
        }

        // Arrange the Adorners.  
        protected override Size ArrangeOverride(Size finalSize)
        {
            double w, h;
            var mr = this.group.MostRight.TransformedBounds;
            // Width runs from the left edge of MostLeft to the right edge of MostRight. For
            // example, MostLeft at X 10 and MostRight at X 100 with width 40 give 100 + 40 - 10 =
            // 130.
            w = mr.X + this.group.MostRight.TransformedBounds.Width - this.group.MostLeft.TransformedBounds.X;
            var mb = this.group.MostBottom.TransformedBounds;
            // Height runs from the top of MostTop to the bottom of MostBottom, in the same way as
            // the width.
            h = mb.Y + this.group.MostBottom.TransformedBounds.Height - this.group.MostTop.TransformedBounds.Y;

            var x = this.group.MostLeft.TransformedBounds.X;
            var y = this.group.MostTop.TransformedBounds.Y;
            this.adornerRect.Arrange(new Rect(x, y, w, h));
            // Each thumb is centred on a corner or on the middle of an edge of the rectangle.
            topLeft.Arrange(new Rect(x - 4, y - 4, 8, 8));
            topRight.Arrange(new Rect(x + w - 4, y - 4, 8, 8));
            bottomLeft.Arrange(new Rect(x - 4, y + h - 4, 8, 8));
            bottomRight.Arrange(new Rect(x + w - 4, y + h - 4, 8, 8));
            top.Arrange(new Rect(x + w / 2 - 4, y - 4, 8, 8));
            bottom.Arrange(new Rect(x + w / 2 - 4, y + h - 4, 8, 8));
            left.Arrange(new Rect(x - 4, y + h / 2 - 4, 8, 8));
            right.Arrange(new Rect(x + w - 4, y + h / 2 - 4, 8, 8));

            // The adorner keeps the size it was offered and only positions its children inside it.
            return finalSize;
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            (this.designer.OwnerProjectItem.Project as WebWireframeProject).PropertyGrid.ForceReload();
        }

        private void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor)
        {
            // A thumb that already exists is kept as it is.
            if (cornerThumb != null)
            {
                return;
            }

            cornerThumb = new Thumb();

            cornerThumb.Height = cornerThumb.Width = 8;
            cornerThumb.Cursor = customizedCursor;

            // FindResource throws when "ThumbStyle" cannot be found from the designer canvas.
            cornerThumb.Style = this.designerCanvas.FindResource("ThumbStyle") as System.Windows.Style;

            visualChildren.Add(cornerThumb);
        }

        // Override the VisualChildrenCount and GetVisualChild properties to interface with   
        // the adorner’s visual collection.  
        protected override int VisualChildrenCount { get { return visualChildren.Count; } }
        protected override Visual GetVisualChild(int index) { return visualChildren[index]; }
    }
}
