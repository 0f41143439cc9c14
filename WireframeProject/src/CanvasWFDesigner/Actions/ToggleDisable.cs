/*
 * Describes an action aimed at one sketch item, which is chosen through ItemSelectorSettings; its
 * display name reads "Toggle Disabled property of" followed by the item's name. The target is held
 * weakly and exposed through TargetItem, whose setter raises change notices for itself and for
 * FormattedName. Saving writes only the target's UniqueId, and loading matches that id against the
 * items being loaded and sets TargetItem to the match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime.Serialization;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Toggles the Disabled property of the target item.
    /// </summary>
    [ItemCategory("Items")]
    [ItemTitle("Toggle Disable")]
    public class ToggleDisable : Action
    {
        /// <summary>
        /// The reference is weak, so the action does not keep its item alive; once the item is
        /// collected, TargetItem reads null.
        /// </summary>
        WeakReference targetItem;

        internal override ActionCase Clone()
        {
            // The copy refers to the same item through its own weak reference, created by the
            // property setter; a collected target copies as null.
            return new ToggleDisable { TargetItem = this.TargetItem };
        }

        /// <summary>
        /// Gets the name of the formatted.
        /// </summary>
        /// <value>The name of the formatted.</value>
        public override string FormattedName
        {
            get
            {
                // This placeholder is used when no target is set or it was collected; a target
                // named Button1 gives "Toggle Disabled property of Button1".
                string t = "?";
                if (TargetItem != null)
                {
                    t = TargetItem.ItemName;
                }
                return String.Format("Toggle Disabled property of {0}", t);
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets the type of the action settings control.
        /// </summary>
        /// <value>The type of the action settings control.</value>
        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(ItemSelectorSettings);
            }
        }

        /// <summary>
        /// Gets or sets the target item.
        /// </summary>
        /// <value>The target item.</value>
        public SketchItemBase TargetItem
        {
            get
            {
                if (targetItem == null)
                {
                    return null;
                }
                if (targetItem.IsAlive)
                {
                    return (SketchItemBase)targetItem.Target;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != null)
                {
                    this.targetItem = new WeakReference(value);
                }
                else
                {
                    this.targetItem = null;
                }
                OnPropertyChanged("TargetItem");
                // FormattedName is built from TargetItem, so its listeners are told it changed
                // too.
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);
            Rennorel.Runtime.Serialization.SerializationInfo actionInfo = new Rennorel.Runtime.Serialization.SerializationInfo();
            if (TargetItem != null)
            {
                // Only the id is written; with no target, ActionInfo is added empty and loading
                // then leaves the target unset.
                actionInfo.AddItem("#TargetItem", TargetItem.UniqueId);
            }
            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Rennorel.Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Rennorel.Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

            Rennorel.Runtime.Serialization.SerializationInfo actionInfo = (serializedAction.Items["ActionInfo"] as Rennorel.Runtime.Serialization.SerializationInfo);
            if (actionInfo != null && actionInfo.Items.ContainsKey("#TargetItem"))
            {
                // The id is matched against the keys of the items being loaded; if none has that
                // id the target stays unset, and if several share it the first one wins.
                var items = postLoadingItems.Keys.Where(i => i.UniqueId == (Guid)actionInfo.Items["#TargetItem"]);
                if (items.Any())
                {
                    TargetItem = items.First();
                }
            }
        }
    }
}
