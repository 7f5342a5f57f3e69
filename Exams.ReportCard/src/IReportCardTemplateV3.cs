using Exams.Data;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Exams.ReportCard
{
    [Guid("9065AA87-04F1-4FE4-9192-ECF54EC55167")]
    public interface IReportCardTemplateV3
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

        IReportCardProviderV3 Provider { get; }

        /// <summary>
        /// The number of general report cards to be placed on a single
        /// page.
        /// </summary>
        Int32 GeneralReportCardCountPerPage { get; }

        /// <summary>
        /// The number of session report cards to be placed on a single
        /// page.
        /// </summary>
        Int32 SessionReportCardCountPerPage { get; }

        /// <summary>
        /// The number of exam cards to be placed on a single page.
        /// </summary>
        Int32 ExamReportCardCountPerPage { get; }

        Boolean SupportsGeneralReportCard { get; }

        Boolean SupportsSessionReportCard { get; }

        Boolean SupportsExamReportCard { get; }

        /// <summary>
        /// If present, supplies a value from the file get.ini file
        /// </summary>
        T GetValue<T>(String key) where T : IConvertible;

        /// <summary>
        /// If present, supplies a value from the file get.ini file
        /// </summary>
        T GetValue<T>(String key, T defaultValue) where T : IConvertible;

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

        /// <summary>
        /// Retrieves a report card query response for more than one student.
        /// </summary>
        /// <param name="instance">The instance for which the report card is requested.</param>
        /// <param name="students">The students for whom the report cards are requested.</param>
        ReportCardQueryResponse GetGeneralReportCard(
            InstanceBase instance,
            IEnumerable<Student> students);

        ReportCardQueryResponse GetSessionReportCard(
            SessionBase session,
            IEnumerable<Student> students);

        /// <summary>
        /// Retrieves a report card query response for more than one student.
        /// </summary>
        /// <param name="exam">The exam for which the report cards are requested.</param>
        /// <param name="students">The students for whom the report cards are requested.</param>
        ReportCardQueryResponse GetExamReportCard(
            ExamBase exam,
            IEnumerable<Student> students);

        /// <summary>
        /// Determines whether to print landscape ie. rotates 90 degrees when printing
        /// </summary>
        Boolean IsLandscape { get; }
    }
}
