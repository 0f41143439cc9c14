/*
 * Represents one entry of a drop-down list on the wireframe canvas and holds its text, selection
 * flag and edit flag, raising change notifications for bindings. Selection is exclusive: setting
 * IsSelected clears every item in the owner's LBItems and then updates the owner's SelectedItem.
 * The item saves its text, selection flag and id under string keys in SerializationInfo. It
 * restores them through a path that never touches the owner or the other items.
 */
using System;
using Rennorel.Projects.Wireframe.Proj.SaveFormators;
using Rennorel.Runtime;
using Rennorel.Runtime.Serialization;
using System.ComponentModel;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    public class DropdownListItem : INotifyPropertyChanged, ILoadSave2, IUnique
    {
        private DropDownList owner;
        private string text = string.Empty;
        private bool isSelected;
        private bool isInEditMode;
        /// <summary>
        /// Each instance gets a fresh id, and SetObjectInfo_Version_1_0 overwrites it with the
        /// saved one, so an item keeps the same identity across a save and a load.
        /// </summary>
        private Guid uid = Guid.NewGuid();

        public DropdownListItem(DropDownList owner)
        {
            this.owner = owner;
        }

        public DropDownList Owner
        {
            get
            {
                return owner;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                OnPropertyChanged("Text");
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Every item in the owner's list is cleared, this one included, through
                // IsSelectedInternal so the loop does not re-enter this setter. Setting false
                // therefore leaves no item selected and the owner's SelectedItem null, whichever
                // item was selected before.
                foreach (DropdownListItem item in this.Owner.LBItems)
                {
                    item.IsSelectedInternal = false;
                }
                isSelected = value;
                if (value)
                {
                    this.Owner.SelectedItem = this;
                }
                else
                {
                    this.Owner.SelectedItem = null;
                }
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Stores the flag and notifies bindings under the public name "IsSelected" without
        /// touching the owner or the other items; used by the selection loop and by loading.
        /// </summary>
        internal bool IsSelectedInternal
        {
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }       

        public bool IsInEditMode
        {
            get
            {
                return isInEditMode;
            }
            set
            {
                isInEditMode = value;
                OnPropertyChanged("IsInEditMode");
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region ILoadSave2

        public SerializationInfo GetObjectInfo()
        {
            SerializationInfo info = new SerializationInfo();

            // These keys must match the ones read in SetObjectInfo_Version_1_0.
            info.AddItem("Text", this.Text);
            info.AddItem("IsSelected", this.IsSelected);
            info.AddItem("Uid", this.UniqueId);

            return info;
        }

        public void SetObjectInfo_Version_1_0(SerializationInfo info)
        {
            this.Text = (string)info.Items["Text"];
            // Only the flag is restored here, so the owner's SelectedItem is not updated by
            // loading.
            this.IsSelectedInternal = (bool)info.Items["IsSelected"];
            this.uid = (Guid)info.Items["Uid"];
        }

        #endregion

        #region IUnique Members

        public Guid UniqueId
        {
            get
            {
                return this.uid;
            }
        }

        #endregion
    }
}
