namespace Exams
{
    internal static class Paths
    {
        public static string GetReportCardLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("ReportCards", "$UserData$\\Report cards"));
        }

        public static string GetRatingTemplatesLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("RatingTemplates", "$ProgramData$\\Rating templates"));
        }

        public static string GetThumbnailsLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("Thumbnails", "$ProgramData$\\Thumbnails"));
        }

        public static string GetFileTemplatesLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("FileTemplates", "$ProgramData$\\File templates"));
        }

        public static string GetThemesLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("Themes", "$ProgramData$\\Themes"));
        }
    }
}
