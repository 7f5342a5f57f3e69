using Exams.ViewModels;

namespace Exams.Views
{
    /// <summary>
    /// The statistics of the class, of a session or of a module, for either sex or both.
    /// </summary>
    public partial class AssessmentSheet : SheetBase
    {
        /// <summary>
        /// The only caller, the assess command, passes true; the code gives the flag no other use.
        /// </summary>
        public AssessmentSheet(bool isNew) : base(SheetType.Assessment)
        {
            InitializeComponent();
            DataContext = Model = new AssessmentSheetViewModel();
        }

        public AssessmentSheetViewModel Model { get; }

        /// <summary>
        /// The class while the sheet shows it whole, otherwise its session or its module (the other one is null)
        /// </summary>
        public override bool Shows(object param) => param == (Model.IsInstance ? Model.Instance : (object)Model.Session ?? Model.Module);
    }
}
