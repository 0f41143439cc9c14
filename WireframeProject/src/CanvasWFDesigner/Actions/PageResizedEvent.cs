/*
 * An event type named "Page Resized"; only its Name is overridden.
 */
namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class PageResizedEvent : ItemEvent
    {
        public override string Name
        {
            get { return "Page Resized"; }
        }
    }
}
