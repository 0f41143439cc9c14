/*
 * Exposes three routed UI commands for the designer's editing modes. Static fields create each
 * command once, when the class is first used, and read-only properties return them, so every
 * binding and handler shares one instance per mode.
 */
using System.Windows.Input;

namespace Rennorel.Projects.Wireframe.Commands
{
    /// <summary>
    /// Commands of the designer's editing modes, chosen in LeftTools.
    /// </summary>
    public static class UICommands
    {
        /// <summary>
        /// Arguments are the text shown in the UI, the command's name, and the owning type.
        /// </summary>
        private static RoutedUICommand selectEditingMode = new RoutedUICommand("Editing", "SelectEditingMode", typeof(UICommands));
        private static RoutedUICommand selectAnnotationsMode = new RoutedUICommand("Annotations", "SelectAnnotationsMode", typeof(UICommands));
        private static RoutedUICommand selectCloneStyleMode = new RoutedUICommand("Clone style", "SelectCloneStyleMode", typeof(UICommands));

        public static RoutedUICommand SelectEditingMode
        {
            get { return selectEditingMode; }
        }

        public static RoutedUICommand SelectAnnotationsMode
        {
            get { return selectAnnotationsMode; }
        }

        public static RoutedUICommand SelectCloneStyleMode
        {
            get { return selectCloneStyleMode; }
        }
    }
}
