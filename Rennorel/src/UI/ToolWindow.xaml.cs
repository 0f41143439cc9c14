/*
 * A floating window that the user drags by a panel. Mouse down records the grab point and calls
 * FloatersManager.OnMoving, and a left-button move calls OnStopMoving after DragMove. When the
 * pointer ends up within 40 pixels of the owner's left or right edge, one child of ContentArea
 * moves into FloatersManager's matching docking area and the window closes.
 */
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System;
using System.Windows.Input;

namespace Rennorel.UI
{
    public partial class ToolWindow : Window
    {

        /// <summary>
        /// Pointer position inside the window at mouse down; adding it to Left estimates the
        /// pointer's screen X while dragging.
        /// </summary>
        Point clickedPoint = new Point();
        /// <summary>
        /// Set once the content has docked, so that mouse up closes the window again.
        /// </summary>
        bool toClose = false;
        #region win32
        [DllImport("user32")]
        private static extern int SetWindowPos(IntPtr hwnd, int hwndInsertAfter, int x, int y, int cx, int cy,
                                              int wFlags);
        #endregion

        public ToolWindow()
        {
            InitializeComponent();
        }

        private void StackPanel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {            
            FloatersManager.OnMoving();
            clickedPoint = e.GetPosition(this);
        }

        private void StackPanel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                FloatersManager.OnStopMoving();

                // Example: owner Left 100, window Left 50 and grab X 80 give 130 < 140, so the
                // content docks left.
                if (this.Left + clickedPoint.X < Owner.Left +40) //closed from dragging to left
                {
                    // Only the first child moves; leaving the loop stops it from enumerating a
                    // collection that was just changed.
                    foreach (UIElement c in ContentArea.Children)
                    {
                        ContentArea.Children.Remove(c);
                        FloatersManager.LeftDockingArea.Children.Add(c);
                        break; // fixes things
                    }
                    toClose = true;
                    this.Close();
                }

                if (this.Left + clickedPoint.X > Owner.Left + Owner.ActualWidth - 40) //closed from dragging to right
                {
                    foreach (UIElement c in ContentArea.Children)
                    {
                        ContentArea.Children.Remove(c);
                        FloatersManager.RightDockingArea.Children.Add(c);
                        break; //fixes things
                    }
                    toClose = true;
                    this.Close();
                }
            }
        }

        private void StackPanel_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            FloatersManager.OnStopMoving();
            if (toClose)
                this.Close();
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
        }


    }
}
