/*
 * Loads a document file by checking its size, reading its first four bytes to choose between two
 * deserializer versions, and wrapping the outcome in a DeserializationResult. The path overload
 * opens the file and turns any exception into an Unknown failure. The stream overload rejects
 * empty and very short files before the header check. A success result carries the deserializer's
 * Document; a recognised header whose deserializer does not complete gives Unknown, and an
 * unrecognised header gives InvalidFile.
 */
using System;
using System.IO;
using System.Linq;

namespace Exams.Serialization
{
    internal static class FileSerializer
    {
        public static DeserializationResult Deserialize(string path, bool forOpening)
        {
            // A file that cannot be read gives a failed result, which the callers show, instead of an exception.
            try
            {
                // When forOpening is true, other processes may only read the file meanwhile;
                // otherwise they may also write to it.
                using (var fileStream =
                    new FileStream(path, FileMode.Open, FileAccess.Read, forOpening ? FileShare.Read : FileShare.ReadWrite))
                {
                    return Deserialize(fileStream);
                }
            }
            catch (Exception e)
            {
                AppLog.Log("FileSerializer.Deserialize", e);
                return new DeserializationResult(path, false, DeserializationResult.FailReasons.Unknown);
            }
        }

        public static DeserializationResult Deserialize(FileStream fileStream)
        {
            string path = fileStream.Name;
            if (fileStream.Length == 0)
            {
                return new DeserializationResult(path, false, DeserializationResult.FailReasons.EmptyFile);
            }
            // Files under 1000 bytes are rejected before any header check, so a 500-byte file
            // gives InvalidFile; this also guarantees that the four header bytes exist.
            if (fileStream.Length < 1000)
            {
                return new DeserializationResult(path, false, DeserializationResult.FailReasons.InvalidFile);
            }
            return deserializeWithRightDeserializer(fileStream);
        }

        private static DeserializationResult deserializeWithRightDeserializer(FileStream stream)
        {
            if (GetSerializer(stream) == 1)
            {
                // GetSerializer consumed four bytes, so the stream is rewound for the deserializer
                // to read from the start.
                stream.Position = 0;
                var deserializerV1_1 = new DeserializerV1_1(stream);
                if (deserializerV1_1.IsCompleted)
                    return new DeserializationResult(stream.Name, true, DeserializationResult.FailReasons.NoReason) { Document = deserializerV1_1.Document };
            }
            else
            {
                // Rewound so the header can be read again for the second check.
                stream.Position = 0;
                if (GetSerializer(stream) == 2)
                {
                    var deserializerV0 = new DeserializerV0(stream);
                    if (deserializerV0.IsCompleted)
                        return new DeserializationResult(stream.Name, true, DeserializationResult.FailReasons.NoReason) { Document = deserializerV0.Document };
                }
                else
                {
                    return new DeserializationResult(stream.Name, false, DeserializationResult.FailReasons.InvalidFile);
                }
            }
            return new DeserializationResult(stream.Name, false, DeserializationResult.FailReasons.Unknown);
        }

        private static int GetSerializer(FileStream fileStream)
        {
            var xmlSymbol = new byte[] { 0xff, 0x78, 0x6d, 0x73 }; //V1
            var zipSymbol = new byte[] { 0x50, 0x4b, 0x3, 0x4 };   //V0
            // Reads exactly four bytes from the current position and compares them against both
            // signatures, returning 1 or 2 for a match and 0 otherwise.
            var firstBytes = Enumerable.Range (0, 4).Select(x => (byte)fileStream.ReadByte()).ToArray();
            if (equal(firstBytes,xmlSymbol))
            {
                return 1;
            }
            else if (equal(firstBytes, zipSymbol))
            {
                return 2;
            }
            return 0;
        }

        private static bool equal(byte[] b1, byte[] b2)
        {
            if (b1.Length != b2.Length)
                return false;
            for (int i = 0; i < b1.Length; i++)
            {
                if (b1[i] != b2[i])
                    return false;
            }
            return true;
        }
    }   
}
