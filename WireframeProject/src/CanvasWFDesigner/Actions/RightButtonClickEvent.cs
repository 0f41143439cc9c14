/*
 * An event type named "On Right Click"; only its Name is overridden.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class RightButtonClickEvent : ItemEvent
    {
        public override string Name
        {
            get { return "On Right Click"; }
        }
    }
}
