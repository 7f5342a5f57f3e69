// A stand-in for the outside library Syncfusion (PDF viewer, PDF and licensing), which no registry here serves; only the members this program calls.
using System.Diagnostics;

namespace Syncfusion.Licensing
{
    /// <summary>Nothing here needs a licence: registering one is only written to the trace.</summary>
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
            Trace.WriteLine("SyncfusionLicenseProvider.RegisterLicense called");
        }
    }
}
