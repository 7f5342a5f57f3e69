/*
 * Stores and restores per-view preferences as named values under a "Preferences\<id>" tag, through
 * the InfoFactory opened for that tag. A PreferenceFactory wraps one InfoFactory; values go in
 * with SetValue and reach storage only when Save is called. The static helpers copy a window's
 * bounds or a DataGrid's column widths in and out of these values. When restoring, a missing value
 * comes back as the NaN fallback and is skipped, so the window or column keeps its own size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Exams
{
    /// <summary>
    /// The stored preferences of one part of the program (an <see cref="IPreferences"/>), kept like the other
    /// settings under the registry tag "Preferences\&lt;PreferenceId&gt;"
    /// </summary>
    public class PreferenceFactory
    {
        private readonly InfoFactory _info;

        /// <summary>
        /// The id's slashes become backslashes, so "Main/Scores" opens the nested tag
        /// "Preferences\Main\Scores", and a null id opens "Preferences\" itself.
        /// </summary>
        private PreferenceFactory(string id)
        {
            _info = InfoFactory.Query(@"Preferences\" + id?.Replace('/', '\\'));
        }

        public static PreferenceFactory Query(IPreferences item) => new PreferenceFactory(item.PreferenceId);

        /// <summary>
        /// Stores what the item gives through <see cref="IPreferences.GetPreferences"/>
        /// </summary>
        public static void Save(IPreferences item)
        {
            // The item fills a fresh dictionary, then every pair is written and the store saved
            // once, so nothing is written if GetPreferences throws.
            var values = new Dictionary<string, object>();
            item.GetPreferences(values);
            var preferences = Query(item);
            foreach (var value in values)
                preferences.SetValue(value.Key, value.Value);
            preferences.Save();
        }

        public T Get<T>(string name, T fallback) where T : IConvertible => _info.Get(name, fallback);

        public PreferenceFactory SetValue(string name, object value)
        {
            _info.SetValue(name, value);
            return this;
        }

        public void Save() => _info.Save();

        public static void AddWindowLayout(Window window, IDictionary<string, object> h)
        {
            // RestoreBounds holds the normal bounds even while the window is maximized or
            // minimized. Dictionary.Add throws if any of these four keys is already present.
            h.Add("Width", window.RestoreBounds.Width);
            h.Add("Height", window.RestoreBounds.Height);
            h.Add("Left", window.RestoreBounds.Left);
            h.Add("Top", window.RestoreBounds.Top);
        }

        /// <summary>
        /// Gives the window the bounds stored by <see cref="AddWindowLayout"/>, when there are some
        /// </summary>
        public static void RestoreWindowLayout(PreferenceFactory preferences, Window window)
        {
            double width = preferences.Get("Width", double.NaN), height = preferences.Get("Height", double.NaN);
            double left = preferences.Get("Left", double.NaN), top = preferences.Get("Top", double.NaN);
            // Size and position are applied separately, so a stored size with no stored place
            // still resizes the window.
            if (!double.IsNaN(width) && !double.IsNaN(height))
            {
                window.Width = width;
                window.Height = height;
            }
            if (!double.IsNaN(left) && !double.IsNaN(top))
            {
                // Manual start-up location is needed, or WPF would overrule the stored Left and
                // Top when placing the window.
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = left;
                window.Top = top;
            }
        }

        /// <summary>
        /// Stores the widths of the table's columns, under the preferences of the view holding the table
        /// </summary>
        public static void SaveTableLayout(DataGrid grid)
        {
            // Widths are keyed by column index, "Column0", "Column1" and so on, so adding or
            // reordering columns moves the stored widths to other columns.
            var preferences = new PreferenceFactory(_tableId(grid));
            for (int i = 0; i < grid.Columns.Count; i++)
                preferences.SetValue("Column" + i, grid.Columns[i].ActualWidth);
            preferences.Save();
        }

        public static void RestoreTableLayout(DataGrid grid)
        {
            var preferences = new PreferenceFactory(_tableId(grid));
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                // A column with no stored width keeps its current width; the double becomes a
                // DataGridLength in pixels.
                double width = preferences.Get("Column" + i, double.NaN);
                if (!double.IsNaN(width)) grid.Columns[i].Width = width;
            }
        }

        /// <summary>
        /// Walks up the logical tree to the nearest IPreferences. With PreferenceId "Main" and grid
        /// name "Scores" the result is "Main/Scores"; with no such ancestor it is "/Scores".
        /// </summary>
        private static string _tableId(DataGrid grid)
        {
            DependencyObject d = grid;
            while (d != null && !(d is IPreferences))
                d = LogicalTreeHelper.GetParent(d);
            return (d as IPreferences)?.PreferenceId + "/" + grid.Name;
        }
    }
}
