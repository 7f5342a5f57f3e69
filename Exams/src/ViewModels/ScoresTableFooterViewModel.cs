using Exams.Views;
using System.Collections.Generic;

namespace Exams.ViewModels
{
    /// <summary>
    /// The state of the input sheet's footer: the sheet it acts on and the zoom it keeps as a
    /// preference, read when the footer is made and saved when the sheet closes.
    /// </summary>
    public class ScoresTableFooterViewModel : IPreferences
    {
        public ScoresTableFooterViewModel(InputSheet sheet)
        {
            Sheet = sheet;
            Sheet.Scale = PreferenceFactory.Query(this).Get("Scale", 1d);
        }

        public InputSheet Sheet { get; }

        public string PreferenceId => "Spaces/Input/Footer";

        public void GetPreferences(IDictionary<string, object> h)
        {
            h.Add("Scale", Sheet.Scale);
        }
    }
}
