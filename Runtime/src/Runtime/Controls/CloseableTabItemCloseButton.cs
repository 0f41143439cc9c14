/*
 * A close glyph for a tab header: a small unpadded button that raises this control's own Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Runtime.Controls
{
    /// <summary>
    /// The small close glyph on a CloseableTabItem header.
    /// </summary>
    public class CloseableTabItemCloseButton : UserControl
    {
        public event EventHandler Click;

        public CloseableTabItemCloseButton()
        {
            Button button = new Button() { Content = "x", Padding = new Thickness(0), FontSize = 10 };
            // The event is raised again with this control as sender; with no handler, nothing
            // happens.
            button.Click += (s, e) => { if (Click != null) Click(this, EventArgs.Empty); };
            Content = button;
        }
    }
}
