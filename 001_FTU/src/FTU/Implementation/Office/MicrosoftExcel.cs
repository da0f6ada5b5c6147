/*
 * Adjusts Excel integration state through the Windows registry and the file system. Its methods
 * enable a per-version Options value, remove saved form positions, remove add-in manager entries
 * and XLL load values, check and rewrite TypeLib and Interface registrations, delete add-in files
 * and templates, and start helper executables. The versions map built in the constructor drives
 * every per-version loop and every InstallRoot lookup. An ExcelVersion value not in that map
 * throws KeyNotFoundException in getInstallationPath. The settings dictionary is used only by
 * TestRun, for "ProgramDirectory".
 */
namespace GartaTix.FTU.Implementation.Office
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    using FTUTools.Windows;
    using FTUTools.WindowsRegistry;

    using log4net;

    using GartaTix.Application;

    public class MicrosoftExcel
    {
        #region Constructors & Destructors

        public MicrosoftExcel(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;

            // Maps each version to the Office registry segment used in key paths. For example,
            // Excel_2010 gives Software\Microsoft\Office\14.0\Excel\Options.
            this.versions = new Dictionary<ExcelVersion, string>
            {
                { ExcelVersion.Excel_2016, "16.0" },
                { ExcelVersion.Excel_2013, "15.0" },
                { ExcelVersion.Excel_2010, "14.0" },
                { ExcelVersion.Excel_2007, "12.0" },
                { ExcelVersion.Excel_2003, "11.0" }
            };
        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        public bool EnableAutomation()
        {
            bool success = true;
            RegistryAccess access = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);

            foreach (var ver in this.versions.Keys)
            {
                // The call sits left of && so short-circuiting never skips a version. After one
                // failure, success stays false.
                success = this.enableVersionAutomation(access, this.versions[ver]) && success;
            }

            return success;
        }

        /// <summary>
        /// DElete Traceforms Entries
        /// </summary>
        public bool DeleteTraceFormsEntries()
        {

            // Starts true and turns false once any deleted value still reads back.
            var success = true;

            var locations = new List<string>();
            locations.Add(@"SOFTWARE\CyveLia\RalroMex\FastTrackXL");
            locations.Add(@"SOFTWARE\CyveLia\RalroMex\XLink");

            var keyValues = new List<string> { "TraceFormsHeight", "TraceFormsWidth", "TraceFormsTop", "TraceFormsLeft" };
            var registryAccess = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);

            foreach (var location in locations)
            {
                registryAccess.LogValues(location);
                foreach (var value in keyValues)
                {
                    registryAccess.DeleteKeyValue(location, value);
                    // The deletion above runs for every value. Only the read-back is skipped by &&
                    // once success is false, and a non-null read-back marks failure.
                    success = success && registryAccess.GetKeyValue(location, value) == null;
                }
            }
            return success;
        }

        /// <summary>
        /// Same delete-then-verify pattern as DeleteTraceFormsEntries, applied to the four
        /// TrackedForm position values.
        /// </summary>
        public bool DeleteTrackedFormEntries()
        {
            var success = true;
            var keyValues = new List<string>();
            keyValues.Add(@"SmartDependentPrecedents_Height");
            keyValues.Add(@"SmartDependentPrecedents_Left");
            keyValues.Add(@"SmartDependentPrecedents_Top");
            keyValues.Add(@"SmartDependentPrecedents_Width");
            var registryAccess = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);
            var entry = @"Software\CyveLia\RalroMex\TrackedForm";

            registryAccess.LogValues(entry);
            foreach (var location in keyValues)
            {
                registryAccess.DeleteKeyValue(@"Software\CyveLia\RalroMex\TrackedForm", location);
                success = success && registryAccess.GetKeyValue(@"Software\CyveLia\RalroMex\TrackedForm", location) == null;
            }

            return success;
        }

        /// <summary>
        /// If excelVersion's EXCEL.EXE exists, the method only logs whether keyLocation has value
        /// names, treating null or empty as missing. If no InstallRoot path is registered,
        /// getInstallationPath returns null and File.Exists(null) is false, so the whole
        /// keyLocation subtree is deleted, just as when the file is absent.
        /// </summary>
        public void IntegrityCheckforDownloading(ExcelVersion excelVersion, string keyLocation)
        {
            RegistryAccess registryAccess = new RegistryAccess(Microsoft.Win32.Registry.ClassesRoot, false);
            // FTU runs on User Context so we must check HKCU form the beginning and test for writeback logic
            registryAccess.OpenSubKey("TypeLib", true);

            string[] typeLibVersions = registryAccess.GetValueNames(keyLocation);
            if (File.Exists(this.getInstallationPath(excelVersion)))
            {
                if (typeLibVersions == null || typeLibVersions.Length == 0)
                {
                    this.logger.InfoFormat("Excel:{0} Key:{1} missing", excelVersion.ToString(), keyLocation);
                }
                else
                {
                    this.logger.Info("Successful TypeLib Integrity Check");
                }
            }
            else
            {
                registryAccess.DeleteSubKeyTree(keyLocation);
            }
        }

        /// <summary>
        /// Returns true only when this version's EXCEL.EXE exists and is also the default excel.exe
        /// path. In that case it writes versionNumber into the Interface TypeLib Version if it
        /// differs, then restores the Interface default values. Otherwise nothing changes.
        /// </summary>
        public bool TypeLibVersionCheck(ExcelVersion excelVersion, string versionNumber)
        {
            bool isExcelInstalled = false;

            WindowsAccess windowAccess = new WindowsAccess();
            RegistryAccess registryAccess = new RegistryAccess(Microsoft.Win32.Registry.ClassesRoot);

            var existingVersion = registryAccess.GetKeyValue(@"\Interface\{000C0353-0000-0000-C000-000000000046}\TypeLib", "Version");
            var installedPath = windowAccess.GetDefaultAppPath("excel.exe");
            var installedExcelPath = this.getInstallationPath(excelVersion);
            // The ignoreCase argument is true, so C:\X\EXCEL.EXE and c:\x\excel.exe count as
            // equal.
            if (File.Exists(installedExcelPath) && string.Compare(installedPath, installedExcelPath, true) == 0)
            {
                // A null existingVersion never equals versionNumber, so an absent Version value is
                // also written.
                if (!versionNumber.Equals(existingVersion))
                {
                    registryAccess.CreateSubKey(@"\Interface\{000C0353-0000-0000-C000-000000000046}\TypeLib");
                    registryAccess.SetKeyValue(@"\Interface\{000C0353-0000-0000-C000-000000000046}\TypeLib", "Version", versionNumber, Microsoft.Win32.RegistryValueKind.String);
                }

                isExcelInstalled = true;

                this.checkHKCRInterfaceDefaults();
            }

            return isExcelInstalled;
        }

        /// <summary>
        /// Each helper starts only when its file exists. Both can start, because the two checks are
        /// independent. Process.Start does not wait, so this method returns while the helpers may
        /// still be running.
        /// </summary>
        public void TestRun()
        {
            //RUS-472044 - WIN10 - CPM - Ensure Installer runs Excel to force the registration of xll files
            // FTU-18 - Installing add-in first time comes with an SEH error box that users have to hit okay to
            if (this.settings.ContainsKey("ProgramDirectory"))
            {
                string exefilename = Path.Combine(this.settings["ProgramDirectory"], "fdswFixExcel.exe");
                if (File.Exists(exefilename))
                {
                    ProcessInfo(exefilename, "fdswFixExcel.exe");
                }
            }

            if (CheckExcelAddin.OfficeLiteInstalled)
            {
                // LPG-3218, LPG-3220...
                var exepath = Path.Combine(CheckExcelAddin.AlvatecAppDirLocation, "LoadCyveLiaExcelAddin.exe");

                if (File.Exists(exepath))
                {
                    ProcessInfo(exepath, "LoadCyveLiaExcelAddin.exe");
                }
            }
        }
        #endregion Public Interface Members

        #region Variables & Private Implementation Members

        private Dictionary<ExcelVersion, string> versions;

        private Dictionary<string, string> settings;

        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// UseShellExecute must be false for CreateNoWindow to take effect. Only Win32Exception is
        /// caught, for example when the file cannot be executed, and the returned Process is
        /// discarded.
        /// </summary>
        private void ProcessInfo(string filename, string exeFilename)
        {
            var startInfo = new ProcessStartInfo();
            startInfo.FileName = filename;
            startInfo.Arguments = "-norunexcel";
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            try
            {
                this.logger.Info("Running " + exeFilename);
                Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                this.logger.Error("Could not start " + exeFilename, e);
            }
        }
        
        /// <summary>
        /// Keys are relative to HKEY_CLASSES_ROOT. Only entries whose default value differs from
        /// the expected string, or that are absent, are rewritten.
        /// </summary>
        private void checkHKCRInterfaceDefaults()
        {
            // RUS-399019-CPM-WIN10-RMS-Excel doesnt import data due to Reg: Interface\{000C0353-0000-0000-C000-000000000046}
            var defaultKey1 = @"Interface\{000C0353-0000-0000-C000-000000000046}";

            RegistryAccess registryAccess = new RegistryAccess(Microsoft.Win32.Registry.ClassesRoot);

            Dictionary<string, string> defaultValues = new Dictionary<string, string>();
            defaultValues[defaultKey1] = "LanguageSettings";
            defaultValues[defaultKey1 + "\\ProxyStubClsid"] = "{00020424-0000-0000-C000-000000000046}";
            defaultValues[defaultKey1 + "\\ProxyStubClsid32"] = "{00020424-0000-0000-C000-000000000046}";
            defaultValues[defaultKey1 + "\\TypeLib"] = "{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}";

            var keys = defaultValues.Keys;

            foreach (var key in keys)
            {
                // An empty value name addresses the key's default (unnamed) value.
                var currValue = registryAccess.GetKeyValue(key, "");

                if (!defaultValues[key].Equals(currValue))
                {
                    // we need to create this default value entry now
                    registryAccess.CreateSubKey(key);
                    registryAccess.SetKeyValue(key, "", defaultValues[key], Microsoft.Win32.RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Prefers the HKLM reader created without the extra argument and falls back to the one
        /// created with false. The Path is joined to EXCEL.EXE by plain concatenation, so it must
        /// end in a separator: C:\Root\ gives C:\Root\EXCEL.EXE. Returns null when neither reader
        /// has a non-empty Path.
        /// </summary>
        private string getInstallationPath(ExcelVersion excelVersion)
        {
            //HKLM
            RegistryAccess registryLM = new RegistryAccess(Microsoft.Win32.Registry.LocalMachine);

            //HKLM Wow
            RegistryAccess registryLMWow = new RegistryAccess(Microsoft.Win32.Registry.LocalMachine, false);

            var value1 = registryLM.GetKeyValue(string.Format(@"SOFTWARE\Microsoft\Office\{0}\Excel\InstallRoot", this.versions[excelVersion]), "Path");
            var value2 = registryLMWow.GetKeyValue(string.Format(@"SOFTWARE\Microsoft\Office\{0}\Excel\InstallRoot", this.versions[excelVersion]), "Path");

            if (!string.IsNullOrEmpty(value1))
            {
                value1 = value1 + "EXCEL.EXE";
            }
            else if (!string.IsNullOrEmpty(value2))
            {
                value1 = value2 + "EXCEL.EXE";
            }
            else
            {
                value1 = null;
            }

            return value1;
        }

        /// <summary>
        /// Writes DWORD 1 only when QFE_Jasper is absent or not "1", then reads it back. An absent
        /// value that reads back "1" returns true, and a read-back of "0" returns false. A value
        /// already at "1" skips the write and returns true.
        /// </summary>
        private bool enableVersionAutomation(RegistryAccess access, string version)
        {
            bool success = true;
            string KEY_LOCATION = string.Format("Software\\Microsoft\\Office\\{0}\\Excel\\Options", version);

            string keyValue1 = access.GetKeyValue(KEY_LOCATION, "QFE_Jasper");
            if (keyValue1 == null || !keyValue1.Equals("1"))
            {
                access.SetKeyValue(KEY_LOCATION, "QFE_Jasper", 1, Microsoft.Win32.RegistryValueKind.DWord);

                // Testing Write and Write Back Logic for result
                string validationKeyValue1 = access.GetKeyValue(KEY_LOCATION, "QFE_Jasper");
                success = false;
                if (validationKeyValue1 == null || validationKeyValue1.Equals("1"))
                {
                    success = true;
                }
            }
            else
            {
                this.logger.InfoFormat("No value found in location: {0} - QFE_Jasper", KEY_LOCATION);
            }

            return success;
        }

        /// <summary>
        /// Clears matching add-in value names from each version's HKCU Add-in Manager key.
        /// </summary>
        public void DeleteVersionAddInManagerKeys()
        {
            foreach (var ver in this.versions.Keys)
            {
                DeleteAddInManagerKey(KEY_LOCATION: string.Format(@"Software\Microsoft\Office\{0}\Excel\Add-in Manager", this.versions[ver]));
            }
        }

        /// <summary>
        /// Matching is a case-sensitive substring test. A name containing FDSXL32.XLL is removed,
        /// but one containing only fdsxl32.xll is not. ToArray collects the matches before any
        /// deletion, so the key is not modified while the query is being enumerated.
        /// </summary>
        private static void DeleteAddInManagerKey(string KEY_LOCATION)
        {
            var deleteKeysWildcard = new string[] { "CyveLiaXLAddin.XLA", "FDSXL32.XLL", 
                "FDSXL32_x64.XLL", "CyveLiaLive.RTDFunction.1",
                "CyveLiaExcelAddin.Fdslive"};

            RegistryAccess access = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);
            var wildCardMatches = access.GetValueNames(KEY_LOCATION).Where(x => deleteKeysWildcard.Any(y => x.Contains(y))).ToArray();

            foreach (string valueKey in wildCardMatches)
            {
                access.DeleteKeyValue(KEY_LOCATION, valueKey);
            }
        }

        /// <summary>
        /// Only the first HKLM reader is consulted here, unlike getInstallationPath. The folder
        /// list holds the roaming-profile XLSTART and Addins folders, followed by XLStart and
        /// Addins under each distinct InstallRoot.
        /// </summary>
        public void DeleteFixXLAXLL()
        {
            RegistryAccess access = new RegistryAccess(Microsoft.Win32.Registry.LocalMachine);

            List<string> list = new List<string>();
            var versionInstallPath = this.versions.Select(x => access.GetKeyValue(string.Format(@"SOFTWARE\Microsoft\Office\{0}\Excel\InstallRoot", x.Value), "Path"));

            var uniquePath = versionInstallPath.ToArray();
            var globalPaths = new string[] 
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Excel\XLSTART"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Addins")
            };
            // Versions with no InstallRoot contribute no folders. Versions that share a root are
            // processed once, with Distinct comparing case-sensitively.
            uniquePath = uniquePath.Distinct().Where(x => !string.IsNullOrEmpty(x)).ToArray();

            // injecting the global paths
            list.AddRange(globalPaths);

            // Add all the  uniquepath values (x)
            // include the start and Addins path to the list
            list.AddRange(uniquePath.Select(x => Path.Combine(x, "XLStart")));
            list.AddRange(uniquePath.Select(x => Path.Combine(x, "Addins")));

            foreach (string path in list)
            {
                deleteFixXLAXLLFiles(path);
            }
        }

        /// <summary>
        /// Tries all eight names in every folder, whether or not the files exist.
        /// </summary>
        private void deleteFixXLAXLLFiles(string path)
        {
            var deleteFiles = new string[] { "fdswFixExcel.exe", "CyveLiaXLAddin.xla", "RalroMex.xla",
                "apwmacros.xla", "apwXLAddIn.xll", "fdsma32.xll", "fdsxl32.xll", "fdsxl32_x64.xll" };

            var fda = new FileDirectoryAccess();
            foreach (var file in deleteFiles)
            {
                fda.DeleteFile(Path.Combine(path, file));
            }
        }

        /// <summary>
        /// Removes the default workbook and sheet templates from the roaming XLSTART folder.
        /// </summary>
        public void DeleteBookAndSheet()
        {
            var deleteFiles = new string[] { "Book.xlt", "Sheet.xlt" };

            var fda = new FileDirectoryAccess();
            foreach (var file in deleteFiles)
            {
                fda.DeleteFile(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Excel\XLSTART", file));
            }
        }

        /// <summary>
        /// These are exact value names, not substrings as in DeleteAddInManagerKey.
        /// </summary>
        public void DeleteXLLLoadBehavior()
        {
            var deleteKeysWildcard = new string[] { "ExcelLoadXLLBehavior", "ExcelLoadXLLBehaviorPostOlympus" };

            var access = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);
            foreach (string valueKey in deleteKeysWildcard)
            {
                access.DeleteKeyValue(@"Software\CyveLia\OfficeIntegration" , valueKey);
            }
        }

        /// <summary>
        /// Deletes the value only when it is non-empty. An empty string value stays.
        /// </summary>
        public void DeleteUsedLastValidXML()
        {
            var access = new RegistryAccess(Microsoft.Win32.Registry.CurrentUser);

            if(!string.IsNullOrEmpty(access.GetKeyValue(@"Software\CyveLia\OfficeIntegration", "UsedLastValidXml")))
            {
                access.DeleteKeyValue(@"Software\CyveLia\OfficeIntegration", "UsedLastValidXml");
            }
        }
        #endregion Variables & Private Implementation Members
    }
}
