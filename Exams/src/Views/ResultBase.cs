using Exams.Rating;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// A page of the results sheet: a table of students that can be filtered by an analysis rule,
    /// recomputed and exported.
    /// </summary>
    public class ResultBase : UserControl, IPreferences
    {
        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register("IsEmpty", typeof(bool), typeof(ResultBase), new PropertyMetadata(true));

        public static readonly DependencyProperty IsFilteredProperty =
            DependencyProperty.Register("IsFiltered", typeof(bool), typeof(ResultBase), new PropertyMetadata(false));

        public AnalysisRule Rule { get; protected set; }

        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        public bool IsFiltered
        {
            get { return (bool)GetValue(IsFilteredProperty); }
            set { SetValue(IsFilteredProperty, value); }
        }

        /// <summary>
        /// Records the rule; no rule or the None rule leaves the page unfiltered. Derived pages then
        /// rebuild their rows from it.
        /// </summary>
        public virtual void Filter(AnalysisRule rule)
        {
            Rule = rule;
            IsFiltered = rule != null && rule.Pattern != AnalysisPattern.None;
        }

        public void Actualize()
        {
            Compute();
        }

        protected virtual void Compute()
        {
        }

        public virtual string Serialize() => null;

        public virtual string Assess() => null;

        public virtual IEnumerable<Student> GetStudents() => Enumerable.Empty<Student>();

        protected virtual string GetElementName() => null;

        public virtual string PreferenceId => null;

        public virtual void GetPreferences(IDictionary<string, object> h)
        {
        }

        /// <summary>
        /// Tells whether an average out of the ceiling meets the mention, range or pass/fail pattern
        /// of the rule (the pass mark is half the ceiling); the rule's sex is checked by the caller.
        /// </summary>
        protected static bool Matches(AnalysisRule rule, double average, double ceiling)
        {
            switch (rule.Pattern)
            {
                case AnalysisPattern.Mention:
                    return CompareIgnoreCaseAndSpace(RatingService.Default.Get(average, ceiling), rule.Mention);
                case AnalysisPattern.Range:
                    return !double.IsNaN(average) && average >= rule.Min && average <= rule.Max;
                case AnalysisPattern.Succes:
                    return average >= ceiling / 2d;
                case AnalysisPattern.Fail:
                    return average < ceiling / 2d;
            }
            return true;
        }

        /// <summary>
        /// Compares two mentions ignoring case and spaces: "Très  Bien" matches "trèsbien"; null
        /// matches only null.
        /// </summary>
        protected static bool CompareIgnoreCaseAndSpace(string a, string b)
        {
            return string.Equals(a?.Replace(" ", string.Empty), b?.Replace(" ", string.Empty), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
