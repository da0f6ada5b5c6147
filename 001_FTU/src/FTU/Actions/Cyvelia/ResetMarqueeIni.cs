using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using System.Collections.Generic;

namespace GartaTix.FTU.Actions.Cyvelia
{
    [System.Obsolete]
    public class ResetMarqueeIni : ActionDisplay, IRun
    {
        private Dictionary<string, string> settings;
        private MarqueeInitializationFiles marqueeIni;

        /// <summary>
        /// Sets name to listed action and sets marqueeIni object
        /// </summary> 
        public ResetMarqueeIni(MarqueeInitializationFiles mrqFiles, Dictionary<string, string> useSettings)
        {
            marqueeIni = mrqFiles;
            settings = useSettings;
            name = "Reset Marquee Initialization";
        }

        /// <summary>
        /// Executes the specific action required when passed to the action manager by the controller.
        /// </summary>  
        public ActionResult Run()
        {
            // The key's presence, not its value, picks which workspace ini is reset; without it,
            // the ALVATEC variant is used. Always reports Success.
            if (settings.ContainsKey("CacheDirectory"))
            {
                marqueeIni.ResetCacheOnlineWorkspaceIni();
            }
            else
            {
                marqueeIni.ResetALVATECCacheOnlineWorkspaceIni();
            }
            return ActionResult.Success;
        }
    }
}
