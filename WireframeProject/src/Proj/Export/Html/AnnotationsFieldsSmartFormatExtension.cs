/*
 * SmartFormat formatter that takes the list of annotation fields and writes one HTML table row per
 * field, holding the annotated item's value. The item is read by reflection from the template's
 * first argument, and its values come from AnnotationsDB.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Net;
using SmartFormat.Core.Extensions;
using Rennorel.Projects.Wireframe.Proj.Annotations;

namespace Rennorel.Projects.Wireframe.Proj.Export.Html
{
    /// <summary>
    /// Writes one row per annotation field with the value the annotated item (the template's
    /// Item argument) has in it.
    /// </summary>
    class AnnotationsFieldsSmartFormatExtension : IFormatter
    {
        public string Name { get; set; } = "annotationfields";
        public bool CanAutoDetect { get; set; } = true;

        public bool TryEvaluateFormat(IFormattingInfo formattingInfo)
        {
            ObservableCollection<AnnotationDataColumn> fields = formattingInfo.CurrentValue as ObservableCollection<AnnotationDataColumn>;
            // Returning false lets SmartFormat try other formatters when the value is not a field
            // list.
            if (fields == null)
            {
                return false;
            }

            object args = formattingInfo.FormatDetails.OriginalArgs[0];
            // Reflection accepts any first argument that has a property named Item.
            object item = args.GetType().GetProperty("Item").GetValue(args, null);
            DataRow row = AnnotationsDB.GetObjectAnnotations(item);
            foreach (AnnotationDataColumn field in fields)
            {
                // An item with no annotation row, or a field left empty, still gets a row with an
                // empty value cell, so every field is listed.
                AnnotationItem annotation = row != null ? row[field] as AnnotationItem : null;
                object value = annotation != null ? annotation.Value : null;
                formattingInfo.Write(string.Format("<tr><td class=\"annotationField\">{0}</td><td>{1}</td></tr>", WebUtility.HtmlEncode(field.ColumnName), WebUtility.HtmlEncode(value != null ? value.ToString() : string.Empty)));
            }
            return true;
        }
    }
}
