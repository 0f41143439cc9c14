/*
 * Holds a titled group of WPF toolbar panels that can be bound to a view. Setting Title or
 * IsEnabled raises PropertyChanged with that property's name, but the Toolbars list itself raises
 * no notifications.
 */
using System.Collections.Generic;

namespace Rennorel.Projects.Designers.UI.Interop
{
    public class Panel: System.ComponentModel.INotifyPropertyChanged
    {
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
                OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Starts disabled until a caller sets IsEnabled.
        /// </summary>
        bool isEnabled = false;
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("IsEnabled");
            }
        }
        /// <summary>
        /// The getter returns this mutable plain List by reference, so adding or removing panels
        /// does not notify a bound view.
        /// </summary>
        List<System.Windows.Controls.Panel> toolbars = new List<System.Windows.Controls.Panel>();
        public List<System.Windows.Controls.Panel> Toolbars
        {
            get
            {
                return toolbars;
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string name)
        {
            // Skipped when nothing has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
