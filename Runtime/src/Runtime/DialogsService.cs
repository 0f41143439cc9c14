using System;
using System.Collections.Generic;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Dialogs registered by name and shown by name with runtime data.
    /// </summary>
    public static class DialogsService
    {
        static Dictionary<string, Type> dialogs = new Dictionary<string, Type>();

        public static void RegisterDialog(string name, Type dialogType)
        {
            dialogs[name] = dialogType;
        }

        public static DialogResult ShowAsDialog(string name, object runtimeData)
        {
            IDialog dialog = (IDialog)Activator.CreateInstance(dialogs[name]);
            dialog.SetRuntimeData(runtimeData);
            bool? result = dialog.ShowAsDialog();
            return new DialogResult(result, dialog.GetDialogData());
        }
    }

    public class DialogResult
    {
        public DialogResult(bool? result, object resultData)
        {
            Result = result;
            ResultData = resultData;
        }

        public bool? Result { get; private set; }

        /// <summary>
        /// What the dialog's GetDialogData returned, read by the names it gives.
        /// </summary>
        public dynamic ResultData { get; private set; }
    }

    /// <summary>
    /// What the file and folder dialogs hand out; public, so other assemblies can read it.
    /// </summary>
    public class DialogResultData
    {
        public string Path { get; set; }

        /// <summary>
        /// Index into the formator list the filter was built from, counted from 0.
        /// </summary>
        public int FormatorIndex { get; set; }
    }
}
