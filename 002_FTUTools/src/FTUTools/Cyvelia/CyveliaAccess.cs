/*
 * Finds the installed program's version and launches its diagnostic uploader. BaseVersion reads
 * the program directory from the local-machine registry through RegistryAccess, which on a 64-bit
 * system maps the path under Wow6432Node. It then takes the file version of fdsw32.exe found in
 * that directory. UploadDiagnostic starts FDSdiagnostics.exe from a directory the caller gives,
 * with -senddiagnostic, either elevated and minimized or hidden with no window.
 */
using FTUTools.WindowsRegistry;
using log4net;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
namespace FTUTools.Cyvelia
{
    public class CyveliaAccess
    {
        private const string KEY_PROGRAM_DIR = "ProgramDir";
        private const string REG_LOCATION_ALVATEC_FILE_LOCATIONS = @"Software\CyveLia\File Locations";
        private RegistryAccess regAccess;
        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public CyveliaAccess()
        {
            regAccess = new RegistryAccess(Registry.LocalMachine);
        }

        public Version BaseVersion()
        {
            Version returnValue;
            try
            {
                // If the registry value is missing, GetKeyValue returns null and Path.Combine
                // throws; that, a missing file or an unparsable version all end in the catch
                // below.
                returnValue = new Version(FileVersionInfo.GetVersionInfo(Path.Combine(regAccess.GetKeyValue(REG_LOCATION_ALVATEC_FILE_LOCATIONS, KEY_PROGRAM_DIR), "fdsw32.exe")).FileVersion);
            }
            catch (Exception e)
            {
                returnValue = new Version("2009.4");
                logger.InfoFormat("Could not locate ALVATEC Version in Registry defaulting to {0} with {1} and stacktrace {2}", returnValue.ToString(), e.Message, e.StackTrace);
            }
            return returnValue;
        }
        public void UploadDiagnostic(string path, bool uacElevated = false)
        {
            var newProcess = new ProcessStartInfo();
            newProcess.FileName = Path.Combine(path, "FDSdiagnostics.exe");
            newProcess.Arguments = "-senddiagnostic";
            if (uacElevated)
            {
                newProcess.Verb = "runas";
                newProcess.WindowStyle = ProcessWindowStyle.Minimized;
            }
            else
            {
                newProcess.WindowStyle = ProcessWindowStyle.Hidden;
                // Shell execute is turned off here because CreateNoWindow only takes effect
                // without it.
                newProcess.UseShellExecute = false;
                newProcess.CreateNoWindow = true;
            }
            try
            {
                logger.Info("Attempting to upload diagnostic");
                Process.Start(newProcess);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // A declined elevation prompt also lands here.
                logger.Error("Could not start diagnostic process", e);
            }
        }


    }
}
