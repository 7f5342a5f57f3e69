// Part of the stand-in card plug-ins (report cards, student cards): gives PDFsharp a sans-serif font
// found on the machine, Arial on Windows or DejaVu Sans / Liberation Sans on Linux; nothing is embedded.
using System;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace CardProviders
{
    public class SystemFontResolver : IFontResolver
    {
        /// <summary>Sets this resolver unless PDFsharp already has one (the other plug-in's, or the program's).</summary>
        public static void Use()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
        }

        static readonly string windows = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        static string[] _candidates(bool bold) => bold
            ? new[] { Path.Combine(windows, "arialbd.ttf"), "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf", "/usr/share/fonts/dejavu/DejaVuSans-Bold.ttf", "/usr/share/fonts/truetype/liberation/LiberationSans-Bold.ttf" }
            : new[] { Path.Combine(windows, "arial.ttf"), "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/usr/share/fonts/dejavu/DejaVuSans.ttf", "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf" };

        /// <summary>Every family asked for is served by the one sans-serif face, bold or regular.</summary>
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo(bold ? "bold" : "regular");

        public byte[] GetFont(string faceName)
        {
            var file = _candidates(faceName == "bold").FirstOrDefault(File.Exists);
            if (file == null)
                throw new FileNotFoundException("No Arial, DejaVu Sans or Liberation Sans font was found on this machine.");
            return File.ReadAllBytes(file);
        }
    }
}
