using System.Collections.Generic;
using System.Linq;

namespace GartaTix.FTU.Configuration
{
    /// <summary>
    /// Hands out the loaded settings, scoped to the sets an action or view needs
    /// </summary>
    public class SettingsFactory
    {
        private Dictionary<string, Dictionary<string, string>> loadedSets;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loaded">Settings by set name, as the SettingsLoader loaded them</param>
        public SettingsFactory(Dictionary<string, Dictionary<string, string>> loaded)
        {
            loadedSets = loaded;
        }

        /// <summary>
        /// Creates settings holding the keys of the named sets
        /// </summary>
        /// <param name="sets">Names of the sets such as Directory or General</param>
        /// <returns>The scoped settings</returns>
        public ISettings CreateSettings(string[] sets)
        {
            // A new dictionary on each call, so adding or removing keys in the scoped settings
            // leaves the loaded sets unchanged.
            var scoped = new Dictionary<string, string>();
            // Set names that were not loaded are skipped without error.
            foreach (var set in sets.Where(x => loadedSets.ContainsKey(x)))
            {
                foreach (var kvp in loadedSets[set])
                {
                    // On a duplicate key the set named later wins, e.g. {"General", "Directory"}
                    // keeps Directory's value.
                    scoped[kvp.Key] = kvp.Value;
                }
            }
            return new ScopedSettings(scoped);
        }

        /// <summary>
        /// Creates settings holding the keys of every set
        /// </summary>
        /// <returns>All settings</returns>
        public ISettings CreateAllSettings()
        {
            // A duplicate key then takes its value from whichever set comes later in the
            // dictionary's key order.
            return CreateSettings(loadedSets.Keys.ToArray());
        }
    }
}
