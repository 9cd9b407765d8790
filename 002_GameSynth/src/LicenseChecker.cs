using Microsoft.Win32;
using Sanford.Multimedia.Midi;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

namespace GameSynth
{
    /// <summary>
    /// Checker for 15 days re-downloadable free-trial
    /// </summary>
    public static class FreeTrialLicenseChecker
    {
        /// <summary>
        /// Limit days.
        /// </summary>
        const uint NUM_DAYS = 15;

        /// <summary>
        /// The registry key.
        /// </summary>
        const string REGISTRY_KEY = @"SOFTWARE\Classes\CLSID\{9C9056FF-62C4-4A3E-AA30-E2FEA596E23B}";

        /// <summary>
        /// The password of the encryption key. 
        /// </summary>
        const string PASSWORD = @"PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Check whether the trial days is over.
        /// </summary>
        /// <returns>True when the number of days after initial launch is over fifteen.</returns>
        public static bool IsLimit()
        {
            // default value for when CurrentUser registry is deleted
            bool returnValue = true;

            // initial value for compare UTC time.
            DateTime setDate = DateTime.UtcNow;

            // ローカルの時間をUTCにするのは悪手, NTPのネットワークアクセスは除外
            RegistryKey fromRegistryKey = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY);

            if (fromRegistryKey != null)
            {
                // Try to parse encrypted string.
                if (DateTime.TryParse(DecryptString(fromRegistryKey.GetValue(null).ToString()), out setDate))
                {
                    // From DateTime.UtcNow, number of days are passed from first launch.
                    if ((DateTime.UtcNow - setDate).Days <= NUM_DAYS)
                        returnValue = false;
                }
            }
            else
            {
                // Create registry key on first launch.
                fromRegistryKey = Registry.CurrentUser.CreateSubKey(REGISTRY_KEY);
                // setDate still holds the UtcNow value taken above, because TryParse only runs
                // when the key already exists.
                fromRegistryKey.SetValue(null, Encypt(setDate));

                // entrust user.
                returnValue = false;
            }

            return returnValue;
        }


        /// <summary>
        /// Checks the equal computer UTC and NTP UTC.
        /// </summary>
        /// <returns><c>true</c> if computer UTC and NTP UTC are same; otherwise, <c>false</c>.</returns>
        public static bool CheckEqualComputerUtcAndNtpUtc()
        {
            string str01 = DateTime.UtcNow.ToShortDateString();

            // Only the calendar date is compared, so clocks that differ by hours within the same
            // UTC day count as equal.
            string str02 = GetUtcNowFromNTPServer().ToShortDateString();

            return (str02.Equals(str01));
        }


        /// <summary>
        /// Encypt the specified sourceData.
        /// </summary>
        /// <param name="sourceData">Source data.</param>
        private static string Encypt(DateTime sourceData)
        {
            RijndaelManaged Crypto = new RijndaelManaged();
            byte[] key;
            byte[] iv;

            // Generate key
            GenerateKey(Crypto.KeySize, out key, Crypto.BlockSize, out iv);
            Crypto.Key = key;
            Crypto.IV = iv;

            // Encodes the date string into UTF-8 bytes
            byte[] source = Encoding.UTF8.GetBytes(sourceData.ToString());

            // 対称暗号化オブジェクトからCrypto Transformを作成しバイト配列を暗号化
            using (ICryptoTransform encryptor = Crypto.CreateEncryptor())
            {
                source = encryptor.TransformFinalBlock(source, 0, source.Length);
            }

            return Convert.ToBase64String(source);
        }


        /// <summary>
        /// Decryption encrypted string.
        /// </summary>
        /// <param name="sourceString">Encrypted string.</param>
        /// <returns>Unencrypted string.</returns>
        private static string DecryptString(string sourceString)
        {

            RijndaelManaged Crypto = new RijndaelManaged();
            byte[] key;
            byte[] iv;

            // Generate key
            GenerateKey(Crypto.KeySize, out key, Crypto.BlockSize, out iv);
            Crypto.Key = key;
            Crypto.IV = iv;

            // Decodes a base-64 encoded string into bytes
            byte[] source = Convert.FromBase64String(sourceString);

            // 対称暗号化オブジェクトからCrypto Transformを作成しバイト配列を復号
            using (ICryptoTransform decryptor = Crypto.CreateDecryptor())
            {
                source = decryptor.TransformFinalBlock(source, 0, source.Length);
            }

            return Encoding.UTF8.GetString(source);
        }


