// Stands in for the maker's licensing library (namespace tsugiLicensing; 001 also spells it
// cylerelLicensing). The licence server and the key decryption cannot be had, so this stand-in
// always refuses: no call returns Success and no licence data or key is ever produced. The checks
// in the three programs stay as they are and end at their own refusal paths.
using System;

namespace tsugiLicensing
{
    public enum LicensingResult
    {
        Success,
        FailedDueToNoLicenseKeyAvailable,
        FailedDueToUnsuccessfulPublicTokenCheck,
        FailedDueToNotBase64ConvertableLK,
        FailedDueToNot2StringLK,
        FailedDueToNonRepeatableDecryption,
        FailedDueToInvalidApplication,
        FailedDueToInvalidLKVersion,
    }

    /// <summary>Licence data decrypted from a key: A is the application id, B the licence version.</summary>
    public class X
    {
        public int A;
        public int B;
    }

    public class Validator
    {
        /// <summary>Always refuses: the stand-in cannot decrypt any key, so licenseData is left as it was.</summary>
        public LicensingResult Validate(string licenseKey, ref X licenseData)
        {
            if (string.IsNullOrEmpty(licenseKey))
                return LicensingResult.FailedDueToNoLicenseKeyAvailable;
            return LicensingResult.FailedDueToNonRepeatableDecryption;
        }
    }

    public class Licensing
    {
        public Licensing(int applicationId, byte major, byte minor, byte build, byte revision)
        {
        }

        /// <summary>No licence server can be reached here and no key is held, so this always refuses.</summary>
        public LicensingResult ObtainLicense()
        {
            return LicensingResult.FailedDueToNoLicenseKeyAvailable;
        }

        /// <summary>The black list lives on the licence server, which cannot be reached: nothing is fetched.</summary>
        public void GetBlackListedLicenses()
        {
        }
    }
}
