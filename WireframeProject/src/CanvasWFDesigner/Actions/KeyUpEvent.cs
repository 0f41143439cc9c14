/*
 * Defines an item event whose display name is fixed as "On Key Up".
 */
using System.Windows.Input;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Actions
{
    public class KeyUpEvent : ItemEvent
    {
        public override  string Name
        {
            get { return "On Key Up"; }
        }
    }
}
