/*
 * Edits the settings of a scroll-by-value action. The constructor lists the scroll panels of the
 * current designer's project item, preselects the action's container and shows its X and Y
 * offsets. After that, the selection and text-change handlers write each edit straight back into
 * the owner action, so there is no separate apply step.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using SmartFormat;
using SmartFormat.Core.Extensions;

using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions;
using Rennorel.Projects.Designers;


namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
	/// <summary>
	/// Interaction logic for ScrollByValueSettings.xaml
	/// </summary>
	public partial class ScrollByValueSettings : UserControl
	{
        Action owner;
        /// <summary>
        /// Filled only in the constructor, with one wrapper for each ScrollPanel found among the
        /// designer items.
        /// </summary>
        private ObservableCollection<SketchItemListboxItem> desItems = new ObservableCollection<SketchItemListboxItem>();
        public ObservableCollection<SketchItemListboxItem> DesItems
	    {
	        get { return desItems; }
	    }

		public ScrollByValueSettings(Action owner)
		{
			this.InitializeComponent();
		    this.owner = owner;

		    // If the designer items cannot be reached, for example because there is no current
		    // CanvasWFDesigner or the project item is not a WFItem, the error message is shown
		    // instead of an exception escaping.
		    try
		    {
                ObservableCollection<SketchItemBase> des = ((Designer.Current as CanvasWFDesigner).OwnerProjectItem as Proj.WFItem).DesignerItems;
                this.desItems.Clear();

                foreach (var item in des)
                    if (item is Items.ScrollPanel)
                        this.desItems.Add(new SketchItemListboxItem() { Owner = item });
                
                // Runs after the list is filled, so the action's current container can be matched
                // among the wrappers.
                this.SetSelected();
            }
            catch
            {
                MessagingService.ShowErrorMessage("Items loading error", MessageBoxButton.OK);
            }

		}

	    private void SetSelected()
	    {
            if (owner is ScrollByValue)
            {
                // Matches by the wrapped item reference. If the container is not one of the listed
                // panels, FirstOrDefault yields null and nothing is selected.
                items.SelectedValue = (from i in desItems where i.Owner == (owner as ScrollByValue).Container select i).FirstOrDefault();
                txtX.Text = (owner as ScrollByValue).X.ToString();
                txtY.Text = (owner as ScrollByValue).Y.ToString();
            }   
	    }

	    private void items_SelectionChanged(object sender, SelectionChangedEventArgs e)
	    {
            if (owner is ScrollByValue)
            {
                // A cleared selection clears the container.
                SketchItemListboxItem selected = items.SelectedValue as SketchItemListboxItem;
                (owner as ScrollByValue).Container = selected != null ? selected.Owner : null;
            }   
	    }

	    private void txtX_TextChanged(object sender, TextChangedEventArgs e)
	    {
            int x = (owner as ScrollByValue).X;
            // Text that does not parse as an integer, such as an empty box or "1a", leaves X
            // unchanged. "-20" sets X to -20.
            if (Int32.TryParse(txtX.Text, out x))
            {
                (owner as ScrollByValue).X = x;
            }   
	    }

	    private void txtY_TextChanged(object sender, TextChangedEventArgs e)
	    {
            int y = (owner as ScrollByValue).Y;
            if (Int32.TryParse(txtY.Text, out y))
            {
                (owner as ScrollByValue).Y = y;
            }   
	    }




    }
}
