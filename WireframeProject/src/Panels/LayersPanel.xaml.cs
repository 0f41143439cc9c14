using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

namespace Rennorel.Projects.Wireframe.Panels
{
    /// <summary>
    /// Lists the layers of the designer last used: clicking a name switches to that layer, the box
    /// previews it.
    /// </summary>
    public partial class LayersPanel : UserControl
    {
        CanvasWFDesigner.CanvasWFDesigner designer;

        public LayersPanel()
        {
            InitializeComponent();
        }

        public CanvasWFDesigner.CanvasWFDesigner Designer
        {
            get { return designer; }
            set
            {
                designer = value;
                icLayers.DataContext = value;
                (icLayers.FindResource("layersCollSource") as CollectionViewSource).Source = (value != null) ? value.Layers : null;
            }
        }

        private void txtLayer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The default layer's text has no LayerItem tag, so it selects the default layer.
            if (designer != null)
            {
                designer.SelectedLayer = (sender as FrameworkElement).Tag as LayerItem;
            }
        }
    }
}
