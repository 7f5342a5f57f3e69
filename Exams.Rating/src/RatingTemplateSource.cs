namespace Exams.Rating
{
    /// <summary>Where a rating template is kept: the values of <see cref="RatingTemplate.Source"/>.</summary>
    public static class RatingTemplateSource
    {
        /// <summary>Kept as a file in the templates folder of this machine.</summary>
        public const int Device = 1;

        /// <summary>Carried by a document.</summary>
        public const int Document = 2;
    }
}
