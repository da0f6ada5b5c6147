/*
 * Starts a diagnostics tool that writes a readable Workstation log, then schedules that tool to be
 * killed once a fixed number of minutes has passed. The constructor looks for the 64-bit tool in
 * the program folder and records which image name to target and to close. Run builds the tool's
 * path, checks that the tool and a Logs folder both exist, and launches two hidden cmd.exe
 * processes through Execute. The first runs the tool. The second waits and then kills it. Run does
 * not wait for either process, so it returns while the tool is still logging.
 */
using log4net;
using GartaTix.FTU.FunctionGroup;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace GartaTix.FTU.Actions.Computer
{
    public class GenerateAtlasLog : ActionDisplay, IRun
    {
        /// <summary>
        /// These are the keys read from the settings dictionary. The constructor and Run each
        /// depend on them being present.
        /// </summary>
        private const string KEY_CACHE_DIR = "CacheDirectory";
        private const string KEY_ALVATEC_DIR = "CyveliaDirectory";
        private const string KEY_PROGRAM_DIR = "ProgramDirectory";

        private readonly Dictionary<string, string> settings;
        /// <summary>
        /// This flag is fixed at construction. Run uses it to pick the executable, even if the
        /// files on disk have changed since.
        /// </summary>
        private bool CyveliaDiagnostic64found;
        private const int Timeout = 15;
        /// <summary>
        /// This holds the image name, including ".exe", that appears in warnings and in the
        /// taskkill command.
        /// </summary>
        private string alvatecDiagnosticCurrentlyRunning = "";

        // Log4Net logging object
        private ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The 64-bit tool is preferred when the file exists. Otherwise the code falls back to the
        /// plain name without checking that it exists; Run checks that later.
        /// </summary>
        public GenerateAtlasLog(Dictionary<string, string> dictionary)
        {
            name = "Create Workstation Log";
            description = string.Format("Creates a human-readable Workstation log file (Atlaslog.1.log) " +
                " within the CyveLia Logs folder for the duration of {0} minutes.", Timeout);
            settings = dictionary;
            if (settings.ContainsKey(KEY_PROGRAM_DIR) && File.Exists(Path.Combine(settings[KEY_PROGRAM_DIR], "ALVATECDiagnostics_x64.exe")))
            {
                CyveliaDiagnostic64found = true;
                alvatecDiagnosticCurrentlyRunning = "ALVATECDiagnostics_x64.exe";
                closeProcess.Add("ALVATECDiagnostics_x64");
                return;
            }
            alvatecDiagnosticCurrentlyRunning = "ALVATECDiagnostics.exe";
            closeProcess.Add("ALVATECDiagnostics");
        }

        public ActionResult Run()
        {

            // If CacheDirectory is missing this becomes null. Directory.Exists(null) returns
            // false, so that branch is simply skipped.
            string cacheDirLogsFolder = settings.ContainsKey(KEY_CACHE_DIR) ? Path.Combine(settings[KEY_CACHE_DIR], "Logs") : null, // C:\Users\USERNAME\AppData\Local\CyveLia\Marquee\Cache\Logs
                alvatecDirLogFolder = Path.Combine(settings[KEY_ALVATEC_DIR], @"Cache\Logs"), // C:\Program Files (x86)\FactSet\Cache\Logs
                programDirALVATECDiagnosticsPath;

            // The constructor's choice decides which file Run expects, so that file must exist or
            // Run fails.
            if (!CyveliaDiagnostic64found)
            {
                programDirALVATECDiagnosticsPath = Path.Combine(settings[KEY_PROGRAM_DIR], "ALVATECDiagnostics.exe"); // C:\Program Files (x86)\FactSet\ALVATECDiagnostics.exe
            }
            else
            {
                programDirALVATECDiagnosticsPath = Path.Combine(settings[KEY_PROGRAM_DIR], "ALVATECDiagnostics_x64.exe"); // C:\Program Files (x86)\FactSet\ALVATECDiagnostics_x64.exe
            }

            // Check if ALVATECDiagnostics.exe is in program folder
            if (!File.Exists(programDirALVATECDiagnosticsPath))
            {
                logger.WarnFormat("Unable to locate {0}", alvatecDiagnosticCurrentlyRunning);
                return ActionResult.Fail;
            }

            // Check which Logs folder is present and write creation of Logs/AtlasLog1
            if (Directory.Exists(cacheDirLogsFolder))
            {
                // Both branches run the same command. The chosen folder only appears in the log
                // message, and the cache-directory folder wins when both folders exist.
                string command = GetCommandToRun(programDirALVATECDiagnosticsPath);
                Execute(command);
                logger.WarnFormat("Creating a human-readable Workstation log file (Atlaslog.1.log) for a duration" +
                    " of {0} minutes at {1}", Timeout, cacheDirLogsFolder);
                // This starts a second, separate cmd process. It runs alongside the tool rather
                // than after it.
                KillAfterTimeout();
            }
            else if (Directory.Exists(alvatecDirLogFolder))
            {
                string command = GetCommandToRun(programDirALVATECDiagnosticsPath);
                Execute(command);
                logger.WarnFormat("Creating a human-readable Workstation log file (Atlaslog.1.log) for a duration" +
                    " of {0} minutes  at {1}", Timeout, alvatecDirLogFolder);
                KillAfterTimeout();
            }
            else
            {
                logger.WarnFormat("Unable to locate Logs folder.");
                return ActionResult.Fail;
            }

            // Only the success path resets Checked. Both failure returns leave it unchanged.
            Checked = false;
            return ActionResult.Success;
        }

        // Kill CyveLia Diagnostics after a certain timeout
        private void KillAfterTimeout()
        {
            // With Timeout at 15 this gives "TIMEOUT /T 900 & taskkill /im ALVATECDiagnostics.exe
            // /t /f". That means a 900-second wait, then a forced kill of that image and its child
            // processes.
            string command = string.Format("TIMEOUT /T {0} & taskkill /im {1} /t /f", Timeout * 60, alvatecDiagnosticCurrentlyRunning);
            Execute(command);
        }

        private static string GetCommandToRun(string programDirALVATECDiagnosticsPath)
        {
            // The path is wrapped in quotes so that spaces in a folder such as Program Files
            // survive cmd parsing.
            return "\"" + programDirALVATECDiagnosticsPath + "\" -shimmode updateatlaslog Atlaslog.1.log -r 5 ";
        }

        private void Execute(string command)
        {
            // The process is started with no window and without the shell, and it is not awaited.
            // Any failure of the command itself never reaches Run.
            Process.Start(new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = "/C" + command,
                CreateNoWindow = true,
                UseShellExecute = false,
                WorkingDirectory = "C:\\"
            });
        }
    }
}
