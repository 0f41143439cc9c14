/*
 * A dialog that lists AnnotationsDB's fields and adds or removes them, marking the project given
 * to SetRuntimeData as changed after each edit. Field editing is begun in the constructor, and
 * GetDialogData returns no data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;

namespace Rennorel.Projects.Wireframe.Dialogs
{
    /// <summary>
    /// Adds and removes annotation fields; AnnotationsDB applies each change to its table at once.
    /// </summary>
    internal partial class AnnotationsViewEditor : Window, IDialog
    {
        WebWireframeProject project;

        public AnnotationsViewEditor()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            AnnotationsDB.BeginFieldsEditing();
            lbFields.ItemsSource = AnnotationsDB.Fields;
        }

        #region IDialog Members

        public bool? ShowAsDialog()
        {
            return this.ShowDialog();
        }

        public void ShowAsWindow()
        {
            this.Show();
        }

        public void SetRuntimeData(object data)
        {
            project = data as WebWireframeProject;
        }

        public object GetDialogData()
        {
            return null;
        }

        #endregion

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The name is trimmed first, so " priority " counts as a duplicate of an existing
            // Priority field under the case-insensitive check.
            string name = txtName.Text.Trim();
            // The table refuses a second column of the same name.
            if (name.Length == 0 || name == AnnotationsDB.OBJECT_REFERENCE_COLUMN_NAME
                || AnnotationsDB.Fields.Any(f => string.Equals(f.ColumnName, name, StringComparison.OrdinalIgnoreCase)))
                return;

            AnnotationDataColumn column = new AnnotationDataColumn(name, typeof(AnnotationItem)) { ValueType = typeof(string) };
            // Index 0 keeps a string field, 1 makes a date field, and 2 makes a list field whose
            // values come from the comma-separated text; for example "High, Low,," gives High and
            // Low.
            if (cbType.SelectedIndex == 1)
            {
                column.ValueType = typeof(DateTime);
            }
            else if (cbType.SelectedIndex == 2)
            {
                column.ValueType = typeof(ObservableCollection<string>);
                column.ValuesCollection = new ObservableCollection<string>(txtValues.Text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()));
            }
            AnnotationsDB.Fields.Add(column);
            SavingService.SetDocumentToChangedTable(project);
            // The inputs are cleared only after a successful add, so a refused name stays in the
            // box.
            txtName.Text = string.Empty;
            txtValues.Text = string.Empty;
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            AnnotationDataColumn column = lbFields.SelectedItem as AnnotationDataColumn;
            if (column != null)
            {
                // The selected field is removed as soon as the button is clicked, with no prompt.
                AnnotationsDB.Fields.Remove(column);
                SavingService.SetDocumentToChangedTable(project);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
