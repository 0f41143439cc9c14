namespace Rennorel.Projects.Wireframe.WeakEvents
{
    /// <summary>
    /// What happened to a screen, carried by ScreenManipulatingWeakEvent.
    /// </summary>
    public enum ManipulationType
    {
        Deleted
    }
}
