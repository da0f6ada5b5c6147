using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.FTU.Actions.Cyvelia
{
    /// <summary>
    /// Delegates entirely to the Marquee initialization files and always reports Success.
    /// </summary>
    [System.Obsolete]
    public class DisableRTApps : IRun
    {
        private MarqueeInitializationFiles marqueeIni;

        /// <param name="marquee"></param>
        public DisableRTApps(MarqueeInitializationFiles marquee)
        {
            marqueeIni = marquee;
        }


        /// <summary>
        /// Executes the specific action required when passed to the action manager by the controller.
        /// </summary>  
        public ActionResult Run()
        {
            marqueeIni.DisableRTApps();

            return ActionResult.Success;
        }
    }
}
