using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GartaTix.FTU.FunctionGroup;
using FTUTools.WindowsRegistry;
using Microsoft.Win32;

namespace GartaTix.FTU.Implementation.Office
{
    /// <summary>
    /// This class is used to fix and manipulate Microsoft Office applications. It contains
    /// a variety of fix methods used to retrieve, modify and configure registry keys
    /// related to an application.
    /// </summary>
    public class MicrosoftOfficeApplication
    {

        private log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private Dictionary<OfficeVersion, String> versions;
        private Dictionary<MicrosoftOffice, string> appExecutables;
        private readonly Dictionary<string, string> settings;
        private string typelibOutlookVersion;
        /// <summary>
        /// The install flags are set only by checkOutlookversion and are only ever set to true, so
        /// they stay true for the lifetime of the instance. outlook7, 10, 13 and 16 correspond to
        /// Office 12.0, 14.0, 15.0 and 16.0.
        /// </summary>
        private bool outlook16Installed;
        private bool outlook13Installed;
        private bool outlook10Installed;
        private bool outlook7Installed;
           
        /// <summary>
        /// The versions table feeds registry paths such as "Software\Microsoft\Office\16.0".
        /// appExecutables maps each application to its executable name.
        /// </summary>
        public MicrosoftOfficeApplication(Dictionary<string, string> useSettings)
        {
            settings = useSettings;
            this.versions = new Dictionary<OfficeVersion, string>() 
            {
                { OfficeVersion.v2016, "16.0" }, // Office 2016
                { OfficeVersion.v2013, "15.0" }, // Office 2013
                { OfficeVersion.v2010, "14.0" }, // Office 2010
                { OfficeVersion.v2007, "12.0" }, // Office 2007 
                { OfficeVersion.v2003, "11.0" } // Office 2003
            };
            this.appExecutables = new Dictionary<MicrosoftOffice, string>() 
            {
                { MicrosoftOffice.Excel, "excel.exe" },
                { MicrosoftOffice.Outlook, "outlook.exe" },
                { MicrosoftOffice.PowerPoint, "powerpnt.exe" },
                { MicrosoftOffice.Word, "winword.exe" }
            };
        }

        /// <summary>
        /// This function enables items disabled due to repeatedly crashing as a result of the repeated opening of Excel crashing.
        /// </summary>
        public void EnableDisabledApplicationItems(MicrosoftOffice app)
        {
            // Runs for all five versions, whether or not each one is installed.
            foreach (KeyValuePair<OfficeVersion, string> kvp in this.versions)
            {
                //Retrieve regkey related to disabled items.
                // This key is different for different release of Microsoft office , hence retrieving it from the versions list
                this.DeleteDisabledItems(app.ToString(), kvp.Value);
            }
        }

        /// <summary>
        /// Office 7 - Version 9.3
        /// Office 10 - Version 9.4
        /// Office 13 - Version 9.5
        /// Office 16 - Version 9.6
        /// This function fixes the Excel and Outlook 16, 13, 10, and 7 Versions Registry Keys
        /// </summary>
        public void FixVersions(MicrosoftOffice app)
        {
            // Both registry views are written with the same value below so the native and
            // Wow6432Node entries agree.
            RegistryAccess crAccess = new RegistryAccess(Registry.ClassesRoot, false);//RegistryAccesss that contains PC Specific hive info needed to fix the versions
            RegistryAccess lmAccess = new RegistryAccess(Registry.LocalMachine, false);//RegistryAccesss that contains machines hive info needed to fix the versions

            // This must run first. Until it does every install flag is false, and the orphan
            // cleanup would delete all four TypeLib versions.
            checkOutlookversion(lmAccess);
            // Throws when neither view has a Version. Because this happens before any delete or
            // write, FixVersions then leaves the registry unchanged.
            TypelibVersionCheck(crAccess);

            // Deletes the TypeLib subkeys of versions that are not detected, before the installed
            // version is written.
            DeleteOrphanVersionSubkey(crAccess);
           
            // typelibOutlookVersion is not refreshed between these blocks. Each block compares
            // against the value read before any write, and when several versions are installed the
            // later blocks run after the earlier ones.
            if (outlook7Installed)
            {
                if (!typelibOutlookVersion.Equals("9.3"))
                {
                    crAccess.SetKeyValue(@"Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.3", RegistryValueKind.String);
                    crAccess.SetKeyValue(@"Wow6432Node\Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.3", RegistryValueKind.String);
                }
            }
            //for outlook 2010
            if (outlook10Installed)
            {
                if (!typelibOutlookVersion.Equals("9.4"))
                {
                    crAccess.SetKeyValue(@"Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.4", RegistryValueKind.String);
                    crAccess.SetKeyValue(@"Wow6432Node\Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.4", RegistryValueKind.String);
                }
            }
            //for outlook 2013
            if (outlook13Installed)
            {
                if (!typelibOutlookVersion.Equals("9.5"))
                {
                    crAccess.SetKeyValue(@"Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.5", RegistryValueKind.String);
                    crAccess.SetKeyValue(@"Wow6432Node\Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.5", RegistryValueKind.String);
                }
            }
            //for outlook 2016
            if (outlook16Installed)
            {
                if (!typelibOutlookVersion.Equals("9.6"))
                {
                    crAccess.SetKeyValue(@"Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.6", RegistryValueKind.String);
                    crAccess.SetKeyValue(@"Wow6432Node\Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.6", RegistryValueKind.String);
                }
            }
           
        }

