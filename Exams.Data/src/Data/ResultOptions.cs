using System;

namespace Exams.Data
{
    /// <summary>
    /// What a result computes besides the averages.
    /// </summary>
    [Flags]
    public enum ResultOptions
    {
        AverageOnly = 0,
        Averages = 1,
        Average = Averages,
        Ranks = 2,
        Rank = Ranks,
        Mentions = 4,
        Statuses = 8,
        Totals = 16,
        AllowDisplayAll = Averages | Ranks | Mentions | Statuses | Totals
    }
}
