/*
 * Table view of students, one row a student with its names, id, birth and phone, handed to the
 * base class as the Selector; it shows no pictures.
 */
using System.Collections.Generic;
using System.Linq;

namespace Exams.Views
{
	using ViewModels;

	public partial class StudentsTableView : StudentViewBase
	{
		public StudentsTableView(StudentsDisplayModel parentModel)
		{
			ParentModel = parentModel;
			InitializeComponent();

			Selector = _list;
		}

		internal override IEnumerable<Student> GetSelectedStudents() => _list.SelectedItems.Cast<Student>();
	}
}
