/*
 * Event entry shown as Page Loaded; it adds nothing to ItemEvent except this fixed display name.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner.Items;
using Rennorel.Runtime.Serialization;
using System.Xml.Serialization;
using System.Windows;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class PageLoadedEvent : ItemEvent
    {
        public override string Name
        {
            get { return "Page Loaded"; }
        }
    }
}
