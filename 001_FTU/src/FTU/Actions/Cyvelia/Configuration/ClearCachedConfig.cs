/*
 * Deletes the cached OnlineConfig folder through ALVATECConfig. It picks the per-user cache
 * location when the settings name a CacheDirectory, and the folder under the CyveLia directory
 * otherwise.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Collections.Generic;

namespace GartaTix.FTU.Actions.Cyvelia.Configuration
{
    public class ClearCachedConfig : ActionDisplay, IRun
    {
        private const string KEY_CACHE_DIR = "CacheDirectory";

        private Dictionary<string, string> settings;
        private ALVATECConfig config;

        public ClearCachedConfig(ALVATECConfig configSetting, Dictionary<string, string> useSettings)
        {
            name = "Clear Cached Config";
            description = "Clears the CyveLia OnlineConfig folder (included in Clear CyveLia Cache). A new copy of the configuration files will be downloaded upon CyveLia startup.";
            settings = useSettings;
            config = configSetting;

            // Marquee and its real-time and 64-bit processes are closed first, so the config files
            // are not in use.
            closeProcess.Add("Marquee");
            closeProcess.Add("ALVATECRealTime");
            closeProcess.Add("Marquee_x64");
        }


        public ActionResult Run()
        {
            // Only the presence of the key is tested; its value is not passed on. ALVATECConfig
            // resolves the path itself.
            if (settings.ContainsKey(KEY_CACHE_DIR))
            {
                config.DeleteCacheOnlineConfigDir();
            }
            else
            {
                config.DeleteALVATECCacheOnlineConfigDir();
            }

            return ActionResult.Success;
        }
    }
}
