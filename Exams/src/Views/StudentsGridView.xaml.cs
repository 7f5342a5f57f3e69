/*
 * Grid view of students that hands its list to the base class as the Selector, reports the list's
 * selected students, and reloads a student's photo in place when it changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Exams.Views
{
	using Data;
	using ViewModels;

	public partial class StudentsGridView : StudentViewBase
    {
        public StudentsGridView(StudentsDisplayModel parentModel)
        {
            ParentModel = parentModel;
            InitializeComponent();

            Selector = _list;
		}

		internal override void OnImageChanged(Student student)
		{
			// Only a generated container can be updated; if the list has none for this student,
			// nothing happens.
			var container = _list.ItemContainerGenerator.ContainerFromItem(student);
			if(container != null)
			{
				var ellipse = ScorePageBase.GetChildObjectOfTypeInVisualTree<Ellipse>(container);
				if(ellipse != null)
				{
					var brush = ellipse.Fill as ImageBrush;
					// UpdateTarget re-reads the existing ImageSource binding, so the ellipse shows
					// the new image without rebuilding the item.
					var imgBinding = BindingOperations.GetBindingExpression(brush, ImageBrush.ImageSourceProperty);
					imgBinding.UpdateTarget();
				}
			}
		}
		
		internal override IEnumerable<Student> GetSelectedStudents() => _list.SelectedItems.Cast<Student>();	
    }
}
