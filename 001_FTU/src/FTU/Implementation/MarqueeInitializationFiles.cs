/*
 * Rewrites a MarqueeSettings.ini file under either the "CacheDirectory" path or the
 * "CyveliaDirectory" path so that it holds only what IniFileAccess reads for the "Marquee"
 * section. Both public reset methods build their path from the shared settings and pass it to
 * resetSettings. Each does nothing when its settings key is absent.
 */
namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using FTUTools.Windows;

    public class MarqueeInitializationFiles
    {
        #region Constructors & Destructors

        public MarqueeInitializationFiles(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        [Obsolete]
        public void DisableRTApps()
        {
            // This method has no key check, so a missing "CyveliaDirectory" setting throws
            // KeyNotFoundException.
            IniFileAccess marquee_ini = new IniFileAccess(Path.Combine(settings[KEY_ALVATEC_DIR], @"CACHE\OnlineWorkspace\MarqueeSettings.ini"));
            marquee_ini.WriteValue("Marquee", "LoadAllWorksheets Mode", "0");
        }

        public void ResetCacheOnlineWorkspaceIni()
        {
            if (this.settings.ContainsKey("CacheDirectory"))
            {
                this.resetSettings(Path.Combine(this.settings["CacheDirectory"], @"OnlineWorkspace", MARQUEE_FILE_NAME));
            }
        }

        public void ResetALVATECCacheOnlineWorkspaceIni()
        {
            if (this.settings.ContainsKey(KEY_ALVATEC_DIR))
            {
                this.resetSettings(Path.Combine(this.settings[KEY_ALVATEC_DIR], @"CACHE", @"OnlineWorkspace", MARQUEE_FILE_NAME));
            }
        }

        #endregion Public Interface Members

        /// <summary>
        /// The section is read before the stream opens because FileMode.Create empties an existing
        /// file. Everything except the returned text is discarded. If ReadValue returns null,
        /// StreamWriter.Write writes nothing and the file ends up empty.
        /// </summary>
        private void resetSettings(string path)
        {
            IniFileAccess marqueeFile = new IniFileAccess(path);
            string section = marqueeFile.ReadValue("Marquee", null);
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            using (StreamWriter streamWriter = new StreamWriter(stream))
            {
                streamWriter.Write(section);
            }

        }

        #region Variables & Private Implementation Members

        private Dictionary<string, string> settings;

        /// <summary>
        /// Settings key for the install directory; the INI path adds CACHE\OnlineWorkspace beneath
        /// it.
        /// </summary>
        private const string KEY_ALVATEC_DIR = "CyveliaDirectory";

        private const string MARQUEE_FILE_NAME = "MarqueeSettings.ini";

        #endregion Variables & Private Implementation Members
    }
}
