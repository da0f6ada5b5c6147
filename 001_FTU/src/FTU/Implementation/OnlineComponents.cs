/*
 * Deletes online-component folders whose base paths come from the shared settings dictionary. Each
 * later deletion is gated on the result of earlier deletions and on which settings keys exist.
 */
namespace GartaTix.FTU.Implementation
{
    using System.Collections.Generic;
    using System.IO;

    using FTUTools.Windows;

    public class OnlineComponents
    {
        #region Constructors & Destructors

        public OnlineComponents(Dictionary<string, string> useSettings)
        {
            this.settings = useSettings;
        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        /// <summary>
        /// success becomes true when CyveliaDirectory\OnlineComponents is deleted, or whenever
        /// OCDirectory is set. The Modules, Msi and Users subfolders are removed only after that
        /// first deletion succeeded.
        /// </summary>
        public void DeleteOnlineComponents()
        {
            bool success = false;
            bool cyveliaDir = false;
            FileDirectoryAccess fileDirAccess = new FileDirectoryAccess();
            if (this.settings.ContainsKey("CyveliaDirectory"))
            {
                if (fileDirAccess.DeleteDirectory(Path.Combine(this.settings["CyveliaDirectory"], @"OnlineComponents")))
                {
                    cyveliaDir = true;
                    success = true;
                }
            }

            if(this.settings.ContainsKey("OCDirectory"))
            {
                success = true;
                if (cyveliaDir)
                {
                    fileDirAccess.DeleteDirectory(Path.Combine(this.settings["OCDirectory"], @"Modules"));
                    fileDirAccess.DeleteDirectory(Path.Combine(this.settings["OCDirectory"], @"Msi"));
                    fileDirAccess.DeleteDirectory(Path.Combine(this.settings["OCDirectory"], @"Users"));
                }
            }

            // This runs when the first deletion succeeded or OCDirectory exists, and
            // CacheDirectory is set.
            if ((success || this.settings.ContainsKey("OCDirectory")) && this.settings.ContainsKey("CacheDirectory"))
            {
                fileDirAccess.DeleteDirectory(Path.Combine(this.settings["CacheDirectory"], "OnlineComponents"));
            }
            // For example, with only CyveliaDirectory and CacheDirectory set and a failed first
            // deletion, the cache folder above is kept but Cache\OnlineComponents here is still
            // deleted, because CacheDirectory is present.
            if ((success || this.settings.ContainsKey("OCDirectory") || this.settings.ContainsKey("CacheDirectory")) && this.settings.ContainsKey("CyveliaDirectory"))
            {
                fileDirAccess.DeleteDirectory(Path.Combine(this.settings["CyveliaDirectory"], "Cache", "OnlineComponents"));
            }
        }

        #endregion Public Interface Members

        #region Variables & Private Implementation Members

        private Dictionary<string, string> settings;

        #endregion Variables & Private Implementation Members
    }
}
