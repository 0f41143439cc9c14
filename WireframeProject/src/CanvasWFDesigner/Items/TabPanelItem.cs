/*
 * Holds one tab's header text, edit-mode flag, content control and owning panel, and raises change
 * notifications for the header and flag. GetObjectInfo saves the tab's id, header and content id
 * into a SerializationInfo, and SetObjectInfo reads those same keys back.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    public class TabPanelItem : INotifyPropertyChanged
    {
        private string headerText;
        private bool isInEditMode;

        public TabPanelItem()
        {
            // Going through the property means the header starts empty rather than null, and a
            // HeaderText notification is raised.
            HeaderText = String.Empty;
        }

        public string HeaderText
        {
            get { return headerText; }
            set
            {
                headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        public Control Content { get; set; }
        public TabPanel Owner { get; set; }

        public bool IsInEditMode
        {
            get { return isInEditMode; }
            set
            {
                isInEditMode = value;
                OnPropertyChanged("IsInEditMode");
            }
        }

        /// <summary>
        /// A new Guid is made per instance; only SetObjectInfo replaces it, since Uid has no
        /// setter.
        /// </summary>
        private Guid uid = Guid.NewGuid();
        public Guid Uid
        {
            get { return uid; }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region Serialization

        internal Rennorel.Runtime.Serialization.SerializationInfo GetObjectInfo()
        {
            Rennorel.Runtime.Serialization.SerializationInfo info = new Rennorel.Runtime.Serialization.SerializationInfo();
            info.AddItem("#Uid", this.Uid);
            info.AddItem("#HeaderText", this.HeaderText);

            // Content must implement IUnique to be saved; any other content, including null, makes
            // the save throw rather than write an entry without the container id.
            Rennorel.Runtime.IUnique content = this.Content as Rennorel.Runtime.IUnique;
            if (content != null)
                info.AddItem("#ContainerUid", content.UniqueId);
            else
                throw new InvalidOperationException("Saving error");

            return info;
        }

        internal void SetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            this.uid = (Guid)info.Items["#Uid"];
            this.HeaderText = (string)info.Items["#HeaderText"];
            // Content must be assigned before this call for the saved container id to be applied;
            // otherwise only the uid and header are restored.
            Rennorel.Runtime.IUnique content = this.Content as Rennorel.Runtime.IUnique;
            if (content != null)
                (content as ItemsContainer).UniqueId = (Guid)info.Items["#ContainerUid"];

        }

        #endregion
    }
}
