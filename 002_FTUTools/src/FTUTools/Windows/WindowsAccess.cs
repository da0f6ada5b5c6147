using FTUTools.WindowsRegistry;
using log4net;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;

namespace FTUTools.Windows
{
    public class WindowsAccess
    {
        private const string REG_LOCATION_APP_PATHS = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts the program again as administrator
        /// </summary>
        /// <param name="exePath">Program to start</param>
        /// <returns><c>true</c> if it started or else <c>false</c> when it could not start or the user declined</returns>
        public bool RunElevated(string exePath)
        {
            var returnValue = false;
            var elevated = new ProcessStartInfo(exePath)
            {
                UseShellExecute = true,
                Verb = "runas"
            };
            try
            {
                logger.InfoFormat("Starting elevated:{0}", exePath);
                returnValue = Process.Start(elevated) != null;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                logger.Error("Could not start elevated or the user declined", e);
            }
            catch (System.InvalidOperationException e)
            {
                logger.Error("Could not start elevated, no file given", e);
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the registered path of an application from App Paths
        /// </summary>
        /// <param name="exeName">Executable name such as excel.exe</param>
        /// <returns>The default value of its App Paths key or null</returns>
        public string GetDefaultAppPath(string exeName)
        {
            var registry = new RegistryAccess(Registry.LocalMachine, false);
            return registry.GetKeyValue(REG_LOCATION_APP_PATHS + exeName, "");
        }
    }
}
