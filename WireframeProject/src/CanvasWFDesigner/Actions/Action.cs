/*
 * Defines the abstract action that the editor shows by a readable name and edits through a
 * settings control given by its type. It also defines one concrete action that toggles a target
 * sketch item's visibility. ToggleVisibility holds its target only through a WeakReference, so
 * Item returns null when it is unset or once the target has been collected. Saving writes the
 * target's UniqueId under "#Item" inside a nested "ActionInfo" block. Loading looks that id up
 * among the items being post-loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Projects.Wireframe.Proj;
using System.Windows;
using Rennorel.Projects.Designers;
using Rennorel.Runtime.Serialization;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Represents an action.
    /// </summary>
    public abstract class Action : ActionCase
    {
        /// <summary>
        /// Gets the nicely formatted name of the action.
        /// </summary>
        public abstract string FormattedName
        {
            get;
        }

        /// <summary>
        /// Gets the type of action settings control.
        /// </summary>
        public abstract Type ActionSettingsControlType
        {
            get;
        }
    }

    #region Item Visibility

    /// <summary>
    /// Represents a toggling visibility of a target item.
    /// </summary>
    [ItemTitle("Toggle Item Visibility")]
    [ItemCategory("Items")]
    public class ToggleVisibility : Action
    {
        /// <summary>
        /// The reference is weak so that an action does not keep its target alive; null means no
        /// target is set.
        /// </summary>
        WeakReference item = null;

        internal override ActionCase Clone()
        {
            // The clone points at the same target item, and the Item setter wraps it in a new weak
            // reference.
            return new ToggleVisibility() { Item = this.Item };
        }

        public override string FormattedName
        {
            get 
            {
                string itm = "?";
                // "?" is shown when no live target exists, giving "Toggle visibility of ?".
                if (Item != null) itm = Item.ItemName;
                return string.Format("Toggle visibility of {0}", itm); 
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(ItemSelectorSettings); }
        }

        /// <summary>
        /// Gets or sets the target item to handle.
        /// </summary>
        public SketchItemBase Item
        {
            get
            {
                if (item == null)
                    return null;
                else if (item.IsAlive)
                    return (SketchItemBase)item.Target;
                else
                    return null;
            }
            set
            {
                if (value != null)
                    item = new WeakReference(value);
                else
                    item = null;
                this.OnPropertyChanged("Item");
                // FormattedName is derived from Item, so anything bound to the display text must
                // be notified as well.
                this.OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            SerializationInfo action = new SerializationInfo();
            // Only the id is stored, and the "ActionInfo" block is written even when it is empty.
            if (Item != null) action.AddItem("#Item", Item.UniqueId);
            info.AddItem("ActionInfo", action);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction,
            Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as SerializationInfo;
            if (actionInfo != null && actionInfo.Items.ContainsKey("#Item"))
            {
                // The match is by UniqueId against the keys of postLoadingItems. With several
                // matches the first one wins, and with none Item keeps its current value.
                var items = postLoadingItems.Keys.Where(i => i.UniqueId == (Guid)actionInfo.Items["#Item"]);
                if (items.Any())
                {
                    Item = items.First();
                }
            }
        }
    }

    #endregion
}
