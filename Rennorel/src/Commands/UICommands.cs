/*
 * Defines a fixed set of WPF routed commands for project actions. Each command is created once in
 * a static field and handed out by a read-only property, so every binding and handler that refers
 * to it gets the same instance. The first constructor argument is the display text and the second
 * the command name. The optional gesture collection attaches a keyboard shortcut.
 */
using System.Windows.Input;

namespace Rennorel.Commands
{
    public static class UICommands
    {
        /// <summary>
        /// Ctrl+N invokes this command wherever a command binding for it is in scope.
        /// </summary>
        private static RoutedUICommand newProject = new RoutedUICommand("New Project...", "NewProject", typeof(UICommands), new InputGestureCollection()
        {
            new KeyGesture(Key.N, ModifierKeys.Control)
        });

        public static RoutedUICommand NewProject
        {
            get { return newProject; }
        }

        /// <summary>
        /// Empty display text and no gesture, so this command has no visible label or shortcut of
        /// its own.
        /// </summary>
        private static RoutedUICommand projectIsOpened = new RoutedUICommand(string.Empty, "projectIsOpened", typeof(UICommands));

        public static RoutedUICommand ProjectIsOpened
        {
            get { return projectIsOpened; }
        }

        private static RoutedUICommand addNewProjectItemContext = new RoutedUICommand(string.Empty, "addNewProjectItemContext", typeof(UICommands));

        public static RoutedUICommand AddNewProjectItemContext
        {
            get { return addNewProjectItemContext; }
        }

        private static RoutedUICommand saveAll = new RoutedUICommand("Save Project", "SaveAll", typeof(UICommands), new InputGestureCollection()
        {
            new KeyGesture(Key.S, ModifierKeys.Control)
        });

        public static RoutedUICommand SaveAll
        {
            get { return saveAll; }
        }

        private static RoutedUICommand saveAs = new RoutedUICommand("Save Project As...", "SaveAs", typeof(UICommands));

        public static RoutedUICommand SaveAs
        {
            get { return saveAs; }
        }

        private static RoutedUICommand openProject = new RoutedUICommand("Open Project...", "OpenProject", typeof(UICommands), new InputGestureCollection()
        {
            new KeyGesture(Key.O, ModifierKeys.Control)
        });

        public static RoutedUICommand OpenProject
        {
            get { return openProject; }
        }
        private static RoutedUICommand openSpecificProject = new RoutedUICommand("Open Specific Project", "OpenSpecificProject", typeof(UICommands));

        public static RoutedUICommand OpenSpecificProject
        {
            get { return openSpecificProject; }
        }
    }
}
