/*
 * An item event type, told apart by its display name "On Key Down".
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class KeyDownEvent : Actions.ItemEvent
    {
        public override string Name
        {
            get
            {
                return "On Key Down";
            }
        }
    }
}
