/*
 * Titled group of SidePanelItem entries, the element type of Project.SidePanels. Only changes to
 * Title raise PropertyChanged.
 */
using System.Collections.Generic;

namespace Rennorel.Projects
{
    public class SidePanel: System.ComponentModel.INotifyPropertyChanged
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
                // Raised on every assignment, even when the title is unchanged.
                OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// The getter returns this plain List by reference, so callers add items directly and no
        /// change notification follows.
        /// </summary>
        List<SidePanelItem> items = new List<SidePanelItem>();
        public List<SidePanelItem> Items
        {
            get
            {
                return items;
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string name)
        {
            // Skipped when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
