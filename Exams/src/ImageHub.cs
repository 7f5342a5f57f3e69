/*
 * Caches one BitmapImage per item Uid, loaded from image files kept in a subfolder named after the
 * current document's Id under a thumbnails folder. Initialize must run first: it sets SourceFolder
 * from the configured paths and loads the two default pictures. GetBitmap and GetBitmapOrDefault
 * fill the cache lazily by searching disk for the item's file, and record null when there is none.
 * SetImage copies a chosen file into place and reloads it, and Delete removes the files and the
 * cache entry. Every path also depends on Document.Current at the time of the call.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System;

namespace Exams
{
    internal static class ImageHub
    {
        public static void CreateDocumentThumbnailDirectory()
        {
            Directory.CreateDirectory(Path.Combine(SourceFolder, Document.Current.Id));
        }

        static bool _initialized = false;
        internal static void Initialize()
        {
            // The flag makes later calls do nothing; without it _setDefaults would Add the default
            // keys a second time and the dictionary would throw.
            if (!_initialized)
            {
                // The path is read once and kept in SourceFolder, so a later change to the
                // configured thumbnails path is not seen here, unlike Paths.GetThumbnailsLocation,
                // which reads it on each call.
                SourceFolder = Env.ExpandAll(InfoFactory.Paths.Get<string>("Thumbnails", DefaultPaths.THUMBNAILS_LOCATION));
                _setDefaults();
                _initialized = true;
            }
        }



        public static bool BeginImageChange(IIdentifiable item)
        {
            string filename = Helper.SelectImage();
            // A null filename means nothing was chosen; the item's file and cache entry stay
            // untouched and false is returned.
            if ((filename != null))
            {
                SetImage(item, filename);
                return true;
            }
            else
                return false;
        }

        private static void _setDefaults()
        {
            // These are WPF pack URIs to resources in the application; the defaults share the
            // dictionary with item Uids under keys starting with _default_.
            string prefix = "pack://application:,,,/Icons/";
            _data.Add("_default_male", _toBitmap(new Uri(prefix + "boy.png")));
            _data.Add("_default_female", _toBitmap(new Uri(prefix + "girl.png")));
        }

        static string SourceFolder { get; set; }

        internal static BitmapImage GetBitmap(IIdentifiable item)
        {
            // On a miss, SetImage(item) always adds an entry for the Uid (a bitmap or null), so
            // the recursive call returns from the first branch; the result is null when the item
            // has no file.
            if (_data.ContainsKey(item.Uid))
                return _data[item.Uid];
            else
                SetImage(item);
            return GetBitmap(item);
        }

        internal static BitmapImage GetBitmapOrDefault(IIdentifiable item)
        {
            if (_data.ContainsKey(item.Uid))
            {
                // A null entry means no file was found; a Person then gets the picture for its
                // Sex, and any other item gets null.
                if (_data[item.Uid] == null)
                    return GetDefault(item);
                return _data[item.Uid];
            }
            else
                SetImage(item);
            return GetBitmapOrDefault(item);
        }

        private static BitmapImage GetDefault(IIdentifiable item)
        {
            if (item is Person person)
            {
                // Any Sex other than Male maps to the female picture.
                var key = "_default_" + (person.Sex == Data.Sex.Male ? "male" : "female");
                if (_data.ContainsKey(key))
                    return _data[key];
                else return null;
            }
            return null;
        }

        static BitmapImage _toBitmap(string location)
        {
            return _toBitmap(new Uri(location, UriKind.Absolute));
        }
        static BitmapImage _toBitmap(Uri uri)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = uri;
            // OnLoad reads the whole image during EndInit and releases the file, so SetImage and
            // Delete can later replace or remove it; IgnoreImageCache makes a reload of the same
            // path decode the new file.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            image.EndInit();
            return image;
        }

        public static bool HasImage(IIdentifiable item)
        {
            return (_data.ContainsKey(item.Uid) && _data[item.Uid] != null);
        }

        internal static void SetImage(IIdentifiable item, string filename)
        {
            // The destination keeps the source's extension, e.g. C:\pics\a.JPG for Uid 42 becomes
            // SourceFolder\<doc Id>\42.JPG; a file for the same Uid with another extension is left
            // in place.
            string dest = Path.Combine(SourceFolder, Document.Current.Id, item.Uid + Path.GetExtension(filename));
            // A case-insensitive match means the chosen file already is the destination; going on
            // would delete it before copying.
            if (string.Compare(filename, dest, true) == 0)
                return;
            if (File.Exists(dest))
                File.Delete(dest);
            //create directory
            if (!Directory.Exists(Path.Combine(SourceFolder, Document.Current.Id)))
                CreateDocumentThumbnailDirectory();
            File.Copy(filename, dest);
            // _loadImage overwrites any cached entry, a null one included, so the next Get call
            // returns the new image.
            _loadImage(item, dest);
        }

        private static void _loadImage(IIdentifiable item, string fn)
        {
            if (_data.ContainsKey(item.Uid))
                _data[item.Uid] = _toBitmap(fn);
            else
                _data.Add(item.Uid, _toBitmap(fn));
        }

        static void SetImage(IIdentifiable item)
        {

            string fn = null;
            // Extensions are tried in EXTENSIONS order and the first existing file wins, so 42.png
            // is picked over 42.jpg when both exist.
            foreach (var ext in EXTENSIONS)
            {
                string path = Path.Combine(SourceFolder, Document.Current.Id, item.Uid + ext);
                if (File.Exists(path))
                {
                    fn = path;
                    break;
                }
            }


            if (fn != null)
            {
                _loadImage(item, fn);
                return;
            }
            // The cached null stops later lookups from searching disk again for this Uid. Add
            // throws on an existing key, but both callers reach this only after a ContainsKey
            // miss.
            _data.Add(item.Uid, null);
        }

        public static string GetImagePath(IIdentifiable item, string extension)
        {
            return Path.Combine(SourceFolder, Document.Current.Id, item.Uid + extension);
        }

        internal static void Delete(IIdentifiable item)
        {
            // Every listed extension is checked, so all files for the Uid are deleted; the cache
            // entry is dropped only when at least one file existed, so a cached null otherwise
            // stays.
            foreach (var ext in EXTENSIONS)
            {
                if (File.Exists(GetImagePath(item, ext)))
                {
                    File.Delete(GetImagePath(item, ext));
                    if (_data.ContainsKey(item.Uid))
                        _data.Remove(item.Uid);
                }
            }
        }

        /// <summary>
        /// Keyed by item Uid plus the two _default_ keys; a null value means no image file was
        /// found for that Uid.
        /// </summary>
        static Dictionary<string, BitmapImage> _data = new Dictionary<string, BitmapImage>();
        static string[] EXTENSIONS = new string[] { ".png", ".tiff", ".jpg", ".jpeg" };
    }
}
