/*
 * Obsolete action that sets a network MTU of 1300 on all adapters through a new NetworkMTU
 * instance.
 */
using System;

namespace GartaTix.Actions.Computer
{
    using FTU.FunctionGroup;
    using GartaTix.Implementation;

    [Obsolete]
    public class SetRecommendedMTU : ActionDisplay, IRun
    {
        public SetRecommendedMTU()
        {
            name = "Set Recommended Network MTU";
        }

        public ActionResult Run()
        {
            NetworkMTU networkMTU = new NetworkMTU();
            networkMTU.SetMTUAllAdapters(1300);

            // Success is returned without checking what SetMTUAllAdapters did.
            return ActionResult.Success;
        }
    }
}
