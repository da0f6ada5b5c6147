/*
 * Clears the cached OnlineWorkspace folder through the injected OnlineWorkspace object. It targets
 * the per-user cache when the settings contain CacheDirectory, and the folder under the CyveLia
 * directory otherwise.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Collections.Generic;

namespace GartaTix.FTU.Actions.Cyvelia.Workspace
{
    public class ClearCachedWorkspace : ActionDisplay, IRun
    {
        private const string KEY_CACHE_DIR = "CacheDirectory";

        private OnlineWorkspace onlineWorkspace;
        private Dictionary<string, string> settings;

        public ClearCachedWorkspace(OnlineWorkspace ows, Dictionary<string, string> useSettings)
        {
            name = "Clear Cached Workspace";
            description = "Clears the CyveLia OnlineWorkspace folder (included in Clear CyveLia Cache). The latest saved copy of your workspace will be downloaded upon CyveLia startup.";
            onlineWorkspace = ows;
            settings = useSettings;

            // Only the Marquee processes are closed, which keeps the workspace files from being in
            // use.
            closeProcess.Add("Marquee");
            closeProcess.Add("Marquee_x64");
        }


        public ActionResult Run()
        {
            // Only the key's presence matters here; OnlineWorkspace works out the actual path.
            if (settings.ContainsKey(KEY_CACHE_DIR))
            {
                onlineWorkspace.ResetCacheOnlineWorkspace();
            }
            else
            {
                onlineWorkspace.ResetALVATEC_CacheOnlineWorkspace();
            }

            return ActionResult.Success;
        }
    }
}
