/*
 * A ModuleA variant with type TYPE that also carries a weight, sending a property-change
 * notification with action 0 when Weight changes.
 */
namespace Exams.Data {
    public class ModuleA2 : ModuleA {
        #region Members

        public const string TYPE = "M.A2";

        /// <summary>
        /// The field is public, so writing it directly changes the weight without any notification.
        /// </summary>
        public double _weight;

        #endregion Members

        #region Properties

        public double Weight {
            get => _weight;
            set {
                if (_weight != value) {
                    _weight = value;
                    OnPropertyChanged(0, value, "Weight");
                }
            }
        }

        #endregion Properties

        #region Constructors

        public ModuleA2(InstanceA @class, string name, double ceiling, double weight) : base(TYPE, @class, name, ceiling) {
            // Going through the setter notifies only if the weight differs from the default 0, so
            // a weight of 0 raises nothing.
            Weight = weight;
        }

        public ModuleA2(InstanceA @class, string id, string name, double ceiling, double weight) : base(id, TYPE, @class, name, ceiling) {
            Weight = weight;
        }

        #endregion Constructors
    }
}
