/*
 * Describes an action that targets one sketch item, labels itself "Disable <name>" and saves that
 * item by its unique id. The item is held through a weak reference, so the action does not keep a
 * removed item alive. On load, the saved id is matched against the items being loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemTitle("Disable Item")]
    [ItemCategory("Items")]
    public class DisableItem : Action
    {
        /// <summary>
        /// The copy shares the same target item rather than copying the item.
        /// </summary>
        internal override ActionCase Clone()
        {
            return new DisableItem() { TargetItem = TargetItem };
        }

        public override string FormattedName
        {
            get
            {
                // "?" is shown while no target is set or the target has been collected, giving
                // "Disable ?".
                string itemName = "?";
                if (TargetItem != null)
                {
                    itemName = TargetItem.ItemName;
                }
                return string.Format("Disable {0}", itemName);
            }
        }

        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(ItemSelectorSettings);
            }
        }

        #region ConnectedItem

        /// <summary>
        /// Weak, so once the item is garbage collected the action behaves as if it had no target.
        /// </summary>
        private WeakReference targetItem;

        public SketchItemBase TargetItem
        {
            get
            {
                if (targetItem == null) return null;
                if (!targetItem.IsAlive) return null; //this ensures we never return a dead pointer
                return (SketchItemBase)targetItem.Target;
            }
            set
            {
                if (value != null)
                    targetItem = new WeakReference(value);
                else
                    targetItem = null;
                // FormattedName is derived from the target, so it is announced as changed as well.
                OnPropertyChanged("TargetItem");
                OnPropertyChanged("FormattedName");
            }
        }

        #endregion
        internal override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);

            SerializationInfo actionInfo = new SerializationInfo();


            // With no target, the nested "ActionInfo" entry is still written, only empty.
            if (TargetItem != null)
            {
                actionInfo.AddItem("#TargetItem", TargetItem.UniqueId);
            }
          
            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as SerializationInfo;
            if (actionInfo != null)
            {
                if (actionInfo.Items.ContainsKey("#TargetItem"))
                {
                    // Matches the Guid that GetObjectInfo saved; if no loaded item has it,
                    // TargetItem is left as it was.
                    IEnumerable<SketchItemBase> items = postLoadingItems.Keys.Where(i => i.UniqueId == (Guid)actionInfo.Items["#TargetItem"]);
                    if (items.Any()) this.TargetItem = items.First();
                }
            }

        }
    }
}
