/*
 * Defines two layer actions, ShowLayer and HideLayer, which differ only in their display text and
 * both hold their target layer through a weak reference. Each action saves its layer as a pair of
 * Uids: the layer's own Uid and its parent page's Uid. On loading, the action looks for the parent
 * page first in the current project's item tree and then among the project's master pages. It then
 * finds the layer by Uid in that page's Layers. Both actions use LayerVisibilitySettings as their
 * settings control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{

    [ItemCategory("Layers")]
    [ItemTitleAttribute("Show Layer On Top")]
    public class ShowLayer : Actions.Action
    {
        /// <summary>
        /// Weak, so the action does not keep a layer alive; once the layer is collected, Item reads
        /// as null.
        /// </summary>
        WeakReference item;

        /// <summary>
        /// The copy points at the same layer object rather than a duplicate of it.
        /// </summary>
        internal override ActionCase Clone()
        {
            return new ShowLayer() { Item = Item };
        }

        public override string FormattedName
        {
            get
            {
                // Used when no layer is set or the referenced layer has been collected, giving
                // "Show layer Default Layer on top".
                string title = "Default Layer";
                if (Item != null)
                {
                    title = Item.Name;
                }
                return string.Format("Show layer {0} on top", title);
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
                if (item == null)
                {
                    return null;
                }

                // IsAlive turns false once the layer is garbage collected, and the as-cast also
                // yields null if the target is not a LayerItem.
                if (item.IsAlive)
                {
                    return item.Target as LayerItem;
                }
                else { return null; }
            }
            set
            {
                if (value != null)
                {
                    item = new WeakReference(value);
                }
                else { item = null; }

                // FormattedName is derived from Item, so both changes are raised to refresh
                // anything bound to the displayed name.
                OnPropertyChanged("Item");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            // ActionInfo is always written, and it is empty when no layer is set; the loader tells
            // the two cases apart by the #ParentItem key.
            var itemInfo = new Rennorel.Runtime.Serialization.SerializationInfo();
            if (Item != null)
            {
                itemInfo.AddItem("#Item", Item.UniqueId);
                itemInfo.AddItem("#ParentItem", Item.ParentItemUid);
            }
            info.AddItem("ActionInfo", itemInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            // Expects the ActionInfo entry written by GetObjectInfo; any other kind of value casts
            // to null and nothing is restored.
            var actionInfo = serializedAction.Items["ActionInfo"] as Runtime.Serialization.SerializationInfo;

            if (actionInfo != null)
            {
                if (actionInfo.Items.ContainsKey("#ParentItem"))
                {
                    //Найти проект в котором сейчас находится объект с его ParentItemUid

                    Guid parentItem = (Guid)actionInfo.Items["#ParentItem"];
                    // Regular pages are searched in the project tree first; master pages are not
                    // found there, so they are tried next by Uid.
                    ProjectItem parentPage = ProjectsFactory.CurrentProject.RootItem.FindProjectItemInTreeByUid(parentItem);
                    if (parentPage == null)
                    {
                        var query = (ProjectsFactory.CurrentProject as Proj.WebWireframeProject).MasterPages.Where(m => m.UniqueId == parentItem);
                        if (query.Any())
                        {
                            parentPage = query.First();
                        }
                    }

                    // #Item is read without its own key check because GetObjectInfo writes it
                    // together with #ParentItem.
                    Guid itemGuid = (Guid)actionInfo.Items["#Item"];
                    // A parent page that is not found, or is not a WFItem, also leaves Item unset.
                    if (parentPage is Proj.WFItem)
                    {
                        // Stays unset when the page no longer has a layer with the saved Uid.
                        Item = (parentPage as Proj.WFItem).Layers.Where(i => i.UniqueId == itemGuid).FirstOrDefault();
                    }
                }
            }
        }
    }

    [ItemCategory("Layers")]
    [ItemTitleAttribute("Hide Layer")]
    public class HideLayer : Actions.Action
    {
        /// <summary>
        /// Weak reference as in ShowLayer: a collected layer reads as null.
        /// </summary>
        WeakReference item;

        internal override ActionCase Clone()
        {
            return new HideLayer() { Item = Item };
        }

        public override string FormattedName
        {
            get
            {
                // Used when no live layer is set, giving "Hide layer Default Layer".
                string title = "Default Layer";
                if (Item != null)
                {
                    title = Item.Name;
                }
                return string.Format("Hide layer {0}", title);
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
                if (item == null)
                {
                    return null;
                }

                if (item.IsAlive)
                {
                    return item.Target as LayerItem;
                }
                else { return null; }
            }
            set
            {
                if (value != null)
                {
                    item = new WeakReference(value);
                }
                else { item = null; }

                // Raised for both because the display name depends on Item.
                OnPropertyChanged("Item");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            // Same layout as ShowLayer: ActionInfo is always present and holds #Item and
            // #ParentItem only when a layer is set.
            var itemInfo = new Rennorel.Runtime.Serialization.SerializationInfo();
            if (Item != null)
            {
                itemInfo.AddItem("#Item", Item.UniqueId);
                itemInfo.AddItem("#ParentItem", Item.ParentItemUid);
            }
            info.AddItem("ActionInfo", itemInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            var actionInfo = serializedAction.Items["ActionInfo"] as Runtime.Serialization.SerializationInfo;

            if (actionInfo != null)
            {
                // Restoring follows ShowLayer: the parent page is taken from the project tree or
                // the master pages, then the layer is found by Uid in that page.
                if (actionInfo.Items.ContainsKey("#ParentItem"))
                {
                    //Найти проект в котором сейчас находится объект с его ParentItemUid

                    Guid parentItem = (Guid)actionInfo.Items["#ParentItem"];
                    ProjectItem parentPage = ProjectsFactory.CurrentProject.RootItem.FindProjectItemInTreeByUid(parentItem);
                    if (parentPage == null)
                    {
                        var query = (ProjectsFactory.CurrentProject as Proj.WebWireframeProject).MasterPages.Where(m => m.UniqueId == parentItem);
                        if (query.Any())
                        {
                            parentPage = query.First();
                        }
                    }

                    Guid itemGuid = (Guid)actionInfo.Items["#Item"];
                    if (parentPage is Proj.WFItem)
                    {
                        // Stays unset when the page has no layer with the saved Uid.
                        Item = (parentPage as Proj.WFItem).Layers.Where(i => i.UniqueId == itemGuid).FirstOrDefault();
                    }
                }
            }
        }
    }
}
