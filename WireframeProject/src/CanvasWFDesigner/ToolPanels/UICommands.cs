/*
 * Defines four routed UI commands for choosing a drawing mode. Each is created once in the static
 * constructor and exposed through a read-only property, so every command binding and command
 * source receives the same instance.
 */
using System.Windows.Input;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.ToolPanels
{
    /// <summary>
    /// Various routed command used in programs UI
    /// </summary>
    public static class UICommands
    {
        /// <summary>
        /// These are set in the static constructor, which runs before any property getter is first
        /// read, so the getters never return null.
        /// </summary>
        private static RoutedUICommand selectDrawDrawingMode;
        private static RoutedUICommand selectSelectDrawingMode;
        private static RoutedUICommand selectErasePointDrawingMode;
        private static RoutedUICommand selectEraseStrokeDrawingMode;

        /// <summary>
        /// SelectDrawDrawingMode
        /// </summary>
        public static RoutedUICommand SelectDrawDrawingMode
        {
            get { return selectDrawDrawingMode; }
        }
        /// <summary>
        /// SelectSelectDrawingMode
        /// </summary>
        public static RoutedUICommand SelectSelectDrawingMode
        {
            get { return selectSelectDrawingMode; }
        }

        /// <summary>
        /// SelectErasePointDrawingMode
        /// </summary>
        public static RoutedUICommand SelectErasePointDrawingMode
        {
            get { return selectErasePointDrawingMode; }
        }

        /// <summary>
        /// SelectEraseStrokeDrawingMode
        /// </summary>
        public static RoutedUICommand SelectEraseStrokeDrawingMode
        {
            get { return selectEraseStrokeDrawingMode; }
        }

        /// <summary>
        /// A command binding matches by instance, so a handler bound to one of these properties
        /// fires only for that exact object.
        /// </summary>
        static UICommands()
        {
            // The first argument is the display text and the second is the command name.
            // UICommands is recorded as the owner type.
            selectDrawDrawingMode = new RoutedUICommand("Select Draw Drawing Mode", "SelectDrawDrawingMode", typeof(UICommands));
            selectSelectDrawingMode = new RoutedUICommand("Select Select Drawing Mode", "SelectSelectDrawingMode", typeof(UICommands));
            selectErasePointDrawingMode = new RoutedUICommand("Select Erase Point Drawing Mode", "SelectErasePointDrawingMode", typeof(UICommands));
            selectEraseStrokeDrawingMode = new RoutedUICommand("Select Erase Stroke Drawing Mode", "SelectEraseStrokeDrawingMode", typeof(UICommands));
        }
    }
}
