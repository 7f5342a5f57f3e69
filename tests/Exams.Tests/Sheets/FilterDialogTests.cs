/*
 * FilterDialogViewModel is built over a class with ceiling 7 and no rating template. The tests
 * check that GetRule turns the chosen pattern, range and sex into a rule, and that passing that
 * rule to the constructor restores the fields. They also check that pass, fail and none map to
 * their rule patterns and that IsValid rejects a missing mention or a reversed range.
 */
using Exams.Data;
using Exams.ViewModels;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// The results filter dialog's model, over a class on 7 (no rating template, so no mentions are offered).
    /// </summary>
    public class FilterDialogTests
    {
        readonly InstanceA1 cls = new InstanceA1("6A", 7);

        [Fact]
        public void The_chosen_range_and_sex_become_the_rule_and_reopen_the_dialog()
        {
            var model = new FilterDialogViewModel(cls, null) { Pattern = AnalysisPattern.Range, Min = 3, Sex = Sex.Female };
            // With no rule given, Max starts at the class ceiling of 7.
            Assert.Equal(7, model.Max);
            Assert.Empty(model.Mentions);

            var rule = model.GetRule();
            Assert.Equal((AnalysisPattern.Range, 3d, 7d, Sex.Female), (rule.Pattern, rule.Min, rule.Max, rule.Sex));

            // Passing the rule as the second argument fills the dialog's fields from it.
            var reopened = new FilterDialogViewModel(cls, rule);
            Assert.Equal((AnalysisPattern.Range, 3d, 7d, Sex.Female), (reopened.Pattern, reopened.Min, reopened.Max, reopened.Sex));
        }

        [Theory]
        [InlineData(AnalysisPattern.Succes, AnalysisPattern.SuccessFlag)]
        [InlineData(AnalysisPattern.Fail, AnalysisPattern.FailureFlag)]
        [InlineData(AnalysisPattern.None, AnalysisPattern.None)]
        public void Pass_fail_and_none_give_their_own_rule(AnalysisPattern chosen, AnalysisPattern expected)
        {
            var rule = new FilterDialogViewModel(cls, null) { Pattern = chosen }.GetRule();
            // Succes maps to SuccessFlag and Fail maps to FailureFlag. IsSuccess is true only for
            // Succes.
            Assert.Equal(expected, rule.Pattern);
            Assert.Equal(chosen == AnalysisPattern.Succes, rule.IsSuccess);
        }

        [Theory]
        [InlineData(AnalysisPattern.Mention, null, 0, 7, false)]
        [InlineData(AnalysisPattern.Mention, "Bien", 0, 7, true)]
        [InlineData(AnalysisPattern.Range, null, 5, 4, false)]
        [InlineData(AnalysisPattern.Range, null, 4, 4, true)]
        public void A_mention_must_be_chosen_and_a_range_must_not_be_reversed(AnalysisPattern pattern, string mention, double min, double max, bool valid)
        {
            // Min 5 above Max 4 is invalid, while equal bounds of 4 and 4 are valid. The Mention
            // pattern is valid only once a mention is set.
            var model = new FilterDialogViewModel(cls, null) { Pattern = pattern, Min = min, Max = max };
            if (mention != null) model.Mention = mention; // Mono's WindowsBase refuses null for a string property
            Assert.Equal(valid, model.IsValid);
        }
    }
}
