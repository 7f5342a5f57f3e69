/*
 * Builds an input form window from typed fields. Each Add method wraps an InputFormItem in a view
 * element, pushes that element onto the window, and returns the item so the caller can still
 * change it. When the window reports its values through Finished, _receive stores them as Result
 * and hands them to Feed. The window's owner and handler are set in Initialize, so both
 * constructors leave the form ready before any field is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Exams
{
	internal class InputForm
	{
		public InputFormResult Result { get; private set; }

		public Action<InputFormResult> Feed;

		public Views.InputFormWindow Form = new Views.InputFormWindow();

		/// <summary>
		/// The read-only and cancel flags go to the window before Initialize sets its owner,
		/// handler, title and auto-close.
		/// </summary>
		public InputForm(string title, bool autoClose, bool isReadOnly = false, bool canCancel = true)
		{
			Form.IsReadOnly = isReadOnly;
			Form.CanCancel = canCancel;
			Initialize(title, autoClose);
		}

		public InputForm(string title = null) => Initialize(title, true);

		void Initialize(string title, bool autoClose)
		{
			// Application.Current must exist here, or reading MainWindow throws.
			Form.Owner = Application.Current.MainWindow;
			Form.Finished = _receive;
			Form.Title = title ?? string.Empty;
			AutoClose = autoClose;
		}

		/// <summary>
		/// When res is null, Result keeps its earlier value and Feed is not called, so a caller
		/// sees only completed input.
		/// </summary>
		void _receive(IEnumerable<object> res, IDictionary<Views.InputFormItem, object> dic)
		{
			if (res != null)
			{
				this.Result = new InputFormResult(res, dic, true);
				this.Feed?.Invoke(this.Result);
			}
		}

		#region AddMethods
		public Views.InputFormItem Add(string label, string def, FormInputType type, Predicate<object> pred = null, System.Globalization.CultureInfo cultureInfo = null)
		{
			_appendLanguageName(ref label, cultureInfo);
			var e = new Views.InputFormItem(type, def) { Title = label, Predicate = pred };
			AddItem(new Views.InputFormsElements.InputBoxElement(e));
			return e;
		}

		public Views.InputFormItem AddInt(string label, int def, int min, int max, Predicate<object> pred = null, System.Globalization.CultureInfo cultureInfo = null)
		{
			_appendLanguageName(ref label, cultureInfo);
			var e = new Views.InputFormItem(min, max, def) { Title = label, Predicate = pred };
			AddItem(new Views.InputFormsElements.InputBoxElement(e));
			return e;
		}

		/// <summary>
		/// Appends the culture's native name in brackets and cuts it at the first bracket. For
		/// example, "Nom" with the native name "français (France)" becomes "Nom[français ]", with
		/// the space before the bracket kept.
		/// </summary>
		void _appendLanguageName(ref string label, System.Globalization.CultureInfo cultureInfo)
		{
			if (cultureInfo != null)
			{
				var nName = cultureInfo.NativeName;
				var ix = nName.IndexOf("(");
				if (ix > -1)
				{
					nName = nName.Substring(0, ix);
				}
				label += $"[{nName}]";
			}
		}

		void AddItem(IInputFormElement item)
		{
			Form.Push(item);
		}

		public Views.InputFormItem AddDouble(string label, double def, double min, double max, Predicate<object> pred = null, System.Globalization.CultureInfo cultureInfo = null)
		{
			_appendLanguageName(ref label, cultureInfo);
			var e = new Views.InputFormItem(min, max, def) { Title = label, Predicate = pred };
			AddItem(new Views.InputFormsElements.InputBoxElement(e));
			return e;
		}

		public Views.InputFormItem AddText(string label, string def, int minLength, int maxLength, Predicate<object> pred = null, System.Globalization.CultureInfo cultureInfo = null)
		{
			_appendLanguageName(ref label, cultureInfo);
			var e = new Views.InputFormItem(minLength, maxLength, def) { Title = label, Predicate = pred };
			AddItem(new Views.InputFormsElements.InputBoxElement(e));
			return e;
		}

		public Views.InputFormItem AddCheckBox(string label, bool def = false, Predicate<object> pred = null)
		{
			var e = new Views.InputFormItem(FormInputType.Bit, def) { Title = label, Predicate = pred };
			AddItem(new Views.InputFormsElements.InputSwitchElement(e));
			return e;
		}

		public Views.InputFormItem AddAddress(string label, FormInputType type, string def, bool required = false, Predicate<object> pred = null, System.Globalization.CultureInfo cultureInfo = null)
		{
			_appendLanguageName(ref label, cultureInfo);
			// An address field always accepts a length from 0 to 256 characters.
			var ctl = new Views.InputFormItem(0, 256, def, type) { Title = label, Predicate = pred, Required = required };
			AddItem(new Views.InputFormsElements.InputBoxElement(ctl));
			return ctl;
		}

		/// <summary>
		/// The password item gets no title and is not returned, so it cannot be changed after it is
		/// added.
		/// </summary>
		public void AddPassword(int minLen, int maxLen)
		{
			var p = new Views.InputFormItem(minLen, maxLen, string.Empty, FormInputType.Password);
			AddItem(new Views.InputFormsElements.InputPasswordElement(p));
		}

		public Views.InputFormItem AddSelection<T>(string label, IEnumerable<T> items, T def, string displayPropertyName, InputFormDisplay displayType = InputFormDisplay.ComboBox, bool AllowNullValue = false, Predicate<T> predicate = null)
			where T : class
		{
			// displayPropertyName must name a public property of T, and every item must give a
			// non-null value for it, or the next line throws.
			var p = typeof(T).GetProperty(displayPropertyName);
			var lst = items.Select(x => new ObjectEncapsulator(p.GetValue(x).ToString(), x)).ToList();
			if (AllowNullValue)
			{
				// The "Aucun" entry sits first and carries null, so a null default selects it.
				lst.Insert(0, new ObjectEncapsulator("Aucun", null));
			}
			// With T a class, == compares references, so the default is found only when it is the
			// same object as an item; otherwise nothing is preselected.
			var e = new Views.InputFormItem(lst, lst.FirstOrDefault(x => (x.Value as T) == def)) { Title = label, Display = displayType };
			if (predicate != null)
				e.Predicate = (x => predicate(x as T));

			// A display value other than these three adds no element, but the item is still
			// returned.
			switch (displayType)
			{
				case InputFormDisplay.List:
					AddItem(new Views.InputFormsElements.InputFormListElement(e));
					break;

				case InputFormDisplay.HorizontalSelect:
					AddItem(new Views.InputFormsElements.InputSelectionElement(e));
					break;

				case InputFormDisplay.ComboBox:
					AddItem(new Exams.ViewModels.InputFormComboBoxElement(e));
					break;
			}
			return e;
		}

		public Views.InputFormItem AddSelection<T>(string label, IEnumerable<T> items, IEnumerable<string> displayNames, T def, InputFormDisplay displayType = InputFormDisplay.ComboBox, Predicate<T> predicate = null)
		{
			// Display names are paired with items by position, so names must be at least as many
			// as items. If no item equals def, the first entry is chosen, and an empty item list
			// throws.
			var lst = items.Select((x, y) => new ObjectEncapsulator(displayNames.ElementAt(y), x)).ToList();
			var d = lst.FirstOrDefault(x => ((T)x.Value).Equals(def));
			if (d == null)
				d = lst.ElementAt(0);
			var e = new Views.InputFormItem(lst, d) { Title = label, Display = InputFormDisplay.ComboBox };

			if (predicate != null)
				e.Predicate = (x =>
				{
					return predicate((T)x);
				});

			switch (displayType)
			{
				case InputFormDisplay.List:
					AddItem(new Views.InputFormsElements.InputFormListElement(e));
					break;

				case InputFormDisplay.HorizontalSelect:
					AddItem(new Views.InputFormsElements.InputSelectionElement(e));
					break;

				case InputFormDisplay.ComboBox:
					AddItem(new Exams.ViewModels.InputFormComboBoxElement(e));
					break;
			}

			return e;
		}

		public Views.InputFormItem AddPasswordVerification(string label, int minLen = 1, int maxLen = 16)
		{
			var pwd = new Views.InputFormItem(FormInputType.PasswordVerification, string.Empty) { Title = label };
			AddItem(new Views.InputFormsElements.InputPasswordVerificationElement(pwd));
			return pwd;
		}

		public Views.InputFormItem AddRange(string label, Range def, Predicate<object> pred = null, System.Globalization.CultureInfo cultureInfo = null)
		{
			_appendLanguageName(ref label, cultureInfo);
			var e = Views.InputFormItem.Range(def, pred);
			e.Title = label;
			AddItem(new Views.InputFormsElements.InputRangeBoxElement(e));
			return e;
		}

		/// <summary>
		/// Unlike the other fields, a date is required unless the caller says otherwise.
		/// </summary>
		public Views.InputFormItem AddDate(string label, DateTime? def, bool required = true, Predicate<object> pred = null)
		{
			var ctl = new Views.InputFormItem(Exams.FormInputType.Date, def) { Required = required, Predicate = pred, Title = label };
			AddItem(new Views.InputFormsElements.InputDateElement(ctl));
			return ctl;
		}
		#endregion

		/// <summary>
		/// target is an index into the window's child collection. A child that is not an
		/// IInputFormElement makes the cast null, and setting Rule then throws.
		/// </summary>
		public void AddRule(int target, InputItemRule rule)
		{
			(Form.Collection.Children[target] as IInputFormElement).Item.Rule = rule;
		}

		#region Form Methods
		/// <summary>
		/// Passes straight through to the window, which decides what auto-closing does.
		/// </summary>
		public bool AutoClose
		{
			get { return Form.AutoClose; }
			set { Form.AutoClose = value; }
		}

		public void Close() => Form.Close();
		public void ShowDialog() => Form.ShowDialog();
		public void Show() => Form.Show();
		#endregion
	}
}
