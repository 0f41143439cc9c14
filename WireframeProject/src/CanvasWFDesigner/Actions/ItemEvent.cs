using Rennorel.Projects.Wireframe.Proj;
using System.Windows;
using System.Collections.ObjectModel;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// Represents an event.
    /// </summary>
    public abstract class ItemEvent
    {
        /// <summary>
        /// Gets the name of the event.
        /// </summary>
        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Gets the collection of actions.
        /// </summary>
        public ObservableCollection<ActionCase> Actions
        {
            get { return actions; }
        }
        /// <summary>
        /// Each event instance owns its own action list.
        /// </summary>
        ObservableCollection<ActionCase> actions = new ObservableCollection<ActionCase>();

    }

    /// <summary>
    /// Represents an event triggered on mouse over an item.
    /// </summary>
    public class MouseOverEvent : ItemEvent
    {
        public override string Name
        {
            get
            {
                // Display name shown in the actions panel.
                return "On Mouse Over";
            }
        }
    }

    /// <summary>
    /// Represents an event triggered on mouse out of an item.
    /// </summary>
    public class MouseOutEvent : ItemEvent
    {
        public override string Name
        {
            get
            {
                return "On Mouse Out";
            }
        }
    }
}
