/*
 * An event type named "On Swipe Left"; only its Name is overridden.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class SwipeLeftEvent : ItemEvent
    {
        public override string Name
        {
            get { return "On Swipe Left"; }
        }
    }
}
