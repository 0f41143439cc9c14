/*
 * Base for file formats, each giving an extension and a file-dialog filter entry. Save and Load
 * forward to protected overrides, which do nothing unless a subclass replaces them.
 * BuildFilterString joins the filters of several formats into one dialog filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rennorel.Runtime.IO
{
    public abstract class Formator
    {
        public abstract string Extension { get; }

        public abstract string FilterString { get; }

        string fileName;
        public string Filename { get { return fileName; } protected set { fileName = value; } }

        public void Save(ISaveableDocument document, string path = "") { SaveOverride(document, path); }
        protected virtual void SaveOverride(ISaveableDocument document, string path) { }

        public void Load(string path) { LoadOverride(path); }
        protected virtual void LoadOverride(string path) { }

        /// <summary>
        /// Each filter is followed by "|", and the final trailing "|" is then removed, so at least
        /// one format must be passed. For example, the filters "A|*.a" and "B|*.b" give
        /// "A|*.a|B|*.b".
        /// </summary>
        public static string BuildFilterString(Formator[] formats)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Formator f in formats)
            {
                sb.Append(f.FilterString + "|");
            }
            sb = sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
    }
}
