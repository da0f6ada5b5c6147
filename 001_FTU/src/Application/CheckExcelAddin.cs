/*
 * Detects from the registry whether CyveLia Workstation and the CyveLia Excel add-in are
 * installed, and keeps the results and the add-in's folder locations in static fields.
 * CheckBothWorkstationAndOfficeLiteInstalled must run before those fields are read.
 */
using System.Linq;
using Microsoft.Win32;

namespace GartaTix.Application
{
    public class CheckExcelAddin
    {
        /// <summary>
        /// Only ever set to true here, never reset, so a later check that finds either product
        /// missing leaves an earlier true in place.
        /// </summary>
        public static bool bothWorkstationAndOfficeLiteInstalled;

        public static bool WorkstationInstalled;
        public static bool OfficeLiteInstalled;

        public static string AlvatecAppDirLocation;
        public static string AlvatecCacheDirLocation;
        public static string AlvatecLogsDirLocation;
        public static string AlvatecUserDataDirLocation;

        public static void CheckBothWorkstationAndOfficeLiteInstalled()
        {
            WorkstationInstalled = CheckWorkstationInstalled();
            OfficeLiteInstalled = CheckOfficeLiteInstalled();

            // Folder locations are read only when the add-in was found; otherwise the four
            // location fields keep their previous values, which are null if they were never set.
            if (OfficeLiteInstalled)
            {
                SetOfficeLiteFileLocations();
            }
            
            if (OfficeLiteInstalled && WorkstationInstalled)
            {
                bothWorkstationAndOfficeLiteInstalled = true;
            }
        }

        private static bool CheckOfficeLiteInstalled()
        {
            // Passing true makes the check open the key under HKEY_LOCAL_MACHINE.
            if (RegistryKeyExists(@"SOFTWARE\CyveLiaExcelAddin\Setup", true))
            {
                return true;
            }

            if (RegistryKeyExists(@"SOFTWARE\WOW6432Node\CyveLiaExcelAddin\Setup", true))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks for the File Locations key under HKEY_CURRENT_USER first, then HKEY_LOCAL_MACHINE,
        /// then the WOW6432Node path under HKEY_LOCAL_MACHINE. If none exists, it returns without
        /// changing any field.
        /// </summary>
        private static void SetOfficeLiteFileLocations()
        {
            string regpath = @"SOFTWARE\CyveLiaExcelAddin\File Locations";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(regpath);
            
            if (key == null)
            {
                key = Registry.LocalMachine.OpenSubKey(regpath);
                
                if (key == null)
                {
                    regpath = @"SOFTWARE\WOW6432Node\CyveLiaExcelAddin\File Locations";
                    key = Registry.LocalMachine.OpenSubKey(regpath);
                    
                    if (key == null)
                    {
                        return;
                    }
                }
            }

            // All four values must exist: GetValue returns null for a missing name, and calling
            // ToString on it throws.
            AlvatecAppDirLocation = key.GetValue("AlvatecAppDir").ToString();
            AlvatecCacheDirLocation = key.GetValue("AlvatecCacheDir").ToString();
            AlvatecLogsDirLocation = key.GetValue("AlvatecLogsDir").ToString();
            AlvatecUserDataDirLocation = key.GetValue("AlvatecUserDataDir").ToString();

        }

        private static bool CheckWorkstationInstalled()
        {
            // Checks HKEY_CURRENT_USER first (false), then HKEY_LOCAL_MACHINE, then the
            // WOW6432Node path; the first key that qualifies ends the search.
            string regpath = @"SOFTWARE\CyveLia\Setup";
            if (RegistryKeyExists(regpath, false))
            {
                return true;
            }

            if (RegistryKeyExists(regpath, true))
            {
                return true;
            }

            regpath = @"SOFTWARE\WOW6432Node\CyveLia\Setup";
            if (RegistryKeyExists(regpath, true))
            {
                return true;
            }

            regpath = @"HKEY_CURRENT_USER\SOFTWARE\CyveLia\Setup";
            if (RegistryKeyExists(regpath, false))
            {
                return true;
            }

            if (RegistryKeyExists(regpath, true))
            {
                return true;
            }

            regpath = @"HKEY_CURRENT_USER\SOFTWARE\WOW6432Node\CyveLia\Setup";
            if (RegistryKeyExists(regpath, true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A key counts as present only when it opens and holds a String value named MSI_PROD_CODE;
        /// true selects HKEY_LOCAL_MACHINE and false selects HKEY_CURRENT_USER.
        /// </summary>
        private static bool RegistryKeyExists(string registryPath, bool registryLocalMachine)
        {
            RegistryKey key;
            if (registryLocalMachine)
            {
                key = Registry.LocalMachine.OpenSubKey(registryPath);
            }
            else
            {
                key = Registry.CurrentUser.OpenSubKey(registryPath);
            }

            if (key == null)
            {
                return false;
            }

            using (key)
            {
                // LINQ Contains compares names case-sensitively, so the value must be spelled
                // exactly MSI_PROD_CODE. A value of kind ExpandString also fails the check.
                return key.GetValueNames().Contains("MSI_PROD_CODE") && key.GetValueKind("MSI_PROD_CODE") == RegistryValueKind.String;
            }
        }
    }
}
