/*
 * Keeps a most-recent-first list of up to eight document entries and stores it in a file under the
 * user's local application data. The static constructor creates the list and fills it from that
 * file on first use. AddNew reorders and trims the list in memory. SaveList writes the whole list
 * back, and LoadList replaces the list with the file's contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace Rennorel.Runtime.Documents
{
    public static class RecentDocumentsService
    {
        static ObservableCollection<RecentDocumentItem> recentDocs;
        public static ObservableCollection<RecentDocumentItem> RecentDocs { get { return recentDocs; } }

        static RecentDocumentsService()
        {
            recentDocs = new ObservableCollection<RecentDocumentItem>();
            LoadList();
        }

        /// <summary>
        /// If the item is already in the list, it moves to the front and nothing is dropped.
        /// Otherwise, when eight entries are present, the last one is removed first. For example,
        /// adding a new item to a full list of eight drops the oldest entry and puts the new item
        /// at index 0, so the count stays at eight.
        /// </summary>
        public static void AddNew(RecentDocumentItem item)
        {
            if (RecentDocs.Contains(item))
            {
                RecentDocs.Remove(item);
            }
            if (RecentDocs.Count >= 8)
            {
                RecentDocs.RemoveAt(RecentDocs.Count - 1);
            }
            RecentDocs.Insert(0, item);
        }

        public static void SaveList()
        {
            Serialization.SerializationInfo info = new Serialization.SerializationInfo();
            info.AddItem("list", RecentDocs);
            // FileMode.Create replaces any previous list. The Rennorel folder must already exist,
            // because File.Open does not create folders.
            using (Stream stream = File.Open((Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rennorel", "sketchitrecent")), FileMode.Create))
            {
                Serialization.SerializationInfo.Serialize(info, stream);
            }
        }

        public static void LoadList()
        {
            // The list is cleared before reading, so a failed load leaves it empty rather than
            // keeping old entries.
            RecentDocs.Clear();
            try
            {
                using (Stream stream = File.Open((Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rennorel", "sketchitrecent")), FileMode.Open))
                {
                    Serialization.SerializationInfo info = Serialization.SerializationInfo.Deserialize(stream);
                    // If the stored value is missing the expected collection type, the as-cast
                    // yields null and the list stays empty.
                    var list = info.Items["list"] as ObservableCollection<RecentDocumentItem>;
                    if (list != null)
                    {
                        foreach (var item in list)
                        {
                            RecentDocs.Add(item);
                        }
                    }
                }
            }
            catch { }
        }
    }
}
