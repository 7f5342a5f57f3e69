/*
 * Exports the visible columns of a WPF DataGrid as a text table. Callers register one formatting
 * delegate per grid column with Add. GetContent, GetHeaders and GetColumnsRatio each select the
 * visible columns in display order, so their outputs line up column for column. GetTable bundles
 * the three into a GridTextTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exams
{
    public class GridDataFetcher<T>
    {
        System.Windows.Controls.DataGrid Grid;
        /// <summary>
        /// Indexed by a column's position in Grid.Columns, not by its display position, so Add must
        /// be called once per column in declaration order, hidden columns included.
        /// </summary>
        List<Func<T, string>> Data { get; } = new List<Func<T, string>>();

        public GridDataFetcher(System.Windows.Controls.DataGrid grid)
        {
            this.Grid = grid;
        }
        public List<string[]> GetContent()
        {
            var columns = Grid.Columns.Where(x => x.Visibility == System.Windows.Visibility.Visible)
                .OrderBy(x => x.DisplayIndex).ToArray();


            int count = columns.Count();

            List<string[]> arr = new List<string[]>();

            // Rows come from the grid's default collection view, so they follow the order and
            // filtering that the view applies.
            var source = System.Windows.Data.CollectionViewSource.GetDefaultView(Grid.ItemsSource) as System.Windows.Data.CollectionView;

            var data = source.Cast<T>().ToList();

            for (int k = 0; k < data.Count; k++)
            {
                string[] row = new string[count];

                for (int i = 0; i < count; i++)
                {
                    row[i] = Data[Grid.Columns.IndexOf(columns[i])](data[k]);
                }

                arr.Add(row);
            }

            return arr;
        }

        public List<string> GetHeaders()
        {
            return Grid.Columns.OrderBy(x => x.DisplayIndex).Where(x => x.Visibility == System.Windows.Visibility.Visible)
                .Select(x => x.Header.ToString()).ToList();
        }

        public float[] GetColumnsRatio()
        {
            // Each width is a percentage of the grid's width; for example, a 150-pixel column in a
            // 600-pixel grid gives 25.
            return Grid.Columns.OrderBy(x => x.DisplayIndex).Where(x => x.Visibility == System.Windows.Visibility.Visible)
                .Select(x => (float)(x.ActualWidth * 100d / Grid.ActualWidth)).ToArray();
        }
        public GridTextTable GetTable(string title)
        {
            var content = GetContent();

            
            return new GridTextTable()
            {
                Title = title,
                Headers = GetHeaders().ToArray(),
                Data = content,
                ColumnsRatio = GetColumnsRatio()
            };
        }

        internal void Add(Func<T, string> logic)
        {
            Data.Add(logic);
        }
    }
}
