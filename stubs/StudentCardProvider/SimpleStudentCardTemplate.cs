// A stand-in for an outside student-card plug-in: its one template, writing credit-card sized photo ID
// cards with PDFsharp (front: school, photo, name, birth date, id, class; back: school's address and year).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CardProviders;
using Exam.StudentCard;
using Exams;
using Exams.Data;
using Exams.StudentCard;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace StudentCardProvider
{
    public class SimpleStudentCardTemplate : IStudentCardTemplateV1
    {
        // 85.6 x 54 mm in points; two columns of five cards centred on an A4 page.
        const double CardWidth = 242.6, CardHeight = 153, Columns = 2, Rows = 5;
        static readonly XFont bold, normal;
        readonly SimpleStudentCardProvider _provider;

        static SimpleStudentCardTemplate()
        {
            SystemFontResolver.Use();
            bold = new XFont("Arial", 9, XFontStyleEx.Bold);
            normal = new XFont("Arial", 7.5, XFontStyleEx.Regular);
        }

        public SimpleStudentCardTemplate(SimpleStudentCardProvider provider)
        {
            _provider = provider;
        }

        public IStudentCardProviderV1 Provider => _provider;
        public string Id => "CR80";
        public string Name => "ID card 85.6 x 54 mm";
        public double Width => CardWidth;
        public double Height => CardHeight;
        public bool IsDoubleSided => true;
        public bool HasPreview => true;
        public double PreviewHeight => 204;
        public double PreviewWidth => 324;
        public double PhotoAspectRatio => 0.75;
        public string PaperSizeName => "A4";
        public string PhotoSizeName => "3 x 4";
        public int CardCountPerPage => (int)(Columns * Rows);

        public T Get<T>(string key) where T : IConvertible => default;
        public T Get<T>(string key, string defaultValue) where T : IConvertible => (T)Convert.ChangeType(defaultValue, typeof(T));

        /// <summary>
        /// The cards of the students on A4 pages; the backs are placed mirrored, so that printed on the
        /// other side of the same sheet each back falls behind its front.
        /// </summary>
        public StudentCardQueryResponse GetDocument(InstanceBase instance, IEnumerable<Student> students, bool back = false)
        {
            var list = students.ToList();
            var document = new PdfDocument();
            for (var i = 0; i < list.Count; i += CardCountPerPage)
            {
                var page = document.AddPage();
                page.Size = PageSize.A4;
                double left = (page.Width.Point - Columns * CardWidth) / 2, top = (page.Height.Point - Rows * CardHeight) / 2;
                using (var gfx = XGraphics.FromPdfPage(page))
                    for (var j = 0; j < CardCountPerPage && i + j < list.Count; j++)
                    {
                        var column = back ? Columns - 1 - j % Columns : j % Columns;
                        _card(gfx, left + column * CardWidth, top + (int)(j / Columns) * CardHeight, instance, list[i + j], back);
                    }
            }
            return _save(document);
        }

        /// <summary>One page the size of a card, with the student's card.</summary>
        public StudentCardQueryResponse GetPreview(InstanceBase instance, Student student, bool back = false)
        {
            var document = new PdfDocument();
            var page = document.AddPage();
            page.Width = XUnit.FromPoint(CardWidth);
            page.Height = XUnit.FromPoint(CardHeight);
            using (var gfx = XGraphics.FromPdfPage(page))
                _card(gfx, 0, 0, instance, student, back);
            return _save(document);
        }

        static StudentCardQueryResponse _save(PdfDocument document)
        {
            if (document.PageCount == 0)
                return new StudentCardQueryResponse(1, (int)StudentCardQueryResponseFormat.Undefined) { Message = "No student to print." };
            var path = Path.Combine(Path.GetTempPath(), "student-cards-" + Guid.NewGuid().ToString("N") + ".pdf");
            document.Save(path);
            return new StudentCardQueryResponse(0, (int)StudentCardQueryResponseFormat.FilePath) { FilePath = path };
        }

        void _card(XGraphics gfx, double x, double y, InstanceBase instance, Student student, bool back)
        {
            var school = instance.School;
            gfx.DrawRectangle(XPens.Gray, x + 2, y + 2, CardWidth - 4, CardHeight - 4);
            gfx.DrawString(school?.Name ?? string.Empty, bold, XBrushes.Black, new XRect(x, y + 8, CardWidth, 14), XStringFormats.Center);
            var year = $"School year {instance.StartYear}-{instance.EndYear}";
            if (back)
            {
                _lines(gfx, x + 12, y + 45, school?.Address, school?.Town, school?.Phones.FirstOrDefault(), year, "Student " + (student.Id ?? student.NationalId), student.FullName);
                return;
            }
            // A 3 x 4 photo box, filled with the student's photo when there is one.
            var photo = new XRect(x + 12, y + 30, 72, 96);
            var file = _provider.GetPhoto(student);
            if (file != null)
                using (var image = XImage.FromFile(file))
                    gfx.DrawImage(image, photo);
            gfx.DrawRectangle(XPens.Gray, photo);
            gfx.DrawString(student.FullName ?? string.Empty, bold, XBrushes.Black, x + 94, y + 42);
            var className = string.IsNullOrEmpty(instance.Class?.Name) ? instance.Name : instance.Class.Name;
            _lines(gfx, x + 94, y + 60, $"Born: {student.Birthdate:d}", "Id: " + (student.Id ?? student.NationalId), "Class: " + className, year);
        }

        static void _lines(XGraphics gfx, double x, double y, params string[] lines)
        {
            foreach (var line in lines.Where(l => !string.IsNullOrEmpty(l)))
            {
                gfx.DrawString(line, normal, XBrushes.Black, x, y);
                y += 14;
            }
        }
    }
}
