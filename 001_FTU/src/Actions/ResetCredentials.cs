/*
 * Clears stored workstation credentials and cached data. The constructor fills in the display text
 * and a longer list of processes to close. Run deletes client files by extension through
 * ALVATECClientFiles, then removes a custom cache folder if one is configured, and finally removes
 * the default cache folder under the CyveLia directory.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Collections.Generic;
using System.IO;

namespace GartaTix.Actions
{
    public class ResetCredentials : ActionDisplay, IRun
    {
        private ALVATECClientFiles clientFiles;
        private Dictionary<string, string> settings;

        public ResetCredentials(ALVATECClientFiles userFiles, Dictionary<string, string> useSettings)
        { 
            name = "Reset Workstation Credentials";
            description = "Removes the account.example ID, username, serial number, and password currently associated with CyveLia Workstation. The next time you launch CyveLia Workstation, you will be prompted to enter your account.example ID within the CyveLia Authentication dialog.";
            clientFiles = userFiles;
            settings = useSettings;
            // This list also covers Office and PDF reader processes (EXCEL, WINWORD, POWERPNT,
            // OUTLOOK, OneNote, Acrobat, AcroRd32), which the FDSW32 registration action does not
            // list.
            closeProcess.Add("fdsw32");
            closeProcess.Add("Marquee");
            closeProcess.Add("EXCEL");
            closeProcess.Add("WINWORD");
            closeProcess.Add("POWERPNT");
            closeProcess.Add("OUTLOOK");
            closeProcess.Add("PDFXCview");
            closeProcess.Add("OneNote");
            closeProcess.Add("Acrobat");
            closeProcess.Add("AcroRd32");
            closeProcess.Add("ALVATECBrowser");
            closeProcess.Add("ALVATECConduit");
            closeProcess.Add("ALVATECDiagnostics");
            closeProcess.Add("ALVATECDllHost");
            closeProcess.Add("FDSOCMon");
            closeProcess.Add("ALVATECPipe");
            closeProcess.Add("ALVATECRealTime");
            closeProcess.Add("ALVATECSafe");
            closeProcess.Add("ALVATECSafeCmd");
            closeProcess.Add("ALVATECStatBar");
            closeProcess.Add("fdsup");
            closeProcess.Add("fdswFixExcel");
            closeProcess.Add("MarqueeRestart");
            closeProcess.Add("PDFXCviewLauncher");
            closeProcess.Add("ALVATECTray");
            closeProcess.Add("ALVATECBrowser_x64");
            closeProcess.Add("AlvatecOfcExec");
            closeProcess.Add("ALVATECDiagnostics_x64");
            closeProcess.Add("fdsup_x64");
            closeProcess.Add("ALVATECUpdateDialog");
            closeProcess.Add("ALVATECWorkstation_x64");
            closeProcess.Add("ALVATECEmsRealTime");
        }

        public ActionResult Run()
        {
            // Each call passes one extension. Which directory is searched and how matching works
            // are decided inside ALVATECClientFiles.
            clientFiles.RemoveDirectoryFiles(".bak");
            clientFiles.RemoveDirectoryFiles(".dsn");
            clientFiles.RemoveDirectoryFiles(".fss");
            clientFiles.RemoveDirectoryFiles(".log");
            clientFiles.RemoveDirectoryFiles(".txt");
            clientFiles.RemoveDirectoryFiles(".xml");
            clientFiles.RemoveDirectoryFiles(".dat");
            clientFiles.RemoveDirectoryFiles(".fcr");
            clientFiles.RemoveDirectoryFiles(".fid");
            clientFiles.RemoveDirectoryFiles(".fto");
            clientFiles.RemoveDirectoryFiles(".lua");
            clientFiles.RemoveDirectoryFiles(".ffc");
            clientFiles.RemoveDirectoryFiles(".fco");
            clientFiles.RemoveDirectoryFiles(".fco_manual");
            clientFiles.RemoveDirectoryFiles(".prm");
            clientFiles.RemoveDirectoryFiles(".sav");
            clientFiles.RemoveDirectoryFiles(".dmp");

            // The configured cache folder is removed here only when it differs from the default
            // one. For example, with CyveliaDirectory "C:\CyveLia", a CacheDirectory of
            // "c:\cyvelia\cache" matches under the case-insensitive comparison and is skipped, so
            // the same folder is not removed twice. The comparison is plain text, so
            // "C:\CyveLia\Cache\" with a trailing separator counts as different.
            if (settings.ContainsKey("CacheDirectory") && 
                !settings["CacheDirectory"].Equals(Path.Combine(settings["CyveliaDirectory"], "Cache"), System.StringComparison.CurrentCultureIgnoreCase))
            {
                clientFiles.RemoveCacheFolder(settings["CacheDirectory"], true);
            }

            // The default cache folder is always removed. The settings must contain
            // "CyveliaDirectory", because the dictionary indexer throws KeyNotFoundException for a
            // missing key.
            clientFiles.RemoveCacheFolder(Path.Combine(settings["CyveliaDirectory"], "Cache"), true);

            // Success is returned without checking any of the removals.
            return ActionResult.Success;
        }
    }
}
