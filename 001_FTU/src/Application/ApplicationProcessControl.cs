/*
 * Splits process names into two groups using a fixed auto-kill list. Names on that list are ended
 * without being shown. Names not on it are returned only while a process with that name is
 * running.
 */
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
            // Except compares with the default case-sensitive string comparer and also removes
            // duplicates, so "FDSUP" would not be excluded, and a repeated name is returned once.
            List<string> shownProcesses = processNames.Except(autokillProcessWhiteList).ToList();
            return shownProcesses.Where(x => ProcessAccess.CheckProcessRunning(x)).ToList();
        }

        public void autoKillHiddenProcesses(List<string> processNames)
        {
            // Intersect also yields each name only once, so a name given twice is ended once.
            List<string> hiddenProcesses = processNames.Intersect(autokillProcessWhiteList).ToList();
            foreach (var process in hiddenProcesses)
            {
                EndProcess(process);
            }
        }

        /// <summary>
        /// KillProcess is called twice. The result is true only if no process with this name is
        /// found running afterwards.
        /// </summary>
        public bool EndProcess(string processName)
        {
            ProcessAccess.KillProcess(processName);
            ProcessAccess.KillProcess(processName);
            return !ProcessAccess.CheckProcessRunning(processName);
        }
    }
}
