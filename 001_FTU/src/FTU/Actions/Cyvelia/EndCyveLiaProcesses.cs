/*
 * Ends CyveLia processes purely through the closeProcess list its constructor fills. Run itself
 * does nothing and returns Success.
 */
using GartaTix.FTU.FunctionGroup;

namespace GartaTix.FTU.Actions.Cyvelia
{
    /// <summary>
    /// Ends all processes related to CyveLia
    /// </summary>
    public class EndCyveLiaProcesses : ActionDisplay, IRun
    {
        public EndCyveLiaProcesses()
        {
            name = "End CyveLia Processes";
            description = "Ends all currently-running CyveLia processes.";

            // These names are process names without the ".exe" extension. They cover the 32-bit
            // and 64-bit variants and the helper tools, so every CyveLia component is named.
            closeProcess.Add("fdsw32");
            closeProcess.Add("Marquee");
            closeProcess.Add("MarqueeRestart");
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


        /// <summary>
        /// Execute Run
        /// </summary> 
        public ActionResult Run()
        {
            // All of the effect comes from the closeProcess entries; nothing runs here.
            return ActionResult.Success;
        }
    }
}
