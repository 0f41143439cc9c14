/*
 * Designer for a layout item: a white canvas sized from a master page, with the selected layer set
 * aside while its tab is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    public class CanvasWFDesignerLayoutItem : CanvasWFDesigner
    {
        /// <summary>
        /// Holds the layer that was selected when the tab was last deselected; null until the first
        /// deselection.
        /// </summary>
        LayerItem oldSelLayer;
 

        public CanvasWFDesignerLayoutItem(bool skipInteractions, ProjectItem pi)
            : base(skipInteractions,pi)
        {
        }

        protected override void SetPropertiesFromParent()
        {
            this.FullDesignerArea.Background = Brushes.White;
            MasterPageItem masterPage = OwnerProjectItem as MasterPageItem;
            // Owners other than MasterPageItem keep the canvas's current size.
            if (masterPage != null)
            {
                FullDesignerArea.Width = masterPage.CanvasWidth;
                FullDesignerArea.Height = masterPage.CanvasHeight;
            }
           
            
        }

        public override void OnDesignerTabDeselected()
        {
            base.OnDesignerTabDeselected();

            oldSelLayer = SelectedLayer;
            // Cleared so that no layer stays selected while the tab is hidden;
            // OnDesignerTabSelected puts it back.
            SelectedLayer = null;

           
        }
        public override void OnDesignerTabSelected()
        {
            base.OnDesignerTabSelected();

            SelectedLayer = oldSelLayer;
           
        }
    }
}
