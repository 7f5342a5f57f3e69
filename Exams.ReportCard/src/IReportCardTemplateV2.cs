using Exams.Data;
using System;
using System.Runtime.InteropServices;

namespace Exams.ReportCard
{
    [Guid("7A6E3701-CA55-4554-9F11-8F4117247368")]
    public interface IReportCardTemplateV2
    {
        /// <summary>
        /// The unique id of this template.
        /// </summary>
        String Id { get; }

        /// <summary>
        /// The template's name
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Retrieves a human-readable name of the element.
        /// </summary>
        /// <returns>A localized name for display to users</returns>
        String GetName();

        Object Tag { get; set; }

        String PaperSizeName { get; }

        Double Width { get; }

        Double Height { get; }

        IReportCardProviderV2 Provider { get; }

        Boolean SupportsGeneralReportCard { get; }

        /// <summary>
        /// If present, supplies a value from the file get.ini file
        /// </summary>
        T GetValue<T>(String key) where T : IConvertible;

        /// <summary>
        /// If present, supplies a value from the file get.ini file
        /// </summary>
        T GetValue<T>(String key, T defaultValue) where T : IConvertible;

        Boolean SupportsSessionReportCard { get; }

        Boolean SupportsExamReportCard { get; }

        /// <summary>
        /// Determines whether this template supports report cards for the
        /// supplied instance
        /// </summary>
        Boolean Supports(InstanceBase instance);

        /// <summary>
        /// Determines whether this template supports report cards for the
        /// supplied session
        /// </summary>
        Boolean Supports(SessionBase session);

        /// <summary>
        /// Determines whether this template supports report cards for the
        /// supplied exam
        /// </summary>
        Boolean Supports(ExamBase exam);

        ReportCardQueryResponse GetGeneralReportCard(InstanceBase instance, Student student);

        ReportCardQueryResponse GetSessionReportCard(SessionBase session, Student student);

        /// <summary>
        /// Retrieves a report card query response for a single student.
        /// </summary>
        /// <param name="exam">The exam for which the report card is requested.</param>
        /// <param name="student">The student for whom the report card is requested.</param>
        ReportCardQueryResponse GetExamReportCard(ExamBase exam, Student student);
    }
}
