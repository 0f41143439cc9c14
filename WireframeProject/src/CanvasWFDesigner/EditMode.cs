namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Designer mode chosen in LeftTools and kept in CWFDMetadata.EditingMode.
    /// </summary>
    public enum EditMode
    {
        None,
        EditingMode,
        AnnotationMode,
        CloneStyleMode
    }
}
