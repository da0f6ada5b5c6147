/*
 * Registers the FDSW32.EXE COM server through the injected FileRegister, as an action that needs
 * administrator rights and names the related processes to close.
 */
namespace GartaTix.Actions.Cyvelia
{
    using FTU.FunctionGroup;
    using GartaTix.FTU.Implementation;
    using GartaTix.Implementation;

    public class RegisterFdswExe : ActionDisplay, IRun
    {
        private FileRegister register;

        public RegisterFdswExe(FileRegister registration)
        {
            register = registration;
            name = "Register FDSW32.EXE";
            description = "Registers the CyveLia FDSW32.EXE COM server.";
            adminNeeded = true;
            // Names are given without the .exe extension. If this list reaches
            // ApplicationProcessControl, names on its auto-kill list, such as fdsup or
            // ALVATECPipe, are ended without being shown, and only the running ones among the
            // rest, such as fdsw32 or Marquee, are returned for display.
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
            // Success is returned without checking the registration outcome.
            register.RegisterFdsw_Exe();
            return ActionResult.Success;
        }
    }
}
