using System.Windows;

namespace Exams
{
    /// <summary>
    /// Represents the base interface that should be exposed by main window views
    /// </summary>
    public interface IMainWindowView
    {
        /// <summary>
        /// Gets a value indicating whether the ribbon is dispyaled or not
        /// </summary>
        bool DisplayRibbon { get; set; }

        /// <summary>
        /// Gets the footer of the main window view
        /// </summary>
        UIElement Footer { get; }

        /// <summary>
        /// Gets the title for displaying in the window title
        /// </summary>
        string Title { get; }
    }
}
