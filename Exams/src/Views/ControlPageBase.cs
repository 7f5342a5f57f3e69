using System.Collections.Generic;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// A page hosted by the control sheet, which saves the page's preferences when it is replaced or
    /// closed; a page without a PreferenceId has none.
    /// </summary>
    public class ControlPageBase : UserControl, IPreferences
    {
        public virtual string PreferenceId { get; }

        public virtual void GetPreferences(IDictionary<string, object> h)
        {
        }
    }
}
