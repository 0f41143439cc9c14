/*
 * Defines a designer action that refers to one layer and is described as showing that layer while
 * hiding the others. The layer is held by weak reference, so it reads as null once it is
 * collected. Saving stores the layer's UniqueId along with the id of the item that owns it.
 * Loading first looks for that owner in the current project's item tree, then among the master
 * pages, and finally picks the layer from the owner's Layers by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Rennorel.Projects.Wireframe.Proj;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemTitle("Show Just One Layer"), ItemCategory("Layers")]
    public class ShowJustOneLayer : Action
    {
        /// <summary>
        /// Read only through Item, which returns null for an unset or collected layer.
        /// </summary>
        private WeakReference item;

        internal override ActionCase Clone()
        {
            // The copy points at the same LayerItem instance.
            return new ShowJustOneLayer() { Item = this.Item };
        }

        public override string FormattedName
        {
            get
            {
                // Used when no layer is set or it was collected; a layer named Header gives Show
                // the layer Header and hide others.
                String layerDescr = "Default Layer";
                if (Item != null)
                {
                    layerDescr = Item.Name;
                }
                return String.Format("Show the layer {0} and hide others", layerDescr);
            }
        }

        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(LayerVisibilitySettings);
            }
        }

        public LayerItem Item
        {
            get
            {
                if (item == null) return null;
                if (item.IsAlive) return (LayerItem)item.Target;
                else return null;
            }

            set
            {
                if (value != null)
                    item = new WeakReference(value);
                else item = null;

                this.OnPropertyChanged("Item");
                // FormattedName depends on the layer name, so its change is raised as well.
                this.OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            SerializationInfo actionInfo = new SerializationInfo();
            if (Item != null)
            {
                actionInfo.AddItem("#Item", Item.UniqueId);
                // The owner's id is saved because on load the layer is looked up inside its owning
                // item, not across the whole project.
                actionInfo.AddItem("#ParentItem", Item.ParentItemUid);
            }

            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as Rennorel.Runtime.Serialization.SerializationInfo;
            // Only #ParentItem is checked; #Item is then read directly, since GetObjectInfo writes
            // both keys together.
            if (actionInfo != null && actionInfo.Items.ContainsKey("#ParentItem"))
            {
                Guid parentItem = (Guid)actionInfo.Items["#ParentItem"];
                ProjectItem parentPage = ProjectsFactory.CurrentProject.RootItem.FindProjectItemInTreeByUid(parentItem);
                Guid itemGuid = (Guid)actionInfo.Items["#Item"];

                if (parentPage == null)//try to find its masterpage
                {
                    // Reached when the tree search found nothing for this id; this path assumes
                    // the current project is a WebWireframeProject.
                    ObservableCollection<MasterPageItem> masterPages = (ProjectsFactory.CurrentProject as WebWireframeProject).MasterPages;
                    IEnumerable<MasterPageItem> masterPageItems = masterPages.Where(m => m.UniqueId == parentItem);
                    if (masterPageItems.Any())
                        parentPage = masterPageItems.First();
                }

                // A null owner fails this test too, so an owner that was not found, or one that is
                // not a WFItem, leaves Item unchanged.
                if (parentPage is WFItem)
                {
                    ObservableCollection<LayerItem> layerItems = ((WFItem)parentPage).Layers;
                    // Stays unset if the owning item has no layer with the saved id.
                    this.Item = layerItems.Where(i => i.UniqueId == itemGuid).FirstOrDefault();
                }
            }
        }
    } // ShowJustOneLayer
} // namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
