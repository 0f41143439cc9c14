using System.Windows;
using System.Windows.Input;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Command bindings that work from anywhere in the main window.
    /// </summary>
    public static class GlobalBindingsService
    {
        public static void AddBinding(CommandBinding binding)
        {
            Application.Current.MainWindow.CommandBindings.Add(binding);
        }
    }
}
