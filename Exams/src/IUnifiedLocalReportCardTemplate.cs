using Exams.Data;
using Exams.Models;
using Exams.ReportCard;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Exams
{
    public interface IUnifiedLocalReportCardTemplate : IIdentifiable
    {

        /// <summary>
        /// Gets the provider that supplies this local report card template
        /// </summary>
        IUnifiedLocalReportCardProvider Provider { get; } 

        /// <summary>
        /// Gets the content that would help explain how the report card is working
        /// </summary>
        object GetUserManual();

        /// <summary>
        /// Gets whether this report card supports generating the annual report or not
        /// </summary>
        bool SupportsGeneralReportCard { get; }

        /// <summary>
        /// Gets whether this report card support generating semeter report cards or not
        /// </summary>
        bool SupportsSessionReportCard { get; }

        bool SupportsExamReportCard { get; }

        System.Windows.Media.ImageSource Icon { get; }

        int GeneralReportCardCountPerPage { get; }

        int SessionReportCardCountPerPage { get; }

        int ExamReportCardCountPerPage { get; }

        /// <summary>
        /// Gets a response that contains the set of annual cards (sheets) and the set of issues left unresolved if any
        /// </summary>
        Task<ReportCardQueryResponse> GetGeneralReportCard(InstanceBase instance, IEnumerable<Student> students);

        /// <summary>
        /// Gets a response that contains the set of semester cards (sheets) and the set of issues left unresolved if any
        /// </summary>
        Task<ReportCardQueryResponse> GetSessionReportCard(SessionBase session, IEnumerable<Student> students);
    }
}
