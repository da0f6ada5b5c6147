using FTUTools.WindowsRegistry;
using Microsoft.Win32;

namespace GartaTix.Implementation
{
    /// <summary>
    /// Raises the per-process USER and GDI handle quotas stored in the local machine's Windows NT
    /// hive; a quota is only ever increased, never lowered.
    /// </summary>
    public class GDIObjects
    {
        // Key locations

        private const string KEY_LOCATION_WINDOWS_HIVE = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows";
        private const string KEY_USER_PROCESS_HANDLE_QUOTA = "USERProcessHandleQuota";
        private const string KEY_GDI_PROCESS_HANDLE_QUOTA = "GDIProcessHandleQuota";

        // Class Scoped variables
        private RegistryAccess registry = null;

        private log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


       public GDIObjects()
       {
            
            registry = new RegistryAccess(Registry.LocalMachine);

        }

        /// <summary>
        /// Method changes the GDI Process Handle Quota if the value is higher than current registry value.
        /// </summary>
        /// <param name="value">Quota that will be implemented if higher.</param>
        /// <returns>Returns T/F if the setting could be accomplished.</returns>
        public bool ChangeGDIProcessQuota(double value)
        {
            bool returnValue = false;
            double currentQuota = 0.0;

            returnValue = double.TryParse(registry.GetKeyValue(KEY_LOCATION_WINDOWS_HIVE, KEY_GDI_PROCESS_HANDLE_QUOTA), out currentQuota);

            // When the current value is missing or not numeric, the write is skipped and the
            // method still reports success, just as when the current quota already meets or
            // exceeds the request.
            if (returnValue && currentQuota < value)
            {
                // Stored as a DWORD even though the requested quota arrives as a double.
                registry.SetKeyValue(KEY_LOCATION_WINDOWS_HIVE, KEY_GDI_PROCESS_HANDLE_QUOTA, value, RegistryValueKind.DWord);
                // Success comes from reading the value back, not from the write call itself.
                returnValue = validateKeyValue(KEY_GDI_PROCESS_HANDLE_QUOTA, value);

            }
            else
            {
                // current registry value was not lower than the value, or could not be read
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Method changes the User Process Handle Quota if the value is higher than current registry value.
        /// </summary>
        /// <param name="value">Quota that will be implemented if higher.</param>
        /// <returns>Returns T/F if the setting could be accomplished.</returns>
        public bool ChangeUserProcessQuota(double value)
        {
            bool returnValue = false;
            double currentQuota = 0.0;

            returnValue = double.TryParse(registry.GetKeyValue(KEY_LOCATION_WINDOWS_HIVE, KEY_USER_PROCESS_HANDLE_QUOTA), out currentQuota);

            // Same rules as the GDI quota: raise only, and an unreadable value counts as success.
            if (returnValue && currentQuota < value)
            {
                registry.SetKeyValue(KEY_LOCATION_WINDOWS_HIVE, KEY_USER_PROCESS_HANDLE_QUOTA, value, RegistryValueKind.DWord);
                returnValue = validateKeyValue(KEY_USER_PROCESS_HANDLE_QUOTA, value);

            }
            else
            {
                // current registry value was not lower than the value, or could not be read
                returnValue = true;
            }

            return returnValue;
        }


        /// <summary>
        /// Detects if the change to the key took effect.
        /// </summary>
        /// <param name="REG_KEY">Registry key that we wish to validate the change.</param>
        /// <param name="newValue">New value that had been set in the assignment.</param>
        /// <returns>If the Functions goes through the registery checks the value that was set or not.</returns>
        private bool validateKeyValue(string REG_KEY, object newValue)
        {
            bool returnValue = false;

            string val = registry.GetKeyValue(KEY_LOCATION_WINDOWS_HIVE, REG_KEY);

            logger.InfoFormat("Key:{0} tried to set value of {1}", REG_KEY, newValue.ToString());
            logger.InfoFormat("Key:{0} validated at {1}", REG_KEY, val);

            // Compared as text, so a request of 16384.0 matches a stored "16384" because the
            // double formats without a decimal part.
            if (newValue.ToString() == val)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

    }
    
}
