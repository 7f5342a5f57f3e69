/*
 * Undoable commands for an edit history: each type implements IHistoryCommand with Execute, Undo
 * and Redo, and reports through ClearsHistory whether running it should drop earlier history.
 * EditCommand writes named property values onto objects by reflection, MoveItems shifts items one
 * step in an ObservableCollection, EditCollectionCommand swaps a collection's whole contents, and
 * DeletionCommand removes items with no way back. EditCommand and EditCollectionCommand snapshot
 * the old state in their constructors, so they must be built before the change is applied. In the
 * reversible commands Redo just repeats Execute, and CommandCollection groups several commands so
 * they run and undo as one step.
 */
using Exams.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Exams {
    /// <summary>
    /// Abstract base that adds TargetGroupName; the generic commands fill it from their first item
    /// when that item is IIdentifiable.
    /// </summary>
    public abstract class CommandBase : IHistoryCommand {
        public abstract bool ClearsHistory {
            get;
        }

        public abstract void Callback();
        public abstract void Execute();
        public abstract void Redo();
        public abstract void Undo();

        public string TargetGroupName { get; set; }
    }

    public class EditCommand<T> : CommandBase where T : class {
        public EditCommand(T item, Dictionary<string, object> newValues) :
            this(new T[] { item }, new Dictionary<string, object>[] { newValues }) {

            }

        /// <summary>
        /// items and values are index-aligned: values[i] holds the property names and new values
        /// for items[i], so values needs at least as many entries as items. Item is the first
        /// element, or null when items is empty.
        /// </summary>
        public EditCommand(T[] items, Dictionary<string, object>[] values) {
            IsMultiple = items.Length > 1;
            Items = items;
            Item = items.Length == 0 ? default(T) : items[0];
            NewValuesArray = values.ToList();
            if (Items.Any())
                if (Items[0] is IIdentifiable identifiable) {
                    TargetGroupName = identifiable.GroupName;
                }

            // Old values are read here, so the command must be constructed before the new values
            // are written anywhere; Undo restores exactly what is captured now.
            _setOldValues();
        }

        public bool IsMultiple { get; }

        public T[] Items { get; }

        /// <summary>
        /// For each item, records the current value of every key that names a public instance
        /// property of T; keys with no such property are skipped, so Undo never touches them.
        /// Example: new values {Name:"B", Foo:1} on an item whose Name is "A" and which has no Foo
        /// property give old values {Name:"A"}.
        /// </summary>
        private void _setOldValues() {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            OldValuesArray = new List<Dictionary<string, object>>();
            for (int i = 0; i < Items.Length; i++) {
                Dictionary<string, object> newValues = NewValuesArray[i];
                Dictionary<string, object> oldValues = new Dictionary<string, object>();
                foreach (string key in newValues.Keys) {
                    var property = properties.FirstOrDefault(x => x.Name == key);
                    if (property != null)
                        oldValues.Add(key, property.GetValue(Items[i]));
                }
                OldValuesArray.Add(oldValues);
            }
        }


        public T Item { get; }
        public override bool ClearsHistory {
            get {
                return false;
            }
        }

        public override void Callback() {

        }

        /// <summary>
        /// Writes every key that matches a public instance property onto the matching item; unknown
        /// keys are ignored, and a value whose type doesn't fit the property makes SetValue throw.
        /// </summary>
        public override void Execute() {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < Items.Length; i++) {
                foreach (string key in NewValuesArray[i].Keys) {
                    var property = properties.FirstOrDefault(x => x.Name == key);
                    if (property != null)
                        property.SetValue(Items[i], NewValuesArray[i][key]);
                }
            }
        }

        public override void Redo() {
            Execute();
        }

        /// <summary>
        /// Writes back the values captured at construction, item by item; it does not depend on
        /// Execute having run.
        /// </summary>
        public override void Undo() {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < Items.Length; i++) {
                var oldValues = OldValuesArray[i];
                foreach (string key in oldValues.Keys) {
                    var property = properties.FirstOrDefault(x => x.Name == key);
                    if (property != null)
                        property.SetValue(Items[i], oldValues[key]);
                }
            }
        }

        private List<Dictionary<string, object>> NewValuesArray;
        private List<Dictionary<string, object>> OldValuesArray;
    }

    /// <summary>
    /// Composite command: ClearsHistory is true as soon as any child reports it.
    /// </summary>
    public class CommandCollection : IHistoryCommand {
        public CommandCollection(params IHistoryCommand[] commands) {
            _commands = commands;
        }

        public bool ClearsHistory {
            get {
                return _commands.Any(x => x.ClearsHistory);
            }
        }

        public void Callback() {
            throw new NotSupportedException();
        }

        public void Execute() {
            foreach (IHistoryCommand cc in _commands) {
                cc.Execute();
            }
        }

        public void Redo() {
            Execute();
        }

        public void Undo() {
            // Children are undone in reverse of execution order, so a later command that builds on
            // an earlier one is rolled back first; Enumerable.Reverse yields a reversed sequence
            // without reordering the stored array.
            foreach (IHistoryCommand cc in _commands.Reverse()) {
                cc.Undo();
            }
        }

        private IEnumerable<IHistoryCommand> _commands;
    }

    /// <summary>
    /// Generic base holding one item and a pair of value dictionaries for subclasses; it never
    /// clears history.
    /// </summary>
    internal abstract class CommandBase<T> : IHistoryCommand where T : class {
        public T Item;
        public Dictionary<string, object> NewLocale;
        public Dictionary<string, object> OldLocale;

        public abstract void Undo();

        public abstract void Execute();

        public abstract void Callback();

        public abstract void Redo();

        public CommandBase(T item) {
            Item = item;
        }

        public bool ClearsHistory {
            get {
                return false;
            }
        }
    }

    /// <summary>
    /// Moves a set of targets one position up (toward index 0) or down in an observable collection,
    /// keeping them together as a block.
    /// </summary>
    public class MoveItems<T> : CommandBase where T : class {
        public MoveItems(ObservableCollection<T> collection, bool isUp, params T[] targets) {
            Collection = collection;
            IsUp = isUp;
            Targets = targets;
            if (collection.Any()) {
                if (collection[0] is IIdentifiable identifiable) {
                    TargetGroupName = identifiable.GroupName;
                }
            }
        }

        public override void Callback() {

        }

        public override bool ClearsHistory {
            get {
                return false;
            }
        }

        /// <summary>
        /// The order is snapshotted before moving so Moved can tell whether anything actually
        /// changed; a rejected move leaves Moved false and Undo then does nothing.
        /// </summary>
        public override void Execute() {
            var order = Collection.ToList();
            if (IsUp) {
                Moveup();
            } else {
                MoveDown();
            }
            Moved = !order.SequenceEqual(Collection);
        }

        private void Moveup() {
            // If any target is already first, or absent (IndexOf gives -1), nothing moves at all.
            // Targets must be non-empty, since Min on an empty sequence throws.
            if (Targets.Min(x => Collection.IndexOf(x)) < 1) {
                return;
            }
            // Indexes go in ascending order so each target moves into the slot just vacated above
            // it. Example: [a,b,c,d] with targets c,d gives Move(2,1) then Move(3,2), ending
            // [a,c,d,b]; descending order would end [a,d,b,c] and swap c and d.
            int[] indexes = Targets.Select(x => Collection.IndexOf(x)).OrderBy(y => y).ToArray();
            for (int i = 0; i < indexes.Length; i++) {
                Collection.Move(indexes[i], indexes[i] - 1);
            }
        }

        private void MoveDown() {
            // Mirror of Moveup: nothing moves if any target is already last.
            if (Targets.Max(x => Collection.IndexOf(x)) >= Collection.Count - 1) {
                return;
            }
            // Descending order keeps the block together when moving down, for the same reason as
            // the ascending order in Moveup.
            int[] indexes = Targets.Select(x => Collection.IndexOf(x)).OrderByDescending(y => y).ToArray();
            for (int i = 0; i < indexes.Length; i++) {
                Collection.Move(indexes[i], indexes[i] + 1);
            }
        }

        public override void Redo() {
            Execute();
        }

        /// <summary>
        /// Reverses by running the opposite move on the same targets. Example: after moving c,d up
        /// to [a,c,d,b], MoveDown moves index 2 then index 1 and restores [a,b,c,d].
        /// </summary>
        public override void Undo() {
            if (!Moved) {
                return;
            }
            if (IsUp) {
                MoveDown();
            } else {
                Moveup();
            }
        }

        public ObservableCollection<T> Collection;
        private T[] Targets;
        private bool IsUp;
        private bool Moved;
    }

    /// <summary>
    /// Replaces a collection's contents wholesale. Both the current contents and newValues are
    /// copied into private lists at construction, so newValues is enumerated once and later changes
    /// to the source don't affect the command.
    /// </summary>
    public class EditCollectionCommand<T> : Collection<T>, IHistoryCommand where T : class {
        public EditCollectionCommand(Collection<T> collection, IEnumerable<T> newValues) {
            Collection = collection;
            foreach (T item in collection) {
                oldCollection.Add(item);
            }
            foreach (T item in newValues) {
                newCollection.Add(item);
            }
        }

        private Collection<T> Collection {
            get;
        }

        public bool ClearsHistory {
            get {
                return false;
            }
        }

        public void Callback() {

        }

        /// <summary>
        /// Execute and Undo both clear the target and refill it from one of the snapshots, so
        /// repeating either one gives the same contents.
        /// </summary>
        public void Execute() {
            Collection.Clear();
            newCollection.ForEach(x => Collection.Add(x));
        }

        public void Redo() {
            Execute();
        }

        public void Undo() {
            Collection.Clear();
            oldCollection.ForEach(x => Collection.Add(x));
        }

        private List<T> oldCollection = new List<T>();
        private List<T> newCollection = new List<T>();
    }

    /// <summary>
    /// Removes the given items from a collection with no undo: Undo and Redo throw
    /// NotSupportedException, and ClearsHistory reports true.
    /// </summary>
    public class DeletionCommand<T> : IHistoryCommand where T : class {
        public DeletionCommand(Collection<T> collection, params T[] items) {
            Items = items;
            Collection = collection;
        }

        public bool ClearsHistory {
            get {
                return true;
            }
        }

        public void Callback() {

        }

        public void Execute() {
            // Items are removed from last to first; Collection.Remove drops the first equal
            // element and quietly skips items that aren't present.
            for (int i = Items.Length - 1; i >= 0; i--) {
                Collection.Remove(Items[i]);
            }
        }

        public void Redo() {
            throw new NotSupportedException();
        }

        public void Undo() {
            throw new NotSupportedException();
        }

        private T[] Items;
        private Collection<T> Collection;
    }

}
