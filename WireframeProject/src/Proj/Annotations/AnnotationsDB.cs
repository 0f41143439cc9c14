using Rennorel.Projects.Designers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Rennorel.Projects.Wireframe.Proj.Annotations
{
    /// <summary>
    /// Static class contains information about annotations
    /// </summary>
    public static class AnnotationsDB
    {
        internal const string OBJECT_REFERENCE_COLUMN_NAME = "_object_ref";

        private static DataTable dataTable = new DataTable();
        private static bool suppressSyncing = false;

        internal static void InitAnnotationsDB()
        {
            dataTable.Columns.Add(new DataColumn(OBJECT_REFERENCE_COLUMN_NAME, typeof(WeakReference)));
            dataTable.Columns.Add(new AnnotationDataColumn("Description", typeof(AnnotationItem)) { ValueType = typeof(string) });
            dataTable.Columns.Add(new AnnotationDataColumn("Status", typeof(AnnotationItem)) { ValueType = typeof(ObservableCollection<string>), ValuesCollection = new ObservableCollection<string>() { "To approve", "Approved" } });
            dataTable.Columns.Add(new AnnotationDataColumn("Release Date", typeof(AnnotationItem)) { ValueType = typeof(DateTime) });

            BeginFieldsEditing();
            Fields.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(fields_CollectionChanged);
        }

        private static void fields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (suppressSyncing)
                return;

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (var dataColumnToRemove in e.OldItems)
                    if (dataColumnToRemove is AnnotationDataColumn)
                        dataTable.Columns.Remove(dataColumnToRemove as AnnotationDataColumn);
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var dataColumnToAdd in e.NewItems)
                {
                    if (dataColumnToAdd is AnnotationDataColumn)
                    {
                        AnnotationDataColumn addedColumn = dataColumnToAdd as AnnotationDataColumn;
                        addedColumn.DefaultValue = null; //dodanie pola zamula DataTable

                        dataTable.Columns.Add(addedColumn);
                        foreach (var row in dataTable.Rows)
                        {
                            DataRow dataRow = row as DataRow;
                            dataRow.SetField<AnnotationItem>(addedColumn, new AnnotationItem() { InternalColumn = addedColumn });
                        }
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                List<DataColumn> toRemove = new List<DataColumn>();
                foreach (var item in dataTable.Columns)
                    if (item is AnnotationDataColumn)
                        toRemove.Add(item as AnnotationDataColumn);
                foreach (DataColumn itemToRemove in toRemove)
                    dataTable.Columns.Remove(itemToRemove);
            }
        }

        private static ObservableCollection<AnnotationDataColumn> fields = new ObservableCollection<AnnotationDataColumn>();
        /// <summary>
        /// Get and edit fields (columns) of annotations. Do not edit normally using this control. To edit fields use BeginFieldsEditing(), end edit to save changes.
        /// </summary>
        public static ObservableCollection<AnnotationDataColumn> Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// Begins editing mode of fields
        /// </summary>
        public static void BeginFieldsEditing()
        {
            suppressSyncing = true;

            fields.Clear();
            foreach (var item in dataTable.Columns)
                if (item is AnnotationDataColumn)
                    fields.Add(item as AnnotationDataColumn);

            suppressSyncing = false;
            
        }
        /// <summary>
        /// Adds new object to Annotations database. New object has null Values set.
        /// </summary>
        /// <param name="obj">Wireframe object that will be associated with annotations</param>
        public static void AddNewObject(object obj)
        {
            if (!ContainsObject(obj))
            {
                List<object> row = new List<object>();
                row.Add(new WeakReference(obj));

                bool isFirst = true;
                foreach (var item in dataTable.Columns)
                {
                    if (isFirst)
                        isFirst = false;
                    else
                    {
                        AnnotationDataColumn adc = item as AnnotationDataColumn;
                        row.Add(new AnnotationItem() { InternalColumn = adc });
                    }
                }
                dataTable.Rows.Add(row.ToArray());
            }
        }
        /// <summary>
        /// Initialize annotations directly for object
        /// </summary>
        /// <param name="obj">Wireframe object which will be associated with the Annotations</param>
        /// <param name="sortedValues">Values associating to the specified Annotations as the same order as the columns</param>
        public static void SetObjectAnnotations(object obj, params object[] sortedValues)
        {
            if (ContainsObject(obj))
            {
                DataRow dataRow = GetObjectAnnotations(obj);
                int i = 0;
                foreach (var item in dataRow.ItemArray)
                {
                    if (!(item is WeakReference))
                    {
                        (item as AnnotationItem).Value = sortedValues[i];
                        i++;
                    }
                    
                }
            }
        }
        /// <summary>
        /// Indicates whether object exists in Annotations database
        /// </summary>
        /// <param name="obj">Wireframe object which is taken into consideration</param>
        /// <returns>True if object exists in Annotations database</returns>
        public static bool ContainsObject(object obj)
        {
            foreach (var item in dataTable.Rows)
            {
                DataRow dataRow = item as DataRow;
                if (dataRow != null)
                    if ((dataRow[OBJECT_REFERENCE_COLUMN_NAME] as WeakReference).Target == obj)
                        return true;
            }
            return false;
        }

        public static DataRow GetObjectAnnotations(object obj)
        {
            foreach (var item in dataTable.Rows)
            {
                DataRow dataRow = item as DataRow;
                if (dataRow != null)
                    if ((dataRow[OBJECT_REFERENCE_COLUMN_NAME] as WeakReference).Target == obj)
                        return dataRow;
            }
            return null;
        }

        public static List<DataRow> GetAllAnnotations()
        {
            List<DataRow> allAnnotations = new List<DataRow>();

            foreach (var item in dataTable.Rows)
                allAnnotations.Add(item as DataRow);

            return allAnnotations;
        }
        /// <summary>
        /// Clears datatable used to store annotations
        /// </summary>
        public static void Clear()
        {
            
            fields.Clear();

            dataTable.Clear();
            dataTable.Rows.Clear();
            dataTable.Columns.Clear();

            // we work with ref so we are forced to create new datatable :o
            dataTable = new DataTable();
            fields.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(fields_CollectionChanged);
        }

        internal static void SaveToHdd(System.IO.Stream context)
        {
            //Version 1.0
            //saving fields with types
            XDocument xml = new XDocument();
            XElement annotations = new XElement("Annotations");
            xml.Add(annotations);

            XElement xfields = new XElement("Fields");

            bool isFirst = true;
            foreach ( var item in dataTable.Columns )
            {
                if (isFirst)
                    isFirst = false;
                else
                {
                    AnnotationDataColumn dc = item as AnnotationDataColumn;
                    if (item is AnnotationDataColumn)
                    {
                        XElement xfield = new XElement("Field");
                        xfield.Add(new XAttribute("Name", dc.ColumnName));
                        xfield.Add(new XAttribute("Type", dc.ValueType.AssemblyQualifiedName));

                        //serializing fields of one different type than string - observablecollection
                        if (dc.ValueType == typeof(ObservableCollection<string>))
                        {
                            XElement xvalues = new XElement("Values");
                            foreach (var val in dc.ValuesCollection as ObservableCollection<string>)
                            {
                                XElement xval = new XElement("Val");
                                xval.Add(val);
                                xvalues.Add(xval);
                            }

                            xfield.Add(xvalues);
                        }

                        xfields.Add(xfield);
                    }
                }
                
            }

            annotations.Add(xfields);
            

            xml.Save(context);
        }

        internal static void LoadFromHddVersion_1_0(System.IO.Stream annotationsStream)
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            XDocument xml;
            using (XmlReader reader = XmlReader.Create(annotationsStream, readerSettings))
                xml = XDocument.Load(reader);

            XElement root = xml.Root;

            XElement xfields = root.Element("Fields");

            BeginFieldsEditing();
            Fields.Clear();

            //load fields
            foreach (var xfield in xfields.Elements("Field"))
            {
                string colName = (string)xfield.Attribute("Name");
                Type type = Type.GetType((string)xfield.Attribute("Type"));
                if (type == null)
                    throw new Exception("Annotations loading error");

                if (type != typeof(ObservableCollection<string>))
                {
                    AnnotationDataColumn column = new AnnotationDataColumn(colName, typeof(AnnotationItem)) { ValueType = type };
                    Fields.Add(column);
                }
                else
                {
                    XElement xvalues = xfield.Element("Values");
                    if (xvalues == null)
                        throw new Exception("Annotations - it's collection but it has no values");

                    ObservableCollection<string> valuesCollection = new ObservableCollection<string>();
                    foreach (var xval in xvalues.Elements("Val"))
                        valuesCollection.Add(xval.Value);

                    AnnotationDataColumn column = new AnnotationDataColumn(colName, typeof(AnnotationItem)) { ValueType = type, ValuesCollection = valuesCollection };
                    Fields.Add(column);
                }

            }           
            
        }
    }
}
