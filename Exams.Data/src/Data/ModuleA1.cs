/*
 * A ModuleA that only fixes the type to TYPE; the uid constructor passes the uid ahead of the type
 * to ModuleA.
 */
namespace Exams.Data {
    public class ModuleA1 : ModuleA {
        #region Members

        public const string TYPE = "Module.A1";

        #endregion Members

        #region Constructors

        public ModuleA1(InstanceA instance, string name, double ceiling) : base(TYPE, instance, name, ceiling) {
        }

        public ModuleA1(string uid, InstanceA instance, string name, double ceiling) : base(uid, TYPE, instance, name, ceiling) {
        }

        #endregion Constructors
    }
}
