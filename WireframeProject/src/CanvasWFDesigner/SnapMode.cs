/*
 * Snapping choices for the designer: none, or snap to the grid.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    public enum SnapMode
    {
        None,
        SnapToGrid
    }
}
