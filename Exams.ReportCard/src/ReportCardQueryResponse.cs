/*
 * Holds the outcome of a report card request: a result code fixed at construction, plus settable
 * payload and message fields.
 */
namespace Exams.ReportCard
{
    using System;
    using System.IO;

    public class ReportCardQueryResponse
    {
        public ReportCardQueryResponse(int resultCode)
        {
            this.ResultCode = resultCode;
        }

        public int ResultCode { get; }

        /// <summary>
        /// Until it is set, Format holds 0, which matches no named member of the enum.
        /// </summary>
        public ReportCardQueryResponseFormat Format { get; set; }

        public String FilePath { get; set; }

        public Stream Stream { get; set; }

        public String Content { get; set; }

        public String Message { get; set; }

        public Object Tag { get; set; }
    }
}
