// A stand-in for an outside report-card plug-in: its one template, writing one A4 PDF page per student
// with PDFsharp: the school, the class and the student, each module's score, then the average, rank and
// mention of the session (SessionResult) or of the full year (InstanceResult).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CardProviders;
using Exams;
using Exams.Data;
using Exams.ReportCard;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ReportCardProvider
{
    public class SimpleReportCardTemplate : IReportCardTemplateV3
    {
        const double Left = 50, Right = 545, Values = 260;
        static readonly XFont title, bold, normal;

        static SimpleReportCardTemplate()
        {
            SystemFontResolver.Use();
            title = new XFont("Arial", 16, XFontStyleEx.Bold);
            bold = new XFont("Arial", 10, XFontStyleEx.Bold);
            normal = new XFont("Arial", 10, XFontStyleEx.Regular);
        }

        public SimpleReportCardTemplate(IReportCardProviderV3 provider)
        {
            Provider = provider;
        }

        public IReportCardProviderV3 Provider { get; }
        public string Id => "A4";
        public string Name => "A4";
        public string GetName() => Name;
        public object Tag { get; set; }
        public string PaperSizeName => "A4";
        public double Width => 595;
        public double Height => 842;
        public int GeneralReportCardCountPerPage => 1;
        public int SessionReportCardCountPerPage => 1;
        public int ExamReportCardCountPerPage => 0;
        public bool SupportsGeneralReportCard => true;
        public bool SupportsSessionReportCard => true;
        public bool SupportsExamReportCard => false;
        public bool IsLandscape => false;

        public T GetValue<T>(string key) where T : IConvertible => default;
        public T GetValue<T>(string key, T defaultValue) where T : IConvertible => defaultValue;

        public bool Supports(InstanceBase instance) => true;
        public bool Supports(SessionBase session) => true;
        public bool Supports(ExamBase exam) => false;

        public ReportCardQueryResponse GetExamReportCard(ExamBase exam, IEnumerable<Student> students) => throw new NotSupportedException();

        /// <summary>The students are ranked among all the session's students; one left out of the session gets a page saying so.</summary>
        public ReportCardQueryResponse GetSessionReportCard(SessionBase session, IEnumerable<Student> students)
        {
            var list = students.ToList();
            var result = new SessionResult(session, list.Where(session.Includes).ToList(), ResultOptions.Ranks | ResultOptions.Mentions);
            return _write(list, (gfx, student) =>
            {
                var y = _header(gfx, session.Instance, student, "Report card - " + session.Name);
                if (!session.Includes(student))
                {
                    _row(gfx, y, bold, "Not in this session");
                    return;
                }
                y = _row(gfx, y, bold, "Module", "Score", "Out of");
                foreach (var module in session.Modules)
                    y = _row(gfx, y, normal, module.Name, _format(_score(session, student, module)), _format(module.Ceiling));
                _footer(gfx, y, _format(result.Averages[student]), session.Ceiling, result.Ranks[student], session.Students.Count, result.Mentions[student]);
            });
        }

        /// <summary>One column per session, then the year's average, rank and mention among all the class's students.</summary>
        public ReportCardQueryResponse GetGeneralReportCard(InstanceBase instance, IEnumerable<Student> students)
        {
            var list = students.ToList();
            var result = new InstanceResult(instance, list, ResultOptions.Ranks | ResultOptions.Mentions);
            var sessions = instance.Sessions.ToList();
            var averages = sessions.Select(x => new SessionResult(x, x.Students)).ToList();
            var modules = sessions.SelectMany(x => x.Modules).Distinct().ToList();
            return _write(list, (gfx, student) =>
            {
                var y = _header(gfx, instance, student, "Report card - full year");
                y = _row(gfx, y, bold, new[] { "Module" }.Concat(sessions.Select(x => x.Name)).Concat(new[] { "Out of" }).ToArray());
                foreach (var module in modules)
                    y = _row(gfx, y, normal, new[] { module.Name }.Concat(sessions.Select(x => x.Includes(student) && x.Modules.Contains(module) ? _format(_score(x, student, module)) : "-")).Concat(new[] { _format(module.Ceiling) }).ToArray());
                y = _row(gfx, y, bold, new[] { "Session average" }.Concat(averages.Select(x => x.Averages.TryGetValue(student, out var a) ? _format(a) : "-")).Concat(new[] { _format(sessions.FirstOrDefault()?.Ceiling ?? instance.Ceiling) }).ToArray());
                _footer(gfx, y, _format(result.Averages[student]), instance.Ceiling, result.Ranks[student], instance.Students.Count, result.Mentions[student]);
            });
        }

        /// <summary>
        /// A module's score in a session: its scores in the session's exams, weighted by the exams' weights
        /// and rounded as the class rounds; NaN when no exam counts.
        /// </summary>
        static double _score(SessionBase session, Student student, ModuleBase module)
        {
            double points = 0, weights = 0;
            foreach (var exam in session.Exams.OfType<ExamA>())
            {
                var score = exam.GetScore(student, module);
                if (double.IsNaN(score))
                    continue;
                points += score * exam.Weight;
                weights += exam.Weight;
            }
            return weights == 0 ? double.NaN : session.Math.Round(points / weights);
        }

        static string _format(double value) => double.IsNaN(value) ? "-" : value.ToString("0.##");

        /// <summary>Saves the pages in a temporary PDF whose path the response carries; with no student, no file.</summary>
        static ReportCardQueryResponse _write(List<Student> students, Action<XGraphics, Student> page)
        {
            if (students.Count == 0)
                return new ReportCardQueryResponse(1) { Format = ReportCardQueryResponseFormat.Undefined, Message = "No student to print." };
            var document = new PdfDocument();
            foreach (var student in students)
            {
                var p = document.AddPage();
                p.Size = PageSize.A4;
                using (var gfx = XGraphics.FromPdfPage(p))
                    page(gfx, student);
            }
            var path = Path.Combine(Path.GetTempPath(), "report-card-" + Guid.NewGuid().ToString("N") + ".pdf");
            document.Save(path);
            return new ReportCardQueryResponse(0) { Format = ReportCardQueryResponseFormat.FilePath, FilePath = path };
        }

        static double _header(XGraphics gfx, InstanceBase instance, Student student, string heading)
        {
            var className = string.IsNullOrEmpty(instance.Class?.Name) ? instance.Name : instance.Class.Name;
            gfx.DrawString(instance.School?.Name ?? string.Empty, bold, XBrushes.Black, Left, 60);
            gfx.DrawString(instance.School?.Town ?? string.Empty, normal, XBrushes.Black, Left, 75);
            gfx.DrawString($"Class: {className}    School year: {instance.StartYear}-{instance.EndYear}", normal, XBrushes.Black, Left, 90);
            gfx.DrawString(heading, title, XBrushes.Black, new XRect(0, 110, gfx.PageSize.Width, 30), XStringFormats.Center);
            gfx.DrawString(student.FullName ?? string.Empty, bold, XBrushes.Black, Left, 165);
            gfx.DrawString($"Born: {student.Birthdate:d}    Id: {student.Id ?? student.NationalId}", normal, XBrushes.Black, Left, 180);
            return 215;
        }

        /// <summary>The first cell at the left margin, the others spread over the rest of the line; a rule under it.</summary>
        static double _row(XGraphics gfx, double y, XFont font, params string[] cells)
        {
            var step = (Right - Values) / (cells.Length - 1);
            for (var i = 0; i < cells.Length; i++)
                gfx.DrawString(cells[i] ?? string.Empty, font, XBrushes.Black, i == 0 ? Left : Values + (i - 1) * step, y);
            gfx.DrawLine(XPens.LightGray, Left, y + 6, Right, y + 6);
            return y + 20;
        }

        static void _footer(XGraphics gfx, double y, string average, double ceiling, Rank rank, int count, string mention)
        {
            y += 10;
            y = _row(gfx, y, bold, "Average", average + " / " + _format(ceiling));
            y = _row(gfx, y, bold, "Rank", rank + " / " + count);
            _row(gfx, y, bold, "Mention", mention ?? "-");
        }
    }
}
