using System.Collections.Generic;

namespace GartaTix.FTU.Configuration
{
    /// <summary>
    /// The settings of one or more sets as one dictionary
    /// </summary>
    public class ScopedSettings : ISettings
    {
        /// <summary>
        /// Held as given and not copied, so any change to it shows through every holder of this
        /// instance.
        /// </summary>
        private Dictionary<string, string> settings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scopedSettings">Keys and values of the chosen sets</param>
        public ScopedSettings(Dictionary<string, string> scopedSettings)
        {
            settings = scopedSettings;
        }

        /// <summary>
        /// Gets the keys and values of the chosen sets
        /// </summary>
        /// <returns>Settings dictionary</returns>
        public Dictionary<string, string> AccessSettings()
        {
            // Returns the held dictionary itself, so edits change these settings.
            return settings;
        }
    }
}
