using System.Reflection;
using GartaTix.FTU.FunctionGroup;
using log4net;

namespace GartaTix.Actions
{
    public class DisableAdobeReaderProtection : ActionDisplay, IRun
    {
        private Implementation.AdobeReader readerSettings;
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DisableAdobeReaderProtection(Implementation.AdobeReader reader)
        {
            name = "Disable Adobe Protected Mode";
            description = "Allows the CyveLia plug-in to load in Adobe Reader by disabling Protected Mode";
            readerSettings = reader;
            closeProcess.Add("AcroRd32");
        }

        public ActionResult Run()
        {
            // The lock-down check runs before the disable attempt, and any locked entry makes the
            // action fail even when Protected Mode ends up off.
            string[] locked = readerSettings.FeatureLockDownCheck();
            if (readerSettings.ProtectedMode)
            {
                readerSettings.DisableProtectedMode();
            }

            // ProtectedMode is read again after the disable attempt, so a change that did not take
            // effect reports Fail.
            if (!readerSettings.ProtectedMode && locked.Length == 0)
            {
                return ActionResult.Success;
            }

            return ActionResult.Fail;
        }
    }
}
