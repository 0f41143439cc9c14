using System.Collections.Generic;
using System.Linq;

namespace Rennorel.Runtime.IO
{
    /// <summary>
    /// Keeps the table of changed documents. A document saved once keeps its path and formator,
    /// so SaveAll saves it again without asking.
    /// </summary>
    public static class SavingService
    {
        static List<ISaveableDocument> changedDocuments = new List<ISaveableDocument>();

        public static bool IsSomethingChanged { get { return changedDocuments.Count > 0; } }

        public static void SetDocumentToChangedTable(ISaveableDocument document)
        {
            document.Modified = true;
            if (!changedDocuments.Contains(document))
            {
                changedDocuments.Add(document);
            }
        }

        /// <summary>
        /// Changed documents that have never been saved, so have no path yet.
        /// </summary>
        public static IEnumerable<ISaveableDocument> GetYetUnsavedDocuments()
        {
            return changedDocuments.Where(d => string.IsNullOrEmpty(d.Path) || d.SelectedFormator == null).ToList();
        }

        public static void Save(ISaveableDocument document, Formator formator, string path)
        {
            document.SelectedFormator = formator;
            document.Path = path;
            formator.Save(document, path);
            document.Modified = false;
            changedDocuments.Remove(document);
        }

        public static void SaveAll()
        {
            foreach (ISaveableDocument document in changedDocuments.Except(GetYetUnsavedDocuments()).ToList())
            {
                Save(document, document.SelectedFormator, document.Path);
            }
        }

        public static void ClearChangedDocuments()
        {
            changedDocuments.Clear();
        }
    }
}
