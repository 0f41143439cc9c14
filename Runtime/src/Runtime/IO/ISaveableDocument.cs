namespace Rennorel.Runtime.IO
{
    /// <summary>
    /// Stores all important information about a modified/saveable Document
    /// </summary>
    public interface ISaveableDocument
    {
        /// <summary>
        /// Gets set or read the Modified state that might have changes
        /// </summary>
        bool Modified { get; set; }

        /// <summary>
        /// Gets set or read the Formator that is used to save the file
        /// </summary>
        Formator SelectedFormator { get; set; }

        /// <summary>
        /// Gets set or read the Path of where the File is stored
        /// </summary>
        string Path { get; set; }
    }
}