        /// <summary>
        /// Generates the key.
        /// </summary>
        /// <param name="keySize">Key size.</param>
        /// <param name="key">Key.</param>
        /// <param name="blockSize">Block size.</param>
        /// <param name="iv">Iv.</param>
        private static void GenerateKey(int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            // Salt bytes
            byte[] salt = Encoding.UTF8.GetBytes(@"SALT_PLACEHOLDER");

            // Derive Bytes
            Rfc2898DeriveBytes SaltedPassword = new Rfc2898DeriveBytes(FreeTrialLicenseChecker.PASSWORD, salt);
            // The iteration count is part of the key derivation, so changing it has the same
            // effect as changing the password or salt.
            SaltedPassword.IterationCount = 1000;

            // 保存キーの生成
            key = SaltedPassword.GetBytes(keySize / 8);
            // The IV is read from the same derived-byte stream right after the key, so it depends
            // on the key length and on this order. With the RijndaelManaged defaults (256-bit key,
            // 128-bit block), the key is bytes 0–31 and the IV is bytes 32–47. Changing the order,
            // sizes or salt leaves existing registry values undecryptable.
            iv = SaltedPassword.GetBytes(blockSize / 8);
        }


        /// <summary>
        /// Gets the current UTC time.
        /// </summary>
        /// <returns>The current UTC time.</returns>
        private static DateTime GetUtcNowFromNTPServer()
        {
            return DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Full license checker.
    /// </summary>
    public class FullLicenseChecker
    {
        private int m_applicationId;

        public FullLicenseChecker(int applicationId)
        {
            m_applicationId = applicationId;
        }

        public tsugiLicensing.LicensingResult ObtainLicense(string productName, ref string settingsLicenseKey)
        {
            #region Check dependicies

            LicenseUtils.LicenseTextCheckResult licenseCheckServerResult = LicenseUtils.CheckServerLicenseText();
            if (licenseCheckServerResult != LicenseUtils.LicenseTextCheckResult.Ok)
            {
                // A failed server license text check returns before any form is shown.
                return tsugiLicensing.LicensingResult.FailedDueToNoLicenseKeyAvailable;
            }

            #endregion Check dependicies

            // License validation loop.
            // Exits when a valid license is entered (and the license key is stored into application settings) or the license form is cancelled

            tsugiLicensing.LicensingResult vali_result = tsugiLicensing.LicensingResult.FailedDueToNoLicenseKeyAvailable;

            while (vali_result != tsugiLicensing.LicensingResult.Success)
            {
                // The setting is re-read on every pass. After a failed validation it has been
                // cleared, so the next pass shows the form.
                string licenseKey = settingsLicenseKey;

                // A stored key skips the dialog and goes straight to validation.
                if (licenseKey == String.Empty)
                {
                    // Show licensing popup form;
                    DialogResult form_result = DialogResult.None;

                    using (FullLicensingForm licensing_form = new FullLicensingForm(productName))
                    {
                        form_result = licensing_form.ShowDialog(Globals.MainForm);
                        // LicenseKey is read before the form is disposed.
                        licenseKey = licensing_form.LicenseKey;
                    }

                    // Here the form has returned. Either exit, or validate the license

                    if (form_result == DialogResult.Cancel)
                    {
                        return tsugiLicensing.LicensingResult.FailedDueToNoLicenseKeyAvailable;
                    }
                }

                // Validation of the license key will be done here

                if (licenseKey != string.Empty)
                {
                    vali_result = this.Validate(productName, licenseKey);

                    // On failure the caller's setting is cleared through the ref parameter, so an
                    // invalid key is not kept for the next launch.
                    if (vali_result != tsugiLicensing.LicensingResult.Success)
                    {
                        // Validation failed, delete settings license key entry and try again

                        // First, discard the license stored in application settings
                        settingsLicenseKey = String.Empty;

                        string err_message = String.Empty;

                        // Results not listed here leave the message empty, but it is still shown.
                        switch (vali_result)
                        {
                            case tsugiLicensing.LicensingResult.FailedDueToNoLicenseKeyAvailable:
                                err_message = "Licensing validation has failed - no license key was available.";
                                break;
                            case tsugiLicensing.LicensingResult.FailedDueToUnsuccessfulPublicTokenCheck:
                                err_message = "Licensing validation has failed - the tsugi licensing DLL has been tampered with.";
                                break;
                            case tsugiLicensing.LicensingResult.FailedDueToNotBase64ConvertableLK:
                            case tsugiLicensing.LicensingResult.FailedDueToNot2StringLK:
                            case tsugiLicensing.LicensingResult.FailedDueToNonRepeatableDecryption:
                                err_message = "Licensing validation has failed - The license key is not of the correct format. Please try entering the key again.";
                                break;
                            case tsugiLicensing.LicensingResult.FailedDueToInvalidApplication:
                                err_message = "Licensing validation has failed - The license key is not valid for GameSynth. Please check that you are entering the license key for the correct Contoso product.";
                                break;
                            case tsugiLicensing.LicensingResult.FailedDueToInvalidLKVersion:
                                err_message = "Licensing validation has failed - The license key is not valid for this version of GameSynth.";
                                break;
                        }

                        // Show message to user and try again
                        GameSynthMessageBox.Show(Globals.MainForm, err_message, "Unable to start GameSynth", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    }
                    else
                    {
                        // Validation was done successfully, store the validated license key.
                        if (settingsLicenseKey != licenseKey)
                        {
                            // Update setting
                            settingsLicenseKey = licenseKey;
                        }
                    }
                }
            }

            return vali_result;
        }

        private tsugiLicensing.LicensingResult Validate(string productName, string licenseKey)
        {
            if (licenseKey == null || licenseKey == String.Empty)
            {
                return tsugiLicensing.LicensingResult.FailedDueToNoLicenseKeyAvailable;
            }

            // The token check applies only when productName is exactly "GameSynth", compared
            // case-sensitively.
            if (productName == "GameSynth")
            {
                if (CheckAssemblyPublicToken() == false)
                {
                    return tsugiLicensing.LicensingResult.FailedDueToUnsuccessfulPublicTokenCheck;
                }
            }

            tsugiLicensing.Validator validator = new tsugiLicensing.Validator();
            tsugiLicensing.X out_licenseData = new tsugiLicensing.X();
            tsugiLicensing.LicensingResult res = validator.Validate(licenseKey, ref out_licenseData);

            if (res != tsugiLicensing.LicensingResult.Success)
            {
                return res;
            }

            // A valid key must match this checker's application id and have B of at least 1.
            if (this.m_applicationId != out_licenseData.A)
            {
                return tsugiLicensing.LicensingResult.FailedDueToInvalidApplication;
            }
            if (out_licenseData.B < 1)
            {
                return tsugiLicensing.LicensingResult.FailedDueToInvalidLKVersion;
            }

            return tsugiLicensing.LicensingResult.Success;
        }

        private bool CheckAssemblyPublicToken()
        {
            string folder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The DLL is looked up next to the executing assembly. A missing file makes LoadFrom
            // throw instead of returning false.
            Assembly assembly = Assembly.LoadFrom(folder + System.IO.Path.DirectorySeparatorChar + "tsugiLicensing.dll");
            // The token is built as lowercase hex and Equals is case-sensitive, so the expected
            // string must stay lowercase.
            return "ac6b32dedf84d540".Equals(GetAssemblyPublicKeyToken(assembly));
        }

        private string GetAssemblyPublicKeyToken(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            byte[] publicKeyToken = assembly.GetName().GetPublicKeyToken();
            if (publicKeyToken == null || publicKeyToken.Length == 0)
                return string.Empty;
            // Aggregate without a seed throws on an empty sequence; the length check above rules
            // that out.
            return publicKeyToken.Select(x => x.ToString("x2")).Aggregate<string>((x, y) => x + y);
        }
    }
}
