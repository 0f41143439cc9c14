/*
 * Keeps one shared pair of undo and redo stacks of Commands. Commands move between the stacks as
 * they are undone and redone, and the On handlers connect the same calls to WPF command bindings.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Rennorel.Runtime
{
    public class UndoRedoService : IUndoRedoService
    {
        static UndoRedoService service;

        /// <summary>
        /// Created on the first call and shared after that.
        /// </summary>
        public static UndoRedoService GetService()
        {
            if (service == null)
            {
                service = new UndoRedoService();
            }
            return service;
        }

        Stack<Command> undoCommands = new Stack<Command>();
        Stack<Command> redoCommands = new Stack<Command>();

        public Stack<Command> UndoCommands { get { return undoCommands; } }
        public Stack<Command> RedoCommands { get { return redoCommands; } }
        public bool CanUndo { get { return undoCommands.Count > 0; } }
        public bool CanRedo { get { return redoCommands.Count > 0; } }

        /// <summary>
        /// Runs the command and puts it on the undo stack; a new command ends the redo history.
        /// </summary>
        public void Execute(Command command)
        {
            command.Execute();
            // The command is pushed only after Execute returns, so a command that throws is not
            // recorded. Example: run A and B, then undo once (undo holds A, redo holds B), then
            // run C: undo holds A and C, and redo is empty.
            undoCommands.Push(command);
            redoCommands.Clear();
        }

        public void Undo()
        {
            if (!CanUndo) return;
            // The command is popped before Undo runs, so if Undo throws, the command is on neither
            // stack.
            Command command = undoCommands.Pop();
            command.Undo();
            redoCommands.Push(command);
        }

        public void Redo()
        {
            if (!CanRedo) return;
            Command command = redoCommands.Pop();
            command.Redo();
            undoCommands.Push(command);
        }

        public void ClearUndoHistory() { undoCommands.Clear(); }
        public void ClearRedoHistory() { redoCommands.Clear(); }

        public void ClearHistory()
        {
            ClearUndoHistory();
            ClearRedoHistory();
        }

        public void OnExecuteUndo(object sender, ExecutedRoutedEventArgs e) { Undo(); }
        /// <summary>
        /// Keeps a bound Undo control disabled while the stack is empty.
        /// </summary>
        public void OnCanExecuteUndo(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanUndo; }
        public void OnExecuteRedo(object sender, ExecutedRoutedEventArgs e) { Redo(); }
        public void OnCanExecuteRedo(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = CanRedo; }
    }
}
