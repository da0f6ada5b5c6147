/*
 * Clears stored Instant Messenger data by passing up to two folders to
 * IMClientFiles.RemoveSpecifiedDirectoryFiles. The first is an optional log folder taken from the
 * settings dictionary. The second is the per-user application data folder, whose location depends
 * on the Windows version. Run reads the environment variables inside try blocks that swallow any
 * exception, so a failed read leaves null and skips that path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using GartaTix.FTU.Implementation;
using Microsoft.Win32;
using System.ServiceModel;
using log4net;
using GartaTix.FTU.FunctionGroup;

namespace GartaTix.Actions.CyveliaMessenger {
    public class ResetInstantMessengerCredentials : ActionDisplay, IRun {
        private IMClientFiles clientFiles;
        private Dictionary<string, string> settings;

        public ResetInstantMessengerCredentials(IMClientFiles userFiles, Dictionary<string, string> useSettings) {
            name = "Reset Instant Messenger Credentials";
            description = "Removes the cyvelia.net ID associated with CyveLia Instant Messenger. The next time you launch CyveLia Instant Messenger, you will be prompted to enter your cyvelia.net ID within the CyveLia Authentication dialog.";
            clientFiles = userFiles;
            settings = useSettings;
            closeProcess.Add("FCPController");
        }

        public ActionResult Run() {
            string localAppData = null;
            try {
                localAppData = System.Environment.GetEnvironmentVariable("LocalAppData");
            } catch (System.Exception) { }
            string userProfile = null;
            try {
                userProfile = System.Environment.GetEnvironmentVariable("UserProfile");
            } catch (System.Exception) { }
            // Checking the key first means a settings dictionary without IMLogsDirectory skips
            // this block instead of throwing KeyNotFoundException; blank values are skipped too.
            if (settings.ContainsKey("IMLogsDirectory") && !String.IsNullOrWhiteSpace(settings["IMLogsDirectory"])) {
                string imLogFolder = System.IO.Path.Combine(settings["IMLogsDirectory"], "CyveLia\\Instant Messenger");
                clientFiles.RemoveSpecifiedDirectoryFiles(imLogFolder);
            }
            // Major version 6 and above uses LocalAppData. An older system, or a blank
            // LocalAppData, falls back to the legacy path under UserProfile. If both are blank, no
            // folder is passed.
            if (System.Environment.OSVersion.Version.Major >= 6 && !String.IsNullOrWhiteSpace(localAppData)) {
                string imFolder = System.IO.Path.Combine(localAppData, @"CyveLia\Instant Messenger");
                clientFiles.RemoveSpecifiedDirectoryFiles(imFolder);
            } else if (!String.IsNullOrWhiteSpace(userProfile)) {
                string imFolder = System.IO.Path.Combine(userProfile, @"Local Settings\Application Data\CyveLia\Instant Messenger");
                clientFiles.RemoveSpecifiedDirectoryFiles(imFolder);
            }
            // Success is returned even when neither folder was passed on.
            return ActionResult.Success;
        }
    }
}
