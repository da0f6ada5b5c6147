namespace GartaTix.FTU.Implementation
{
    using System.Collections.Generic;
    using System.IO;

    using FTUTools.Windows;

    using log4net;

    /// <summary>
    /// Clears the Instant Messenger folder's files.
    /// </summary>
    public class IMClientFiles
    {
        #region Properties
        private Dictionary<string, string> settings;

        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constructors
        public IMClientFiles(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Deletes the files in the Instant Messenger folder, nothing is done when the folder is missing
        /// </summary>
        /// <param name="folder">Instant Messenger folder</param>
        public void RemoveSpecifiedDirectoryFiles(string folder)
        {
            if (!Directory.Exists(folder))
            {
                this.logger.InfoFormat("No Instant Messenger folder found at:{0}", folder);
                return;
            }

            FileDirectoryAccess fileDirectoryAccess = new FileDirectoryAccess();
            // Only files directly in the folder are deleted. Subfolders and their contents remain.
            foreach (string file in Directory.GetFiles(folder))
            {
                fileDirectoryAccess.DeleteFile(file);
            }
        }
        #endregion
    }
}
