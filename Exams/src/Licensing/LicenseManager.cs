using System;
using System.Globalization;
using System.IO;

namespace Exams.Licensing
{
    /// <summary>
    /// Checks the activation stored by the online activation (registry tag "Activation": "Key" and "Device").
    /// The licence is valid only when an activation exists, was made for this device, holds a key written
    /// with the licence alphabet whose signature from the activation service verifies, and the time file
    /// shows no clock set back.
    /// </summary>
    internal class LicenseManager
    {
        private static string TimeFile => Env.ExpandAll(@"$ProgramData$\time.dt");

        public LicenseStatus Validate()
        {
            var time = _checkTimeFile();
            var activation = InfoFactory.Query("Activation");
            string key = activation.Get<string>("Key", null);
            string device = activation.Get<string>("Device", null);
            if (string.IsNullOrEmpty(key) || device == null)
                return new LicenseStatus(false);

            return new LicenseStatus(time == TimeFileStatus.Ok
                && device == DeviceInfo.ReadDevice().ID
                && LicenseBaseEncoder.EncodeToBase32(LicenseBaseEncoder.DecodeFromBase32(key)) == key
                && Services.Cryptography.VerifySignature(LicenseBaseEncoder.DecodeFromBase32(key), device,
                    new Services.FileSignature("SHA-256", activation.Get<string>("Signature", null), 1)));
        }

        /// <summary>
        /// The time file keeps the latest time the program started; a later start at an earlier time means the
        /// clock was set back. It is written again only when it is missing or right.
        /// </summary>
        private static TimeFileStatus _checkTimeFile()
        {
            var status = TimeFileStatus.Missing;
            if (File.Exists(TimeFile))
            {
                if (!long.TryParse(File.ReadAllText(TimeFile), NumberStyles.None, CultureInfo.InvariantCulture, out long ticks))
                    return TimeFileStatus.Invalid;
                if (ticks > DateTime.UtcNow.Ticks)
                    return TimeFileStatus.Tempered;
                status = TimeFileStatus.Ok;
            }
            File.WriteAllText(TimeFile, DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            return status;
        }
    }
}
