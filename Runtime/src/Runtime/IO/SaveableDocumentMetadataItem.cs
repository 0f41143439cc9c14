/*
 * Metadata for ISaveableDocument that holds separate lists of formats for saving and for loading.
 */
using System;
using System.Collections.Generic;

namespace Rennorel.Runtime.IO
{
    public class SaveableDocumentMetadataItem : TypeMetadataItem
    {
        /// <summary>
        /// Both lists are created with the item and are exposed directly, so callers add formats to
        /// them in place.
        /// </summary>
        List<Formator> saveFormators = new List<Formator>();
        List<Formator> loadFormators = new List<Formator>();

        public override Type OwnerType { get { return typeof(ISaveableDocument); } }
        public List<Formator> SaveFormators { get { return saveFormators; } }
        public List<Formator> LoadFormators { get { return loadFormators; } }
    }
}
