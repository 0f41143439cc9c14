/*
 * Wraps the standard open-file dialog as an IDialog for picking an existing file under the user's
 * documents. SetRuntimeData must supply the filter first. GetDialogData then reads the path and
 * filter choice from the dialog created by the last ShowAsDialog call.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Rennorel
{
    public class FileOpenDialog : Rennorel.Runtime.IDialog
    {
        private OpenFileDialog dlg;
        private string filter;

        /// <summary>
        /// Set the filter through SetRuntimeData first. The dialog opens in a "Rennorel SketchIt"
        /// folder under the user's documents.
        /// </summary>
        public Nullable<bool> ShowAsDialog()
        {
            dlg = new OpenFileDialog();
            dlg.Filter = filter;
            dlg.CheckFileExists = true;
            dlg.InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Rennorel SketchIt");
            return dlg.ShowDialog();
        }

        public void ShowAsWindow()
        {
            throw new NotSupportedException();
        }

        public void SetRuntimeData(object data)
        {
            // Any non-string argument makes this cast throw.
            filter = (string)data;
        }

        public object GetDialogData()
        {
            // FilterIndex counts from one, so picking the first filter entry gives FormatorIndex
            // 0.
            return new Rennorel.Runtime.DialogResultData { Path = dlg.FileName, FormatorIndex = dlg.FilterIndex - 1 };
        }
    }
}
