/*
 * Passes values through unchanged in both directions, but every write-back to the source also
 * marks the current project as changed for saving.
 */
using Rennorel.Runtime.IO;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Adorners.QuickPanel
{
    public class SaveStateConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
            return value;
        }

        #endregion
    }
}
