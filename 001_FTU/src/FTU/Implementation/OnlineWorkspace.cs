/*
 * Deletes the OnlineWorkspace folder either under the cache directory or under the install
 * directory's CACHE folder. Both base paths are taken from the shared settings dictionary.
 */
namespace GartaTix.FTU.Implementation
{
    using System.Collections.Generic;
    using System.IO;

    using FTUTools.Windows;

    public class OnlineWorkspace
    {
        #region Properties
        private Dictionary<string, string> settings;

        private const string KEY_ALVATEC_DIR = "CyveliaDirectory";

        private const string KEY_CACHE_DIR = "CacheDirectory";
        #endregion

        #region Constructors
        public OnlineWorkspace (Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// There is no ContainsKey guard, so an absent "CacheDirectory" setting throws
        /// KeyNotFoundException before anything is deleted.
        /// </summary>
        public void ResetCacheOnlineWorkspace()
        {
            string onlineWorkspacePath = Path.Combine(this.settings[KEY_CACHE_DIR], "OnlineWorkspace");
            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            fileDirectoryAccess.DeleteDirectory(onlineWorkspacePath);
        }

        /// <summary>
        /// Same pattern with "CyveliaDirectory" as the base. An absent key throws
        /// KeyNotFoundException.
        /// </summary>
        public void ResetALVATEC_CacheOnlineWorkspace()
        {
            string onlineWorkspacePath = Path.Combine(this.settings[KEY_ALVATEC_DIR], "CACHE", "OnlineWorkspace");
            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            fileDirectoryAccess.DeleteDirectory(onlineWorkspacePath);
        }
        #endregion
    }
}
