/*
 * Settings panel that edits a SetVariableValue action in place. The constructor copies the owner's
 * mode, variable and value into the radio buttons, a variable list and a text box. Each change
 * handler then writes straight back to the owner. The variable list gets its items from the
 * current project's global variables.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Логика взаимодействия для SetVariableValueSettings.xaml
    /// </summary>
    public partial class SetVariableValueSettings : UserControl
    {
        /// <summary>
        /// Action being edited; the handlers change it directly, with no apply or cancel step.
        /// </summary>
        SetVariableValue owner;

        public SetVariableValueSettings(SetVariableValue owner)
        {
            this.owner = owner;

            InitializeComponent();

            this.rbSetValue.IsChecked = true;
            this.rbSetValue.IsChecked = owner.Type == SetVariableValue.SetType.SetValue;
            this.rbIncrementValue.IsChecked = owner.Type == SetVariableValue.SetType.Increment;
            this.rbDecrementValue.IsChecked = owner.Type == SetVariableValue.SetType.Decrement;

            this.variables.DataContext = (ProjectsFactory.CurrentProject as WebWireframeProject).GlobalVariables;

            if (owner.Variable != null)
            {
                this.variables.SelectedValue = owner.Variable;
            }
            else
            {
                // With no variable set yet, the first global variable is preselected.
                this.variables.SelectedIndex = 0;
            }

            this.txtValue.Text = owner.Value;
        }

        private void rbSetValue_Checked(object sender, RoutedEventArgs e)
        {
            // The constructor sets IsChecked before the control is loaded, so this guard keeps
            // that initial check from writing Type and Value back to the owner.
            if (this.IsLoaded)
            {
                owner.Type = SetVariableValue.SetType.SetValue;
                // Switching back to plain set re-applies the current text box content as the
                // value.
                owner.Value = txtValue.Text;
            }
        }

        private void rbIncrementValue_Checked(object sender, RoutedEventArgs e)
        {
            owner.Type = SetVariableValue.SetType.Increment;
        }

        private void rbDecrementValue_Checked(object sender, RoutedEventArgs e)
        {
            owner.Type = SetVariableValue.SetType.Decrement;
        }

        private void variables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            owner.Variable = this.variables.SelectedValue as GlobalVariable;
        }

        private void txtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            owner.Value = txtValue.Text;
        }
    }
}
