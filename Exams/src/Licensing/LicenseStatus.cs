namespace Exams.Licensing
{
    /// <summary>
    /// The result of the licence check made at start
    /// </summary>
    public class LicenseStatus
    {
        internal LicenseStatus(bool isLicenseValid)
        {
            IsLicenseValid = isLicenseValid;
        }

        public bool IsLicenseValid { get; }
    }
}
