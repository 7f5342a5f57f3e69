using System.Collections.Generic;

namespace Exams.Data.Helpers
{
    /// <summary>
    /// A two-key table of values: a row per <typeparamref name="TRow"/>, a cell per column set in it.
    /// A pair that was never set reads as the default value.
    /// </summary>
    public class Table<TRow, TCol, TVal>
    {
        private readonly Dictionary<TRow, Dictionary<TCol, TVal>> _rows = new Dictionary<TRow, Dictionary<TCol, TVal>>();

        public void Add(TRow row)
        {
            if (!_rows.ContainsKey(row))
                _rows.Add(row, new Dictionary<TCol, TVal>());
        }

        /// <summary>
        /// Columns exist through the cells set in them, so there is nothing to make here.
        /// </summary>
        public void Add(TCol column)
        {
        }

        public void Set(TRow row, TCol column, TVal value)
        {
            Add(row);
            _rows[row][column] = value;
        }

        public TVal Get(TRow row, TCol column)
        {
            if (_rows.TryGetValue(row, out var cells) && cells.TryGetValue(column, out var value))
                return value;
            return default(TVal);
        }

        public void Remove(TRow row)
        {
            _rows.Remove(row);
        }

        public void Remove(TCol column)
        {
            foreach (var cells in _rows.Values)
                cells.Remove(column);
        }
    }
}
