/*
 * This obsolete action resets proxy settings through a new ProxySettings object on each Run, and
 * then reports success.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.FTU.Actions.Cyvelia
{
    [System.Obsolete]
    public class ResetProxy : ActionDisplay, IRun
    {

        public ResetProxy()
        {
            name = "Reset Proxy";
        }


        public ActionResult Run()
        {
            var pxSettings = new ProxySettings();

            pxSettings.ResetSettings();

            return ActionResult.Success;
        }
    }
}
