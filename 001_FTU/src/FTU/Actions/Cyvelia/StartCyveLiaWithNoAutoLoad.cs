/*
 * Launches CyveLia with the "-noautoload" argument, so tabs set to load on startup stay closed.
 * The executable is chosen from a setup registry value and joined to ProgramDirectory. Both
 * executables are listed to be closed first, so a new instance starts.
 */
using GartaTix.FTU.FunctionGroup;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace GartaTix.FTU.Actions.Cyvelia
{
    public class StartWithNoAutoLoad : ActionDisplay, IRun
    {
        private Dictionary<string, string> settings;
        private const string KEY_PROGRAM_DIR = "ProgramDirectory";
        private const string cyveLia32BitExe = "Marquee.exe";
        private const string cyveLia64BitExe = "ALVATECWorkstation_x64.exe";
        private const string registryPath = @"SOFTWARE\Cyvelia\Setup";

        public StartWithNoAutoLoad(Dictionary<string, string> useSettings)
        {
            name = "Start CyveLia With NoAutoLoad";
            // The embedded newlines lay out the preference path on separate lines in the displayed
            // description.
            description = "Starts CyveLia and suppresses automatically loading any workspace" +
            " tabs that may have been configured to automatically load on startup under\n\n" +
            "Preferences > Workstation Preferences >\nStartup > Automatically Load Tabs on Startup.\n\n" +
            "Helpful for identifying if one or more tabs are drastically increasing Workstation start times.";

            settings = useSettings;
            // This marks the action as incompatible with running under UAC admin elevation.
            UACAdminIncompatible = true;

            closeProcess.Add("Marquee");
            closeProcess.Add("ALVATECWorkstation_x64");
        }

        /// <summary>
        /// The registry value EnableWorkstation64Bit picks the executable. Only 1 selects
        /// ALVATECWorkstation_x64.exe. A missing key, a missing value (converted to 0) or any other
        /// number gives Marquee.exe.
        /// </summary>
        public string getCyveLiaExeByBitSize()
        {
            RegistryKey cyveLiaKey = Registry.LocalMachine.OpenSubKey(registryPath);
            if (cyveLiaKey == null)
            {
                return cyveLia32BitExe;
            }

            Int32 enable64bit = Convert.ToInt32(cyveLiaKey.GetValue("EnableWorkstation64Bit"));
            cyveLiaKey.Close();
            if (enable64bit != 1)
            {
                return cyveLia32BitExe;
            }

            return cyveLia64BitExe;
        }

        public ActionResult Run()
        {
            if (settings.ContainsKey(KEY_PROGRAM_DIR))
            {
                // If ProgramDirectory is absent, no process starts and Success is still returned.
                // The launched process is not awaited.
                Process.Start(Path.Combine(settings[KEY_PROGRAM_DIR], getCyveLiaExeByBitSize()), "-noautoload");
            }

            return ActionResult.Success;
        }
    }
}
