/*
 * An event type named "On Left Click"; only its Name is overridden.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class LeftButtonClickEvent : ItemEvent
    {
        public override string Name
        {
            get { return "On Left Click"; }
        }
    }
}
