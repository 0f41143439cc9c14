namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Commands
{
    /// <summary>
    /// Left, Right and Center place items along the horizontal axis; Top, Bottom and Middle along
    /// the vertical one.
    /// </summary>
    public enum AlignDirection
    {
        Left,
        Right,
        Center,
        Top,
        Bottom,
        Middle
    }
}
