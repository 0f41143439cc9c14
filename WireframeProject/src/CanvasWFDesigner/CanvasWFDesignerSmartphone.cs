/*
 * Sets up the canvas designer to look like a phone. The whole panel carries a phone image, the
 * editable area is fixed in size and offset within that panel, and the screen's background comes
 * from the owning SmartphoneScreen.
 */
using System;
using System.Windows;
using Rennorel.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Windows.Media.Effects;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers;
using Rennorel.Runtime.IO;
using SmartFormat.Extensions;
using Rennorel.Projects.Wireframe.Proj;


namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    public class CanvasWFDesignerSmartphone : CanvasWFDesigner
    {
        public CanvasWFDesignerSmartphone(bool skipInteractions, ProjectItem pi)
            : base(skipInteractions, pi)
        {
            this.containerPanel.Width = 595;
            this.containerPanel.Height = 842;

            // The designer area is 357 by 550, offset 8 right and 27 down inside the 595 by 842
            // panel, so its position depends on the layout of the background image.
            this.designerArea.Margin = new Thickness(8, 27, 0, 0);
            this.designerArea.Width = 357;
            this.designerArea.Height = 550;

            this.containerPanel.Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/WireframeProject;component/Resources/Phones/android.png")));

            // Margins and the grid stroke are zeroed so items line up with the edge of the
            // designer area.
            this.gridRect.Margin = new Thickness(0);
            this.gridRect.StrokeThickness = 0;
            this.layoutRect.Margin = new Thickness(0);
            this.itemsArea.Margin = new Thickness(0);
        }

        protected override void OnCreatingLayerCanvas(Canvas canvas)
        {
            // Layer canvases get no margin, which matches the zeroed margins set in the
            // constructor; the base implementation is not called.
            canvas.Margin = new Thickness(0);
        }

        protected override void SetPropertiesFromParent()
        {
            base.SetPropertiesFromParent();

            // For any other owner type, the background set by the base class stays.
            SmartphoneScreen ss = OwnerProjectItem as SmartphoneScreen;
            if (ss != null)
            {
                FullDesignerArea.Background = ss.CanvasBackground;
            }
        }
    }
}
