/*
 * A modal window for typing a licence key.
 */
using System.Windows;

namespace Rennorel.Licensing
{
    public partial class LicenseKeyDialog : Window
    {
        public LicenseKeyDialog()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting this closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
