namespace Exams.Controls
{
    /// <summary>
    /// Represents an event handler for searcher
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="value"></param>
    public delegate void SearchedEventHandler(object sender, string value);
}