        /// <summary>
        /// Deletes the typelibs subkeys which don't have open associated '@' commands.
        /// The Subkey is deleted based on its Outlook version and if installed the typelibs has to be deleted
        /// </summary>
        private void DeleteOrphanVersionSubkey(RegistryAccess crAccess)
        {
            // Each 9.x TypeLib subtree is removed from both views whenever its Outlook version was
            // not detected. This is the same 9.3 to 9.6 mapping FixVersions writes.
            if (!outlook7Installed)
            {
                //deleting the orphan TypeLibs subkeys
                crAccess.DeleteSubKeyTree(@"TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.3");
                crAccess.DeleteSubKeyTree(@"Wow6432Node\TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.3");
            }
            if (!outlook10Installed)
            {
                //deleting the orphan TypeLibs subkeys
                crAccess.DeleteSubKeyTree(@"TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.4");
                crAccess.DeleteSubKeyTree(@"Wow6432Node\TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.4");
            }
            if (!outlook13Installed)
            {
                //deleting the orphan TypeLibs subkeys
                crAccess.DeleteSubKeyTree(@"TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.5");
                crAccess.DeleteSubKeyTree(@"Wow6432Node\TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.5");
            }
            if (!outlook16Installed)
            {
                //deleting the orphan TypeLibs subkeys
                crAccess.DeleteSubKeyTree(@"TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.6");
                crAccess.DeleteSubKeyTree(@"Wow6432Node\TypeLib\{00062FFF-0000-0000-C000-000000000046}\9.6");
            }
           
        }
      
        ///This function handles the situation where in either of the paths TypelibsVersion are defaulted 
        private void TypelibVersionCheck(RegistryAccess crAccess)
        {
            string typelibVersion;
            string typelibVersion64;
            //retrieve the typelib version from registry
            typelibVersion = crAccess.GetKeyValue(@"Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version");
            typelibVersion64 = crAccess.GetKeyValue(@"Wow6432Node\Interface\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version");
          
            //typelib version can be stored in either place, so keep the native one if it is not null, else the Wow6432Node one
            if (typelibVersion != null)
            {
                typelibOutlookVersion = typelibVersion;
            }
            else if (typelibVersion64 != null && typelibVersion == null)
            {
                typelibOutlookVersion = typelibVersion64;
            }
            else
            {
                // Reached only when both views return null, because a native value is used even
                // when the Wow6432Node value is also set.
                throw new Exception("typelib is either null at both places or have values for both paths ");
            }
        }

