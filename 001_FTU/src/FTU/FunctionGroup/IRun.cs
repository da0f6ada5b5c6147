/*
 * Contract for something that runs and reports an ActionResult.
 */
namespace GartaTix.FTU.FunctionGroup
{
    public interface IRun
    {
        ActionResult Run();
    }
}
