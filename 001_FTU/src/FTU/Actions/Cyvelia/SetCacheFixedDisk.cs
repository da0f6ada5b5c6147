/*
 * Moves CyveLia's cache to the local AppData directory when CacheFolder reports it as not local.
 * It lists CyveLia processes to close beforehand, so the cache is not in use while it moves.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.FTU.Actions.Cyvelia
{
    public class SetCacheFixedDisk : ActionDisplay, IRun
    {
        private CacheFolder cachefolder;

        public SetCacheFixedDisk(CacheFolder cache)
        {
            name = "Set CyveLia Cache to Fixed Disk";
            description = "Sets the Cache folder under the Local AppData directory when Cache is configured on a remote drive.";
            cachefolder = cache;

            // Office applications are not in this list, unlike in ClearCyveliaCache.
            closeProcess.Add("fdsw32");
            closeProcess.Add("Marquee");
            closeProcess.Add("PDFXCview");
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
            // Run asks for the status first, so a cache that is already local is left untouched.
            var cacheStatus = cachefolder.CacheFolderStatus();

            // Only NOT_LOCAL triggers the change. Every other status returns Success with nothing
            // done.
            if (cacheStatus == CacheStatus.NOT_LOCAL)
            {
                cachefolder.SetLocalCacheFolder();
            }

            return ActionResult.Success;
        }
    }
}
