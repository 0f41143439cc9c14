using System;

namespace Rennorel.Runtime.Documents
{
    /// <summary>
    /// An entry of the recent documents list; two entries with the same path are equal.
    /// </summary>
    [Serializable]
    public class RecentDocumentItem
    {
        public string FullPath { get; set; }
        public string Name { get; set; }
        public string FormatorType { get; set; }

        public override bool Equals(object obj)
        {
            RecentDocumentItem other = obj as RecentDocumentItem;
            return other != null && string.Equals(FullPath, other.FullPath, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return FullPath == null ? 0 : FullPath.ToLowerInvariant().GetHashCode();
        }
    }
}
