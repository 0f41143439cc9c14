/*
 * A settings control for the three layer actions. It lists the layers of the current designer's
 * project item, preselects the owner's layer, and writes each new selection back to the owner's
 * Item. Owners of any other action type are shown the list but never updated.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Designers;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Interaction logic for LayerVisibilitySettings.xaml
    /// </summary>
    public partial class LayerVisibilitySettings : UserControl
    {
        /// <summary>
        /// ShowLayer, HideLayer or ShowJustOneLayer; each keeps its layer in Item.
        /// </summary>
        Action owner;

        public LayerVisibilitySettings(Action owner)
        {
            InitializeComponent();

            this.owner = owner;

            // A failed lookup, such as a current designer that is not a CanvasWFDesigner or an
            // owner item that is not a WFItem, is caught and reported in a message box.
            try
            {
                layers.ItemsSource = ((Designer.Current as CanvasWFDesigner).OwnerProjectItem as Proj.WFItem).Layers;

                if (owner is ShowLayer)
                    layers.SelectedItem = (owner as ShowLayer).Item;
                else if (owner is HideLayer)
                    layers.SelectedItem = (owner as HideLayer).Item;
                else if (owner is ShowJustOneLayer)
                    layers.SelectedItem = (owner as ShowJustOneLayer).Item;
            }
            catch
            {
                MessagingService.ShowErrorMessage("Layers loading error", MessageBoxButton.OK);
            }
        }

        private void layers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, or one that is not a LayerItem, sets the owner's Item to null.
            LayerItem layer = layers.SelectedItem as LayerItem;
            if (owner is ShowLayer)
                (owner as ShowLayer).Item = layer;
            else if (owner is HideLayer)
                (owner as HideLayer).Item = layer;
            else if (owner is ShowJustOneLayer)
                (owner as ShowJustOneLayer).Item = layer;
        }
    }
}
