/*
 * Settings panel for OpenScreen that shows the project tree and writes the chosen screen into
 * Owner.LinkTo.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.Proj;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
	/// <summary>
	/// Interaction logic for OpenScreenSettings.xaml
	/// </summary>
	public partial class OpenScreenSettings : UserControl
	{
		internal OpenScreen Owner { get; private set; }

		public OpenScreenSettings(OpenScreen owner)
		{
			this.InitializeComponent();
			this.Owner = owner;
			availableScreens.ItemsSource = ProjectsFactory.TreeViewDataContext;
		}

		private void availableScreens_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Selecting a node that is not a WFItem keeps the previous link instead of clearing
			// it.
			if (availableScreens.SelectedValue is WFItem)
			{
				Owner.LinkTo = availableScreens.SelectedValue as WFItem;
			}
		}
	}
}
