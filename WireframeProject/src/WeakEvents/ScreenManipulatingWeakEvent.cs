/*
 * Defines a weak event that adds a ManipulationType value to what BaseWeakEvent carries.
 */
using Rennorel.Projects.Wireframe.CanvasWFDesigner;
using Rennorel.Runtime;

namespace Rennorel.Projects.Wireframe.WeakEvents
{
    class ScreenManipulatingWeakEvent : BaseWeakEvent
    {
        public ManipulationType ManipulationType { get; set; }
    }
}
