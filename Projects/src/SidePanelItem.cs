/*
 * Pairs a display title with the WPF element shown for it. The constructor sets both, and both
 * stay writable afterward without any change notification.
 */
using System.Windows;

namespace Rennorel.Projects
{
    public class SidePanelItem
    {
        UIElement control;
        public UIElement Control
        {
            get
            {
                return control;
            }
            set
            {
                control = value;
            }
        }
        string title;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }
        /// <summary>
        /// Neither argument is checked, so null is stored as given.
        /// </summary>
        public SidePanelItem(string title, UIElement control)
        {
            Title = title;
            Control = control;
        }
    }
}
