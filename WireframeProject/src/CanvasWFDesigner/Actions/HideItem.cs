/*
 * An action that hides one item of any kind, held through a weak reference so the action alone
 * does not keep the item alive. The item's UniqueId is saved as "#ItemToHide" inside an
 * "ActionInfo" entry, and on load it is matched against the keys of postLoadingItems. Every setter
 * call raises FormattedName as well, since the shown name "Hide X" depends on the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemCategory("Items")]
    [ItemTitleAttribute("Hide Item")]
    public class HideItem : Action
    {
        /// <summary>
        /// Null means no target; ItemToHide also returns null after the target has been collected.
        /// </summary>
        WeakReference itemToHide = null;

        internal override ActionCase Clone()
        {
            return new HideItem() { ItemToHide = ItemToHide };
        }

        public override string FormattedName
        {
            get
            {
                string item = "?";
                if (ItemToHide != null)
                    item = ItemToHide.ItemName;

                return string.Format("Hide {0}", item);
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(ItemSelectorSettings); }
        }

        public SketchItemBase ItemToHide
        {
            get
            {
                if (itemToHide == null)
                    return null;

                // A live target that is not a SketchItemBase still yields null through the as
                // cast.
                if (itemToHide.IsAlive)
                    return itemToHide.Target as SketchItemBase;

                return null;
            }
            set
            {
                if (value != null)
                {
                    itemToHide = new WeakReference(value);
                }
                else
                {
                    itemToHide = null;
                }

                OnPropertyChanged("ItemToHide");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            SerializationInfo actionInfo = new SerializationInfo();

            // With no item set, ActionInfo is saved empty and loading leaves ItemToHide untouched.
            if (ItemToHide != null)
                actionInfo.AddItem("#ItemToHide", ItemToHide.UniqueId);

            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            // The as cast gives null if the entry is not a SerializationInfo, and then nothing is
            // loaded.
            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as SerializationInfo;
            if (actionInfo != null && actionInfo.Items.ContainsKey("#ItemToHide"))
            {
                // The query is lazy and runs twice, in Any and in First; when no key matches,
                // ItemToHide keeps its value instead of being set to null.
                IEnumerable<SketchItemBase> query = from i in postLoadingItems.Keys
                                                    where i.UniqueId == (Guid)actionInfo.Items["#ItemToHide"]
                                                    select i;
                if (query.Any())
                    ItemToHide = query.First();
            }
        }
    }
}
