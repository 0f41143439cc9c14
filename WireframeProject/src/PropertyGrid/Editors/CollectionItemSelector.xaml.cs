#region - [ using ] -


using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Rennorel.Runtime;

#endregion

namespace Rennorel.Projects.Wireframe.PropertyGrid.Editors
{
  #region - [[ C o l l e c t i o n I t e m S e l e c t o r ]] -

  public partial class CollectionItemSelector : Window, IDialog
  {
    /// <summary> Constructor </summary>
    public CollectionItemSelector()
    {
      InitializeComponent();
    }

    // DialogResult can be set only on a window shown modally.
    bool modal;

    /// <summary> Show dialog with this property editor </summary>
    public bool? ShowAsDialog()
    {
      modal = true;
      return ShowDialog();
    }

    /// <summary> Show as window with property editor </summary>
    public void ShowAsWindow() => Show();

    /// <summary> Set runtime data </summary>
    public void SetRuntimeData(object data)
    {
      CollectionLoader loader = data as CollectionLoader;
      // Data that is not a CollectionLoader is ignored, which leaves the list unbound and empty.
      if (loader != null) this.DataContext = loader();
    }

    /// <summary> Return data for this dialog </summary>
    public object GetDialogData() => lbItems.SelectedItem;

    private void lbItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Only a double-click on an item's text confirms, so clicks on the scrollbar or empty list
      // area do not close the dialog. This relies on items showing as plain text through the
      // default template.
      if (e.OriginalSource.GetType() == typeof(TextBlock))
      {
        btnSave_Click(null, new RoutedEventArgs());
      }
    }
    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes a dialog shown modally and makes ShowAsDialog return true.
      if (modal) this.DialogResult = true;
      this.Close();
    }
  }
  #endregion

}
