/*
 * Holds the application-wide font-size choice and applies it. Setting Fontsize reads the sizes for
 * the running language from Languages.xml in the base location, writes four sizes into the
 * application resources, raises StaticPropertyChanged, and then saves the choice to the Settings
 * store once IsLoaded is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Exams {

    internal static class Interface {

        #region PropertyChanged

        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        #endregion

        public static Fontsize Fontsize {
            get => _fontsize;
            set => _setFontsize(value);
        }

        /// <summary>
        /// The resources are replaced before the field changes and the event fires, so listeners
        /// already see the new sizes. While IsLoaded is false the size is applied but not written
        /// to the registry.
        /// </summary>
        private static void _setFontsize(Fontsize value) {

            System.Collections.IDictionary sizes = GetFontsize(Application.Running.Infos.Language, value);
            System.Windows.Application.Current.Resources["Factory.FontSizeSmall"] = sizes["Small"];
            System.Windows.Application.Current.Resources["Factory.FontSizeNormal"] = sizes["Normal"];
            System.Windows.Application.Current.Resources["Factory.FontSizeLarge"] = sizes["Large"];
            System.Windows.Application.Current.Resources["Factory.FontSizeExtraLarge"] = sizes["ExtraLarge"];

            _fontsize = value;

            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(Fontsize)));
            if (IsLoaded)
                InfoFactory.Settings.Save("fontsize", (Int32)Fontsize);
        }

        /// <summary>
        /// Looks up the Language element whose id attribute matches, or else the Default element,
        /// then picks a group by size, where Normal maps to the "Medium" group. Inside that group
        /// the "Medium" child feeds the "Normal" key. Returns null when the file or both nodes are
        /// missing.
        /// </summary>
        private static System.Collections.IDictionary GetFontsize(String id, Fontsize size) {

            String l_path = Path.Combine(Helper.GetBaseLocation(), "Languages.xml");
            if (File.Exists(l_path)) {

                XmlDocument l_doc = new XmlDocument();
                l_doc.Load(l_path);

                XmlNode l_lang = l_doc.SelectSingleNode($"//Language[@id='{id}']");
                if (l_lang == null)
                    l_lang = l_doc.SelectSingleNode("//Default");

                if (l_lang != null) {
                    String l_skey = null;
                    switch (size) {
                        case Fontsize.Small: l_skey = "Small"; break;
                        case Fontsize.Normal: l_skey = "Medium"; break;
                        case Fontsize.Large: l_skey = "Large"; break;
                    }

                    XmlNode n_small = l_lang.SelectSingleNode($".//{l_skey}/Small");
                    XmlNode n_large = l_lang.SelectSingleNode($".//{l_skey}/Large");
                    XmlNode n_normal = l_lang.SelectSingleNode($".//{l_skey}/Medium");
                    XmlNode n_extraL = l_lang.SelectSingleNode($".//{l_skey}/ExtraLarge");

                    // Parsed with invariant culture, so "13.5" reads as 13.5 under any locale.
                    Dictionary<String, Double> l_vals = new Dictionary<string, double>() {
                    { "Small", Double.Parse(n_small.InnerText, CultureInfo.InvariantCulture) },
                    { "Normal", Double.Parse(n_normal.InnerText, CultureInfo.InvariantCulture) },
                    { "Large", Double.Parse(n_large.InnerText, CultureInfo.InvariantCulture) },
                    { "ExtraLarge", Double.Parse(n_extraL.InnerText, CultureInfo.InvariantCulture) },
                };
                    return l_vals;
                }
            }
            return null;
        }

        public static Boolean IsLoaded = false;
        public static Double SmallSize = 13;
        public static Double NormalSize = 15;
        public static Double LargeSize = 17;

        #region Methods

        /// <summary>
        /// Starts at Normal, so reading Fontsize before any assignment returns Normal without any
        /// resources having been applied.
        /// </summary>
        private static Exams.Fontsize _fontsize = Fontsize.Normal;

        #endregion
    }
}
