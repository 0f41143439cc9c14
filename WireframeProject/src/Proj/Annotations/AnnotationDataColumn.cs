using System;
using System.Data;

namespace Rennorel.Projects.Wireframe.Proj.Annotations
{
    /// <summary>
    /// An annotation field. The cells hold AnnotationItems; ValueType is the type of the value the
    /// user enters, and ValuesCollection lists the choices of a list field.
    /// </summary>
    public class AnnotationDataColumn : DataColumn
    {
        public AnnotationDataColumn(string columnName, Type dataType)
            : base(columnName, dataType)
        {
        }

        public Type ValueType { get; set; }

        public object ValuesCollection { get; set; }
    }
}
