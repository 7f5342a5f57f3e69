/*
 * The inverse of the addition command: Execute and Redo remove the student from the current
 * viewer's list, and Undo adds it back. It raises no events.
 */
using Exams.Commands;
using Exams.Views;

using System.Collections.Generic;

namespace Exams
{
	public class StudentRemoverCommand : IHistoryCommand
	{
		public StudentRemoverCommand(Student student)
		{
			Student = student;
		}

		public Student Student { get; }
		public bool ClearsHistory => false;

		public void Callback()
		{
		}

		public void Execute()
		{
			Viewer.Current.Instance.Students.Remove(Student);

		}

		public void Redo()
		{
			Execute();
		}

		public void Undo()
		{
			Viewer.Current.Instance.Students.Add(Student);
		}
	}
}
