/*
 * Defines an action that names one sketch item to scroll into view. It also exposes the UniqueId
 * of that item's container. The item is held weakly, so the action reads it as null after the item
 * is collected. Saving writes only the item's UniqueId. Loading finds the matching item among
 * those being restored and sets it back through the property, which raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemCategory("Items")]
    [ItemTitle("Scroll To Item")]
    public class ScrollToItem : Action
    {
        /// <summary>
        /// This is null when unset. Otherwise it is a WeakReference, so the action never keeps the
        /// item alive by itself.
        /// </summary>
        private WeakReference itemToShow;

        /// <summary>
        /// The clone shares the same item reference rather than copying the item.
        /// </summary>
        internal override ActionCase Clone()
        {
            return new ScrollToItem()
            {
                ItemToShow = this.ItemToShow,
            };
        }

        public override string FormattedName
        {
            get
            {
                string n = "?";
                // With no item, or a collected one, the name reads "Scroll To ?".
                if(this.ItemToShow != null)
                {
                    n = this.ItemToShow.ItemName;
                }
                
                return string.Format("Scroll To {0}", n);
            }
        }

        public override Type ActionSettingsControlType
        {
            get
            {
                return typeof(ItemSelectorSettings);

            }
        }

        public SketchItemBase ItemToShow
        {
            get
            {
                if (this.itemToShow == null)
                {
                    return null;
                }
                if (this.itemToShow.IsAlive)
                {
                    return this.itemToShow.Target as SketchItemBase;
                }
                else
                {
                    return null;
                }
            }
            // FormattedName is notified too, since its text depends on the item's ItemName.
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

                this.OnPropertyChanged("ItemToShow");
                this.OnPropertyChanged("FormattedName");
            }
        }

        /// <summary>
        /// This returns default(Guid) in two cases: when there is no live item, or when the item's
        /// Container is null.
        /// </summary>
        public Guid ContainerParent
        {
            get
            {
                if (this.ItemToShow != null)
                {
                    SketchContainer container = this.ItemToShow.Container;
                    
                    if (container != null)
                    {
                        return container.UniqueId;
                    }
                }

                return default(Guid);
            }
        }

        internal override void GetObjectInfo(Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            Runtime.Serialization.SerializationInfo actionInfo = new Runtime.Serialization.SerializationInfo();

            // "#ItemToShow" is written only while the item is still alive, so a collected item
            // saves as an empty ActionInfo.
            if (this.ItemToShow != null)
            {
                actionInfo.AddItem("#ItemToShow", this.ItemToShow.UniqueId);
            }

            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);

          

            Runtime.Serialization.SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as Runtime.Serialization.SerializationInfo;

            if (actionInfo != null && actionInfo.Items.ContainsKey("#ItemToShow"))
            {
                // Each candidate's UniqueId is compared with the stored value, which is unboxed as
                // a Guid. When no key matches, ItemToShow is left unchanged.
                IEnumerable<SketchItemBase> items = postLoadingItems.Keys.Where(i => i.UniqueId == (Guid)actionInfo.Items["#ItemToShow"]);

                if (items.Any())
                {
                    this.ItemToShow = items.First();
                }
            }
        }
    }
}
