/*
 * Gives each module family of the current document's InstanceA a palette slot and returns the
 * matching background or border brush. Slots live in a static map shared by all converter
 * instances. An unmapped family first prunes families that have left the document, then takes the
 * lowest free slot. It then recurses once to build the brush.
 */
using Exams.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace Exams.Converters
{
    internal class FamilyBackgroundConverter : IValueConverter
    {
        static Dictionary<ModuleFamily, int> Memory = new Dictionary<ModuleFamily, int>();

        /// <summary>
        /// Backgrounds and Borders are both indexed by the same slot, so the two arrays must keep
        /// equal length.
        /// </summary>
        static int[] Backgrounds = new int[] { 0xC1FFDD, 0xAFDDFF, 0xD5B8EA, 0xFBE5D6, 0xEDEDED, 0xDAE3F3 };
        static int[] Borders = new int[] {    0x00F66F,  0x0077D3,  0x873AC0, 0xED7D31, 0x7C7C7C, 0x2F5597 };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ModuleFamily family = value as ModuleFamily;
            if (family != null)
            {
                InstanceA template = Document.Current.Instance as InstanceA;
                if (template.ModuleFamilies.IndexOf(family) < 0)
                    return null;

                if (!Memory.Keys.Contains(family))
                {
                    foreach (var gone in Memory.Keys.Where(x => template.ModuleFamilies.IndexOf(x) < 0).ToList())
                        Memory.Remove(gone);
                    int index = 0;
                    // If all six slots are taken, index stays 0 and the new family shares slot 0
                    // with another family.
                    for (int i = 0; i < Backgrounds.Length; i++)
                    {
                        if (Memory.Values.All(x => x != i))
                        {
                            index = i;
                            break;
                        }
                    }
                    Memory.Add(family, index);
                    return Convert(value, targetType, parameter, culture);
                }
                int color = 0;
                // Any other parameter, including null, selects the border colour.
                if ((string)parameter == "background")
                    color = Backgrounds[Memory[family]];
                else
                    color = Borders[Memory[family]];
                // Splits the 0xRRGGBB integer into bytes; for example, 0x0077D3 gives red 0x00,
                // green 0x77 and blue 0xD3.
                return new SolidColorBrush(Color.FromRgb((byte)((color & 0xFF0000) >> 16), (byte)((color & 0x00FF00) >> 8), (byte)(color & 0x0000FF)));
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
