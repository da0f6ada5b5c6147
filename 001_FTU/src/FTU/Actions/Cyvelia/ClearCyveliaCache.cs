/*
 * Empties CyveLia's cache. It deletes files by extension through ALVATECClientFiles, then removes
 * the configured cache folder and the cache folder under the CyveLia directory. The settings
 * dictionary supplies both paths. The long closeProcess list names CyveLia and Office processes to
 * close before the cache is touched.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Collections.Generic;
using System.IO;

namespace GartaTix.FTU.Actions.Cyvelia
{
    public class ClearCyveliaCache : ActionDisplay, IRun
    {
        private const string KEY_CACHE_DIR = "CacheDirectory";
        private const string KEY_ALVATEC_DIR = "CyveliaDirectory";

        private ALVATECClientFiles clientFiles;
        private Dictionary<string, string> settings;

        public ClearCyveliaCache(ALVATECClientFiles userFiles, Dictionary<string, string> useSettings)
        {
            name = "Clear CyveLia Cache";
            description = "Clears the CyveLia Cache folder. A new copy of the Cache folder will be created and downloaded upon CyveLia startup.";
            clientFiles = userFiles;
            settings = useSettings;

            // These processes are listed because any of them may hold cache files open.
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
            // There are nine passes, one per extension, run before any folder removal. The folder
            // each pass covers is decided inside ALVATECClientFiles.
            clientFiles.RemoveDirectoryFiles(".bak");
            clientFiles.RemoveDirectoryFiles(".dmp");
            clientFiles.RemoveDirectoryFiles(".dsn");
            clientFiles.RemoveDirectoryFiles(".ffc");
            clientFiles.RemoveDirectoryFiles(".fss");
            clientFiles.RemoveDirectoryFiles(".log");
            clientFiles.RemoveDirectoryFiles(".lua");
            clientFiles.RemoveDirectoryFiles(".sav");
            clientFiles.RemoveDirectoryFiles(".xml");
            
            // The configured cache is removed separately only when it differs, ignoring case, from
            // CyveliaDirectory\Cache. For example, CacheDirectory "c:\app\cache" with
            // CyveliaDirectory "C:\App" matches, so that folder is removed just once by the call
            // below.
            if (settings.ContainsKey(KEY_CACHE_DIR) && !settings[KEY_CACHE_DIR].Equals(Path.Combine(settings[KEY_ALVATEC_DIR], "Cache"), System.StringComparison.CurrentCultureIgnoreCase))
            {
                clientFiles.RemoveCacheFolder(settings[KEY_CACHE_DIR], false);
            }

            // Always attempt to remove ALVATEC Cache folder.
            clientFiles.RemoveCacheFolder(Path.Combine(settings[KEY_ALVATEC_DIR], "Cache"), false);

            // Success is returned whatever the removal calls did.
            return ActionResult.Success;
        }
    }
}
