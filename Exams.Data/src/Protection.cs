/*
 * Holds the stored hash, salt, algorithm name and round count for a password check, plus an
 * optional Permission array. Equality compares only the four credential values and ignores
 * Permissions. NewSalt and ComputeHash make the salt and the hash that the class and its sessions store.
 */
using System;
using System.Security.Cryptography;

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
            Permissions = null;
        }

        public string Hash { get; }
        public string Salt { get; }
        public string Algorithm { get; }
        public int Rounds { get; }
        public Permission[] Permissions { get; set; }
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

        internal static string NewSalt()
        {
            byte[] bytes = new byte[10];
            using (var rng = new RNGCryptoServiceProvider())
                rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// The password and salt hashed the given number of rounds with SHA-256.
        /// </summary>
        internal static string ComputeHash(string password, string salt, int rounds)
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(password + salt);
            using (var sha256 = new SHA256CryptoServiceProvider())
            {
                for (int l = 0; l < rounds; l++)
                    data = sha256.ComputeHash(data);
                return Convert.ToBase64String(data);
            }
        }
    }
}
