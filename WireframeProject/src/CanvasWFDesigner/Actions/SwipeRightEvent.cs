/*
 * An event type named "On Swipe Right"; only its Name is overridden.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class SwipeRightEvent : ItemEvent
    {
        public override string Name
        {
            get { return "On Swipe Right"; }
        }
    }
}
