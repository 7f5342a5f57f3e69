/*
 * Resolves configured folder locations: each getter reads its named entry from InfoFactory.Paths,
 * falls back to the matching DefaultPaths constant and passes the result through Env.ExpandAll.
 * Values are read again on every call, so configuration changes take effect immediately.
 */
namespace Exams
{
    internal static class Paths
    {
        public static string GetReportCardLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("ReportCards", DefaultPaths.REPORT_CARDS_LOCATION));
        }

        public static string GetRatingTemplatesLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("RatingTemplates", DefaultPaths.RATING_TEMPLATES_LOCATION));
        }

        public static string GetThumbnailsLocation()
        {
            // Same key and default that ImageHub.Initialize reads, though ImageHub keeps its own
            // copy from the first call.
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("Thumbnails", DefaultPaths.THUMBNAILS_LOCATION));
        }

        public static string GetFileTemplatesLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("FileTemplates", DefaultPaths.FILE_TEMPLATES_LOCATION));
        }

        public static string GetThemesLocation()
        {
            return Env.ExpandAll(InfoFactory.Paths.Get<string>("Themes", DefaultPaths.THEMES_LOCATION));
        }
    }
}
