/*
 * An ItemEvent subclass whose only override is the fixed Name "Selection Changed".
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class ListBoxSelectionChangedEvent : ItemEvent
    {
        public override string Name
        {
            get { return "Selection Changed"; }
        }
    }
}
