using System.Windows;
using System.Windows.Input;
using System;

namespace Rennorel.Projects.Wireframe.Dialogs.Commands
{
    /// <summary>
    /// Helper container for commands
    /// </summary>
    public static class UICommands
    {
        /// <summary>
        /// Delete is the default gesture; it fires only where a binding for this command exists.
        /// </summary>
        static RoutedUICommand deleteActionCase = new RoutedUICommand("Delete Action", "DeleteActionCase", typeof(UICommands),
            new InputGestureCollection { new KeyGesture(Key.Delete) });
        /// <summary>
        /// Delete Action Case command
        /// </summary>
        public static RoutedUICommand DeleteActionCase { get { return deleteActionCase; } }
    }
}
