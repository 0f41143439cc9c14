/*
 * Lets the user switch between toolbar sets. The combo box lists the Panel objects in Items, and
 * selecting one clears the toolbar area and fills it with that Panel's Toolbars. The mouse wheel
 * steps through the list, and a change to the watched text block's enabled state is copied onto
 * the shown toolbars. After Items is cleared, its next change selects the first entry again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Rennorel.Projects.Designers.UI.Interop;
using System.Collections.ObjectModel;

namespace Rennorel.UI
{
    /// <summary>
    /// Interaction logic for TabbedBars.xaml
    /// </summary>
    public partial class TabbedBars : UserControl
    {
        private ObservableCollection<Rennorel.Projects.Designers.UI.Interop.Panel> items = new ObservableCollection<Rennorel.Projects.Designers.UI.Interop.Panel>();

        public TabbedBars()
        {
            InitializeComponent();
            this.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            // The combo box shows the observable Items directly, so added or removed panels appear
            // in it without further code.
            cbToolBars.ItemsSource = this.Items;
            cbToolBars.SelectedIndex = 0;
        }

        /// <summary>
        /// Set when Items is cleared, and consumed by the next non-reset change.
        /// </summary>
        private bool wasCleared;

        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
          
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                wasCleared = true;
                return;
            }

            // After a Clear the combo box has no selection; when the first new panel arrives,
            // index 0 selects it so its toolbars show.
            if (wasCleared)
            {
                cbToolBars.SelectedIndex = 0;
                wasCleared = false;
            }
        }

        public ObservableCollection<Rennorel.Projects.Designers.UI.Interop.Panel> Items
        {
            get
            {
                return items;
            }
        }

        public int SelectedTab
        {
            get
            {
                // No selection (-1) reads as 0, so callers get a non-negative index.
                if (cbToolBars.SelectedIndex == -1)
                    return 0;

                return cbToolBars.SelectedIndex;
            }
            set
            {
                cbToolBars.SelectedIndex = value;
            }
        }

        private void ComboBox_MouseEnter(object sender, MouseEventArgs e)
        {
            
        }

        private void cbToolBars_MouseMove(object sender, MouseEventArgs e)
        {
          
        }

        private void cbToolBars_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbToolBars.SelectedItem as Projects.Designers.UI.Interop.Panel;

            // The previous panel's toolbars are removed first, so only the selected panel's
            // toolbars remain; with no selection the area stays empty.
            toolbarsPanel.Children.Clear();

            if (item != null)
            {
                foreach (var i in item.Toolbars)
                {
                    toolbarsPanel.Children.Add(i);
                    // Taken off first, so a toolbar shown again keeps one handler.
                    i.Loaded -= new RoutedEventHandler(t_Loaded);
                    i.Loaded += new RoutedEventHandler(t_Loaded);
                    i.Focus();
                }
            }
        }

        void t_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

       

        private void TextBlock_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
           
            var item = cbToolBars.SelectedItem as Projects.Designers.UI.Interop.Panel;

            if (item != null)
            {
                foreach (var i in item.Toolbars)
                {
                    i.IsEnabled = (bool)e.NewValue;
                }
            }

        }

        private void cbToolBars_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Negative Delta (wheel toward the user) moves to the next panel and positive to the
            // previous, without wrapping; with three panels at index 2, scrolling down stays at 2.
            if (e.Delta < 0)
            {
                if (cbToolBars.SelectedIndex < cbToolBars.Items.Count - 1)
                {
                    cbToolBars.SelectedIndex += 1;
                }
            }
            else
            {
                if (e.Delta > 0)
                {
                    if (cbToolBars.SelectedIndex > 0)
                    {
                        cbToolBars.SelectedIndex -= 1;
                    }
                }
            }
        }
    }
}
