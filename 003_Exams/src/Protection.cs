/*
 * Holds the stored hash, salt, algorithm name and round count for a password check, plus an
 * optional Permission array. Equality compares only the four credential values and ignores
 * Permissons.
 */
namespace Exams
{
    public struct Protection
    {
        public Protection(string hash, string salt,string alg , int rounds)
        {
            Hash = hash;
            Salt = salt;
            Algorithm = alg;
            Rounds = rounds;
            // A struct constructor must assign every auto-property before it returns, so the
            // permissions start as null here.
            Permissons = null;
        }

        public string Hash { get; }
        public string Salt { get; }
        public string Algorithm { get; }
        public int Rounds { get; }
        public Permission[] Permissons { get; set; }
        public override bool Equals(object obj)
        {
            if (!(obj is Protection))
                return false;
            var p = (Protection)obj;
            return Hash == p.Hash &&
                    Salt == p.Salt &&
                    Algorithm == p.Algorithm &&
                    Rounds == p.Rounds;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
