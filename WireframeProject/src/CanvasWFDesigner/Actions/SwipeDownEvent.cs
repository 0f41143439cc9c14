/*
 * Declares an item event type whose display name is the fixed text On Swipe Down.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class SwipeDownEvent : ItemEvent
    {
        public override string Name
        {
            get
            {
                return "On Swipe Down";
            }
        }
    }// SwipeDownEvent
} // namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
