using Exams.Commands;
using Exams.Views;
using System.Collections.Generic;

namespace Exams
{
    /// <summary>
    /// The undo and redo stacks of one sheet. Every edit of the document goes through <see cref="Execute"/>
    /// </summary>
    public class History
    {
        private readonly Stack<IHistoryCommand> _undone = new Stack<IHistoryCommand>();
        private readonly Stack<IHistoryCommand> _done = new Stack<IHistoryCommand>();

        private History(SheetBase owner)
        {
            Owner = owner;
        }

        public SheetBase Owner { get; }

        public bool CanUndo => _done.Count > 0;

        public bool CanRedo => _undone.Count > 0;

        public static History Create(SheetBase owner)
        {
            return new History(owner);
        }

        /// <summary>
        /// Executes the command in the history of the current sheet, or just executes it when there is none
        /// </summary>
        public static void Execute(IHistoryCommand command)
        {
            var history = Viewer.Current?.Sheet?.History;
            if (history != null)
            {
                history._execute(command);
                return;
            }
            command.Execute();
            _modified();
        }

        private void _execute(IHistoryCommand command)
        {
            command.Execute();
            // A command that cannot be undone (a deletion) leaves nothing to undo or redo.
            if (command.ClearsHistory)
            {
                Clear();
            }
            else
            {
                _done.Push(command);
                _undone.Clear();
            }
            _notify(command, CommandDirection.Execute);
        }

        public void Undo()
        {
            if (!CanUndo) return;
            var command = _done.Pop();
            command.Undo();
            _undone.Push(command);
            _notify(command, CommandDirection.Undo);
        }

        public void Redo()
        {
            if (!CanRedo) return;
            var command = _undone.Pop();
            command.Redo();
            _done.Push(command);
            _notify(command, CommandDirection.Redo);
        }

        public void Clear()
        {
            _done.Clear();
            _undone.Clear();
        }

        private void _notify(IHistoryCommand command, CommandDirection direction)
        {
            _modified();
            Owner.OnHistoryAction(command, direction);
        }

        private static void _modified()
        {
            if (Viewer.Current != null) Viewer.Current.IsSaved = false;
        }
    }
}
