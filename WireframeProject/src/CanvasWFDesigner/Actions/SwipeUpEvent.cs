/*
 * An ItemEvent subclass whose only override is the fixed Name "On Swipe Up".
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class SwipeUpEvent:ItemEvent
    {
        public override string Name
        {
            get {
                return "On Swipe Up";
            }
        }
    }
}
