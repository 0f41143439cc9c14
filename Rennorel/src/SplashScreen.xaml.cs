using System;
using System.Windows;

namespace Rennorel
{
    /// <summary>
    /// The program's own splash window; once shown it starts App.Boot.
    /// </summary>
    public partial class SplashScreen : Window
    {
        private StartupEventArgs startupArgs;

        public SplashScreen(StartupEventArgs e)
        {
            InitializeComponent();
            startupArgs = e;
        }

        /// <summary>
        /// Called from the boot thread.
        /// </summary>
        public void UpdateBootStatus(string status)
        {
            Dispatcher.Invoke((Action)(() => txtBootStatus.Text = status));
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Boot may run only once.
            ContentRendered -= Window_ContentRendered;
            ((App)Application.Current).Boot(startupArgs);
        }
    }
}
