/*
 * Registers COM components through COMRegistryAccess: two XML libraries from the Windows system
 * folder and one executable from the folder held in the settings under ProgramDirectory. Each
 * method builds its own full path and registrar, so the calls are independent and can run in any
 * order.
 */
using System;
using System.IO;

namespace GartaTix.Implementation
{
    using FTUTools.Windows;
    using System.Collections.Generic;

    public class FileRegister
    {
        /// <summary>
        /// Settings from the caller; only RegisterFdsw_Exe reads it, and a missing ProgramDirectory
        /// key makes the indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> settings;

        public FileRegister(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }

        /// <summary>
        ///  Registers the Msxml3.dll file into the system.
        /// </summary>
        public void RegisterMsXML13_Dll()
        {
            string fileToRegister = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "msxml3.dll");
            COMRegistryAccess registry = new COMRegistryAccess();
            registry.RegisterDll(fileToRegister);
        }

        /// <summary>
        ///  Registers the Msxml4.dll file into the system.
        /// </summary>
        public void RegisterMsXML14_Dll()
        {
            string fileToRegister = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "msxml4.dll");
            COMRegistryAccess registry = new COMRegistryAccess();
            registry.RegisterDll(fileToRegister);
        }

        /// <summary>
        ///  Registers the Fdsw32.exe file into the system.
        /// </summary>
        public void RegisterFdsw_Exe()
        {
            string fileToRegister = Path.Combine(
                settings["ProgramDirectory"],
                "fdsw32.exe");

            COMRegistryAccess registry = new COMRegistryAccess();
            registry.RegisterExe(fileToRegister);
        }
    }
}
