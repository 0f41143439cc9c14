using System;
using System.Globalization;
using System.Windows.Data;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;

namespace Rennorel.Projects.Wireframe.UIElements
{
    /// <summary>
    /// Drag and drop is enabled only in the designer's editing mode.
    /// </summary>
    public class DNDIsEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, EditMode.EditingMode);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
