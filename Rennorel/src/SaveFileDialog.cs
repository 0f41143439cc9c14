/*
 * Wraps the Win32 save dialog behind IDialog. SetRuntimeData supplies the filter, ShowAsDialog
 * creates the dialog in the projects folder, and GetDialogData then reads it.
 */
using Rennorel.Runtime;
using Rennorel.Settings;

namespace Rennorel
{
    public class SaveFileDialog : IDialog
    {
        Microsoft.Win32.SaveFileDialog dlg;
        string filter;

        public bool? ShowAsDialog()
        {
            dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = filter;
            dlg.AddExtension = true;
            dlg.InitialDirectory = GlobalSettings.Current.ProjectsPath;
            return dlg.ShowDialog();
        }

        public void ShowAsWindow()
        {
        }

        public void SetRuntimeData(object data)
        {
            this.filter = (string)data;
        }

        public object GetDialogData()
        {
            // FilterIndex counts from 1, so the first filter yields FormatorIndex 0.
            return new DialogResultData { Path = dlg.FileName, FormatorIndex = dlg.FilterIndex - 1 };
        }
    }
}
