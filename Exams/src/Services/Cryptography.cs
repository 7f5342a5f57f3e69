/*
 * Declares a signature check over raw bytes and a private key, and FileSignature, which carries an
 * algorithm name, a hash string and a round count.
 */
using System.Security.Cryptography;


namespace Exams.Services
{
    /// <summary>
    /// Manage the cryptographical operations used within the software.
    /// </summary>
    static class Cryptography
    {
        public static bool VerifySignature(byte[] data, string privateKey, FileSignature signature)
        {
            return false;
        }
    }

    class FileSignature
    {
        /// <summary>
        /// The subAlgorithm argument is stored as Algorithm.
        /// </summary>
        public FileSignature(string subAlgorithm, string hash, int rounds)
        {
            Algorithm = subAlgorithm;
            Hash = hash;
            Rounds = rounds;
        }
        

        public string Hash { set; get; }

        public int Rounds { set; get; }

        public string Algorithm { get; set; }
    }


}
