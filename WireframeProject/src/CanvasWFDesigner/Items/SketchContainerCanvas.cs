using System.Windows.Controls;
using System.Windows.Media;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Items area of a SketchContainer. The transparent background makes it a hit-test target, so
    /// the designer can drop items into it.
    /// </summary>
    public class SketchContainerCanvas : Canvas
    {
        public SketchContainerCanvas()
        {
            Background = Brushes.Transparent;
        }
    }
}
