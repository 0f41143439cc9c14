using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.Commands;
using Rennorel.Projects.Wireframe;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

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

            // All three modes share one CanExecute and Executed pair, so they are always enabled;
            // Executed tells them apart by the command.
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

        /// <summary>
        /// Stores the chosen mode in the shared designer metadata, which notifies every designer
        /// and selection frame.
        /// </summary>
        private void SelectEditingMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner.CanvasWFDesigner));
            if (metadata != null)
            {
                if (e.Command == UICommands.SelectAnnotationsMode)
                {
                    metadata.EditingMode = EditMode.AnnotationMode;
                }
                else if (e.Command == UICommands.SelectCloneStyleMode)
                {
                    metadata.EditingMode = EditMode.CloneStyleMode;
                }
                else
                {
                    metadata.EditingMode = EditMode.EditingMode;
                }
            }
        }

    }
}
