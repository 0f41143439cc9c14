namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Where an exported screen sits in the browser window; page templates get it as an int.
    /// </summary>
    public enum LayoutType
    {
        Left = 0,
        Centered = 1
    }

    /// <summary>
    /// One project tree item offered to the export. Only checked items can be the screen shown
    /// first; every wrapped item gets its page file.
    /// </summary>
    public class ProjectItemWrapper
    {
        public ProjectItemWrapper(ProjectItem owner, bool? isChecked)
        {
            Owner = owner;
            IsChecked = isChecked;
        }

        public ProjectItem Owner { get; private set; }

        public bool? IsChecked { get; set; }

        public LayoutType LayoutType { get; set; }
    }
}
