/*
 * Defines an action that points at one sketch item to enable, without keeping that item alive. The
 * target is held through a WeakReference, so it reads as null once the item has been collected.
 * The display name is built from the target's name. On save, only the target's UniqueId is
 * written. On load, that id is matched against the items being loaded to restore the reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemTitle("Enable Item")]
    [ItemCategory("Items")]
    public class EnableItem : Action
    {
        /// <summary>
        /// This stays null when no target has been set. Otherwise it wraps the item weakly, so the
        /// action alone never keeps a deleted item in memory.
        /// </summary>
        private WeakReference targetItem;

        /// <summary>
        /// The copy points at the same target item, not at a copy of it.
        /// </summary>
        internal override ActionCase Clone()
        {
            return new EnableItem()
            {
                TargetItem = this.TargetItem,
            };
        }

        public override string FormattedName
        {
            get
            {
                string item = "?";
               // When the target is unset or collected, the name reads "Enable ?".
               if (this.TargetItem != null)
                
                {
                    item = this.TargetItem.ItemName;
                }

                return string.Format("Enable {0}", item);
            }
        }

        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(ItemSelectorSettings);

            }
        }

        public SketchItemBase TargetItem
        {
            get
            {
                if (this.targetItem == null)
                {
                    return null;
                }
                if (this.targetItem.IsAlive)
                {
                    return this.targetItem.Target as SketchItemBase;
                }
                else
                {
                    return null;
                }
            }
            // FormattedName is notified as well because its text is derived from the target's
            // ItemName.
            set
            {
                if (value != null)
                {
                    targetItem = new WeakReference(value);
                }
                else
                {
                    targetItem = null;
                }

                this.OnPropertyChanged("TargetItem");
                this.OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            Runtime.Serialization.SerializationInfo actionInfo = new Runtime.Serialization.SerializationInfo();

            // The "#TargetItem" key is written only for a live target. A missing target leaves
            // ActionInfo empty, and loading then skips the lookup.
            if (this.TargetItem != null)
            {
                actionInfo.AddItem("#TargetItem", this.TargetItem.UniqueId);
            }

            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            Runtime.Serialization.SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as Runtime.Serialization.SerializationInfo;

            if (actionInfo != null && actionInfo.Items.ContainsKey("#TargetItem"))
            {
                // The stored value is unboxed as a Guid and compared with the UniqueId of each
                // item in postLoadingItems. If nothing matches, the target keeps its current
                // value.
                IEnumerable<SketchItemBase> items = postLoadingItems.Keys.Where(i => i.UniqueId == (Guid)actionInfo.Items["#TargetItem"]);

                if (items.Any())
                {
                    this.TargetItem = items.First();
                }
            }
        }
    }
}
