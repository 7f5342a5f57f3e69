/*
 * Stores a text note attached to another identifiable record by copying that record's Uid and
 * group name, along with creation and last-modified times. Text, Time and Any are WPF dependency
 * properties so the interface can bind to them. Each change of Text raises the static NoteModified
 * event and updates Any; once the note is built, it also stamps LastModified. Notes are built
 * either fresh from an owner, receiving a generated identifier, or from stored values with every
 * field given.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace Exams.Data
{
    public class Note : DependencyObject, IIdentifiable
    {
        public string Name { get; } = string.Empty;
        public const string GROUP_NAME = "Note";

        /// <summary>
        /// Times are set before Text, and _isInitialized stays false until the end, so assigning
        /// the initial text leaves LastModified equal to Time; a non-null text still raises
        /// NoteModified.
        /// </summary>
        public Note(IIdentifiable owner, string text = null)
        {
            Time = DateTime.Now;
            LastModified = Time;
            TargetId = owner.Uid;
            TargetGroup = owner.GroupName;
            Text = text;
            _setId();
            _isInitialized = true;
        }
        public Note(string id, string targetId, string targetGroup, string text, 
            DateTime creation, DateTime lastModified)
        {
            Uid = id;
            TargetId = targetId;
            TargetGroup = targetGroup;
            Text = text;
            Time = creation;
            LastModified = lastModified;
            _isInitialized = true;
        }

        public static Note Create(IIdentifiable owner, string text = null)
        {
            // Time is set again after the constructor has finished; because this is not a Text
            // change, LastModified is not touched, so the next line copies it from Time.
            var note = new Note(owner, text) { Time = DateTime.Now };
            note.LastModified = note.Time;
            return note;
        }

        public static Note Create(IIdentifiable owner, string text, DateTime create, DateTime lastModified)
            => new Note(owner, text) { Time = create, LastModified = lastModified };

        /// <summary>
        /// Shuffles the 62 letters and digits by sorting them on fresh Guids and takes the first
        /// length of them, so no character repeats and any length above 62 yields only 62. With the
        /// prefix "n" and the default of 11, an identifier is 12 characters long.
        /// </summary>
        private static string GetId(string prefix, int length = 11)
        {
            var chars = Enumerable.Range(65, 26).Select(e => ((char)e).ToString())
                .Concat(Enumerable.Range(97, 26).Select(x => ((char)x).ToString()))
                .Concat(Enumerable.Range(0, 10).Select(x => x.ToString()))
                .OrderBy(x => Guid.NewGuid()).Take(length).ToList();
            StringBuilder s = new StringBuilder();
            chars.ForEach(x => s.Append(x));
            return prefix + s;
        }

        void _setId()
        {
            if (string.IsNullOrEmpty(Uid))
                Uid = GetId("n");
        }

        /// <summary>
        /// Setting Text to null goes through _textChanged, so Any becomes false, NoteModified fires
        /// and LastModified is updated; if Text was already null, no change callback runs.
        /// </summary>
        public void Clear()
        {
            Time = new DateTime(1970);
            Text = null;
        }

        #region Properties
        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof (string), typeof (Note), 
                new PropertyMetadata(null, _textChanged));

        private static void _textChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string text = e.NewValue as string;
            var note = d as Note;
            // Fires for every text change, including during construction, and before Any and
            // LastModified are updated, so handlers see the old values of those two.
            NoteModified?.Invoke(note);
            note.Any = !string.IsNullOrWhiteSpace(text);
            if (note._isInitialized)
                note.LastModified = DateTime.Now;
        }

        public static event Action<Note> NoteModified;

        public static readonly DependencyPropertyKey TimePropertyKey =
            DependencyProperty.RegisterReadOnly("Time", typeof (DateTime), typeof (Note), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty TimeProperty
            = TimePropertyKey.DependencyProperty;

        public DateTime Time
        {
            get { return (DateTime) GetValue(TimeProperty); }
            private set { SetValue(TimePropertyKey, value); }
        }

        public static readonly DependencyProperty AnyProperty =
            DependencyProperty.Register("Any", typeof (bool), typeof (Note), new PropertyMetadata(false, _AnyChanged));

        public bool Any
        {
            get { return (bool) GetValue(AnyProperty); }
            set { SetValue(AnyProperty, value); }
        }

        private static void _AnyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        bool _isInitialized;
        #endregion

        #region Other Properties
        public DateTime LastModified { get; set; }
        #endregion

        #region IIdentifiable Members
        public string Uid { get; private set; }
        public string TargetGroup { get; }
        public string TargetId { get; }
        public string GroupName => GROUP_NAME;

        public void RaiseModifiedEvent(Note note)
        {
            NoteModified?.Invoke(note);
        }
        #endregion
    }
}
