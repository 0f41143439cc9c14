/*
 * Shows the trial-period panel. The constructor reads the days left from the License and shows
 * either a countdown with a continue button or an expired state that turns off the main window's
 * keyboard. The buttons close the overlay through LicensingService, open the purchase page, or
 * collect a license owner in a modal dialog. When that owner validates, the overlay closes and the
 * result goes to MainWindow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace Rennorel.Licensing
{
    /// <summary>
    /// Interaction logic for TrialVersionForm.xaml
    /// </summary>
    public partial class TrialVersionForm : UserControl
    {
        License license;

        internal TrialVersionForm(License license)
        {
            InitializeComponent();
            this.license = license;
            var daysLeft = license.GetCurrentDaysLeft();

            if (daysLeft >= 0)
            {
                // Two-digit format, so 7 days shows as "07".
                txtDaysLeft.Text = daysLeft.ToString("00");
                this.btnContinueTrial.Visibility = Visibility.Visible;
            }
            else
            {
                var window = Application.Current.MainWindow as MainWindow;
                window.TurnOffKeyboard();
                this.txtDaysLeft.Text = "00";
                this.txtExpired.Text = "The trial version expired.";
            }
        }

        private void btnContinueTrial_Click(object sender, RoutedEventArgs e)
        {
            LicensingService.CloseTrialOverlay();
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://shop.example/buy");
        }

        private void btnEnterLicense_Click(object sender, RoutedEventArgs e)
        {
        
            var licenseWindow = new LicenseKeyDialog();
            licenseWindow.Owner = System.Windows.Application.Current.MainWindow;

            if (licenseWindow.ShowDialog() == true)
            {
                // A non-null result counts as a valid license; null leaves the trial panel open.
                var isValid = LicensingService.DoLicense(licenseWindow.txtLincenseOwner.Text, false);

                if (isValid != null)
                {
                    LicensingService.CloseTrialOverlay();
                    var window = Application.Current.MainWindow as MainWindow;
                    window.LicenseValidated(isValid);
                }
            }
        }
    }
}