        /// <summary>
        /// A version counts as installed when either view has its InstallRoot key, a non-empty
        /// Path, and Outlook.exe in that folder. The key alone is not enough.
        /// </summary>
        private void checkOutlookversion(RegistryAccess lmAccess)
        {
            //checking whether the subkeys exists or not, to update its Registry
            bool isOutlook7Installed = lmAccess.ExistsSubKey("Software\\Microsoft\\Office\\12.0\\Outlook\\InstallRoot");
            bool isOutlook10Installed = lmAccess.ExistsSubKey("Software\\Microsoft\\Office\\14.0\\Outlook\\InstallRoot");
            bool isOutlook13Installed = lmAccess.ExistsSubKey("Software\\Microsoft\\Office\\15.0\\Outlook\\InstallRoot");
            bool isOutlook16Installed = lmAccess.ExistsSubKey("Software\\Microsoft\\Office\\16.0\\Outlook\\InstallRoot");
            bool isOutlook7Install64bit = lmAccess.ExistsSubKey("Software\\Wow6432Node\\Microsoft\\Office\\12.0\\Outlook\\InstallRoot");
            bool isOutlook10Install64bit = lmAccess.ExistsSubKey("Software\\Wow6432Node\\Microsoft\\Office\\14.0\\Outlook\\InstallRoot");
            bool isOutlook13Install64bit = lmAccess.ExistsSubKey("Software\\Wow6432Node\\Microsoft\\Office\\15.0\\Outlook\\InstallRoot");
            bool isOutlook16Install64bit = lmAccess.ExistsSubKey("Software\\Wow6432Node\\Microsoft\\Office\\16.0\\Outlook\\InstallRoot");
            // Path.Combine inserts a separator if Path lacks one, so the stored Path needs no
            // trailing backslash here.
            if (isOutlook7Installed)
            {

                string outlook7Path = lmAccess.GetKeyValue("Software\\Microsoft\\Office\\12.0\\Outlook\\InstallRoot", 
                    "Path");
                if (!string.IsNullOrEmpty(outlook7Path))
                {
                    //checking outlook.exe is present in the outlook version installroot
                    if (new FileInfo(Path.Combine(outlook7Path, "Outlook.exe")).Exists)
                    {
                        outlook7Installed = true;
                    }
                }
            }
            if (isOutlook7Install64bit)
            {
                string outlook7Path = lmAccess.GetKeyValue("Software\\Wow6432Node\\Microsoft\\Office\\12.0\\Outlook\\InstallRoot",
                    "Path");
                if (!string.IsNullOrEmpty(outlook7Path))
                {
                    //checking outlook.exe is present in the outlook version installroot
                    if (new FileInfo(Path.Combine(outlook7Path, "Outlook.exe")).Exists)
                    {
                        outlook7Installed = true;
                    }
                }
            }
           

            if (isOutlook10Installed)
            {
                string outlook10Path = lmAccess.GetKeyValue("Software\\Microsoft\\Office\\14.0\\Outlook\\InstallRoot",
                    "Path");
                if (!string.IsNullOrEmpty(outlook10Path))
                {
                    //checking outlook.exe is present in the outlook version installroot
                    if (new FileInfo(Path.Combine(outlook10Path, "Outlook.exe")).Exists)
                    {
                        outlook10Installed = true;
                    }
                }
            }
            if (isOutlook10Install64bit)
            {
                string outlook10Path = lmAccess.GetKeyValue("Software\\Wow6432Node\\Microsoft\\Office\\14.0\\Outlook\\InstallRoot",
                    "Path");
                if (!string.IsNullOrEmpty(outlook10Path))
                {
                    //checking outlook.exe is present in the outlook version installroot
                    if (new FileInfo(Path.Combine(outlook10Path, "Outlook.exe")).Exists)
                    {
                        outlook10Installed = true;
                    }
                }
            }

            if (isOutlook13Installed)
            {
                string outlook13Path = lmAccess.GetKeyValue("Software\\Microsoft\\Office\\15.0\\Outlook\\InstallRoot",
                    "Path");
                if (!string.IsNullOrEmpty(outlook13Path))
                {
                    //checking outlook.exe is present in the outlook version installroot
                    if (new FileInfo(Path.Combine(outlook13Path, "Outlook.exe")).Exists)
                    {
                        outlook13Installed = true;
                    }
                }
            }
            if (isOutlook13Install64bit)
            {
                string outlook13Path = lmAccess.GetKeyValue("Software\\Wow6432Node\\Microsoft\\Office\\15.0\\Outlook\\InstallRoot",
                    "Path");
                if (!string.IsNullOrEmpty(outlook13Path))
                {
                    //checking outlook.exe is present in the outlook version installroot
                    if (new FileInfo(Path.Combine(outlook13Path, "Outlook.exe")).Exists)
                    {
                        outlook13Installed = true;
                    }
                }
            }


            // Same check as the versions above, with the null test and the file test joined in one
            // condition.
            if (isOutlook16Installed)
            {
                string outlook16Path = lmAccess.GetKeyValue("Software\\Microsoft\\Office\\16.0\\Outlook\\InstallRoot",
                    "Path");
                
                    //checking outlook.exe is present in the outlook version installroot
                    if (!String.IsNullOrEmpty(outlook16Path)  && new FileInfo(Path.Combine(outlook16Path, "Outlook.exe")).Exists)
                    {
                        outlook16Installed = true;
                    }
                
            }
            if (isOutlook16Install64bit)
            {
                string outlook16Path = lmAccess.GetKeyValue("Software\\Wow6432Node\\Microsoft\\Office\\16.0\\Outlook\\InstallRoot",
                    "Path");

                //checking outlook.exe is present in the outlook version installroot
                if (!String.IsNullOrEmpty(outlook16Path) && new FileInfo(Path.Combine(outlook16Path, "Outlook.exe")).Exists)
                {
                    outlook16Installed = true;
                }

            }
        }

