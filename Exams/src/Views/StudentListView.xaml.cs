/*
 * List view of students: a photo and the full name a line, handed to the base class as the
 * Selector, like the grid view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Exams.Views
{
	using ViewModels;

	public partial class StudentListView : StudentViewBase
	{
		public StudentListView(StudentsDisplayModel parentModel)
		{
			ParentModel = parentModel;
			InitializeComponent();

			Selector = _list;
		}

		internal override void OnImageChanged(Student student)
		{
			var container = _list.ItemContainerGenerator.ContainerFromItem(student);
			var ellipse = container == null ? null : ScorePageBase.GetChildObjectOfTypeInVisualTree<Ellipse>(container);
			if (ellipse != null)
				BindingOperations.GetBindingExpression(ellipse.Fill as ImageBrush, ImageBrush.ImageSourceProperty)?.UpdateTarget();
		}

		internal override IEnumerable<Student> GetSelectedStudents() => _list.SelectedItems.Cast<Student>();
	}
}
