using System.Windows;
using Rennorel.Runtime;

namespace Rennorel
{
    /// <summary>
    /// Lists the titles on the undo stack, latest first.
    /// </summary>
    public partial class HistoryStackWindow : Window
    {
        public HistoryStackWindow()
        {
            InitializeComponent();
            lbHistory.ItemsSource = UndoRedoService.GetService().UndoCommands;
        }
    }
}
