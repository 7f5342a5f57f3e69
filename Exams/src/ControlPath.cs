/*
 * Describes a navigation destination: either a whole target such as Class, or one page of a given
 * session.
 */
using Exams.Data;
using static Exams.Data.SessionBase;

namespace Exams
{
    public class ControlPath
    {
        public enum ControlTarget
        {
            Class,
            Session
        }
        public enum ControlSessionPage
        {
            Module,
            ModuleFamilies,
            Excluded,
            Exams
        }

        public ControlTarget Target { get; set; }
        public SessionBase Session { get; set; }
        public ControlSessionPage Page { get; set; }

        /// <summary>
        /// Sets Target to Session and records which session and page to show.
        /// </summary>
        public ControlPath(SessionBase session, ControlSessionPage page)
        {
            this.Target = ControlTarget.Session;
            this.Session = session;
            this.Page = page;
        }
        /// <summary>
        /// Leaves Session null and Page at its default value, Module; only the other constructor
        /// fills them.
        /// </summary>
        public ControlPath(ControlTarget target)
        {
            this.Target = target;
        }

        
    }
}
