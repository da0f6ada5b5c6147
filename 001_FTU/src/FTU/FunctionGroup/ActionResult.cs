/*
 * Outcome of running an action; NotRun is the zero default.
 */
namespace GartaTix.FTU.FunctionGroup
{
    public enum ActionResult
    {
        NotRun = 0,
        Success = 1,
        Fail = 2
    }
}
