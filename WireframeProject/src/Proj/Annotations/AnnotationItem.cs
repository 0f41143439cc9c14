namespace Rennorel.Projects.Wireframe.Proj.Annotations
{
    /// <summary>
    /// One annotation value of an item, in the field InternalColumn.
    /// </summary>
    public class AnnotationItem
    {
        public object Value { get; set; }

        public AnnotationDataColumn InternalColumn { get; set; }
    }
}
