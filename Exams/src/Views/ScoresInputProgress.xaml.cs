/*
 * Measures how much score entry is done for the exam open in the viewer's input sheet, over the
 * exam, its session or its whole class. SelectedScope indexes Scopes. Each change of SelectedScope
 * reruns the count and replaces the DataContext with a new view model holding the filled count,
 * the total count, completion and a percentage. When the current sheet is not an InputSheet whose
 * exam is an ExamA1, nothing is computed and the DataContext is left as it was.
 */
using Exams.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for ScoresInputProgress.xaml
    /// </summary>
    public partial class ScoresInputProgress : Window
    {
        /// <summary>
        /// The order of these labels must match the SelectedScope values 0, 1 and 2 tested in
        /// _computeProgress.
        /// </summary>
        public List<string> Scopes { get; } = new List<string>() { "Exam", Properties.Resources.Session, Properties.Resources.Class };

        public ScoresInputProgress()
        {
            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            InitializeComponent();
            // Needed for the first display: the change callback does not run for the default scope
            // 0, only when the value changes.
            _computeProgress();
        }

        public class ScoresInputProgressViewModel : DependencyObject
        {
            public static readonly DependencyProperty IsCompletedProperty = DependencyProperty.Register("IsCompleted", typeof(bool), typeof(ScoresInputProgressViewModel), new PropertyMetadata(false));
            public static readonly DependencyProperty LengthProperty = DependencyProperty.Register("Length", typeof(int), typeof(ScoresInputProgressViewModel), new PropertyMetadata(0));
            public static readonly DependencyProperty FilledProperty = DependencyProperty.Register("Filled", typeof(int), typeof(ScoresInputProgressViewModel), new PropertyMetadata(0));
            public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage", typeof(double), typeof(ScoresInputProgressViewModel), new PropertyMetadata(0.0));
            public ScoresInputProgressViewModel()
            {
            }

            public bool IsCompleted
            {
                get { return (bool)GetValue(IsCompletedProperty); }
                set { SetValue(IsCompletedProperty, value); }
            }

            public int Length
            {
                get { return (int)GetValue(LengthProperty); }
                set { SetValue(LengthProperty, value); }
            }


            public int Filled
            {
                get { return (int)GetValue(FilledProperty); }
                set { SetValue(FilledProperty, value); }
            }

            public double Percentage
            {
                get { return (double)GetValue(PercentageProperty); }
                set { SetValue(PercentageProperty, value); }
            }
        }

        public int SelectedScope
        {
            get { return (int)GetValue(SelectedScopeProperty); }
            set { SetValue(SelectedScopeProperty, value); }
        }

        public static readonly DependencyProperty SelectedScopeProperty =
            DependencyProperty.Register("SelectedScope", typeof(int), typeof(ScoresInputProgress), new PropertyMetadata(0, _scopeChanged));

        private static void _scopeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ScoresInputProgress)._computeProgress();
        }

        private void _computeProgress()
        {
            List<EntryBase> entries = null;
            ExamA ex = null;
            if (Viewer.Current.Sheet is InputSheet sheet)
            {
                // Only an ExamA1 exam is kept; any other exam leaves ex null and the method
                // returns.
                ex = sheet.Exam as ExamA1;
            }
            if (ex == null) return;
            if (SelectedScope == 0) //Exam
            {
                // One entry per student and module of the exam's session. For example, 30 students
                // and 8 modules give 240 entries.
                entries = ex.Session.Students.SelectMany(x => ex.Session.Modules.Select(y => ex.GetEntry(x, y))).ToList();
            }
            else if (SelectedScope == 1) //Session
            {
                entries = new List<EntryBase>();
                var session = ex.Session;
                // Each exam of the session is cast to ExamA as the loop runs. The session scope
                // repeats the student-by-module grid for every exam, so 3 exams give 3 × 30 × 8 =
                // 720 entries.
                foreach (ExamA exam in session.Exams)
                {
                    foreach (var student in session.Students)
                    {
                        foreach (var module in session.Modules)
                        {
                            entries.Add(exam.GetEntry(student, module));
                        }
                    }
                }
            }
            else if (SelectedScope == 2) //Class
            {
                entries = new List<EntryBase>();
                var @class = ex.Session.Instance;
                // Each session uses its own students and modules, so sessions of different sizes
                // add different counts.
                foreach (var session in @class.Sessions)
                {
                    foreach (ExamA exam in session.Exams)
                    {
                        foreach (var student in session.Students)
                        {
                            foreach (var module in session.Modules)
                            {
                                entries.Add(exam.GetEntry(student, module));
                            }
                        }
                    }
                }
            }
            else return;
            var viewmodel = new ScoresInputProgressViewModel()
            {
                Filled = entries.Count(x => x.Value.HasValue),
                Length = entries.Count,
            };
            // An empty scope has Length 0 and Filled 0, so it counts as completed.
            viewmodel.IsCompleted = viewmodel.Length == viewmodel.Filled;
            // A division by zero in double gives NaN rather than throwing, and the next line
            // handles that case.
            viewmodel.Percentage = (double)viewmodel.Filled / viewmodel.Length;
            // Turns the ratio into a percentage truncated to two decimals. For example, 173 of 240
            // gives 0.720833…; times 10000 is 7208.33, the floor is 7208, and dividing by 100
            // gives 72.08. A NaN ratio from an empty scope shows as 0.
            viewmodel.Percentage = double.IsNaN(viewmodel.Percentage) ? 0 : System.Math.Floor(viewmodel.Percentage * 10000) / 100;
            // A fresh view model replaces the old one, so the bindings pick up every value at
            // once.
            DataContext = viewmodel;
        }
    }
}
