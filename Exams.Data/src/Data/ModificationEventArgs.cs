/*
 * Carries a change notification: an action code, the origin and a parameter, plus a Container that
 * a relaying owner can set later. A non-null Container marks the event as relaid.
 */
using System;

namespace Exams.Data {
    public class ModificationEventArgs {
        public ModificationEventArgs(int action, object origin, object parameter) {
            Action = action;
            Origin = origin;
            Parameter = parameter;
        }

        public ModificationEventArgs(int action, object origin, object container, object parameter) : this(action, origin, parameter) {
            Container = container;
        }

        public bool IsRelaid { get => Container != null; }
        public int Action { get; }
        public object Origin { get; }
        public object Container { get; set; }
        public object Parameter { get; }
    }
}
