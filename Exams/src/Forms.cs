/*
 * Static helpers that open modal windows: a yes/no confirmation that runs one of two callbacks, a
 * plain message window titled with the application name, and an item picker that returns the
 * element the user chose.
 */
using Exams.Views;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Exams
{
	public static class Forms
	{
		public static void Confirm(string message, Action successAction, Action failedAction = null, bool IsWarning = false)
		{
			var dl = new ConfirmationDialog();
			dl.Text = message;
			dl.SetButton(0, Properties.Resources.Button_no, Views.ConfirmationDialog.ButtonType.Neutral);
			// IsWarning only changes the style of the Yes button.
			dl.SetButton(1, Properties.Resources.Button_yes, IsWarning ? ConfirmationDialog.ButtonType.Warning : ConfirmationDialog.ButtonType.NonDestructive);
			dl.ShowDialog();


			// A response of -1 is treated like No (button 0), so failedAction runs. Only 1 runs
			// successAction, and either callback may be null.
			if (dl.Response == 0 || dl.Response == -1)
			{
				if (failedAction != null)
					failedAction.Invoke();
			}
			else if (dl.Response == 1 && successAction != null)
				successAction.Invoke();
		}


		public static void Show(string message)
		{
			var iff = new MessageForm() { Title = Properties.Resources.APP_NAME, Message = message };
			iff.ShowDialog();
		}


		/// <summary>
		/// Invites the user to choose one item from a window.
		/// </summary>
		public static T SelectItemFromDialog<T>(string title, IEnumerable<T> items, bool multiselect = false, bool includesCeiling = false) where T : class, IIdentifiable
		{
			var els = new ElementSelector<T>(title, items, multiselect, includesCeiling);

			els.ShowDialog();
			// This value is read only after ShowDialog returns, once the window has closed.
			return els.SelectedItem;
		}
	}
}
