using System.Windows;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Designer for a page: takes the page's canvas size and background, and shows the items of
    /// the page's master page beneath its own.
    /// </summary>
    public class CanvasWFDesignerProjectItem : CanvasWFDesigner
    {
        public CanvasWFDesignerProjectItem(bool skipInteractions, ProjectItem pi)
            : base(skipInteractions, pi)
        {
        }

        protected override void SetPropertiesFromParent()
        {
            Page page = OwnerProjectItem as Page;
            if (page != null)
            {
                FullDesignerArea.Width = page.CanvasWidth;
                FullDesignerArea.Height = page.CanvasHeight;
                FullDesignerArea.Background = page.CanvasBackground;
                RedrawLayoutPage();
            }
        }

        /// <summary>
        /// Paints the master page's default layer into layoutRect, or clears it when the page has
        /// no master page. The brush is live, so later edits of the master page show here too.
        /// </summary>
        public void RedrawLayoutPage()
        {
            Page page = OwnerProjectItem as Page;
            if (page == null || page.MasterPage == null)
            {
                layoutRect.Fill = null;
                return;
            }
            CanvasWFDesigner layoutDesigner = page.MasterPage.GetDesignerInstance(true) as CanvasWFDesigner;
            if (!layoutDesigner.IsArrangeValid)
            {
                layoutDesigner.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                layoutDesigner.Arrange(new Rect(layoutDesigner.DesiredSize));
            }
            layoutRect.Fill = new VisualBrush(layoutDesigner.DefaultLayer)
            {
                Stretch = Stretch.None,
                AlignmentX = AlignmentX.Left,
                AlignmentY = AlignmentY.Top
            };
        }
    }
}
