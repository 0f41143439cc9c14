using System.Collections.ObjectModel;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    /// <summary>
    /// An item or screen whose events carry actions.
    /// </summary>
    public interface IEventsHolder
    {
        ObservableCollection<ItemEvent> ObjectEvents { get; }
    }
}
