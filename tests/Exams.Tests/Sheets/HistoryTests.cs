/*
 * Checks that undo puts a list back in the order it had before a move ran, both for a step made of
 * two moves and for a move that changed nothing.
 */
using System.Collections.ObjectModel;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// Undo gives back the order that was there before the command.
    /// </summary>
    public class HistoryTests
    {
        [Fact]
        public void UndoingTwoMovesInOneStep_RestoresTheOrder()
        {
            var list = new ObservableCollection<string> { "a", "b", "c" };
            // Executing the two moves in turn, first "b" then "c", leaves b, c, a, which the next
            // assertion checks before undo is tried.
            var step = new CommandCollection(new MoveItems<string>(list, true, "b"), new MoveItems<string>(list, true, "c"));
            step.Execute();
            Assert.Equal(new[] { "b", "c", "a" }, list);

            step.Undo();

            Assert.Equal(new[] { "a", "b", "c" }, list);
        }

        [Fact]
        public void UndoingAMoveThatMovedNothing_LeavesTheOrder()
        {
            var list = new ObservableCollection<string> { "a", "b" };
            // "a" already heads the list, so this move leaves the order as it was, and undo must
            // not shift anything either.
            var move = new MoveItems<string>(list, true, "a");
            move.Execute();

            move.Undo();

            Assert.Equal(new[] { "a", "b" }, list);
        }
    }
}
