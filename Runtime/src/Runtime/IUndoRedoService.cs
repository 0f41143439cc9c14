using System;
using System.Collections.Generic;

namespace Rennorel.Runtime
{
    /// <summary>
    /// Service for execute undo, redo commands
    /// </summary>
    public interface IUndoRedoService
    {
        /// <summary>
        /// undo stack
        /// </summary>
        Stack<Command> UndoCommands { get; }

        /// <summary>
        /// redo stack
        /// </summary>
        Stack<Command> RedoCommands { get; }

        /// <summary>
        /// Property which gives information about able to undo or not
        /// </summary>
        Boolean CanUndo { get; }

        /// <summary>
        /// Info about able to redo or not
        /// </summary>
        Boolean CanRedo { get; }

        /// <summary>
        /// Executes a command
        /// </summary>
        /// <param name="command">Command</param>
        void Execute(Command command);

        /// <summary>
        /// Undo
        /// </summary>
        void Undo();

        /// <summary>
        /// Redo
        /// </summary>
        void Redo();

        /// <summary>
        /// Clear the entire undo history
        /// </summary>
        void ClearUndoHistory();

        /// <summary>
        /// Clear the entire redo history
        /// </summary>
        void ClearRedoHistory();

        /// <summary>
        /// Clear the entire history
        /// </summary>
        void ClearHistory();
    }
}
