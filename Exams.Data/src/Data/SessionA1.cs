/*
 * A concrete session that passes the fixed type string TYPE to SessionA, with or without an
 * explicit uid.
 */
namespace Exams.Data
{
    public class SessionA1 : SessionA
    {
        public const string TYPE = "Session.A1";

        public SessionA1(InstanceA instance, string name)
        : base(TYPE, instance, name)
        {
        }

        public SessionA1(string uid, InstanceA instance, string name)
        : base(uid, TYPE, instance, name)
        {
        }
    }
}
