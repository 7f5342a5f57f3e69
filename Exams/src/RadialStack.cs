/*
 * Bounded last-in-first-out stack: Push adds at the front and, when full, drops the oldest entry
 * from the back, while Pop takes the newest from the front. Example with capacity 3: pushing a, b,
 * c gives [c, b, a]; pushing d drops a and gives [d, c, b].
 */
using System.Collections.Generic;

namespace Exams {
    internal class RadialStack<T> {
        private List<T> _list;

        public RadialStack(int capacity) {
            Capacity = capacity;
            _list = new List<T>(capacity);
        }

        public int Capacity { get; set; }

        public void Clear() {
            _list.Clear();
        }

        public int Count {
            get {
                return _list.Count;
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the stack is empty.
        /// </summary>
        public T Pop() {
            var item = _list[0];
            _list.Remove(item);
            return item;
        }

        public void Push(T value) {
            if(_list.Count >= Capacity) {
                _list.RemoveAt(_list.Count - 1);
            }
            _list.Insert(0, value);
        }
    }
}