        /// <summary>
        /// This fix method enables integration for Cyvelia in Office applications.  It does this by modifying the SWP value in the Setup Registry key.
        /// </summary>
        public void EnableCyveliaOfficeIntegration(MicrosoftOffice app)
        {
            // Writes unconditionally, creating the value if it is absent. app.ToString() gives the
            // enum member name, for example "Excel", as the value name.
            RegistryAccess cuAccess = new RegistryAccess(Registry.CurrentUser);

            //Modify keyvalue  for the specified application received in the parameter to 0x00000001(1)
            //this modification allows cyvelia to integrate with the office

            cuAccess.SetKeyValue("Software\\CyveLia\\Setup\\Office", app.ToString(),
                1, 
                RegistryValueKind.DWord);
        }

        /// <summary>
        /// This helper method is used to delete items that are disabled in Excel and repeatedly crashing Excel.
        /// </summary>
        public void DeleteDisabledItems(string applicationName, string version)
        {
            //Form the Location of the registry Key and ValueName.
            string resiliencyKeyName = string.Format("Software\\Microsoft\\Office\\{0}\\{1}\\Resiliency\\", version, applicationName);

            // The trailing backslash on resiliencyKeyName lets the names below be appended as
            // subkeys. For example, "16.0" and "Excel" give
            // "Software\Microsoft\Office\16.0\Excel\Resiliency\DisabledItems".
            RegistryAccess cuAccess = new RegistryAccess(Registry.CurrentUser);

            // Logging the Values just for debugging purposes.
            cuAccess.LogValues(resiliencyKeyName + "StartupItems");
            //Log the values for Disable items as well
            cuAccess.LogValues(resiliencyKeyName + "DisabledItems");

            // The values are logged first so the deleted entries remain recorded.
            cuAccess.DeleteSubKey(resiliencyKeyName + "StartupItems");
            cuAccess.DeleteSubKey(resiliencyKeyName + "DisabledItems");

        }

