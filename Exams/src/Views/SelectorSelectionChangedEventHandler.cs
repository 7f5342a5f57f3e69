namespace Exams.Views
{
    /// <summary>
    /// Represents an event handlerr on the items selected changed
    /// </summary>
    /// <param name="sender">the event sender</param>
    /// <param name="newValue">the new selected values that have been changed</param>
    public delegate void SelectorSelectionChangedEventHandler(object sender, object newValue);
}
