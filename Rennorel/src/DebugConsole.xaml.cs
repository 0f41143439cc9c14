/*
 * Shows the shared DevConsole.Writes collection in a list and keeps it scrolled to the newest
 * entry. The constructor binds the list and subscribes to its change notifications, and each
 * change scrolls the list's inner ScrollViewer to the bottom. Closing only hides the window and
 * clears DevConsole.IsShown, so the same instance can be shown again. The button empties the
 * shared collection.
 */
using System.Windows;

namespace Rennorel
{
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Rennorel.Runtime;
    /// <summary>
    /// Interaction logic for DebugConsole.xaml
    /// </summary>
    public partial class DebugConsole : Window
    {
        public DebugConsole()
        {
            this.InitializeComponent();
            this.console.ItemsSource = DevConsole.Writes;
            // The cast requires the bound collection to implement INotifyCollectionChanged, or the
            // constructor throws.
            var content = (INotifyCollectionChanged)this.console.Items.SourceCollection;
            content.CollectionChanged += this.data_CollectionChanged;
        }
        
        void data_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The list may not contain a ScrollViewer yet, so a null result means the scroll is
            // skipped.
            ScrollViewer scrollViewer = UIHelpers.FindVisualChild<ScrollViewer>(console);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToBottom();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            DevConsole.IsShown = false;
            this.Visibility = System.Windows.Visibility.Hidden;
            e.Cancel = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DevConsole.Writes.Clear();
        }
    }
}
