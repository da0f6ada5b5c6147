using System.Collections.Generic;
using System.Linq;

namespace GartaTix.Application
{
    using FTUTools.Windows;

    public class ApplicationProcessControl
    {
        private List<string> autokillProcessWhiteList;

        public ApplicationProcessControl()
        {
            autokillProcessWhiteList = new List<string>
            {
                "ALVATECBrowser",
                "ALVATECConduit",
                "ALVATECDllHost",
                "FDSOCMon",
                "ALVATECPipe",
                "ALVATECRealTime",
                "ALVATECSafe",
                "ALVATECSafeCmd",
                "ALVATECStatBar",
                "fdsup",
                "fdswFixExcel",
                "MarqueeRestart",
                "PDFXCviewLauncher"
            };
        }

        public List<string> FilterNonRunningProcesses(List<string> processNames)
        {
            List<string> nonDebugProcesses = processNames.Except(autokillProcessWhiteList).ToList();
            return nonDebugProcesses.Where(x => ProcessAccess.CheckProcessRunning(x)).ToList();
        }

        public void autoKillHiddenProcesses(List<string> processNames)
        {
            List<string> debugProcesses = processNames.Intersect(autokillProcessWhiteList).ToList();
            foreach (var process in debugProcesses)
            {
                EndProcess(process);
            }
        }

        public bool EndProcess(string processName)
        {
            ProcessAccess.KillProcess(processName);
            ProcessAccess.KillProcess(processName);
            return !ProcessAccess.CheckProcessRunning(processName);
        }
    }
}
