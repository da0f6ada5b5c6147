/*
 * Deletes the CyveLia online update components through the injected OnlineComponents object.
 * Before it runs, it lists CyveLia, Office and PDF reader processes to be closed. Its display name
 * and warning text tell the user that updates, including bug fixes, will be removed.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.FTU.Actions.Cyvelia
{
    public class ResetOnlineComponents : ActionDisplay, IRun
    {
        private OnlineComponents oc;

        public ResetOnlineComponents(OnlineComponents onlineComponents)
        {
            name = "Clear Update Files";
            description = "Warning:  The action you have selected will clear updates that contain bug fixes and new features.  Running this action may cause undesirable behavior.";
            oc = onlineComponents;

            // This list is the same as the one in ClearCyveliaCache. It includes Excel, Word,
            // PowerPoint, Outlook, OneNote and Acrobat, which can load CyveLia components and lock
            // their files.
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
            // The deletion is delegated entirely, and Success is returned without checking the
            // outcome.
            oc.DeleteOnlineComponents();
            return ActionResult.Success;
        }
    }
}
