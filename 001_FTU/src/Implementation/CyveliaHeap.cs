/*
 * Reads and rewrites the Windows subsystem command line stored under the Session Manager
 * SubSystems registry key, exposing the second SharedSection number in megabytes. SetHeapSize
 * writes the full line with that number set to the megabyte count times 1024, and HeapSize parses
 * it back and divides by 1024.
 */
using FTUTools.WindowsRegistry;
using Microsoft.Win32;
using System;

namespace GartaTix.Implementation
{
    public class CyveliaHeap
    {
        private RegistryAccess registry;
        private const string REG_LOCATION_SESSION_MANAGER_SUBSYSTEMS = @"SYSTEM\CurrentControlSet\Control\Session Manager\SubSystems";
        private const string LOCATION_BACKUP_HEAP_SIZE = @"";
        private const string KEY_WINDOWS = "Windows";
        private const int MEGABYTE = 1024;

        public int HeapSize
        {
            get
            {
                return getHeapSize();
            }
        }

        public CyveliaHeap()
        {
            registry = new RegistryAccess(Registry.LocalMachine);
        }

        public void SetHeapSize(int newSizeMB)
        {
            // Replaces the whole value, so the other fixed settings are written too; for example
            // 20 yields SharedSection=1024,20480,512.
            string heapSize = string.Format(@"%SystemRoot%\system32\csrss.exe ObjectDirectory=\Windows SharedSection=1024,{0},512 Windows=On SubSystemType=Windows ServerDll=basesrv,1 ServerDll=winsrv:UserServerDllInitialization,3 ServerDll=winsrv:ConServerDllInitialization,2 ProfileControl=Off MaxRequestThreads=16", newSizeMB * MEGABYTE);
            registry.SetKeyValue(REG_LOCATION_SESSION_MANAGER_SUBSYSTEMS, KEY_WINDOWS, heapSize, RegistryValueKind.ExpandString);
        }

        private int getHeapSize()
        {
            string registryValue = registry.GetKeyValue(REG_LOCATION_SESSION_MANAGER_SUBSYSTEMS, KEY_WINDOWS);

            // Cuts the string to start at the SharedSection token; if that token, or a space after
            // it, is missing, Substring throws.
            registryValue = registryValue.Substring(registryValue.IndexOf("SharedSection"));
            registryValue = registryValue.Substring(0, registryValue.IndexOf(' '));

            // Takes the middle number, so "1024,20480,512" gives 20480 and then 20; unparsable
            // text leaves 0.
            Int32.TryParse(registryValue.Split(',')[1], out int heapSize);
            heapSize = heapSize / MEGABYTE;

            return heapSize;
        }
    }
}
