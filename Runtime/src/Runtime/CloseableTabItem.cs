/*
 * Tab header that pairs a title text with a close button, which shows only while the tab is
 * hovered or selected and more than one visible tab is open in TabsService. Clicking the button
 * raises Closing once. TabsService handles that event by unhooking the content and removing the
 * tab, and it calls HideCloseButton when a single tab remains.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Rennorel.Runtime.Controls;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Represents a closeable custom tab item below the toolbar
    /// </summary>
    public class CloseableTabItem : TabItem
    {
        TextBlock tabName;
        CloseableTabItemCloseButton btnClose;

        public CloseableTabItem(string name)
        {
            // The header must be built first, because it creates tabName and btnClose, which the
            // mouse handlers, Title and the selection overrides all use.
            this.Header = CreateCloseableTab(name);

            this.MouseEnter += new MouseEventHandler(CloseableTabItem_MouseEnter);
            this.MouseLeave += new MouseEventHandler(CloseableTabItem_MouseLeave);
        }

        internal void HideCloseButton()
        {
            btnClose.Visibility = Visibility.Hidden;
        }

        void CloseableTabItem_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!IsSelected) btnClose.Visibility = Visibility.Hidden; //Hide close button when not selected
        }

        /// <summary>
        /// Only visible tabs are counted, so with one open tab hovering never shows the button.
        /// </summary>
        void CloseableTabItem_MouseEnter(object sender, MouseEventArgs e)
        {
            if (TabsService.OpenItems.Count() > 1) //if theres more than 1 tab
            {
                btnClose.Visibility = Visibility.Visible; //Show close button           
            }
        }

        /// <summary>
        /// The setter writes both the header TextBlock and TitleProperty, but the getter reads only
        /// the property, which stays at its empty default until Title is assigned.
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                tabName.Text = value;
                SetValue(TitleProperty, value);
            }
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);

            if (TabsService.OpenItems.Count() > 1)
            {
                btnClose.Visibility = Visibility.Visible;
            }
            else
            {
                btnClose.Visibility = Visibility.Hidden;
            }

            // Moves focus to the hosted control, which TabsService places as the first child of a
            // Grid; any failure here, such as non-Grid content or an empty Grid, is swallowed.
            try
            {
                (Content as Grid).Children[0].Focus();
            }
            catch //Just in case its not a user control for some reason to prevent a crash
            {
            }
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);

            btnClose.Visibility = Visibility.Hidden;
        }

        private object CreateCloseableTab(string name)
        {
            var panel = new StackPanel() { Orientation = Orientation.Horizontal };

            tabName = new TextBlock() { Text = name };
            btnClose = new CloseableTabItemCloseButton()
                           {
                               HorizontalAlignment = HorizontalAlignment.Right,
                               Width = 19,
                               Height = 19,
                               Margin = new Thickness(7, 0, 0, 0),
                           };

            btnClose.Click += new EventHandler(btnClose_Click);
            btnClose.Visibility = Visibility.Hidden; //Off by default

            panel.Children.Add(tabName);
            panel.Children.Add(btnClose);

            return panel;
        }

        /// <summary>
        /// Unsubscribes after raising Closing, so later clicks on the same button raise nothing.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            OnClosing();
            btnClose.Click -= new EventHandler(btnClose_Click);
        }

        #region Events


        public event EventHandler Closing;

        /// <summary>
        /// Raises Closing with no event data; with no subscribers, a click has no effect.
        /// </summary>
        private void OnClosing()
        {
            if (Closing != null)
            {
                Closing(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string),
            typeof(CloseableTabItem), new UIPropertyMetadata(string.Empty));
        #endregion
    }
}
