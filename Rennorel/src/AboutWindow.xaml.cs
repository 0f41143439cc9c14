/*
 * Fills the About window's version text from App.ApplicationVersion, with "Version " in front.
 */
using System.Windows;

namespace Rennorel
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            txtVersion.Text = "Version " + App.ApplicationVersion;
        }
    }
}
