using System.Windows.Controls;
using System.Windows.Input;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Helpers
{
    /// <summary>
    /// ScrollViewer that leaves the mouse wheel to the designer around it.
    /// </summary>
    public class NoWheelScrollViewer : ScrollViewer
    {
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
        }
    }
}
