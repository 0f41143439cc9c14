/*
 * Action that scrolls a chosen container item by a fixed horizontal and vertical amount. The
 * target is held weakly, and X and Y are plain integers. Every setter also raises a change for
 * FormattedName, so the displayed summary stays current. ContainerGuid finds the first
 * SketchContainer below the target. GetObjectInfo and SetObjectInfoVersion_1_0 save the target by
 * its UniqueId and restore it from the items being loaded.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemTitle("Scroll By Value")]
    [ItemCategory("Items")]
    public class ScrollByValue : Action
    {
        /// <summary>
        /// The copy points at the same container item but holds its own weak reference to it.
        /// </summary>
        internal override ActionCase Clone()
        {
            return new ScrollByValue()
            {
                Container = this.Container,
                X = this.X,
                Y = this.Y
            };
        }

        public override string FormattedName
        {
            get
            {
                // With Container named List1, X 0 and Y 120, this gives Scroll List1 By x: 0, y:
                // 120. The name is argument {2}, so it appears first in the text although it is
                // last in the call. A missing or collected container shows as ?.
                string name = "?"; string x = X.ToString(); string y = Y.ToString();
                if (Container != null)
                {
                    name = Container.ItemName;
                }
                return String.Format("Scroll {2} By x: {0}, y: {1}", x, y, name);
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(ScrollByValueSettings); }
        }

        private int x;
        public int X
        {
            get { return x; }
            set
            {
                x = value;
                OnPropertyChanged("X");
                OnPropertyChanged("FormattedName");
            }
        }

        private int y;
        public int Y
        {
            get { return y; }
            set
            {
                y = value;
                OnPropertyChanged("Y");
                OnPropertyChanged("FormattedName");
            }
        }

        /// <summary>
        /// Weak, so the action does not keep the item alive. Once the item is collected, the getter
        /// returns null just as if none had been set.
        /// </summary>
        private WeakReference container;
        public SketchItemBase Container
        {
            get
            {
                if (container == null) return null;

                if (container.IsAlive)
                    return (SketchItemBase)container.Target;
                else return null;
            }
            set
            {
                if (value != null)
                    container = new WeakReference(value);
                else
                    container = null;

                OnPropertyChanged("Container");
                OnPropertyChanged("FormattedName");
            }
        }

        public Guid ContainerGuid
        {
            get
            {
                if (Container != null)
                {
                    // The comparison uses the exact type, so subclasses of SketchContainer are not
                    // matched; the first match in Descendants order wins.
                    var scrollers = from i in Container.Descendants()
                                    where i.GetType() == typeof(SketchContainer)
                                    select i;

                    if (scrollers.Any() && scrollers.FirstOrDefault() is SketchContainer)
                    {
                        return (scrollers.FirstOrDefault() as SketchContainer).UniqueId;
                    }
                }
                // Guid.Empty means either no container is set or no SketchContainer was found
                // below it.
                return Guid.Empty;
            }
        }

        internal override void GetObjectInfo(Rennorel.Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);
            var actionInfo = new Rennorel.Runtime.Serialization.SerializationInfo();
            // #Container is written only when a live container exists, so a saved action may lack
            // it. X and Y are always written.
            if (Container != null)
                actionInfo.AddItem("#Container", Container.UniqueId);
            actionInfo.AddItem("#X", X);
            actionInfo.AddItem("#Y", Y);
            info.AddItem("ActionInfo", actionInfo);

        }

        internal override void SetObjectInfoVersion_1_0(Runtime.Serialization.SerializationInfo serializedAction, Dictionary<SketchItemBase, Runtime.Serialization.SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            var actionInfo = serializedAction.Items["ActionInfo"] as Rennorel.Runtime.Serialization.SerializationInfo;
            if (actionInfo != null)
            {
                if (actionInfo.Items.ContainsKey("#Container"))
                {
                    // The stored Guid is matched against the UniqueId of each item being loaded.
                    // With no match, Container keeps its current value.
                    var possibleItems = from i in postLoadingItems.Keys
                                        where i.UniqueId == (Guid)actionInfo.Items["#Container"]
                                        select i;

                    if (possibleItems.Any())
                    {
                        Container = possibleItems.First();
                    }
                }

                // Values that are not boxed ints are ignored, and the property keeps its previous
                // value.
                actionInfo.Items.UseByKeySafe("#Y", val =>
                {
                    if (val is int)
                        Y = (int)val;
                });

                actionInfo.Items.UseByKeySafe("#X", val =>
                {
                    if (val is int)
                        X = (int)val;
                });
            }
        }
    }
}
