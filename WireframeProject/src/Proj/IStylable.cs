namespace Rennorel.Projects.Wireframe.Proj
{
    /// <summary>
    /// An item or screen that can follow a Style.
    /// </summary>
    public interface IStylable
    {
        Style ObjectStyle { get; set; }
    }
}
