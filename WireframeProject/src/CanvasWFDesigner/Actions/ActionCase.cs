using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Rennorel.Runtime.Serialization;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Base of every action an event runs. The concrete type is saved under "#Type" and created
    /// again by DeserializeActions_Ver_10.
    /// </summary>
    public abstract class ActionCase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal abstract ActionCase Clone();

        internal virtual void GetObjectInfo(SerializationInfo info)
        {
            info.AddItem("#Type", this.GetType().ToString());
        }

        internal virtual void SetObjectInfoVersion_1_0(SerializationInfo serializedAction, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
        }

        /// <summary>
        /// One entry per event: its type under "#Event" and its actions under "#Actions".
        /// </summary>
        internal static object SerializeEventHolder(IEventsHolder holder)
        {
            List<SerializationInfo> events = new List<SerializationInfo>();
            foreach (ItemEvent itemEvent in holder.ObjectEvents)
            {
                List<SerializationInfo> actions = new List<SerializationInfo>();
                foreach (ActionCase action in itemEvent.Actions)
                {
                    SerializationInfo actionInfo = new SerializationInfo();
                    action.GetObjectInfo(actionInfo);
                    actions.Add(actionInfo);
                }

                SerializationInfo eventInfo = new SerializationInfo();
                eventInfo.AddItem("#Event", itemEvent.GetType().ToString());
                eventInfo.AddItem("#Actions", actions);
                events.Add(eventInfo);
            }
            return events;
        }

        /// <summary>
        /// Reads the "Actions" entry of a saved item or screen into the holder's events of the same
        /// type; events the holder no longer has are skipped.
        /// </summary>
        internal static void DeserializeActions_Ver_10(IEventsHolder holder, SerializationInfo info, Dictionary<SketchItemBase, SerializationInfo> postLoadingItems)
        {
            List<SerializationInfo> events = null;
            if (info.Items.ContainsKey("Actions"))
            {
                events = info.Items["Actions"] as List<SerializationInfo>;
            }
            if (events == null) return;

            foreach (SerializationInfo eventInfo in events)
            {
                ItemEvent itemEvent = holder.ObjectEvents.FirstOrDefault(e => e.GetType().ToString() == (string)eventInfo.Items["#Event"]);
                if (itemEvent == null) continue;

                foreach (SerializationInfo actionInfo in (List<SerializationInfo>)eventInfo.Items["#Actions"])
                {
                    ActionCase action = (ActionCase)Activator.CreateInstance(Type.GetType((string)actionInfo.Items["#Type"]));
                    action.SetObjectInfoVersion_1_0(actionInfo, postLoadingItems);
                    itemEvent.Actions.Add(action);
                }
            }
        }
    }
}
