using System.IO;
using System.Collections.Generic;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.Actions
{
    public class ClearCyveLiaLogs : ActionDisplay, IRun
    {
        private ALVATECClientFiles clientFiles;
        private Dictionary<string, string> settings;

        public ClearCyveLiaLogs(ALVATECClientFiles userFiles, Dictionary<string, string> useSettings)
        {
            name = "Clear CyveLia Logs";
            description = "Clears all the recorded CyveLia logs from the Logs folder.";
            clientFiles = userFiles;
            settings = useSettings;
            // Both plain and _x64 executable names are listed where both exist, because each name
            // is a separate entry.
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
            string cachePath = settings.ContainsKey("CacheDirectory") ? Path.Combine(settings["CacheDirectory"], "Logs") : null;
            // CyveliaDirectory is required; a missing key throws here before anything is removed.
            string cyveLiaPath = Path.Combine(settings["CyveliaDirectory"], "Cache\\Logs");
            // Same rule as the crash dump action: a CacheDirectory equal to CyveliaDirectory\Cache
            // is skipped, because that Logs folder is cleared below.
            if (settings.ContainsKey("CacheDirectory") && !settings["CacheDirectory"].Equals(Path.Combine(settings["CyveliaDirectory"], "Cache"), System.StringComparison.CurrentCultureIgnoreCase))
            {
                // Each extension needs its own call, so .log and .txt are both removed from each
                // folder.
                clientFiles.RemoveSpecifiedDirectoryFiles(".log", cachePath);
                clientFiles.RemoveSpecifiedDirectoryFiles(".txt", cachePath);
            }
            
            clientFiles.RemoveSpecifiedDirectoryFiles(".log", cyveLiaPath);
            clientFiles.RemoveSpecifiedDirectoryFiles(".txt", cyveLiaPath);
            // Success is returned without checking the removals.
            return ActionResult.Success;
        }
    }
}
