using System;
using System.ComponentModel;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Settings kept per type in TypeMetadata. Subclasses report a changed property through
    /// OnPropertyChanged, which reaches the listeners registered for the owner type.
    /// </summary>
    public abstract class TypeMetadataItem : INotifyPropertyChanged
    {
        public virtual Type OwnerType { get { return null; } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            TypeMetadata.NotifyChanged(this, propertyName);
        }
    }
}
