/*
 * Small editor for a radio button's group name on a wireframe item. Text typed into the combo box
 * is stored in the owner item's RadioButtonGroups list and then selected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Rennorel.Projects.Wireframe.Proj;
    
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Interaction logic for RadioButtonQuickPanel.xaml
    /// </summary>
    public partial class RadioButtonQuickPanel : UserControl
    {
        private WFItem ownerItem;
        public WFItem OwnerItem
        {
            get { return ownerItem; }
        }
        private RadioButton ownerRadio;
        public RadioButton OwnerRadio
        {
            get { return ownerRadio; }
        }     
        public RadioButtonQuickPanel(WFItem ownerItem, RadioButton ownerRadio)
        {
            this.ownerItem = ownerItem;
            this.ownerRadio = ownerRadio;
            // This is set before InitializeComponent so that bindings in the XAML resolve against
            // this panel's OwnerItem and OwnerRadio from the start.
            this.DataContext = this;

            InitializeComponent();
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                // Group names cannot hold spaces: typing "main menu" and pressing Return stores
                // and selects "mainmenu". Trim then strips only other leading or trailing
                // whitespace, and a name already in the list is not added twice.
                if (cbGroups.Text.Contains(' '))
                {
                    cbGroups.Text = cbGroups.Text.Replace(" ", string.Empty);                    
                }
                if (!OwnerItem.RadioButtonGroups.Contains(cbGroups.Text.Trim()))
                {
                    OwnerItem.RadioButtonGroups.Add(cbGroups.Text.Trim());
                }

                cbGroups.SelectedValue = cbGroups.Text;
            }
        }
    }
}
