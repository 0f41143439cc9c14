using System.Windows;
using System.Windows.Controls;

namespace Rennorel.UI
{
    /// <summary>
    /// Interaction logic for PanelItemHost.xaml
    /// </summary>
    public partial class PanelItemHost : UserControl
    {
        /// <summary>
        /// Its Expander is public as ContentArea for other classes.
        /// </summary>
        public PanelItemHost()
        {
            InitializeComponent();
        }
    }
}
