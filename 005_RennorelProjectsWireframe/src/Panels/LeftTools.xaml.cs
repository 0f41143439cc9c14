using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.Commands;
using Rennorel.Projects.Wireframe;

namespace Rennorel.Projects.Wireframe.Panels
{
    /// <summary>
    /// Panel with tools for editor
    /// </summary>
	internal partial class LeftTools : UserControl
	{
		public LeftTools()
		{
			this.InitializeComponent();

            // All three modes share one CanExecute and Executed pair, so they are always enabled
            // and executing any of them does nothing here.
            CommandBinding cbSelectEditingMode = new CommandBinding(UICommands.SelectEditingMode, this.SelectEditingMode_Executed, this.SelectEditingMode_CanExecute);
            // Bindings go through the global service instead of this control's CommandBindings, so
            // the commands route even when focus is outside this panel.
            GlobalBindingsService.AddBinding(cbSelectEditingMode);

            CommandBinding cbSelectAnnotationsMode = new CommandBinding(UICommands.SelectAnnotationsMode, this.SelectEditingMode_Executed, this.SelectEditingMode_CanExecute);
            GlobalBindingsService.AddBinding(cbSelectAnnotationsMode);

            CommandBinding cbSelectCloneStyleMode = new CommandBinding(UICommands.SelectCloneStyleMode, this.SelectEditingMode_Executed, this.SelectEditingMode_CanExecute);
            GlobalBindingsService.AddBinding(cbSelectCloneStyleMode);
		}

        private void SelectEditingMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SelectEditingMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }  

    }
}
