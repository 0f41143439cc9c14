/*
 * Code-behind for a user control that only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.UI
{
    public partial class PanelHost : UserControl
    {
        public PanelHost()
        {
            InitializeComponent();
        }
    }
}
