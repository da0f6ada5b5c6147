/*
 * Holds the fixed registry paths of the CyveLia OneNote add-in, exposed through read-only
 * properties, and removes that add-in's ClickToRun registry entries for one Office version. Unlike
 * MicrosoftOfficeApplication, it needs no settings dictionary.
 */
using Microsoft.Win32;
using System;
using GartaTix.FTU.FunctionGroup;
using FTUTools.WindowsRegistry;

namespace GartaTix.FTU.Implementation.Office
{
    public class MicrosoftOneNote
    {
        private const MicrosoftOffice app = MicrosoftOffice.OneNote;
        private const string LOAD_BEHAVIOR_KEY = "SOFTWARE\\Microsoft\\Office\\OneNote\\Addins\\CyveLia.OneNote.OneNoteAddin";
        /// <summary>
        /// Differs from LOAD_BEHAVIOR_KEY only in letter case; registry key names are
        /// case-insensitive, so both name the same key.
        /// </summary>
        private const string SETUP_KEY = "Software\\Microsoft\\Office\\OneNote\\Addins\\CyveLia.OneNote.OneNoteAddin";
        /// <summary>
        /// A string.Format pattern where {0} takes an Office version such as "16.0" and {1} an
        /// application name, giving for example SOFTWARE\Microsoft\Office\16.0\OneNote\InstallRoot.
        /// </summary>
        private const string UNFORMATTED_INSTALL_ROOT = "SOFTWARE\\Microsoft\\Office\\{0}\\{1}\\InstallRoot";
        public string UnformattedInstallRootKey
        {
            get
            {
                return UNFORMATTED_INSTALL_ROOT;
            }
        }
        public string SetupKey
        {
            get
            {
                return SETUP_KEY;
            }
        }
        public string LoadBehaviorKey
        {
            get
            {
                return LOAD_BEHAVIOR_KEY;
            }
        }
        public MicrosoftOffice App
        {
            get
            {
                return MicrosoftOffice.OneNote;
            }
        }

        /// <summary>
        ///  This fix method is used to delete any ClickToRun items related to CyveLia AddIns for Office.
        /// </summary>
        /// <param name="version"></param>
        public void DeleteClickToRun(String version)
        {
            // Both the Wow6432Node and the plain Software paths are removed, and the version goes
            // before ClickToRun, unlike the MicrosoftOfficeApplication method, which has no
            // version segment.
            RegistryAccess lmAccess = new RegistryAccess(Registry.LocalMachine, false);

            //Removing the deprecated ClickToRun related items.
            lmAccess.DeleteSubKey(string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Wow6432Node\\Microsoft\\Office\\{1}\\Addins\\", version, MicrosoftOffice.OneNote.ToString()) +
                "CyveLia.OneNote.OneNoteAddin");
            lmAccess.DeleteSubKey(string.Format("SOFTWARE\\Microsoft\\Office\\{0}\\ClickToRun\\REGISTRY\\MACHINE\\Software\\Microsoft\\Office\\{1}\\Addins\\", version, MicrosoftOffice.OneNote.ToString()) +
                "CyveLia.OneNote.OneNoteAddin");
          

        }
    }
}
