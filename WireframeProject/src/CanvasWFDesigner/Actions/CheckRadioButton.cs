/*
 * An action that checks one radio button, held through a weak reference so the action alone does
 * not keep the item alive. GetObjectInfo stores the button's UniqueId inside an "ActionInfo"
 * entry, and SetObjectInfoVersion_1_0 looks that id up among the items loaded in the same pass.
 * Clone copies the same button reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    [ItemCategory("Buttons")]
    [ItemTitle("Check Radio Button")]
    public class CheckRadioButton : Action
    {
        /// <summary>
        /// Null when no button is set; a collected target also reads as null through RadioButton.
        /// </summary>
        WeakReference radioButton;

        internal override ActionCase Clone()
        {
            return new CheckRadioButton() { RadioButton = RadioButton };
        }

        public override string FormattedName
        {
            get
            {
                // Gives "Check ?" until a button is set or once it has been collected.
                string name = "?";
                if (RadioButton != null)
                    name = RadioButton.ItemName;

                return string.Format("Check {0}", name);
            }
        }

        public override Type ActionSettingsControlType
        {
            get { return typeof(CheckRadioButtonSettings); }
        }

        public Items.RadioButton RadioButton
        {
            get
            {
                if (radioButton == null || !radioButton.IsAlive)
                    return null;
                return radioButton.Target as Items.RadioButton;
            }
            set
            {
                radioButton = value != null ? new WeakReference(value) : null;
                OnPropertyChanged("RadioButton");
                OnPropertyChanged("FormattedName");
            }
        }

        internal override void GetObjectInfo(SerializationInfo info)
        {
            base.GetObjectInfo(info);
            SerializationInfo actionInfo = new SerializationInfo();

            // With no button, ActionInfo is still written but empty, so loading leaves RadioButton
            // null.
            if (RadioButton != null)
                actionInfo.AddItem("#RadioButton", RadioButton.UniqueId);

            info.AddItem("ActionInfo", actionInfo);
        }

        internal override void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            base.SetObjectInfoVersion_1_0(serializedAction, postLoadingItems);
            SerializationInfo actionInfo = serializedAction.Items["ActionInfo"] as SerializationInfo;
            // The (Guid) cast needs a stored Guid; FirstOrDefault with as yields null when no
            // loaded item has the id or it is not a RadioButton.
            if (actionInfo != null && actionInfo.Items.ContainsKey("#RadioButton"))
                RadioButton = postLoadingItems.Keys.FirstOrDefault(i => i.UniqueId == (Guid)actionInfo.Items["#RadioButton"]) as Items.RadioButton;
        }
    }
}
