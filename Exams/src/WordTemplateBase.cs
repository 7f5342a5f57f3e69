/*
 * Base for Word documents filled from a template. Each constructor copies the template bytes to a
 * new temporary ".docx" path and loads that copy, so edits never touch the source. Subclasses
 * replace placeholder text in Document and implement Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace Exams
{
    public abstract class WordTemplateBase
    {

        public WordTemplateBase(string templateName)
        {
            OutputLocation = Path.GetTempFileName() + ".docx";
            using (Stream stream = Asset.GetStream(templateName + ".docx"))
            {
                // Rewinding requires a seekable asset stream; the stream-taking constructor copies
                // from the caller's current position instead.
                stream.Position = 0;
                using (FileStream fileStream = new FileStream(OutputLocation, FileMode.Create, FileAccess.ReadWrite))
                {
                    stream.CopyTo(fileStream);
                }
            }
            Document = DocX.Load(OutputLocation);
        }

        public WordTemplateBase(Stream stream)
        {
            OutputLocation = Path.GetTempFileName() + ".docx";
            using (var fs0 = new FileStream(OutputLocation, FileMode.Create))
                stream.CopyTo(fs0);
            Document = DocX.Load(OutputLocation);
        }
        protected readonly Xceed.Document.NET.Document Document;
        protected void Replace(string key, string value)
        {
            // A null value clears the placeholder; the dictionary overload passes values
            // unchanged.
            Document.ReplaceText(key, value ?? string.Empty);
        }

        public static string Escape(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            var builder = new System.Text.StringBuilder();
            foreach (var ch in text)
            {
                if (ch == '\\' || ch == '{' || ch == '}')
                {
                    builder.Append("\\" + ch);
                    continue;
                }
                if (ch <= 0x7f)
                    builder.Append(ch);
                else
                    builder.Append("\\u" + Convert.ToInt32(ch) + "?");
            }
            return builder.ToString();
        }

        protected void Replace(Dictionary<string, string> dico)
        {
            foreach (var r in dico)
                Document.ReplaceText(r.Key, r.Value);
        }


        public string OutputLocation { get; }
        public abstract string Save();
        public virtual string Save(string path) { return null; }
    }
}
