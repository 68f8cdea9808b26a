// Stands in for the host's licensing: the licence component contract and a licence server that always refuses.

namespace Cad.CyCore.Licensing
{
    public interface ILicenseComponent
    {
        int ReadLicenseFile(string path);
        string ApplicationID { get; }
        bool IsLicensed { get; }
        bool TrialExpired { get; }
        int TrialDaysLeft { get; }
    }

    public static class LicenseHelper
    {
        public static bool AddLicense(string path, string applicationId) => false;

        public static bool HasExpired(Guid trialGuid) => true;

        public static int TrialDaysLeft(Guid trialGuid) => 0;
    }
}
