/*
 * Base WPF control for item designers, holding the owning ProjectItem, a list of panels, and type
 * metadata loaded when its tab is selected. Its virtual members default to no panels, an empty
 * serialization and a disabled delete command, so a subclass overrides only what it supplies.
 */
using System.Windows.Controls;
using System.Windows;

namespace Rennorel.Projects.Designers
{
    using Rennorel.Projects.Designers.UI.Interop;
    using System.Collections.ObjectModel;
    public class Designer : UserControl
    {
        ProjectItem owner;
        static Designer current;
        protected Rennorel.Runtime.TypeMetadataItem metadata = null;

        ObservableCollection<Panel> panels = new ObservableCollection<Panel>();
        public Designer() { }
        /// <summary>
        /// The owner can be set only here or by a subclass, because the OwnerProjectItem setter is
        /// protected.
        /// </summary>
        public Designer(bool skipInteractions, ProjectItem pi)
        {
            this.OwnerProjectItem = pi;
        }
        public ProjectItem OwnerProjectItem
        {
            get { return owner; }
            protected set { owner = value; }
        }
        public Rennorel.Runtime.TypeMetadataItem Metadata
        {
            get { return metadata; }
        }
        /// <summary>
        /// Static, so one value is shared by every designer; setting it replaces the previous one.
        /// </summary>
        public static Designer Current { get { return Designer.current; } set { Designer.current = value; } }
        public virtual void OnDesignerTabSelected()
        {
            // The lookup uses typeof(Designer) rather than the runtime type, so each subclass gets
            // the same metadata unless it overrides this method; Metadata stays null until this
            // runs.
            metadata = Rennorel.Runtime.TypeMetadata.GetMetadata(typeof(Designer), typeof(Rennorel.Runtime.TypeMetadataItem));
        }
        public ObservableCollection<Panel> Panels
        {
            get { return panels; }
        }
        #region region overrides
        public virtual UIElement LeftPanel
        {
            get
            {
                return null;
            }
        }
        public virtual UIElement MenuToolsPanel
        {
            get
            {
                return null;
            }
        }
        public virtual string Serialize()
        {
            return string.Empty;
        }

        public virtual bool DeleteCommand_CanExecute()
        {
            return false;
        }
        public virtual void DeleteCommand_Executed()
        {
        }
        public virtual void OnDesignerTabDeselected() { }
        #endregion

    }
}
