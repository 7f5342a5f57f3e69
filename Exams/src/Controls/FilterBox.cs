using System.Windows.Controls;

namespace Exams.Controls
{
    /// <summary>
    /// A text box whose text filters a list: each change of the text raises <see cref="Searching"/>
    /// </summary>
    public class FilterBox : TextBox
    {
        public event SearchedEventHandler Searching;

        public string SearchText
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Searching?.Invoke(this, Text);
        }
    }
}
