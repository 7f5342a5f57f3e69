/*
 * Lets a Castable be downcast to a derived type; a mismatched type throws InvalidCastException.
 */
namespace Exams.Data {
    public class Castable {
        public T Cast<T>() where T : Castable {
            return (T)(object)this;
        }
    }
}
