/*
 * Applies one value to a named public property, by reflection, on either the grid item's single
 * linked object or each object in its link collection, and lets that change be undone and redone.
 * Execute records each target's previous value before writing it. Undo writes those recorded
 * values back, and Redo writes the new value again. Undo and Redo also copy the value into the
 * grid item, which Execute does not. All three end by marking the current project as changed. Undo
 * relies on Execute having run first, since only Execute records the previous values.
 */
using System;
using System.Collections.Generic;
using Rennorel.Runtime;
using Rennorel.Projects;
using Rennorel.Runtime.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace Rennorel.Projects.Wireframe.PropertyGrid.Cmds
{
    public class PublicPropertyChangedCommand : Command
    {
        private PropertyGridItem item;
        /// <summary>
        /// Value read from the single ItemLink just before Execute overwrites it; stays null if no
        /// public property named propertyName exists.
        /// </summary>
        private object oldValue;
        // One previous value per selected element, for Undo.
        private Dictionary<object, object> oldValues = new Dictionary<object, object>();
        private object newValue;
        private string propertyName;

        /// <summary>
        /// The value is only stored here; no property changes until Execute runs.
        /// </summary>
        public PublicPropertyChangedCommand (PropertyGridItem item, string propertyName, Object value)
        {
            this.Title = "Property changed";
            this.item = item;
            this.propertyName = propertyName;
            this.newValue = value;
        }

        public override void Execute()
        {
            // ItemLink takes precedence: when it is set, ItemLinkColl is not touched.
            if (item.ItemLink != null)
            {
                // Matching is by exact, case-sensitive name over public properties; if none
                // matches, nothing is written and only the changed mark below applies.
                foreach(var property in item.ItemLink.GetType().GetProperties())
                {
                    if (property.Name == propertyName)
                    {
                        oldValue = property.GetValue(item.ItemLink, null);
                        property.SetValue(item.ItemLink, newValue, null);
                    }
                }
            }
            else
            {
                foreach(var link in item.ItemLinkColl)
                {
                    foreach (var property in link.GetType().GetProperties())
                    {
                        if (property.Name == propertyName)
                        {
                            oldValues[link] = property.GetValue(link, null);
                            property.SetValue(link, newValue, null);
                        }
                    }
                }
            }
            // The as-cast yields null when the current project is not an ISaveableDocument.
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }

        public override void Undo()
        {
            if (item.ItemLink != null)
            {
                foreach(var property in item.ItemLink.GetType().GetProperties())
                {
                    if (property.Name == propertyName)
                    {
                        // The flag is raised only around the property write and the update of
                        // item.Value, then cleared.
                        item.IsUndoOrRedoing = true;
                        property.SetValue(item.ItemLink, oldValue, null);
                        item.Value = oldValue;
                        item.IsUndoOrRedoing = false;
                    }
                }
            }
            else
            {
                // Each link needs an entry recorded by Execute; a link added to the collection
                // since then has no key, and the indexer throws.
                foreach(var link in item.ItemLinkColl)
                {
                    foreach(var property in link.GetType().GetProperties())
                    {
                        if (property.Name == propertyName)
                        {
                            item.IsUndoOrRedoing = true;
                            property.SetValue(link, oldValues[link], null);
                            // item.Value ends with the last link's value: if link A held 1 and
                            // link B held 2, it shows 2 after Undo.
                            item.Value = oldValues[link];
                            item.IsUndoOrRedoing = false;
                        }
                    }
                }
            }
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }

        /// <summary>
        /// Unlike Execute, Redo also pushes newValue into item.Value.
        /// </summary>
        public override void Redo()
        {
            if (item.ItemLink != null)
            {
                foreach(var property in item.ItemLink.GetType().GetProperties())
                {
                    if (property.Name == propertyName)
                    {
                        item.IsUndoOrRedoing = true;
                        property.SetValue(item.ItemLink, newValue, null);
                        item.Value = newValue;
                        item.IsUndoOrRedoing = false;
                    }
                }
            }
            else
            {
                foreach(var link in item.ItemLinkColl)
                {
                    foreach(var property in link.GetType().GetProperties())
                    {
                        if (property.Name == propertyName)
                        {
                            item.IsUndoOrRedoing = true;
                            property.SetValue(link, newValue, null);
                            item.Value = newValue;
                            item.IsUndoOrRedoing = false;
                        }
                    }
                }
            }
            SavingService.SetDocumentToChangedTable(ProjectsFactory.CurrentProject as ISaveableDocument);
        }
    }
}
