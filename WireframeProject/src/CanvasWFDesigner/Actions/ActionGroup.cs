/*
 * Defines a named action case that holds an observable list of actions. It saves itself by storing
 * each action's serialized data inside a single nested group entry.
 */
using System;
using System.Collections.Generic;
using Rennorel.Runtime;
using System.Collections.ObjectModel;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public sealed class ActionGroup : ActionCase
    {
        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // Raising the change notification lets anything bound to the group's name refresh.
                this.OnPropertyChanged("Name");
            }
        }


        private ObservableCollection<Action> actions = new ObservableCollection<Action>();

        public ObservableCollection<Action> Actions
        {
            get { return actions; }
        }

        internal override ActionCase Clone()
        {
            return new ActionGroup();
        }

        internal override void GetObjectInfo(Runtime.Serialization.SerializationInfo info)
        {
            base.GetObjectInfo(info);

            SerializationInfo actionGroupInfo = new SerializationInfo();

            List<SerializationInfo> actionsCollection = new List<SerializationInfo>();

            // Each action writes into its own fresh SerializationInfo, so the list holds one entry
            // per action, in list order. An empty list is still stored under "#Actions".
            foreach (Action a in this.Actions)
            {
                SerializationInfo actionInfo = new SerializationInfo();
                a.GetObjectInfo(actionInfo);
                actionsCollection.Add(actionInfo);
            }

            actionGroupInfo.AddItem("#Actions", actionsCollection);

            actionGroupInfo.AddItem("#Name", this.Name);

            // The base data goes straight into info, while the group's own keys sit one level down
            // under "ActionGroupInfo".
            info.AddItem("ActionGroupInfo", actionGroupInfo);
        }
    }
}
