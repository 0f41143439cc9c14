/*
 * Action that switches a chosen button on. Its target must be a Button and is held through a weak
 * reference, and setting it raises changes for both TargetItem and FormattedName. Editing uses
 * ItemSelectorSettings, which lists only buttons for this action. Saving and loading store the
 * target as its UniqueId and resolve it again from the items being loaded.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemTitle("Toggle Button On")]
    [ItemCategory("Buttons")]
    public class ToggleButtonOn : Action
    {
        /// <summary>
        /// The copy shares the target button but keeps its own weak reference to it.
        /// </summary>
        internal override ActionCase Clone()
        {
            return new ToggleButtonOn()
            {
                TargetItem = this.TargetItem
            };
        }

        public override string FormattedName
        {
            get
            {
                // A target named Save gives Toggle Save On; with no target, or a collected one, it
                // gives Toggle ? On.
                string name = "?";
                if (TargetItem != null)
                {
                    name = TargetItem.ItemName;
                }
                return String.Format("Toggle {0} On", name);
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(ItemSelectorSettings); }
        }

        /// <summary>
        /// Weak, so the action does not keep the button alive; once the button is collected,
        /// TargetItem reads as null.
        /// </summary>
        private WeakReference targetItem;
        public Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button TargetItem
        {
            get
            {
                if (targetItem == null) return null;

                if (targetItem.IsAlive)
                    return (Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button)targetItem.Target;
                else return null;
            }
            set
            {
                if (value != null)
                    targetItem = new WeakReference(value);
                else
                    targetItem = null;

                OnPropertyChanged("TargetItem");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);
            var actionInfo = new Rennorel.Runtime.Serialization.SerializationInfo();
            // Without a target the ActionInfo entry is written empty, and loading then leaves
            // TargetItem untouched.
            if (TargetItem != null)
                actionInfo.AddItem("#TargetItem", TargetItem.UniqueId);

            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            var actionInfo = serializedAction.Items["ActionInfo"] as Rennorel.Runtime.Serialization.SerializationInfo;
            if (actionInfo != null && actionInfo.Items.ContainsKey("#TargetItem"))
            {
                var possibleItems = from i in postLoadingItems.Keys
                                    where i.UniqueId == (Guid)actionInfo.Items["#TargetItem"]
                                    select i;

                if (possibleItems.Any())
                {
                    // If the item with the saved UniqueId is not a Button, the as cast yields null
                    // and TargetItem is cleared.
                    TargetItem = possibleItems.First() as Button;
                }
            }
        }
    }
}
