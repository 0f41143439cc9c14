namespace Rennorel.Runtime
{
    /// <summary>
    /// An undoable action, run through UndoRedoService.
    /// </summary>
    public abstract class Command
    {
        public string Title { get; set; }

        public abstract void Execute();

        public abstract void Undo();

        public abstract void Redo();
    }
}
