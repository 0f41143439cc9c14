using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Projects.Wireframe.PropertyGrid;
using Rennorel.Runtime;
using Rennorel.Runtime.IO;
using Style = Rennorel.Projects.Wireframe.Proj.Style;

namespace Rennorel.Projects.Wireframe.Panels
{
    /// <summary>
    /// Names a new style that takes the current values of the object the property grid shows (the
    /// first one of a list) and adds it to the current project.
    /// </summary>
    internal partial class CreateStyleDialog : Window, IDialog
    {
        object source;
        Style style;

        public CreateStyleDialog()
        {
            InitializeComponent();
        }

        // DialogResult can be set only on a window shown modally.
        bool modal;

        public bool? ShowAsDialog()
        {
            modal = true;
            return ShowDialog();
        }

        public void ShowAsWindow() => Show();

        public void SetRuntimeData(object data)
        {
            IList list = data as IList;
            source = list != null ? list[0] : data;
        }

        public object GetDialogData() => style;

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            style = new Style() { Name = txtName.Text };
            foreach (PropertyInfo pi in source.GetType().GetProperties())
            {
                if (Proj.Style.Carries(pi))
                {
                    style.StyleItems.Add(PropertyGridControl.CreateItem(pi, source));
                }
            }
            WebWireframeProject project = ProjectsFactory.CurrentProject as WebWireframeProject;
            project.Styles.Add(style);
            SavingService.SetDocumentToChangedTable(project);
            if (modal) DialogResult = true;
            else Close();
        }
    }
}
