/*
 * Holds one changelog entry, made of a name, an optional date and a text, and notifies bound views
 * when any of them changes. Each setter raises PropertyChanged with the property name even when
 * the new value equals the old one. GetObjectInfo writes the three values under the keys name,
 * content and date, and SetObjectInfo_Version_1_0 reads them back under the same keys, so the keys
 * in both methods must stay identical.
 */
using System;
using System.ComponentModel;

using Rennorel.Runtime.Serialization;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;

namespace Rennorel.Projects.Wireframe.Proj
{
    public class ChangelogItem : INotifyPropertyChanged, ILoadSave2
    {
        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private DateTime? date;
        public DateTime? Date
        {
            get
            {
                return this.date;
            }
            set
            {
                this.date = value;
                this.OnPropertyChanged("Date");
            }
        }

        private string content;
        public string Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
                this.OnPropertyChanged("Content");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region ILoadSave2 Members

        public SerializationInfo GetObjectInfo()
        {
            SerializationInfo info = new SerializationInfo();

            info.AddItem("name", this.Name);
            info.AddItem("content", this.Content);
            // Date is nullable, so a missing date is saved as null and comes back as null through
            // the DateTime? cast.
            info.AddItem("date", this.Date);

            return info;
        }

        public void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            // Values go through the property setters, so loading raises PropertyChanged for each
            // key that is used.
            info.Items.UseByKeySafe("name", delegate(object val) { this.Name = (string)val; });
            info.Items.UseByKeySafe("content", delegate(object val) { this.Content = (string)val; });
            info.Items.UseByKeySafe("date", delegate(object val) { this.Date = (DateTime?)val; });
        }

        #endregion
    }
}
