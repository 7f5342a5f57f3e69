/*
 * Abstract module bound to its owning InstanceA, fixed at construction; the constructors mirror
 * ModuleBase's with and without an explicit uid.
 */
using Exams.Data.Helpers;

namespace Exams.Data {
    public abstract class ModuleA : ModuleBase {
        #region Properties

        public InstanceA Instance { get; }

        #endregion Properties

        #region Constructors

        protected ModuleA(string uid, string type, InstanceA instance, string name, double ceiling) : base(uid, type, name, ceiling) {
            Instance = instance;
        }

        protected ModuleA(string type, InstanceA instance, string name, double ceiling) : base(type, name, ceiling) {
            Instance = instance;
        }

        #endregion Constructors
    }
}
