/*
 * A dialog that generates filler text of a chosen word count and copies it to the clipboard.
 * Through IDialog it takes no input data and returns none.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.Dialogs
{
    /// <summary>
    /// Interaction logic for LoremIpsumGenerator.xaml
    /// </summary>
    internal partial class LoremIpsumGenerator : Window, IDialog
    {
        public LoremIpsumGenerator()
        {
            InitializeComponent();
            // Owning the dialog to the main window keeps it above that window.
            this.Owner = Application.Current.MainWindow;
            GenerateLorem();
        }

        private void GenerateLorem()
        {
            int count = 100;
            // TryParse sets count to 0 on failure, so the fallback restores 100; an empty box
            // therefore yields 100 words.
            if (!int.TryParse(txtWordCount.Text, out count)) count = 100;
            txtLorem.Text = LoremIpsum.GetText(count);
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
            
        }

        public object GetDialogData()
        {
            return null;
        }

        #endregion

        private void btnGenerate_Click(object sender, RoutedEventArgs e)
        {
            GenerateLorem();
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(txtLorem.Text);
        }

        private void txtWordCount_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int i = 0;
            // Any typed text that does not parse as an integer is rejected, so a lone "-" or "+"
            // cannot be entered.
            if (!int.TryParse(e.Text, out i)) e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The window closes without setting a dialog result.
            this.Close();
        }
    }
}
