using FTUTools.WindowsRegistry;
using log4net;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace GartaTix.Implementation
{
    /// <summary>
    /// Adobe Reader Class
    /// </summary>
    public class AdobeReader
    {
        /// <summary>
        /// protectedMode
        /// </summary>
        private bool protectedMode;

        /// <summary>
        /// ADOBE_KEY_LOCATION_UNFORMATTED
        /// </summary>
        /// <remarks>Const.</remarks>
        private const string ADOBE_KEY_LOCATION_UNFORMATTED = @"Software\Adobe\Acrobat Reader\{0}\";

        /// <summary>
        /// ADOBE_POLICY_KEY_LOCATION_UNFORMATTED
        /// </summary>
        /// <remarks>Const.</remarks>
        private const string ADOBE_POLICY_KEY_LOCATION_UNFORMATTED = @"Software\Policies\Adobe\Acrobat Reader\{0}\";

        /// <summary>
        /// PRIVILEGED_KEY_VALUE = "Privileged";
        /// </summary>
        /// <remarks>Const.</remarks>
        private const string PRIVILEGED_KEY_VALUE = "Privileged";

        /// <summary>
        /// LOCKDOWN_KEY_VALUE = "FeatureLockDown";
        /// </summary>
        /// <remarks>Const.</remarks>
        private const string LOCKDOWN_KEY_VALUE = "FeatureLockDown";

        /// <summary>
        /// KEY_NAME = "bProtectedMode";
        /// </summary>
        /// <remarks>Const.</remarks>
        private const string KEY_NAME = "bProtectedMode";

        /// <summary>
        /// ADOBE_VERSIONS
        /// </summary>
        /// <remarks>string[].</remarks>
        private readonly string[] ADOBE_VERSIONS = new[] { "10.0", "11.0", "DC" };

        /// <summary>
        /// logger
        /// </summary>
        /// <remarks>ILog.</remarks>
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the 
        /// class.
        /// </summary>
        public AdobeReader()
        {
        }

        /// <summary>
        /// protectedMode
        /// </summary>
        /// <returns></returns>
        public bool ProtectedMode
        {
            get
            {
                // The value is re-read from HKCU on every get. A version counts as protected when
                // its key exists and either the Privileged subkey is missing or bProtectedMode is
                // absent or "1". For example, an installed DC key with no Privileged subkey makes
                // this true.
                this.protectedMode = this.versionsCheck(Registry.CurrentUser, ADOBE_KEY_LOCATION_UNFORMATTED, PRIVILEGED_KEY_VALUE, true).Count() > 0;
                return this.protectedMode;
            }
        }

        /// <summary>
        /// Determines if Feature Lockdown is enabled. If Feature LockDown is enabled and Protected Mode is enabled a warning
        /// will be thrown. User will need to disable Feature Lockdown from the local group policy editor.
        /// </summary>
        /// <returns></returns>
        public string[] FeatureLockDownCheck()
        {
            // Maps each ADOBE_VERSIONS entry to the name shown in the warning. It must hold every
            // entry of ADOBE_VERSIONS, or the lookup below throws KeyNotFoundException.
            var versionsDictionary = new System.Collections.Generic.Dictionary<string, string>() { { "10.0", "X" }, { "11.0", "XI" }, { "DC", "DC" } };
            // The default is false here, so a FeatureLockDown subkey without a bProtectedMode
            // value does not count as locked down.
            string[] lockedDownVersions = this.versionsCheck(Registry.LocalMachine, ADOBE_POLICY_KEY_LOCATION_UNFORMATTED, LOCKDOWN_KEY_VALUE, false);
            foreach (var lockdown in lockedDownVersions)
            {
                logger.WarnFormat("Adobe Reader {0} Protected Mode is enabled via FeatureLockDown. Disable Protected Mode via Group Policy and set the REG_DWORD bProtectedMode to a value of 0 under [HKEY_LOCAL_MACHINE\\SOFTWARE\\Policies\\Adobe\\Acrobat Reader\\{1}\\FeatureLockDown].", versionsDictionary[lockdown], lockdown);
            }

            return lockedDownVersions;
        }

        /// <summary>
        /// Disables Adobe Reader Protected Mode.
        /// </summary>
        /// <returns></returns>
        public bool DisableProtectedMode()
        {
            RegistryAccess adobeReaderKey = new RegistryAccess(Registry.CurrentUser);
            foreach (string adobeVersion in ADOBE_VERSIONS)
            {
                string adobeVersionLocation = string.Format(ADOBE_KEY_LOCATION_UNFORMATTED, adobeVersion);
                RegistryAccess adobeVersionExists = new RegistryAccess(adobeReaderKey.BaseRegistry);
                // After OpenSubKey, BaseRegistry is null when the key is missing. Only versions
                // whose key already exists under HKCU are written.
                adobeVersionExists.OpenSubKey(adobeVersionLocation,true);
                if(adobeVersionExists.BaseRegistry != null)
                {
                    adobeVersionExists.OpenSubKey(adobeVersionLocation + "Privileged",true);
                    if (adobeVersionExists.BaseRegistry == null)
                    {
                        adobeReaderKey.CreateSubKey(adobeVersionLocation + PRIVILEGED_KEY_VALUE);
                    }
                    // Writes bProtectedMode = 0 as a DWORD. The path is resolved from the HKCU
                    // root held by adobeReaderKey.
                    adobeReaderKey.SetKeyValue(adobeVersionLocation + PRIVILEGED_KEY_VALUE, KEY_NAME, 0, RegistryValueKind.DWord);
                }
            }

            // Returns the state re-read after the writes. True means at least one installed
            // version still reports protected mode.
            return this.ProtectedMode;
        }

        /// <summary>
        /// Checks the available Adobe versions and loops though each one to check if the registry key exists.
        /// This will be used for both Protected Mode checks and Feature LockDown checks.
        /// </summary>
        /// <param name="baseRegistry">baseRegistry</param>
        /// <param name="unformattedKeyLocation">unformattedKeyLocation</param>
        /// <param name="regValue">regValue</param>
        /// <param name="defaultIfNotFound">defaultIfNotFound</param>
        /// <returns></returns>
        private string[] versionsCheck(RegistryKey baseRegistry, string unformattedKeyLocation, string regValue, bool defaultIfNotFound = false)
        {
            // Returns the matching version names in ADOBE_VERSIONS order, for example { "11.0",
            // "DC" }. The array is empty when none match.
            return ADOBE_VERSIONS.Where(x =>
            {
                var registry = new RegistryAccess(baseRegistry);
                string keyLocation = string.Format(unformattedKeyLocation, x);
                registry.OpenSubKey(keyLocation, false);
                bool protectionSetting;
                if (registry.BaseRegistry != null)
                {
                    // The subkey name is compared ignoring case, in line with registry key names.
                    if (registry.BaseRegistry.GetSubKeyNames().Any(y => string.Equals(y, regValue, StringComparison.OrdinalIgnoreCase)))
                    {
                        string protectionValue = registry.GetKeyValue(regValue, KEY_NAME);
                        if (protectionValue == null)
                        {
                            // Convert.ToInt16(true) is 1, so a missing value reads as "1" when the
                            // default is true and "0" otherwise.
                            protectionValue = Convert.ToInt16(defaultIfNotFound).ToString();
                        }

                        // Only the exact string "1" counts. "0" or any other value is false.
                        protectionSetting = protectionValue == "1" ? true : false;
                    }
                    else
                    {
                        protectionSetting = defaultIfNotFound;
                    }
                }
                else
                {
                    // A missing version key never counts, whatever defaultIfNotFound is.
                    protectionSetting = false;
                }

                return protectionSetting;
            }).ToArray();
        }
    }
}
