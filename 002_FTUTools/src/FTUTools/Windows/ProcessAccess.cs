using log4net;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace FTUTools.Windows
{
    public static class ProcessAccess
    {
        /// <summary>
        /// In milliseconds. The wait ends after at most five seconds whether or not the process has
        /// exited, and that result is not checked.
        /// </summary>
        private const int EXIT_TIMEOUT = 5000;

        private static ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Checks if a process of that name is running
        /// </summary>
        /// <param name="processName">Process name without extension</param>
        /// <returns><c>true</c> if a process of that name runs or else <c>false</c></returns>
        public static bool CheckProcessRunning(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>
        /// Ends every process of that name
        /// </summary>
        /// <param name="processName">Process name without extension</param>
        public static void KillProcess(string processName)
        {
            foreach (var process in Process.GetProcessesByName(processName))
            {
                // Failures are logged, and the loop goes on with the next process. The finally
                // frees each handle either way.
                try
                {
                    logger.InfoFormat("Ending Process:{0} Id:{1}", processName, process.Id);
                    process.Kill();
                    process.WaitForExit(EXIT_TIMEOUT);
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    // Raised when the process cannot be ended, for example without access rights.
                    logger.Error("Kill Process could not end " + processName, e);
                }
                catch (System.InvalidOperationException e)
                {
                    logger.Error("Kill Process has already exited " + processName, e);
                }
                finally
                {
                    process.Dispose();
                }
            }
        }

        /// <summary>
        /// Finds a readable name of a running process: its file description, else its name
        /// </summary>
        /// <param name="processName">Process name without extension</param>
        /// <returns>The readable process name</returns>
        public static string FindFullProcessName(string processName)
        {
            // Falls back to the given name when no such process runs, or when its description is
            // empty or unreadable.
            var fullName = processName;
            var process = Process.GetProcessesByName(processName).FirstOrDefault();
            if (process != null)
            {
                try
                {
                    // MainModule can throw for a process of other bitness or one without access
                    // rights. Only the first matching process is read.
                    var description = process.MainModule.FileVersionInfo.FileDescription;
                    if (!string.IsNullOrEmpty(description))
                    {
                        fullName = description;
                    }
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    logger.Error("Could not read the file of Process " + processName, e);
                }
                catch (System.InvalidOperationException e)
                {
                    logger.Error("Process has already exited " + processName, e);
                }
                catch (System.NotSupportedException e)
                {
                    logger.Error("Could not read the modules of Process " + processName, e);
                }
            }
            return fullName;
        }
    }
}
