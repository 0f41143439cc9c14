using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Canvas holding the items of one designer layer; the designer attaches its mouse and
    /// drag-and-drop handlers to it.
    /// </summary>
    public class LayerCanvas : Canvas
    {
    }
}
