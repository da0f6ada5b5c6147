namespace GartaTix.FTU.Implementation
{
    using System.Collections.Generic;
    using System.IO;

    using FTUTools.Windows;

    /// <summary>
    /// Deletes the OnlineConfig folder under the Cache folder or under the CyveLia folder.
    /// </summary>
    public class ALVATECConfig
    {
        #region Properties
        private Dictionary<string, string> settings;

        private const string KEY_ALVATEC_DIR = "CyveliaDirectory";

        private const string KEY_CACHE_DIR = "CacheDirectory";
        #endregion

        #region Constructors
        public ALVATECConfig(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }
        #endregion

        #region Public Functions
        public void DeleteCacheOnlineConfigDir()
        {
            // Needs CacheDirectory in the settings or throws KeyNotFoundException. "D:\Cache"
            // gives "D:\Cache\OnlineConfig".
            string onlineConfigPath = Path.Combine(this.settings[KEY_CACHE_DIR], "OnlineConfig");
            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            fileDirectoryAccess.DeleteDirectory(onlineConfigPath);
        }

        public void DeleteALVATECCacheOnlineConfigDir()
        {
            // Needs CyveliaDirectory in the settings. "C:\CyveLia" gives
            // "C:\CyveLia\CACHE\OnlineConfig".
            string onlineConfigPath = Path.Combine(this.settings[KEY_ALVATEC_DIR], "CACHE", "OnlineConfig");
            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            fileDirectoryAccess.DeleteDirectory(onlineConfigPath);
        }
        #endregion
    }
}
