/*
 * Restyles the running WPF application from an XML theme file in the themes folder. Apply first
 * collects the file's named colors, then walks its entries again, resolving each to a brush and
 * writing it over an existing application resource. Last, it applies an embedded dark or light
 * scrollbar asset so that asset's entries land last. Named colors live in a per-instance
 * dictionary seeded with the app's favorite color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exams.Serialization;
using System.Windows.Media;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Exams
{
    public class Theme
    {

        static Theme()
        {
            ThemesFolder = Paths.GetThemesLocation();
        }


        Dictionary<string, SolidColorBrush> _names = new Dictionary<string, SolidColorBrush>();
        public Theme(string name)
        {
            Name = name;
            Location = Path.Combine(ThemesFolder, name + ".xml");
            // Seeds "Favorite" from the AppFavColor resource so theme entries can reference it as
            // "@Favorite".
            _names.Add("Favorite", System.Windows.Application.Current.FindResource("AppFavColor") as SolidColorBrush);
        }

        public string Name { get; }
        static string ThemesFolder { get; }


        public string Location { get; }
        public bool Apply()
        {
            // A missing file leaves resources untouched and reports false.
            if (!File.Exists(Location))
                return false;
            _extractNames(Location);
            _setValues(Location);
            _setScrollbars();


            return true;
        }

        private void _setScrollbars()
        {
            // Only the exact name "dark" selects the dark asset; any other theme gets the light
            // one. Failures reading or applying the asset are logged, not thrown.
            var scrollbar = Name == "dark" ? "dark_scrollbar.xml" : "light_scrollbar.xml";
            try
            {
                using (var stream = Helper.GetResourceStream("Assets/" + scrollbar))
                {
                    if (stream != null && stream.Length > 0)
                    {
                        _setValues(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                D.Log(Application.Running.Infos, "Theme SETTING SCRBRS: ", ex);
            }
        }

         void SaveRegistryKey()
        {
            var r0 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\SolreRa");
            r0.Close();
            var reg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\SolreRa\Exams");
            reg.SetValue("dark", 1, Microsoft.Win32.RegistryValueKind.DWord);
            reg.Close();
        }



        public static Theme Current { get;  }


        void _extractNames(string path)
        {
            var node = Node.Parse(path);
            foreach (var item in node.Children)
            {
                if (item.HasProperty("name"))
                {
                    // Add throws on a repeated name, so each name may appear once per instance,
                    // and "Favorite" is already taken.
                    _names.Add(item.GetProperty<string>("name", string.Empty),
                        new SolidColorBrush(Helper.ColorFromString(item.GetProperty<string>("value", string.Empty))));
                }

            }
        }


        void _setValues(string path)
        {
            var node = Node.Parse(path);
            _setValues(node);
        }
        void _setValues(Node node)
        {
            foreach (var item in node.Children)
            {
                if (item.HasProperty("path"))
                {
                    var value = item.GetProperty<string>("value", string.Empty);
                    // "@Name" looks up a color gathered by _extractNames and throws
                    // KeyNotFoundException for an unknown name. "#..." is parsed as a literal
                    // color, and any other value is skipped. Example: value "@Favorite" applies
                    // the seeded favorite brush.
                    if (value != null && value.StartsWith("@"))
                    {
                        var color = _names[value.Substring(1)];
                        _apply(color, item.GetProperty<string>("path", string.Empty));
                    }
                    else if (value != null && value.StartsWith("#"))
                    {
                        var color = new SolidColorBrush(Helper.ColorFromString(item.GetProperty<string>("value", string.Empty)));
                        _apply(color, item.GetProperty<string>("path", string.Empty));
                    }
                }
            }
        }

        void _setValues(Stream stream)
        {
            var node = Node.Parse(stream);
            _setValues(node);
        }

        void _apply(SolidColorBrush color, string path)
        {
            // Only keys already in the application resources are replaced, and AppFavColor is
            // never overwritten. A SolidColorBrush entry gets the brush, a Color entry gets its
            // Color, and entries of other types stay as they are.
            if (System.Windows.Application.Current.Resources.Contains(path) && path != "AppFavColor")
            {
                if (System.Windows.Application.Current.Resources[path].GetType() == typeof(SolidColorBrush))
                {
                    System.Windows.Application.Current.Resources[path] = color;
                }
                else if (System.Windows.Application.Current.Resources[path].GetType() == typeof(Color))
                {
                    System.Windows.Application.Current.Resources[path] = color.Color;
                }
            }
        }


    }
}
