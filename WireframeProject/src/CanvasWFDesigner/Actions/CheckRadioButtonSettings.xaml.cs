/*
 * Lists the radio buttons of the item open in the current designer and lets the user pick one for
 * the owning CheckRadioButton. The constructor fills the list once, and each selection change
 * writes the choice straight back to the owner.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Designers;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System.Collections.ObjectModel;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Interaction logic for CheckRadioButtonSettings.xaml
    /// </summary>
    public partial class CheckRadioButtonSettings : UserControl
    {
        private CheckRadioButton owner;

        private ObservableCollection<SketchItemListboxItem> desItems = new ObservableCollection<SketchItemListboxItem>();

        public CheckRadioButtonSettings(CheckRadioButton owner)
        {
            InitializeComponent();

            this.owner = owner;

            try
            {
                // If the current designer is not a CanvasWFDesigner or its item is not a WFItem, a
                // cast yields null and the access throws. Any failure lands in the catch below,
                // which shows an error and leaves the list unbound.
                var designerItems = (((Designer.Current as CanvasWFDesigner).OwnerProjectItem as Proj.WFItem).DesignerItems);

                desItems.Clear();

                foreach (var item in designerItems)
                {
                    // This is an exact type match, so types derived from RadioButton are not
                    // listed.
                    if (item.GetType() == typeof(Items.RadioButton))
                    {
                        desItems.Add(new SketchItemListboxItem { Owner = item });
                    }
                }
                this.items.ItemsSource = desItems;
            }
            catch
            {
                MessagingService.ShowErrorMessage("TabPanels loading error", MessageBoxButton.OK);
            }
        }

        private void items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Also runs when the selection is cleared, and then the radio button is cleared too.
            SketchItemListboxItem selected = items.SelectedValue as SketchItemListboxItem;
            this.owner.RadioButton = selected != null ? selected.Owner as Items.RadioButton : null;
        }
    }
}
