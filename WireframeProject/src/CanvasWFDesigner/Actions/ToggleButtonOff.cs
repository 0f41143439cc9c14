/*
 * Action that targets a single Button item on the canvas, shown as "Toggle <name> Off" and
 * configured through ItemSelectorSettings. The target is held weakly and saved as its UniqueId. On
 * loading, it is looked up among the items loaded in the same pass, which are passed in as the
 * keys of postLoadingItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemCategory("Buttons")]
    [ItemTitleAttribute("Toggle Button Off")]
    public class ToggleButtonOff : Actions.Action
    {
        /// <summary>
        /// Weak, so the action does not keep the button alive; a collected button reads as null.
        /// </summary>
        WeakReference targetItem;

        internal override ActionCase Clone()
        {
            return new ToggleButtonOff() { TargetItem = TargetItem };
        }

        public override string FormattedName
        {
            get
            {
                // Used when no live target is set, giving "Toggle ? Off".
                string name = "?";
                if (TargetItem != null)
                {
                    name = TargetItem.ItemName;
                }

                return string.Format("Toggle {0} Off", name);
            }
        }

        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(ItemSelectorSettings);
            }
        }

        public Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button TargetItem
        {
            get
            {
                if (targetItem == null)
                {
                    return null;
                }

                if (targetItem.IsAlive)
                {
                    // The setter only stores Button instances, so this cast matches whatever was
                    // stored.
                    return (Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button)targetItem.Target;
                }
                else { return null; }
            }
            set
            {
                if (value != null)
                {
                    targetItem = new WeakReference(value);
                }
                else { targetItem = null; }

                OnPropertyChanged("TargetItem");
                OnPropertyChanged("FormattedName");
            }
        }


        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            var itemInfo = new Rennorel.Runtime.Serialization.SerializationInfo();
            if (TargetItem != null)
            {
                // Only the UniqueId is saved; without a target the ActionInfo entry is empty and
                // loading leaves TargetItem unset.
                itemInfo.AddItem("#TargetItem", TargetItem.UniqueId);
            }
            info.AddItem("ActionInfo", itemInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            var actionInfo = serializedAction.Items["ActionInfo"] as Runtime.Serialization.SerializationInfo;

            if (actionInfo != null)
            {
                if (actionInfo.Items.ContainsKey("#TargetItem"))
                {
                    // Resolves against the items loaded in this pass rather than the project tree,
                    // so a target outside that set is not found.
                    var query = from i in postLoadingItems.Keys
                                where i.UniqueId == ((Guid)actionInfo.Items["#TargetItem"])
                                select i;
                    if (query.Any())
                    {
                        // A match that is not a Button becomes null through the as-cast, which
                        // clears the target.
                        this.TargetItem = query.First() as Rennorel.Projects.Wireframe.CanvasWFDesigner.Items.Button;
                    }
                }
            }
        }
    }
}
