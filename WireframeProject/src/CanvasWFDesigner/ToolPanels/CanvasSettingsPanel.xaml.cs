/*
 * Panel that edits the CanvasWFDesigner's grid settings stored in its CWFDMetadata. The
 * constructor loads the current values into the controls. Each control's change handler writes its
 * value back to that metadata. If no metadata is found, changes are not stored anywhere.
 */
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Designers;
using Rennorel.Runtime;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.ToolPanels
{
	/// <summary>
	/// Interaction logic for CanvasSettingsPanel.xaml
	/// </summary>
	public partial class CanvasSettingsPanel : UserControl
	{
		/// <summary>
		/// Skips the first grid-size SelectionChanged, which is raised when the constructor sets
		/// SelectedIndex, so loading does not write back to the metadata.
		/// </summary>
		private bool isInit = true;

		public CanvasSettingsPanel()
		{
			this.InitializeComponent();

			// Index equals size minus 4, so sizes run from 4 to 20. For example, GridSize 10
			// selects index 6.
			for (int size = 4; size <= 20; size++)
			{
				cbGridSize.Items.Add(size);
			}
			cbGridSize.SelectedIndex = (int)CanvasWFDesigner.GridSize - 4;
			var metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
			if (metadata != null)
			{
				// Setting IsChecked here raises the Checked or Unchecked handlers, which write the
				// same value back to the metadata.
				cbShowGrid.IsChecked = metadata.ShowGrid;
				cbSnapToGrid.IsChecked = metadata.SnapToGrid;
			}
		}

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!isInit)
			{
				var mdat = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
				if (mdat != null)
				{
					// Reverses the index mapping: index 6 stores GridSize 10.
					mdat.GridSize = cbGridSize.SelectedIndex + 4;
				}
			}
			isInit = false;
		}

		private void cbShowGrid_Checked(object sender, RoutedEventArgs e)
		{
			cbShowGridCheckedChanged();
		}

		private void cbShowGrid_Unchecked(object sender, RoutedEventArgs e)
		{
			cbShowGridCheckedChanged();
		}

		void cbShowGridCheckedChanged()
		{
			var mdat = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
			if (mdat != null)
			{
				mdat.ShowGrid = cbShowGrid.IsChecked.Value;
			}
		}

		private void cbSnapToGrid_Checked(object sender, RoutedEventArgs e)
		{
			cbSnapToGridCheckedChanged();
		}

		private void cbSnapToGrid_Unchecked(object sender, RoutedEventArgs e)
		{
			cbSnapToGridCheckedChanged();
		}

		void cbSnapToGridCheckedChanged()
		{
			var mdat = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
			if (mdat != null)
			{
				mdat.SnapToGrid = cbSnapToGrid.IsChecked.Value;
			}
		}
	}
}
