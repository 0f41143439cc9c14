/*
 * Pushes drawing settings from this panel's controls into the metadata object that TypeMetadata
 * returns for CanvasWFDesigner. Every handler fetches that metadata again, does nothing when it is
 * null, and copies one control value into one metadata property. The panel keeps no state of its
 * own, so whatever reads that metadata sees each change as soon as the handler runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.ToolPanels
{
    /// <summary>
    /// Interaction logic for DrawingPanel.xaml
    /// </summary>
    public partial class DrawingPanel : UserControl
    {
        public DrawingPanel()
        {
            this.InitializeComponent();
            this.InvalidateVisual();
        }

        /// <summary>
        /// Checked and Unchecked both go to one method, so the metadata follows the toggle in both
        /// directions.
        /// </summary>
        private void toggleDrawing_Checked(object sender, RoutedEventArgs e)
        {
            this.OnToggleDrawingChanged();
        }

        private void toggleDrawing_Unchecked(object sender, RoutedEventArgs e)
        {
            this.OnToggleDrawingChanged();
        }

        private void OnToggleDrawingChanged()
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));

            if (metadata != null)
            {
                // IsChecked is a nullable bool, and Value reads its underlying true or false.
                metadata.Drawing = this.toggleDrawing.IsChecked.Value;
            }
        }

        private void brushWidth_ValueChanged(object sender, EventArgs e)
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));

            if (metadata != null)
            {
                // Width and height are stored separately, so changing one slider leaves the other
                // dimension as it was.
                metadata.DrawingWidth = this.brushWidth.Value;
            }
        }

        private void brushHeight_ValueChanged(object sender, EventArgs e)
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));

            if (metadata != null)
            {
                metadata.DrawingHeight = this.brushHeight.Value;
            }
        }

        /// <summary>
        /// Maps the checked radio button's Tag onto an InkCanvas editing mode, for example
        /// "erasepoint" to EraseByPoint. A Tag matching none of the four strings leaves DrawingMode
        /// unchanged.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            CWFDMetadata metadata = TypeMetadata.GetMetadata<CWFDMetadata>(typeof(CanvasWFDesigner));
            RadioButton radioButton = sender as RadioButton;

            if (metadata != null && radioButton != null)
            {
                if((string)radioButton.Tag == "draw")
                {
                    metadata.DrawingMode = InkCanvasEditingMode.Ink;
                }
                else if ((string)radioButton.Tag == "erasepoint")
                {
                    metadata.DrawingMode = InkCanvasEditingMode.EraseByPoint;
                }
                else if ((string)radioButton.Tag == "erasestroke")
                {
                    metadata.DrawingMode = InkCanvasEditingMode.EraseByStroke;
                }
                else if ((string)radioButton.Tag == "select")
                {
                    metadata.DrawingMode = InkCanvasEditingMode.Select;
                }
            }
        }
    }
}
