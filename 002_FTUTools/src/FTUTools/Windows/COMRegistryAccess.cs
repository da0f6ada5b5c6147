using log4net;
using System.Diagnostics;
using System.Reflection;

namespace FTUTools.Windows
{
    public class COMRegistryAccess
    {
        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Registers a COM dll silently through regsvr32
        /// </summary>
        /// <param name="path">Dll to register</param>
        public void RegisterDll(string path)
        {
            run("regsvr32.exe", "/s \"" + path + "\"");
        }

        /// <summary>
        /// Registers a COM server executable through its /regserver switch
        /// </summary>
        /// <param name="path">Executable to register</param>
        public void RegisterExe(string path)
        {
            run(path, "/regserver");
        }

        /// <summary>
        /// Runs the registration and waits for it to end
        /// </summary>
        /// <param name="fileName">Program to run</param>
        /// <param name="arguments">Its arguments</param>
        private void run(string fileName, string arguments)
        {
            var registration = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            try
            {
                logger.InfoFormat("Registering with:{0} {1}", fileName, arguments);
                using (var process = Process.Start(registration))
                {
                    process.WaitForExit();
                    logger.InfoFormat("Registration of {0} ended with code {1}", fileName, process.ExitCode);
                }
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                logger.Error("Could not start registration " + fileName, e);
            }
            catch (System.InvalidOperationException e)
            {
                logger.Error("Could not start registration, no file given", e);
            }
        }
    }
}
