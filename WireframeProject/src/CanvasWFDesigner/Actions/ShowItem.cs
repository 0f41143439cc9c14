/*
 * Stores one sketch item as an action's target and round-trips that choice through serialization.
 * The target is held through a weak reference, so the ItemToShow getter returns null once the item
 * has been collected. Saving writes the target's UniqueId under "#ItemToShow" inside a nested
 * "ActionInfo" entry. Loading looks that Guid up among the keys of postLoadingItems, so the target
 * item must already be in that dictionary when SetObjectInfoVersion_1_0 runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Runtime.Serialization;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemCategory("Items")]
    [ItemTitleAttribute("Show Item")]
    public class ShowItem : Action
    {
        /// <summary>
        /// A weak reference does not keep the target alive, so a collected item reads back as no
        /// target rather than a stale one.
        /// </summary>
        WeakReference itemToShow = null;

        internal override ActionCase Clone()
        {
            // The clone points at the same item; assigning through the setter gives it its own
            // weak reference.
            return new ShowItem() { ItemToShow = ItemToShow };
        }

        public override string FormattedName
        {
            get
            {
                // "?" stands in when there is no target or it was collected, so the name reads
                // "Show ?".
                string item = "?";
                if (ItemToShow != null)
                    item = ItemToShow.ItemName;

                return string.Format("Show {0}", item);
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(ItemSelectorSettings); }
        }

        public SketchItemBase ItemToShow
        {
            get
            {
                if (itemToShow == null)
                    return null;

                // A dead reference gives null, the same as an unset target.
                if (itemToShow.IsAlive)
                    return itemToShow.Target as SketchItemBase;

                return null;
            }
            set
            {
                if (value != null)
                {
                    itemToShow = new WeakReference(value);
                }
                else
                {
                    itemToShow = null;
                }

                // FormattedName is derived from ItemToShow, so both changes are raised.
                OnPropertyChanged("ItemToShow");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            SerializationInfo actionInfo = new SerializationInfo();

            // With no target, ActionInfo is still written but empty, and loading then leaves
            // ItemToShow unset.
            if(ItemToShow != null)
                actionInfo.AddItem("#ItemToShow", ItemToShow.UniqueId);
            
            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as SerializationInfo;
            if (actionInfo != null)
            {
                if (actionInfo.Items.ContainsKey("#ItemToShow"))
                {
                    // The stored value is unboxed as a Guid and matched against each pending
                    // item's UniqueId; with no match ItemToShow keeps its current value.
                    IEnumerable<SketchItemBase> query = from i in postLoadingItems.Keys
                                                        where i.UniqueId == (Guid)actionInfo.Items["#ItemToShow"]
                                                        select i;
                    if(query.Any())
                        ItemToShow = query.First();                                        
                }
            }
        }
    }
}
