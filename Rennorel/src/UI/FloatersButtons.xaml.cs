using System.Windows;
using System.Windows.Controls;

namespace Rennorel.UI
{
    /// <summary>
    /// Interaction logic for FloatersButtons.xaml
    /// </summary>
    public partial class FloatersButtons : UserControl
    {
        /// <summary>
        /// The control has no behaviour beyond loading its empty grid.
        /// </summary>
        public FloatersButtons()
        {
            InitializeComponent();
        }
    }
}
