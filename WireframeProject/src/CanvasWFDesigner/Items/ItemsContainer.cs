using System;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Items
{
    /// <summary>
    /// Content of one tab of a TabPanel: a SketchContainer. Its UniqueId is the container's, so
    /// the id the tab saves is the one the tab's items refer to.
    /// </summary>
    public class ItemsContainer : ContentControl, Rennorel.Runtime.IUnique
    {
        public ItemsContainer(TabPanelItem owner)
        {
            Owner = owner;
            Content = new SketchContainer();
        }

        public TabPanelItem Owner { get; private set; }

        public Guid UniqueId
        {
            get { return (Content as SketchContainer).UniqueId; }
            set { (Content as SketchContainer).UniqueId = value; }
        }
    }
}
