/*
 * Writes the given MTU as a DWORD under each interface subkey of the local machine's TCP/IP
 * parameters key, enumerated after opening that key writable.
 */
using FTUTools.WindowsRegistry;
using Microsoft.Win32;

namespace GartaTix.Implementation
{
    public class NetworkMTU
    {
        // Key Locations
        private const string KEY_LOCATION_MTU = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces";
        private const string KEY_MTU = "MTU";


        public void SetMTUAllAdapters(int setting)
        {
           RegistryAccess registry = new RegistryAccess(Registry.LocalMachine);

            // Open necessary registry values
            registry.OpenSubKey(KEY_LOCATION_MTU, true);

            // Set MTU for each adapter
            foreach (string path in registry.BaseRegistry.GetSubKeyNames())
            {
                // Each path is a bare subkey name from GetSubKeyNames, not a full path from the
                // hive root.
                registry.SetKeyValue(path, KEY_MTU, setting, RegistryValueKind.DWord);
            }
        }
    }
}
