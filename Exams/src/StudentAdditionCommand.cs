/*
 * An undoable command that adds one student to the current viewer's student list. Execute and Redo
 * add it, and Undo removes it again. Each of these raises its matching event, passing the command
 * itself.
 */
using Exams.Commands;
using Exams.Views;
using System;
using System.Collections.Generic;

namespace Exams
{
	public class StudentAdditionCommand : IHistoryCommand
	{
		public StudentAdditionCommand(Student student)
		{
			this.Student = student;
		}

		private Student Student { get; }

		public event Action<IHistoryCommand> Executed;

		public event Action<IHistoryCommand> Undone;

		public event Action<IHistoryCommand> Redone;

		public bool ClearsHistory => false;

		public void Callback()
		{
		}

		public void Execute()
		{
			Viewer.Current.Instance.Students.Add(this.Student);
			Executed?.Invoke(this);
		}

		public void Redo()
		{
			Viewer.Current.Instance.Students.Add(this.Student);
			Redone?.Invoke(this);
		}

		public void Undo()
		{
			Viewer.Current.Instance.Students.Remove(this.Student);
			Undone?.Invoke(this);
		}
	}
}
