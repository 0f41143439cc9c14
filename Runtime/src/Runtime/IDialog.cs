using System;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Interface for Dialog or Window
    /// </summary>
    public interface IDialog
    {
        /// <summary>
        /// Shows Dialog as a dialog to the Owner Window
        /// </summary>
        Nullable<bool> ShowAsDialog();

        /// <summary>
        /// Shows Dialog as a normal window
        /// </summary>
        void ShowAsWindow();

        /// <summary>
        /// Set the data
        /// </summary>
        /// <param name="data">Data that has to be saved</param>
        void SetRuntimeData(object data);

        /// <summary>
        /// Get the data
        /// </summary>
        /// <returns>result</returns>
        object GetDialogData();
    }
}
