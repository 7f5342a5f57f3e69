/*
 * Code-behind for an empty sheet page that only loads its markup.
 */
namespace Exams.Views
{
    public partial class DocumentationSheet : SheetBase
    {
        public DocumentationSheet() => InitializeComponent();
    }
}