        public void CheckOfficeIntegrationSWP(MicrosoftOffice app)
        {
            RegistryAccess cuAccess = new RegistryAccess(Registry.CurrentUser);

            string swpValue = cuAccess.GetKeyValue("Software\\CyveLia\\Setup\\Office", app.ToString());
            // Only an explicit "0" becomes 1. A missing value is left absent, unlike
            // EnableCyveliaOfficeIntegration, which always writes.
            if (!string.IsNullOrEmpty(swpValue) && swpValue.Equals("0"))
            {
                cuAccess.SetKeyValue("Software\\CyveLia\\Setup\\Office", app.ToString(), 1, RegistryValueKind.DWord);
            }
        }
        /// <summary>
        /// This fix method is used to modify or create a LoadBehavior Key in the registry. Accepts a string constant 
        /// that is used to form the key name (microsoftOffice).
        /// </summary>
        public void EnableCOMLoadAddins(MicrosoftOffice microsoftOffice)
        {
            string cyveliaAddInKey = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Addins\\{1}",
                microsoftOffice.ToString(), "CyveLia.OfficeAddin.1");
            // Applied to both add-in ProgIDs, in CurrentUser and in both LocalMachine access
            // forms.
            EnableCOMLoadAddins(cyveliaAddInKey, new RegistryAccess(Registry.CurrentUser));
            EnableCOMLoadAddins(cyveliaAddInKey, new RegistryAccess(Registry.LocalMachine));
            EnableCOMLoadAddins(cyveliaAddInKey, new RegistryAccess(Registry.LocalMachine, false));
            string cyveLiaLegacyAddInKey = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Addins\\{1}",
                microsoftOffice.ToString(), "CyveLiaExcelAddin.Connect");
            EnableCOMLoadAddins(cyveLiaLegacyAddInKey, new RegistryAccess(Registry.CurrentUser));
            EnableCOMLoadAddins(cyveLiaLegacyAddInKey, new RegistryAccess(Registry.LocalMachine));
            EnableCOMLoadAddins(cyveLiaLegacyAddInKey, new RegistryAccess(Registry.LocalMachine, false));
        }



        public void EnableCOMLoadAddins(string keyLocation, RegistryAccess access)
        {
            // An absent LoadBehavior is left as is. Creating it is SetupCOMLoadAddins' job.
            string loadBehavior = access.GetKeyValue(keyLocation, "LoadBehavior");
            //if the loadbehavior key value is not three(Loaded on every startup)
            if (!string.IsNullOrEmpty(loadBehavior) && loadBehavior != "3")
            {
                access.SetKeyValue(keyLocation, "LoadBehavior", 3, RegistryValueKind.DWord);
            }

         
        }

        /// <summary>
        /// This fix method ensures that the PST taking place in Outlook does not get disabled due to MS policies.
        /// </summary>
        public ActionResult EnablePSTOutlook()
        {
            // Each DisablePST value of 1 becomes 2, and any other value is left as is. The keys
            // are processed in order: user, user policy, then the two machine paths.
            RegistryAccess cuAccess = new RegistryAccess(Registry.CurrentUser);
            RegistryAccess lmAccess = new RegistryAccess(Registry.LocalMachine, false);

            //Updating disablepst policy registry key values for Microsoft group policy outlook admin
            //that in turn has effect on the ALVATEC COm addin over legacy Excel add-in as ALVATEC Will not be able to connect CyveLia Internet Calendars

            if (cuAccess.ExistsSubKey("Software\\Microsoft\\Office\\Outlook"))
            {
                string hU_OutlookvalueData = cuAccess.GetKeyValue("Software\\Microsoft\\Office\\Outlook",
                    "DisablePST");
                if (!string.IsNullOrEmpty(hU_OutlookvalueData))
                {
                    if (hU_OutlookvalueData == "1")
                    {
                        cuAccess.SetKeyValue("Software\\Microsoft\\Office\\Outlook", "DisablePST", 2,
                            RegistryValueKind.DWord);
                    }
                }
            }
            // A user policy of 1 is not changed. It is logged and the method returns Fail, which
            // skips the LocalMachine keys. The user setting above may already have been changed by
            // then.
            if (cuAccess.ExistsSubKey("Software\\Policies\\Microsoft\\Office\\Outlook"))
            {
                string hUPolicy_OutlookvalueData = cuAccess.GetKeyValue("Software\\Policies\\Microsoft\\Office\\Outlook",
                    "DisablePST");
                if (!string.IsNullOrEmpty(hUPolicy_OutlookvalueData))
                {
                    if (hUPolicy_OutlookvalueData == "1")
                    {
                        logger.WarnFormat("The Group Policy Microsoft Outlook administrative template is being used to prevent users from adding " +
                            "PSTs to Outlook profiles. To allow CyveLia Internet Calendars within Outlook, complete the instructions starting with step" +
                            " #5 in https://support.vendor.example/files/download/files/pdf/Internet_Calendars.pdf");
                        return ActionResult.Fail;
                    }
                }
            }

            if (lmAccess.ExistsSubKey("SOFTWARE\\Microsoft\\Office\\Outlook"))
            {
                string hlMS_OutlookvalueData = lmAccess.GetKeyValue("SOFTWARE\\Microsoft\\Office\\Outlook",
                    "DisablePST");
                if (!string.IsNullOrEmpty(hlMS_OutlookvalueData))
                {
                    if (hlMS_OutlookvalueData == "1")
                    {
                        lmAccess.SetKeyValue("SOFTWARE\\Microsoft\\Office\\Outlook", "DisablePST", 2,
                            RegistryValueKind.DWord);
                    }
                }
            }
            if (lmAccess.ExistsSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Office\\Outlook"))
            {
                string hlW6432MS_OutlookvalueData = lmAccess.GetKeyValue("SOFTWARE\\Wow6432Node\\Microsoft\\Office\\Outlook",
                    "DisablePST");
                if (!string.IsNullOrEmpty(hlW6432MS_OutlookvalueData))
                {
                    if (hlW6432MS_OutlookvalueData == "1")
                    {
                        lmAccess.SetKeyValue("SOFTWARE\\Wow6432Node\\Microsoft\\Office\\Outlook", "DisablePST", 2,
                            RegistryValueKind.DWord);
                    }
                }
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// This fix method disables the hyperlink warnings shown by Office applications.
        /// </summary>
        public void DisableOfficeHyperlinkWarnings()
        {
            foreach (KeyValuePair<OfficeVersion, string> pair in this.versions)
            {
                string keyName = string.Format("SOFTWARE\\Microsoft\\Office\\{0}", pair.Value);
                string pKeyName = string.Format("SOFTWARE\\Policies\\Microsoft\\office\\{0}", pair.Value);

                // Despite the name, this is CurrentUser. Only versions whose base key already
                // exists get the Security subkey created and the value set.
                RegistryAccess hlAccess = new RegistryAccess(Registry.CurrentUser);
                if (hlAccess.ExistsSubKey(keyName))
                {
                    keyName = keyName + "\\Common\\Security";
                    if (!hlAccess.ExistsSubKey(keyName))
                    {
                        hlAccess.CreateSubKey(keyName);
                    }

                    hlAccess.SetKeyValue(keyName, "DisableHyperlinkWarning", 1, RegistryValueKind.DWord);
                }

                // The policy path uses lowercase segments. Registry paths ignore case, so it still
                // matches the usual key.
                if (hlAccess.ExistsSubKey(pKeyName))
                {
                    pKeyName = pKeyName + "\\common\\security";
                    if (!hlAccess.ExistsSubKey(pKeyName))
                    {
                        hlAccess.CreateSubKey(pKeyName);
                    }

                    hlAccess.SetKeyValue(pKeyName, "DisableHyperlinkWarning", 1, RegistryValueKind.DWord);
                }
            }

            logger.WarnFormat("For the changes to take effect, please close and reopen the desired Microsoft Office application(s).");
        }

        /// <summary>
        ///  This fix method is used to delete any ClickToRun items related to CyveLia AddIns for Office.
        /// </summary>
        /// <param name="app"></param>
        public void DeleteClickToRun(MicrosoftOffice app)
        {
            // Removes both add-in ProgIDs from the ClickToRun mirror of the machine registry,
            // under both the Wow6432Node and the native Software paths.
            RegistryAccess lmAccess = new RegistryAccess(Registry.LocalMachine, false);

            //Removing the deprecated ClickToRun related items.
            lmAccess.DeleteSubKey(string.Format("SOFTWARE\\Microsoft\\Office\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Wow6432Node\\Microsoft\\Office\\{0}\\Addins\\", app.ToString()) +
                "CyveLia.OfficeAddin.1");
            lmAccess.DeleteSubKey(string.Format("SOFTWARE\\Microsoft\\Office\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Microsoft\\Office\\{0}\\Addins\\", app.ToString()) + 
               "CyveLia.OfficeAddin.1");
            lmAccess.DeleteSubKey(string.Format("SOFTWARE\\Microsoft\\Office\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Wow6432Node\\Microsoft\\Office\\{0}\\Addins\\", app.ToString()) +
              "CyveLiaExcelAddin.Connect");
            lmAccess.DeleteSubKey(string.Format("SOFTWARE\\Microsoft\\Office\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Microsoft\\Office\\{0}\\Addins\\", app.ToString()) +
               "CyveLiaExcelAddin.Connect");

        }
        // Delete the Redundant LoadBehaviour Key (s)
        public void DeleteRedundantLoadBehaviorKey(MicrosoftOffice microsoftOffice)
        {
            string cyveliaAddInKey = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Addins\\{1}",
                microsoftOffice.ToString(), "CyveLia.OfficeAddin.1");
            DeleteRedundantLoadBehaviorKey(cyveliaAddInKey);
            string cyveLiaLegacyAddInKey = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Addins\\{1}",
                microsoftOffice.ToString(),
                "CyveLiaExcelAddin.Connect");
            DeleteRedundantLoadBehaviorKey(cyveLiaLegacyAddInKey);

        }

        public void DeleteRedundantLoadBehaviorKey(string keyLocation)
        {
            RegistryAccess cuAccess = new RegistryAccess(Registry.CurrentUser);
            RegistryAccess lmAccess = new RegistryAccess(Registry.LocalMachine);
            // The CurrentUser add-in key is removed only when both LocalMachine and CurrentUser
            // have a LoadBehavior. This deletes the whole add-in subkey, not only the value.
            if (!string.IsNullOrEmpty(lmAccess.GetKeyValue(keyLocation, "LoadBehavior")))
            {
                if (!string.IsNullOrEmpty(cuAccess.GetKeyValue(keyLocation, "LoadBehavior")))
                {
                    //Delete the load behavior key from Current user if the loadbehavior key is present in the local machine as well
                    cuAccess.DeleteSubKey(keyLocation);
                }
            }
        }
        /// <summary>
        /// This fix process removes potentially harmful and silent settings from the Excel security subkey.
        /// </summary>
        public void DeleteSecurityItems(MicrosoftOffice microsoftOffice)
        {
            // The path is under CurrentUser because DeleteSecurityItem always opens that hive.
            foreach (KeyValuePair<OfficeVersion, string> pair in this.versions)
            {
                //HKEY_CURRENT_USER\Software\Microsoft\Office\12.0\Excel\Security
                string keyName = string.Format("Software\\Microsoft\\Office\\{0}\\{1}\\Security",
                    pair.Value, microsoftOffice.ToString());
                DeleteSecurityItem(keyName);
            }
        }
        /// <summary>
        /// This fix process removes potentially harmful and silent settings from the Excel security subkey.
        /// </summary>
        public void DeleteSecurityItems(MicrosoftOffice microsoftOffice, string unformattedKey)
        {
            foreach (KeyValuePair<OfficeVersion, string> pair in this.versions)
            {
                // In unformattedKey, {0} is the version and {1} is the application. For example,
                // "Software\\Microsoft\\Office\\{0}\\{1}\\Security" gives
                // "Software\Microsoft\Office\16.0\Excel\Security".
                string keyName = string.Format(unformattedKey, pair.Value, microsoftOffice.ToString());
                DeleteSecurityItem(keyName);
            }
        }
        private void DeleteSecurityItem(string key)
        {
            RegistryAccess hlAccess = new RegistryAccess(Registry.CurrentUser);
            hlAccess.DeleteKeyValue(key, "DisableAllAddins");
            hlAccess.DeleteKeyValue(key, "RequireAddinSig");

            // Registry.GetValue returns null when the key is missing, and returns the null default
            // when the value is missing.
            object currentValue = Registry.GetValue("HKEY_CURRENT_USER\\" + key, "VBAWarnings", null);
            // VBAWarnings is removed only when it equals 4, so other levels are kept. The value
            // must be a DWord, because a value of another type makes the Int32 cast throw.
            if (currentValue != null && (Int32)currentValue == 4)
            {
                hlAccess.DeleteKeyValue(key, "VBAWarnings");
            }
            hlAccess.DeleteKeyValue(key, "NoTBPromptUnsignedAddin");
        }

        /// <summary>
        /// This fix method is used to create a LoadBehavior Key in the registry. Accepts a string constant 
        /// that is used to form the key name (microsoftOffice) and also validates if the office app
        /// is installed and registered.
        /// </summary>
        public void SetupCOMLoadAddins(MicrosoftOffice microsoftOffice)
        {
            string cyveLiaOfficeAddInKey = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Addins\\{1}",
                microsoftOffice.ToString(), "CyveLia.OfficeAddin.1");
            // Only the two LocalMachine forms are written here. CurrentUser is read but never
            // created.
            SetupCOMLoadAddins(microsoftOffice, cyveLiaOfficeAddInKey, new RegistryAccess(Registry.LocalMachine));
            SetupCOMLoadAddins(microsoftOffice, cyveLiaOfficeAddInKey, new RegistryAccess(Registry.LocalMachine, false));

            string cyveLiaLegacyAddInKey = string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\Addins\\{1}",
                 microsoftOffice.ToString(), "CyveLiaExcelAddin.Connect");
            SetupCOMLoadAddins(microsoftOffice, cyveLiaLegacyAddInKey, new RegistryAccess(Registry.LocalMachine));
            SetupCOMLoadAddins(microsoftOffice, cyveLiaLegacyAddInKey, new RegistryAccess(Registry.LocalMachine, false));
        }


        /// <summary>
        /// Write LoadBehavior to InProcServer32 if not found and if InstallRoot for any office is installed.
        /// </summary>
        public void SetupCOMLoadAddins(MicrosoftOffice microsoftOffice, 
            string setupKey, RegistryAccess writeRegistry)
        {
            // A key is created only when no LoadBehavior exists in any of the three reads. Once
            // the first call writes it, the matching read sees it and the second call for the same
            // key does nothing.
            RegistryAccess cuRegistry = new RegistryAccess(Registry.CurrentUser);
            RegistryAccess lmReadRegistry = new RegistryAccess(Registry.LocalMachine);
            RegistryAccess lm64BitReadRegistry = new RegistryAccess(Registry.LocalMachine, false);

            //If none of the installroot key is not found, we should not create a key
            //or write loadbehavior, since it'll give error if we write on a 32 bit system


            if (string.IsNullOrEmpty(cuRegistry.GetKeyValue(setupKey,
                "LoadBehavior")) &&
                string.IsNullOrEmpty(lmReadRegistry.GetKeyValue(setupKey,
                "LoadBehavior"))  &&
                string.IsNullOrEmpty(lm64BitReadRegistry.GetKeyValue(setupKey,
                "LoadBehavior")) )
            {
                // The write target must hold an InstallRoot Path for at least one known version of
                // this application.
                if (this.versions.Any(x => !string.IsNullOrEmpty(writeRegistry.GetKeyValue(string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\{1}\\InstallRoot",
                    x.Value, microsoftOffice.ToString()), "Path"))))
                {
                    //creating a new subkey
                    writeRegistry.CreateSubKey(setupKey);
                    // LoadBehavior 3 is written last, after the descriptive values.
                    writeRegistry.SetKeyValue(setupKey,
                        "CommandLineSafe",
                        0, RegistryValueKind.DWord);
                    writeRegistry.SetKeyValue(setupKey,
                       "Description",
                       "CyveLia Office COM Add-In", RegistryValueKind.String);
                    writeRegistry.SetKeyValue(setupKey,
                       "FriendlyName",
                       "CyveLia Office COM Add-In", RegistryValueKind.String);
                    // COMMON LOAD SETTING
                    writeRegistry.SetKeyValue(setupKey,
                        "LoadBehavior",
                        3, RegistryValueKind.DWord);

                }
            }
        }

        /// <summary>
        /// This fix method is used remove the ACLIB template.
        /// </summary>
        /// <param name="app">The app to remove the template for</param>
        /// <param name="filePatterns">The of files to look for and delete which match this pattern.</param>
        public void DeleteTemplates(MicrosoftOffice app, List<string> filePatterns)
        {
            // The application name serves both as the folder under AppData\Microsoft and as the
            // name of the temp subfolder.
            this.DeleteTemplates(app.ToString(), app.ToString(), filePatterns);
        }


        public void DeleteTemplates(string folderName, string appName, List<string> filePatterns)
        {

            // The timestamp has minute resolution, so runs within the same minute share one temp
            // folder.
            string dateString = System.DateTime.Now.ToString("yyyyMMdd-HHmm");

            //The directory to check for template files
            String microsoftSpecialFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            //The directory to check for template files
            String templateDir = Path.Combine(microsoftSpecialFolder, string.Format("Microsoft\\{0}", folderName));

            //Only look for files if the template directory exists
            if (Directory.Exists(templateDir))
            {
                DirectoryInfo templateDirInfo = new DirectoryInfo(templateDir);
                List<FileInfo> foundFileInfos = new List<FileInfo>();

                // GetFiles searches only the top directory. Overlapping patterns list the same
                // file more than once.
                foreach (var pattern in filePatterns)
                {
                    foundFileInfos.AddRange(templateDirInfo.GetFiles(pattern));
                }
                //Where we will temporarily copy the file that should be deleted
                FTUTools.Windows.FileDirectoryAccess io = new FTUTools.Windows.FileDirectoryAccess();
                // Files are moved, not deleted, to
                // %TEMP%\ALVATECOfficeAddInCleanup\yyyyMMdd-HHmm\appName. The folder is created
                // whenever the template directory exists, even if nothing matches.
                string tempFolder = Path.Combine(Path.GetTempPath(), "ALVATECOfficeAddInCleanup", dateString, appName);
                io.CreateDirectory(tempFolder);

                logger.InfoFormat("Moving Files from Directory:{0} to New:{1}", templateDirInfo, tempFolder);
                foreach (var item in foundFileInfos)
                {
                    logger.InfoFormat("Moving File:{0}", item.Name);
                    io.MoveFile(Path.Combine(templateDir, item.Name), Path.Combine(tempFolder, item.Name));
                }
            }
        }
    }
}
