namespace Exams
{
    /// <summary>
    /// Represents the different kinds of sheets that the application can handle related to their design perspectives.
    /// </summary>
    [System.Flags]
    public enum SheetType
    {
        /// <summary>
        /// Identifies an undefined sheet. This value usually means an exceptional error or a kind of unpreparedness
        /// situations in the house.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Identifies a found form having a design that is close to the ones used on the card models where there are legacy
        /// The following kinds of forms have this design type: Students List, Results Tables, Session tables, Module Tables, Grade manager, Report card, Session report cards
        /// </summary>
        ReportCard = 0x4,

        /// <summary>
        /// Identifies a sheets that is used to accept test inputs and grades from the user
        /// </summary>
        Input = 0x10,

        /// <summary>
        /// Identifies a sheet that is used to manage the students of the instance
        /// </summary>
        Students = 0x20,

        /// <summary>
        /// Identifies a sheet that allows the user to specify common settings for the application like when
        /// It supports control on file closing, deleting, exiting and so on
        /// </summary>
        Control = 0x40,

        /// <summary>
        /// Identifies a sheet that is used to show the results of the students in a table like manner
        /// This value is used on sheets where scores tables are displayed
        /// </summary>
        Results = 0x80,

        /// <summary>
        /// Identifies a sheet that displays the user manual of a report card
        /// </summary>
        ReportCardHelp = 0x100,

        /// <summary>
        /// Identifies a sheet that allows the user to search students or students results based on certain criterias
        /// </summary>
        Assessment = 0x200,

        PdfViewer = 0x1000,

        HtmlViewer = 0x2000,

        StudentCard = 0x4000,
    }
}
