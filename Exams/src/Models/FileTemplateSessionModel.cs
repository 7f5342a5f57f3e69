/*
 * One editable session row, with a first and second name, inside FileTemplateSetupModel. A change
 * to any of its dependency properties calls the parent's Check, so editing a row updates the
 * parent's IsValid straight away.
 */
using System.Windows;

namespace Exams.Models
{
    public class FileTemplateSessionModel : DependencyObject
    {


        // Using a DependencyProperty as the backing store for IsBilingual.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsBilingualProperty =
            DependencyProperty.Register("IsBilingual", typeof(bool), typeof(FileTemplateSessionModel), new PropertyMetadata(false));

        public bool IsBilingual
        {
            get => (bool)GetValue(IsBilingualProperty);
            set => SetValue(IsBilingualProperty, value);
        }


        public string SessionName1
        {
            get => (string)GetValue(SessionName1Property);
            set => SetValue(SessionName1Property, value);
        }

        // Using a DependencyProperty as the backing store for SessionName1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SessionName1Property =
            DependencyProperty.Register("SessionName1", typeof(string), typeof(FileTemplateSessionModel), new PropertyMetadata(null));

        public string SessionName2
        {
            get => (string)GetValue(SessionName2Property);
            set => SetValue(SessionName2Property, value);
        }

        // Using a DependencyProperty as the backing store for SessionName2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SessionName2Property =
            DependencyProperty.Register("SessionName2", typeof(string), typeof(FileTemplateSessionModel), new PropertyMetadata(null));


        /// <summary>
        /// Required: OnPropertyChanged dereferences it on every property change.
        /// </summary>
        public FileTemplateSetupModel Parent;

        /// <summary>
        /// Parent is assigned before the three property sets, because each set that changes a value
        /// fires OnPropertyChanged, which calls Parent.Check.
        /// </summary>
        public FileTemplateSessionModel(FileTemplateSetupModel parent, bool bilingual, string name1, string name2)
        {
            Parent = parent;
            this.IsBilingual = bilingual;
            this.SessionName1 = name1;
            this.SessionName2 = name2;
        }

        /// <summary>
        /// Runs for every dependency property of this row, IsBilingual included, and always
        /// revalidates the whole parent form.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            Parent.Check();
        }
    }
}
