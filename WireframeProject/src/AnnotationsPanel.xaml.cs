/*
 * Shows the annotations of one selected sketch item as an editable list and keeps the project's
 * changed state in step with edits. Setting ObjectToShow rebuilds InternalSource from
 * AnnotationsDB, the view binds to that collection, and AnnotationsSelector picks a cell template
 * for each entry by its column's value type. The button opens the editor dialog registered in the
 * constructor and then rebuilds the list, so the list shows whatever the dialog changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Runtime.IO;
using Rennorel.Projects.Wireframe.Proj.Annotations;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe
{
    /// <summary>
    /// Interaction logic for AnnotationsPanel.xaml
    /// </summary>
    internal partial class AnnotationsPanel : UserControl
    {       
        WebWireframeProject project;
        /// <summary>
        /// The setter clears and refills this one instance instead of replacing it, so a binding to
        /// InternalSource keeps seeing each change.
        /// </summary>
        protected ObservableCollection<AnnotationItem> internalSource = new ObservableCollection<AnnotationItem>();

        object objectToShow;
        public object ObjectToShow
        {
            get { return objectToShow; }
            set
            {
                objectToShow = value;
                internalSource.Clear();

                // A non-null object that is not a SketchItemBase leaves the list empty. For a
                // sketch item, AnnotationsDB.AddNewObject is called before its annotations are
                // read, and only the AnnotationItem entries of ItemArray are listed.
                if (value != null) if (value is SketchItemBase)
                {
                    AnnotationsDB.AddNewObject(value);

                        foreach (var item in (AnnotationsDB.GetObjectAnnotations(value).ItemArray))
                        {
                            if (item is AnnotationItem)
                            {
                                internalSource.Add(item as AnnotationItem);
                            }
                        }
                }
                // Focusable is only ever switched off here; nothing in this class turns it back
                // on.
                if (value == null) Focusable = false;
            }
        }

        public ObservableCollection<AnnotationItem> InternalSource
        {
            get { return internalSource; }
        }

        public AnnotationsPanel(WebWireframeProject project)
        {
            this.project = project;
            InitializeComponent();
            DialogsService.RegisterDialog("AnnotationsViewEditor", typeof(Dialogs.AnnotationsViewEditor));
        }

        private void lvItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection on every change keeps the list from holding a selected row,
            // while values are still edited in their cells.
            lvItems.SelectedIndex = -1;
        }

        private void lvItems_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double allColumnSize = lvItems.ActualWidth - 10; // leaves room for a vertical scrollbar

            // Below 11 pixels of width there is nothing to size, so the columns keep their widths.
            // For an ActualWidth of 300, every column is set to 290.
            if (allColumnSize < 1) return;

            foreach (GridViewColumn gvc in (lvItems.View as GridView).Columns)
            {
                gvc.Width = allColumnSize;
            }            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogsService.ShowAsDialog("AnnotationsViewEditor", project);

            // Assigning the same object again runs the setter, which rebuilds the list from
            // AnnotationsDB once the dialog call has returned.
            object temp = ObjectToShow;
            ObjectToShow = temp;
        }

        private void Value_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Any edit in an annotation cell marks the project as changed so it gets saved, and
            // the item's mark shows whether it still has annotations.
            SavingService.SetDocumentToChangedTable(project);
            // Objects that are not sketch items have no mark to refresh.
            SketchItemBase item = objectToShow as SketchItemBase;
            if (item != null)
            {
                item.RefreshAnnotationMark();
            }
        }
    }

    public class AnnotationsSelector : DataTemplateSelector
    {
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate DateTemplate { get; set; }
        public DataTemplate ListTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            AnnotationItem annotItem = item as AnnotationItem;

            if (annotItem != null)
            {
                // Templates are matched by exact type equality on the column's ValueType. Any
                // other type, or an item that is not an AnnotationItem, falls back to
                // StringTemplate.
                if (annotItem.InternalColumn.ValueType == typeof(string))
                {
                    return StringTemplate;
                }
                if (annotItem.InternalColumn.ValueType == typeof(DateTime))
                {
                    return DateTemplate;
                }
                if (annotItem.InternalColumn.ValueType == typeof(ObservableCollection<string>))
                {
                    return ListTemplate;
                }
            }
            return StringTemplate;
        }
    }
}
