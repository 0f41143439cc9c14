namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Mouse cursor of an item in the exported prototype.
    /// </summary>
    public enum ItemCursor
    {
        Default,
        Inherited,
        Arrow,
        Hand
    }
}
