/*
 * Opens asset files below `ASSET_PATH`, which `Initialize` reads from the path configuration with
 * placeholders expanded; every lookup depends on `Initialize` having run. Themed lookups try three
 * folders in order, language/theme, language/default and default/default, and use the first file
 * that exists. What a lookup returns when nothing is found differs between methods: an exception,
 * `Stream.Null` or null.
 */
using System.Linq;
using System.IO;
using System.Windows;

namespace Exams
{
    static class Asset
    {
        public static void Initialize()
        {
            ASSET_PATH = Env.ExpandAll(InfoFactory.Paths.Get("Asset_path", @"$ProgramData$\Assets"));
        }
        /// <summary>
        /// Opens `name` directly below the asset root; `FileMode.Open` throws when the file is
        /// missing.
        /// </summary>
        public static Stream Get(string name, bool rightToLeft = false)
        {
            
            return new FileStream(Path.Combine(ASSET_PATH, name), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// For language "fr", dark theme and "logo.png", the candidates are fr\dark\logo.png,
        /// fr\default\logo.png and default\default\logo.png. When none of them exists it returns
        /// `Stream.Null`, so callers read zero bytes instead of getting null.
        /// </summary>
        public static Stream GetStream(string name, bool dark, string lang)
        {
            var curlang = lang;
            string deflang = "default";
            bool isdark = dark;

            var pth1 = new[] {curlang, isdark ? "dark" : "light", name};
            var pth2 = new[] {curlang, deflang, name};
            var pth3 = new[] {deflang, deflang, name};

            var path1 = _expand(pth1);
            var path2 = _expand(pth2);
            var path3 = _expand(pth3);

            if (_exists(path1))
            {
                return _getStream(path1);
            }

            if (_exists(path2))
            {
                return _getStream(path2);
            }

            if (_exists(path3))
            {
                return _getStream(path3);
            }

            return Stream.Null;
        }

        private static string _expand(string[] path) => Path.Combine(ASSET_PATH, Path.Combine(path));

        /// <summary>
        /// Uses the running app's language and always the light theme, so `Exists` never looks in a
        /// dark folder.
        /// </summary>
        private static string[] GetPossiblePath(string name)
        {
            var curlang = Application.Running.Infos.Language;
            var deflang = "default";
            var isdark = false;

            var pth1 = new[] { curlang, isdark ? "dark" : "light", name };
            var pth2 = new[] { curlang, deflang, name };
            var pth3 = new[] { deflang, deflang, name };

            return new[] {pth1, pth2, pth3}.Select(x => Path.Combine(ASSET_PATH, Path.Combine(x))).ToArray();
        }

        /// <summary>
        /// Unlike `Get`, returns null instead of throwing when the file is missing.
        /// </summary>
        public static Stream GetStream(string name)
        {
            var path = Path.Combine(ASSET_PATH, name);
            if (File.Exists(path))
            {
                return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            return null;
        }

        /// <summary>
        /// Same three-step fallback as the themed `GetStream`, but reads the whole file as text and
        /// returns null when none of the candidates exists.
        /// </summary>
        public static string GetText(string name, bool dark, string lang)
        {
            var curlang = lang;
            string deflang = "default";
            bool isdark = dark;

            var pth1 = new[] { curlang, isdark ? "dark" : "light", name };
            var pth2 = new[] { curlang, deflang, name };
            var pth3 = new[] { deflang, deflang, name };
            
            var path1 = _expand(pth1);
            var path2 = _expand(pth2);
            var path3 = _expand(pth3);

            if (_exists(path1))
            {
                return _getContent(path1);
            }
            
            if (_exists(path2))
            {
                return _getContent(path2);
            }

            if (_exists(path3))
            {
                return _getContent(path3);
            }

            return null;
        }

        /// <summary>
        /// Light theme and the running app's language.
        /// </summary>
        public static string GetText(string name) => GetText(name, false, Application.Running.Infos.Language);

        internal static string ASSET_PATH { get; set; }
        
        public static bool Exists(string name) => GetPossiblePath(name).Any(x => File.Exists(x));

        /// <summary>
        /// Opened with `FileShare.Read` so other readers can open the same file; the caller owns
        /// and disposes the stream.
        /// </summary>
        private static Stream _getStream(string path) => new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        private static string _getContent(string path) => File.ReadAllText(path);
        private static bool _exists(string path) => File.Exists(path);
    }
}
