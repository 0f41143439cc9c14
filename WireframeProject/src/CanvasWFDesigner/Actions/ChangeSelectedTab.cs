/*
 * An action that switches a tab panel to one of its tabs. It holds both only through weak
 * references, so it does not keep deleted items alive. It saves them by id; on load, it finds the
 * panel among the loaded items and then the tab inside that panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemCategory("Items")]
    [ItemTitle("Change Selected Tab")]
    public class ChangeSelectedTab : Action
    {
        WeakReference targetPanel;
        WeakReference changeToItem;

        internal override ActionCase Clone()
        {
            // The copy gets new weak references to the same panel and tab; the panel and tab
            // themselves are not copied.
            return new ChangeSelectedTab() { TargetPanel = TargetPanel, ChangeToItem = ChangeToItem };
        }

        public override string FormattedName
        {
            get
            {
                string panel = "?";
                string tab = "?";
                // A missing panel or tab shows as "?"; for example, a panel named "Tabs1" with tab
                // "Home" gives Select tab "Home" of Tabs1.
                if (TargetPanel != null)
                    panel = TargetPanel.ItemName;
                if (ChangeToItem != null)
                    tab = ChangeToItem.HeaderText;

                return string.Format("Select tab \"{0}\" of {1}", tab, panel);
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(ChangeSelectedTabSettings); }
        }

        public Items.TabPanel TargetPanel
        {
            get
            {
                // Returns null once the panel has been collected, or if the target is not a
                // TabPanel.
                if (targetPanel == null || !targetPanel.IsAlive)
                    return null;
                return targetPanel.Target as Items.TabPanel;
            }
            set
            {
                targetPanel = value != null ? new WeakReference(value) : null;
                OnPropertyChanged("TargetPanel");
                // FormattedName is raised too, because its text depends on this property.
                OnPropertyChanged("FormattedName");
            }
        }

        public TabPanelItem ChangeToItem
        {
            get
            {
                if (changeToItem == null || !changeToItem.IsAlive)
                    return null;
                return changeToItem.Target as TabPanelItem;
            }
            set
            {
                changeToItem = value != null ? new WeakReference(value) : null;
                OnPropertyChanged("ChangeToItem");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            SerializationInfo actionInfo = new SerializationInfo();

            if (TargetPanel != null)
                actionInfo.AddItem("#TargetPanel", TargetPanel.UniqueId);
            if (ChangeToItem != null)
                actionInfo.AddItem("#ChangeToItem", ChangeToItem.Uid);

            // The ids go in their own nested bag under "ActionInfo", next to "#Type" from the
            // base. A target that is not set is simply left out.
            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            // An entry without "ActionInfo" throws here. One that has it but lacks "#TargetPanel"
            // leaves both targets null.
            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as SerializationInfo;
            if (actionInfo != null && actionInfo.Items.ContainsKey("#TargetPanel"))
            {
                // The tabs are found in the panel, which is loaded before the actions.
                TargetPanel = postLoadingItems.Keys.FirstOrDefault(i => i.UniqueId == (Guid)actionInfo.Items["#TargetPanel"]) as Items.TabPanel;
                if (TargetPanel != null && actionInfo.Items.ContainsKey("#ChangeToItem"))
                    ChangeToItem = TargetPanel.Panels.FirstOrDefault(p => p.Uid == (Guid)actionInfo.Items["#ChangeToItem"]);
            }
        }
    }
}
