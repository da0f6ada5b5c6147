using log4net;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace FTUTools.WindowsRegistry
{
    /// <summary>
    /// Works on paths relative to BaseRegistry. Failures are logged rather than thrown, and reads
    /// return null, an empty array or a default instead.
    /// </summary>
    public class RegistryAccess
    {
        private RegistryKey baseRegistry;
        /// <summary>
        /// When true, HKLM and HKCR paths are rewritten to their Wow6432Node form by
        /// manageWow64NodeKeys.
        /// </summary>
        private bool win32accessonly;
        public RegistryKey BaseRegistry
        {
            get
            {
                return baseRegistry;
            }
            // The previous key is not closed when it is replaced.
            set { baseRegistry = value; }
        }

        /// <summary>
        /// RegistryAccess class that takes in a base registry key as a parameter
        /// </summary>
        /// <param name="baseKey">The base Registry To work with</param>
        public RegistryAccess(RegistryKey baseKey)
        {
            this.baseRegistry = baseKey;
            // This constructor always redirects on a 64-bit OS. Use the two-argument constructor
            // with false to avoid that.
            win32accessonly = Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// Registry Access class that takes in a registry key and a boolean switch for Native Win32 Registry keys
        /// </summary>
        /// <param name="baseKey"></param>
        /// <param name="win32only"></param>
        public RegistryAccess(RegistryKey baseKey, bool win32only)
        {
            baseRegistry = baseKey;
            // On a 32-bit OS redirection is off whatever the flag says.
            win32accessonly = win32only && Environment.Is64BitOperatingSystem;
        }

        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the Key Value based on the Key Location and Key Name(argument)
        /// if there are key location Wow6432Nodes they won't get excluded properly
        /// if you set the constructor's optional win32only to false.
        /// </summary>
        /// <param name="keyLocation">Path to Key</param>
        /// <param name="keyName">Name of the Key</param>
        /// <returns>Key value as a string or null</returns>
        public string GetKeyValue(string keyLocation, string keyName)
        {
            string keyValue = null;
            using (RegistryKey targetKey = getKeyHandle(keyLocation))
            {
                if (targetKey != null)
                {
                    Object ObjectValue = targetKey.GetValue(keyName);
                    if (ObjectValue != null)
                    {
                        // GetValueKind needs the key still open, so this must stay inside the
                        // using block.
                        keyValue = readableKeyValue(ObjectValue, targetKey.GetValueKind(keyName));
                        logger.InfoFormat("Reading Key: {0} with Name: {1} with Value:{2}", targetKey.Name, keyName, keyValue);
                    }
                    else
                    {
                        logger.InfoFormat("No Value found with Name: {0}", keyName);
                    }
                }
                else
                {
                    logger.InfoFormat("No key Found at: {0} with base: {1}", keyLocation, baseRegistry.Name);
                }
            }
            return keyValue;
        }

        /// <summary>
        /// Sets the Key Value based on the location and key Name arguments
        /// </summary>
        /// <param name="keyLocation"></param>
        /// <param name="keyName"></param>
        /// <param name="value"></param>
        /// <param name="valueType"></param>
        public void SetKeyValue(string keyLocation, string keyName, object value, RegistryValueKind valueType)
        {
            // The key must already exist, because OpenSubKey does not create it. A missing key is
            // only logged.
            using (RegistryKey targetKey = getKeyHandle(keyLocation, true))
            {
                if (targetKey != null)
                {
                    try
                    {
                        // GetKeyValue opens a second, read-only handle, so this logged old value
                        // is read before the write.
                        logger.InfoFormat("Previous Key:{0} Target Location:{1} KeyName:{2} Old Value:{3} ", targetKey.Name, keyLocation, keyName, GetKeyValue(keyLocation, keyName));
                        targetKey.SetValue(keyName, value, valueType);
                        logger.InfoFormat("Setting Key:{0} Target Location:{1} KeyName:{2} Value:{3}", targetKey.Name, keyLocation, keyName, value);
                    }
                    catch (System.Security.SecurityException e)
                    {
                        logger.Error("Set key Security Error", e);
                    }
                    catch (System.ObjectDisposedException e)
                    {
                        logger.Error("Set key object disposed", e);
                    }
                    catch (System.UnauthorizedAccessException e)
                    {
                        logger.Error("Set key Unauthorized", e);
                    }
                    catch (System.IO.IOException e)
                    {
                        logger.Error("Set key IOExcepetion", e);
                    }
                    catch (System.ArgumentNullException e)
                    {
                        logger.Error("Set key location is null", e);
                    }
                    catch (System.ArgumentException e)
                    {
                        logger.Error("Set Value key location doesn't exist", e);
                    }
                }
                else
                {
                    logger.InfoFormat("Key:{1} Location:{0} does not exist", keyLocation, keyName);
                }
            }
        }

        /// <summary>
        /// Deletes the key value in the key location
        /// </summary>
        /// <param name="keyLocation"></param>
        /// <param name="deleteKeyValue"></param>
        public void DeleteKeyValue(string keyLocation, string deleteKeyValue)
        {
            // A missing key does nothing and logs nothing. A missing value raises
            // ArgumentException, which is caught below.
            using (RegistryKey targetKey = getKeyHandle(keyLocation, true))
            {
                if (targetKey != null)
                {
                    try
                    {
                        logger.InfoFormat("Deleting BaseKey:{0} Target Location:{1} Keyvalue:{2}", targetKey.Name, keyLocation, deleteKeyValue);
                        targetKey.DeleteValue(deleteKeyValue);

                    }
                    catch (System.Security.SecurityException e)
                    {
                        logger.Error("Delete Value Security Error", e);
                    }
                    catch (System.ObjectDisposedException e)
                    {
                        logger.Error("Delete Value object disposed", e);
                    }
                    catch (System.UnauthorizedAccessException e)
                    {
                        logger.Error("Delete Value Unauthorized", e);
                    }
                    catch (System.IO.IOException e)
                    {
                        logger.Error("Delete Value IOExcepetion", e);
                    }
                    catch (System.ArgumentNullException e)
                    {
                        logger.Error("Delete Value key location is null", e);
                    }
                    catch (System.ArgumentException e)
                    {
                        logger.Error("Delete Value key location doesn't exist", e);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Base registry variable to the keylocation target
        /// Writeable determines if the target subkey is writeable
        /// </summary>
        /// <param name="keylocation"></param>
        /// <param name="writeable"></param>
        public void OpenSubKey(string keylocation, bool writeable)
        {
            // Rebases every later call on this subkey. If it is missing or cannot be opened,
            // BaseRegistry becomes null. The old handle is not closed.
            baseRegistry = getKeyHandle(keylocation, writeable);
        }

        /// <summary>
        /// Makes a new subkey from the current base registry
        /// </summary>
        /// <param name="newSubKey"></param>
        public void CreateSubKey(string newSubKey)
        {
            try
            {
                logger.InfoFormat("Creating from {0} new subkey:{1}", baseRegistry.Name, newSubKey);
                // CreateSubKey also creates missing intermediate keys and opens an existing key
                // without error. The returned handle is closed at once, since only creation is
                // wanted.
                baseRegistry.CreateSubKey(manageWow64NodeKeys(newSubKey))?.Close();
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Create Subkey Security Error", e);
            }
            catch (System.ObjectDisposedException e)
            {
                logger.Error("Create Subkey object disposed", e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Create Subkey Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Create Subkey IOExcpetion", e);
            }
            catch (System.ArgumentNullException e)
            {
                logger.Error("Create Subkey key location is null", e);
            }
        }

        /// <summary>
        /// Determines if a key exists from the current base registry
        /// </summary>
        /// <param name="checkKey"></param>
        /// <returns><c>true</c> if the subkey exists or else <c>false</c> </returns>
        public bool ExistsSubKey(string checkKey)
        {
            // The result stays true when one of the caught exceptions occurs. It becomes false
            // only when OpenSubKey returns null.
            var returnValue = true;
            try
            {
                logger.InfoFormat("Checking if Subkey exists from {0} and SubKey:{1}", baseRegistry.Name, checkKey);
                if (baseRegistry.OpenSubKey(manageWow64NodeKeys(checkKey)) == null)
                {
                    returnValue = false;
                }
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Create Subkey Security Error", e);
            }
            catch (System.ObjectDisposedException e)
            {
                logger.Error("Create Subkey object disposed", e);
            }
            catch (System.ArgumentNullException e)
            {
                logger.Error("Create Subkey key location is null", e);
            }
            return returnValue;
        }

        /// <summary>
        /// Deletes the subkey and its entire tree from the base registry
        /// </summary>
        /// <param name="deleteSubKey"></param>
        public void DeleteSubKeyTree(string deleteSubKey)
        {
            try
            {
                logger.InfoFormat("Deleting Key subtree from {0} removed subkey:{1}", baseRegistry.Name, deleteSubKey);
                // Raises ArgumentException if the subkey does not exist, and that is caught below.
                baseRegistry.DeleteSubKeyTree(manageWow64NodeKeys(deleteSubKey));
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Delete Subkey Security Error", e);
            }
            catch (System.ObjectDisposedException e)
            {
                logger.Error("DeleteSubkey object disposed", e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Delete Subkey Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Delete Subkey IOException", e);
            }
            catch (System.ArgumentNullException e)
            {
                logger.Error("Delete Subkey key location is null", e);
            }
            catch (System.ArgumentException e)
            {
                logger.Error("Delete Subkey key location does not exist", e);
            }
            catch (System.InvalidOperationException e)
            {
                logger.Error("Delete Subkey Invalid Operation", e);
            }
        }

        /// <summary>
        /// Deletes the subkey from the base registry
        /// </summary>
        /// <param name="deleteSubKey"></param>
        public void DeleteSubKey(string deleteSubKey)
        {
            try
            {
                logger.InfoFormat("Deleting from {0} removed subkey:{1}", baseRegistry.Name, deleteSubKey);
                // Raises InvalidOperationException if the subkey still has child subkeys. Use
                // DeleteSubKeyTree for those.
                baseRegistry.DeleteSubKey(manageWow64NodeKeys(deleteSubKey));
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Delete Subkey Security Error", e);
            }
            catch (System.ObjectDisposedException e)
            {
                logger.Error("DeleteSubkey object disposed", e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Delete Subkey Unauthorized", e);
            }
            catch (System.IO.IOException e)
            {
                logger.Error("Delete Subkey IOException", e);
            }
            catch (System.ArgumentNullException e)
            {
                logger.Error("Delete Subkey key location is null", e);
            }
            catch (System.ArgumentException e)
            {
                logger.Error("Delete Subkey key location does not exist", e);
            }
            catch (System.InvalidOperationException e)
            {
                logger.Error("Delete Subkey Invalid Operation", e);
            }
        }

        /// <summary>
        /// Gets the Names of the registry keys(Not Values) in the target subkey
        /// </summary>
        /// <param name="keyLocation"></param>
        /// <returns></returns>
        public string[] GetValueNames(string keyLocation)
        {
            // Never returns null. A missing key gives an empty array.
            var names = new string[] { };
            using (RegistryKey targetKey = getKeyHandle(keyLocation))
            {
                if (targetKey != null)
                {
                    names = targetKey.GetValueNames();
                }
            }
            return names;
        }

        /// <summary>
        /// Logs the values from the target subkey
        /// </summary>
        /// <param name="keyLocation"></param>
        public void LogValues(string keyLocation)
        {
            // Reads each value through GetKeyValue only for its logging, reopening the key once
            // per value.
            foreach (var keyName in GetValueNames(keyLocation))
            {
                GetKeyValue(keyLocation, keyName);
            }
        }

        /// <summary>
        /// Private method for getting a writeable or non-writeable subkey from the current base registry
        /// </summary>
        /// <param name="keyLocation"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        private RegistryKey getKeyHandle(string keyLocation, bool writable = false)
        {
            RegistryKey targetKey = null;
            try
            {
                keyLocation = manageWow64NodeKeys(keyLocation);
                targetKey = baseRegistry.OpenSubKey(keyLocation, writable);
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Opening Subkey Security Error", e);
            }
            catch (System.ObjectDisposedException e)
            {
                logger.Error("Opening Subkey object disposed", e);
            }
            catch (System.ArgumentNullException e)
            {
                logger.Error("Opening Subkey key location is null", e);
            }
            return targetKey;
        }

        /// <summary>
        /// Private method to getting the correct and consistent locations for the Wow6432Node keys in Machine configured registries
        /// </summary>
        /// <param name="keyLocation"></param>
        /// <returns></returns>
        private string manageWow64NodeKeys(string keyLocation)
        {
            // Checking the name, not just identity, keeps redirection working after OpenSubKey has
            // rebased onto an HKLM subkey.
            if ((baseRegistry == Registry.LocalMachine
                        || baseRegistry.Name.Contains("HKEY_LOCAL_MACHINE")
                        || baseRegistry.Name.Contains("HKLM"))
                     && win32accessonly)
            {
                // Every case-insensitive match anywhere in the path is replaced. For example,
                // @"Software\CyveLia\File Locations" becomes @"SOFTWARE\Wow6432Node\CyveLia\File
                // Locations".
                keyLocation = Regex.Replace(keyLocation, "software", @"SOFTWARE\Wow6432Node", RegexOptions.IgnoreCase);

            }
            else if (baseRegistry == Registry.ClassesRoot && win32accessonly)
            {
                // Under HKCR the redirected view is a top-level Wow6432Node key, so the whole path
                // is prefixed instead.
                keyLocation = @"Wow6432Node\" + keyLocation;
            }
            return keyLocation;
        }

        /// <summary>
        /// If the Registry value is binary returns the first null-separated segment containing ':\' padded with spaces for easier path parsing
        /// and if it is a multi-string returns its strings one per line
        /// </summary>
        /// <param name="value"></param>
        /// <param name="kind"></param>
        /// <returns></returns>
        private string readableKeyValue(object value, RegistryValueKind kind)
        {
            string returnString = null;
            if (kind == RegistryValueKind.Binary)
            {
                // Binary data is decoded as UTF-16LE and split on nulls. For example, decoded text
                // "abc\0D:\data\0" yields " D:\data ". With no segment containing ":\" the result
                // is two spaces.
                returnString = Encoding.Unicode.GetString((byte[])value).Split(new char[] { '\0' }).FirstOrDefault(x => x.Contains(":\\"));
                returnString = " " + returnString + " ";
            }
            else if (kind == RegistryValueKind.MultiString)
            {
                // For example, {"a", "b"} becomes "a" and "b" on separate lines.
                returnString = string.Join(Environment.NewLine, (string[])value);
            }
            else
            {
                // DWord and QWord values come out as decimal text, e.g. 255 gives "255".
                // ExpandString values arrive already expanded, because GetValue expands them by
                // default.
                returnString = value.ToString();
            }
            return returnString;
        }
    }
}
