namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using FTUTools.Windows;

    using log4net;

    /// <summary>
    /// Deletes CyveLia files on disk. RemoveDirectoryFiles needs CyveliaDirectory in the settings.
    /// </summary>
    public class ALVATECClientFiles
    {
        #region Properties
        private Dictionary<string, string> settings;

        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string KEY_ALVATEC_DIR = "CyveliaDirectory";

        private const string LOGS_FOLDER = "Logs";
        #endregion

        #region Constructors
        public ALVATECClientFiles(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Deletes the files with the extension directly in the CyveLia directory
        /// </summary>
        /// <param name="extension">Extension such as .log</param>
        public void RemoveDirectoryFiles(string extension)
        {
            // Throws KeyNotFoundException when CyveliaDirectory is not in the scoped settings.
            this.RemoveSpecifiedDirectoryFiles(extension, this.settings[KEY_ALVATEC_DIR]);
        }

        /// <summary>
        /// Deletes the files with the extension directly in the folder, nothing is done when the folder is missing
        /// </summary>
        /// <param name="extension">Extension such as .log</param>
        /// <param name="folder">Folder to clear</param>
        public void RemoveSpecifiedDirectoryFiles(string extension, string folder)
        {
            if (!Directory.Exists(folder))
            {
                this.logger.InfoFormat("No folder found at:{0}", folder);
                return;
            }

            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            // Only files directly in the folder are deleted. The extension must include its dot
            // and is compared ignoring case, so ".log" matches "a.LOG" but "log" matches nothing.
            foreach (string file in Directory.GetFiles(folder).Where(x => Path.GetExtension(x).Equals(extension, StringComparison.OrdinalIgnoreCase)))
            {
                fileDirectoryAccess.DeleteFile(file);
            }
        }

        /// <summary>
        /// Empties the cache folder of its files and subfolders, keeping its Logs subfolder unless told otherwise.
        /// A file in use is logged and skipped.
        /// </summary>
        /// <param name="folder">Cache folder to empty</param>
        /// <param name="removeLogs">Whether the Logs subfolder goes too</param>
        public void RemoveCacheFolder(string folder, bool removeLogs)
        {
            if (!Directory.Exists(folder))
            {
                this.logger.InfoFormat("No cache folder found at:{0}", folder);
                return;
            }

            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            // Files of this folder go first, then each subfolder is handled.
            foreach (string file in Directory.GetFiles(folder))
            {
                fileDirectoryAccess.DeleteFile(file);
            }

            foreach (string subfolder in Directory.GetDirectories(folder))
            {
                // The Logs folder is kept only at the level first called, ignoring case. The
                // recursion passes true, so a Logs folder deeper down is removed.
                if (removeLogs || !Path.GetFileName(subfolder).Equals(LOGS_FOLDER, StringComparison.OrdinalIgnoreCase))
                {
                    // The subfolder is emptied first, so it is already empty when it is deleted.
                    this.RemoveCacheFolder(subfolder, true);
                    fileDirectoryAccess.DeleteDirectory(subfolder);
                }
            }
        }
        #endregion
    }
}
