/*
 * Carries the outcome of an input form: the entered values by position and by form item, plus
 * whether the form was valid. Get<T> casts the stored value, so a wrong T throws
 * InvalidCastException, and a missing index or item throws as well.
 */
using Exams.Data;
using Exams.Views;

using System.Collections.Generic;

using System.Linq;
using System.Windows;


namespace Exams {
    public struct InputFormResult {
        private IEnumerable<object> items;
        private IDictionary<InputFormItem, object> _dic;
        public InputFormResult(IEnumerable<object> items, IDictionary<InputFormItem, object> dic, bool ok) {
            this.items = items;
            this._dic = dic;
            this.IsValid = ok;
        }
        public bool IsValid { get; }

        public T Get<T>(int index) {
            return (T)items.ElementAt(index);
        }

        public T Get<T>(InputFormItem item) {
            return (T)_dic[item];
        }
    }
}
