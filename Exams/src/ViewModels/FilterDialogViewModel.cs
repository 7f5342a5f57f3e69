/*
 * Backs the results filter dialog: the pattern to apply (mention, average range, pass, fail or
 * none), its bounds or mention, and the sex to keep. The mentions offered are those of the default
 * rating template for the scope's ceiling. The dialog opens on the previous rule, if any.
 */
using Exams.Data;
using Exams.Rating;
using System.Linq;
using System.Windows;

namespace Exams.ViewModels
{
    /// <summary>
    /// Holds the dialog's choices as dependency properties so the view can bind to them; GetRule
    /// turns the current choices into a rule.
    /// </summary>
    public class FilterDialogViewModel : DependencyObject
    {
        /// <summary>
        /// With no earlier rule the pattern stays None, so GetRule yields a rule that keeps only
        /// the sex choice.
        /// </summary>
        public static readonly DependencyProperty PatternProperty =
            DependencyProperty.Register("Pattern", typeof(AnalysisPattern), typeof(FilterDialogViewModel), new PropertyMetadata(AnalysisPattern.None));

        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(double), typeof(FilterDialogViewModel), new PropertyMetadata(0d));

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(FilterDialogViewModel), new PropertyMetadata(0d));

        public static readonly DependencyProperty MentionProperty =
            DependencyProperty.Register("Mention", typeof(string), typeof(FilterDialogViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty SexProperty =
            DependencyProperty.Register("Sex", typeof(Sex), typeof(FilterDialogViewModel), new PropertyMetadata(Sex.All));

        public FilterDialogViewModel(SessionBase session, AnalysisRule rule) : this(session.Ceiling, rule) { }

        public FilterDialogViewModel(ModuleBase module, AnalysisRule rule) : this(module.Ceiling, rule) { }

        public FilterDialogViewModel(InstanceBase instance, AnalysisRule rule) : this(instance.Ceiling, rule) { }

        /// <summary>
        /// All three public constructors reduce their scope to its ceiling, which sets both the
        /// mentions offered and the default upper bound.
        /// </summary>
        private FilterDialogViewModel(double ceiling, AnalysisRule rule)
        {
            // Takes the default template for the ceiling, orders its stops by key and keeps the
            // first string of each stop's value; with no template the list is empty. For stops
            // keyed 10 and 14, the mention of 10 comes first.
            Mentions = RatingService.Default.GetDefault(ceiling)?.Stops.OrderBy(x => x.Key).Select(x => x.Value[0]).ToArray() ?? new string[0];
            // A fresh range spans 0 to the ceiling, for example 0 to 20 when the ceiling is 20.
            Max = ceiling;
            if (rule != null)
            {
                Pattern = rule.Pattern;
                Sex = rule.Sex;
                // Copied for every pattern, not only Mention.
                Mention = rule.Mention;
                // Bounds come from range rules only; other rules leave the 0-to-ceiling defaults
                // in place.
                if (rule.Pattern == AnalysisPattern.Range)
                {
                    Min = rule.Min;
                    Max = rule.Max;
                }
            }
        }

        /// <summary>
        /// The patterns in the order the dialog offers them, None first.
        /// </summary>
        public AnalysisPattern[] Patterns { get; } = { AnalysisPattern.None, AnalysisPattern.Mention, AnalysisPattern.Range, AnalysisPattern.Succes, AnalysisPattern.Fail };

        public Sex[] Sexes { get; } = { Sex.All, Sex.Male, Sex.Female };

        public string[] Mentions { get; }

        public AnalysisPattern Pattern
        {
            get { return (AnalysisPattern)GetValue(PatternProperty); }
            set { SetValue(PatternProperty, value); }
        }

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public string Mention
        {
            get { return (string)GetValue(MentionProperty); }
            set { SetValue(MentionProperty, value); }
        }

        public Sex Sex
        {
            get { return (Sex)GetValue(SexProperty); }
            set { SetValue(SexProperty, value); }
        }

        /// <summary>
        /// A mention rule needs a mention and a range needs Min not above Max.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // With Min 12 and Max 10 a range is invalid, while equal bounds such as 10 and 10
                // are accepted; pass, fail and none need nothing.
                if (Pattern == AnalysisPattern.Mention) return !string.IsNullOrEmpty(Mention);
                if (Pattern == AnalysisPattern.Range) return Min <= Max;
                return true;
            }
        }

        public AnalysisRule GetRule()
        {
            // Each case picks the rule constructor for its pattern and passes the chosen sex; None
            // and any other value fall to the sex-only rule.
            switch (Pattern)
            {
                case AnalysisPattern.Mention: return new AnalysisRule(Mention, Sex);
                case AnalysisPattern.Range: return new AnalysisRule(Min, Max, Sex);
                // The boolean overload builds the pass rule with true and the fail rule with
                // false.
                case AnalysisPattern.Succes: return new AnalysisRule(true, Sex);
                case AnalysisPattern.Fail: return new AnalysisRule(false, Sex);
                default: return new AnalysisRule(Sex);
            }
        }
    }
}
