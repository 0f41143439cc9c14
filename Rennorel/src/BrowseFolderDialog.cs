/*
 * Wraps the Windows Forms folder picker in the IDialog calls: the runtime data sets the prompt,
 * and the picked folder comes back in a DialogResultData.
 */
using System;
using System.Windows.Forms;

namespace Rennorel
{
    /// <summary>
    /// Asks for a folder; GetDialogData gives it as Path.
    /// </summary>
    public class BrowseFolderDialog : Rennorel.Runtime.IDialog
    {
        private FolderBrowserDialog dlg;
        private string description;

        public Nullable<bool> ShowAsDialog()
        {
            // A fresh picker is made on each call, so GetDialogData reads only the latest choice
            // and needs this call to have run first. Only OK gives true; any other close gives
            // false.
            dlg = new FolderBrowserDialog();
            dlg.Description = description;
            return dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        public void ShowAsWindow()
        {
            throw new NotSupportedException();
        }

        public void SetRuntimeData(object data)
        {
            description = data as string;
        }

        public object GetDialogData()
        {
            return new Rennorel.Runtime.DialogResultData { Path = dlg.SelectedPath };
        }
    }
}
