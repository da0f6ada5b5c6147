/*
 * This obsolete action creates a new ALVATECSafe on each Run, calls its EnableExecutable method,
 * and then returns Success.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;

namespace GartaTix.FTU.Actions.Cyvelia
{
    [System.Obsolete]
    public class EnableALVATECSafeExecutable : ActionDisplay, IRun
    {
        public EnableALVATECSafeExecutable()
        {
            name = "Enable ALVATEC Safe .exe";
        }


        public ActionResult Run()
        {
            var alvatecSafe = new ALVATECSafe();
            alvatecSafe.EnableExecutable();
            return ActionResult.Success;
        }
    }
}
