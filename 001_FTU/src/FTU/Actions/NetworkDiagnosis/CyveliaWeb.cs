/*
 * Display-only action entry that sets its shown name and defines no Run method.
 */
namespace GartaTix.FTU.Actions.NetworkDiagnosis
{
    using GartaTix.FTU.FunctionGroup;
    internal class CyveliaWeb : ActionDisplay
    {
        public CyveliaWeb()
        {
            this.name = "Cyvelia Web";
        }
    }
}
