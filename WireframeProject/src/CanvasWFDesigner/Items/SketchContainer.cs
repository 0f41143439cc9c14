using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner
{
    /// <summary>
    /// Holds sketch items inside another item (scroll panel, tab). Its UniqueId is saved by the
    /// owner and by each child ("#ContainerUid"), and ContainersCache finds it again on load.
    /// </summary>
    public class SketchContainer : SketchItemBase, Rennorel.Runtime.IUnique
    {
        static Dictionary<Guid, WeakReference> containers = new Dictionary<Guid, WeakReference>();

        internal readonly SketchContainerCanvas itemsArea = new SketchContainerCanvas();

        Guid uniqueId;

        public SketchContainer()
        {
            Content = itemsArea;
            UniqueId = Guid.NewGuid();
        }

        public new Guid UniqueId
        {
            get { return uniqueId; }
            set
            {
                containers.Remove(uniqueId);
                uniqueId = value;
                containers[value] = new WeakReference(this);
            }
        }

        public static SketchContainer ContainersCache(Guid containerUid)
        {
            WeakReference reference;
            if (containers.TryGetValue(containerUid, out reference))
            {
                return reference.Target as SketchContainer;
            }
            return null;
        }

        public void AddContainerChild(SketchItemBase item)
        {
            Panel oldParent = item.Parent as Panel;
            if (oldParent != null)
            {
                oldParent.Children.Remove(item);
            }
            itemsArea.Children.Add(item);
        }

        /// <summary>
        /// A copy, so callers may remove the items while walking it.
        /// </summary>
        public IEnumerable<SketchItemBase> GetContainerControls()
        {
            return itemsArea.Children.OfType<SketchItemBase>().ToList();
        }
    }
}
