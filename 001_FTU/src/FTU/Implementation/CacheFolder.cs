namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using FTUTools.Windows;
    using FTUTools.WindowsRegistry;

    using log4net;

    using Microsoft.Win32;

    /// <summary>
    /// Reports and changes where the CyveLia Cache folder lives.
    /// </summary>
    public class CacheFolder
    {
        #region Properties
        private Dictionary<string, string> settings;

        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string KEY_CACHE_DIR = "CacheDirectory";

        private const string REG_LOCATION_FILE_LOCATIONS = @"SOFTWARE\CyveLia\File Locations";

        private const string KEY_VALUE_CACHE_DIR = "CacheDir";
        #endregion

        #region Constructors
        public CacheFolder(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Tells where the configured Cache folder is
        /// </summary>
        /// <returns>PREVIOUS_CONFIG when no Cache folder is configured, NOT_LOCAL when it is on a remote drive, else ALREADY_LOCAL</returns>
        public CacheStatus CacheFolderStatus()
        {
            if (!this.settings.ContainsKey(KEY_CACHE_DIR))
            {
                return CacheStatus.PREVIOUS_CONFIG;
            }

            string cacheDirectory = this.settings[KEY_CACHE_DIR].Trim();
            // A UNC path such as "\\server\share\Cache" counts as remote without checking any
            // drive.
            if (cacheDirectory.StartsWith(@"\\"))
            {
                return CacheStatus.NOT_LOCAL;
            }

            // ArgumentException from reading the root or drive is logged and the folder then
            // counts as local.
            try
            {
                // "Z:\Cache" gives root "Z:\". A relative path has an empty root, so no drive is
                // checked and it counts as local.
                string root = Path.GetPathRoot(cacheDirectory);
                if (!string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.Network)
                {
                    return CacheStatus.NOT_LOCAL;
                }
            }
            catch (ArgumentException e)
            {
                this.logger.Error("Cache folder drive could not be read", e);
            }

            return CacheStatus.ALREADY_LOCAL;
        }

        /// <summary>
        /// Points the user's Cache folder at the local AppData folder and creates it
        /// </summary>
        public void SetLocalCacheFolder()
        {
            // Gives LocalApplicationData\CyveLia\Marquee\Cache for the current user.
            string localCache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyveLia", "Marquee", "Cache");
            RegistryAccess registryAccess = new RegistryAccess(Registry.CurrentUser);
            // The key is created before its value is written. Only the current user's hive
            // changes.
            registryAccess.CreateSubKey(REG_LOCATION_FILE_LOCATIONS);
            registryAccess.SetKeyValue(REG_LOCATION_FILE_LOCATIONS, KEY_VALUE_CACHE_DIR, localCache, RegistryValueKind.String);

            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            // Created after the registry points at it, so the folder exists once this returns.
            fileDirectoryAccess.CreateDirectory(localCache);
        }
        #endregion
    }
}
