/*
 * Display-only action entry that sets its shown name and defines no Run method of its own.
 */
namespace GartaTix.FTU.Actions.NetworkDiagnosis
{
    using GartaTix.FTU.FunctionGroup;
    internal class CyveliaWorkstation : ActionDisplay
    {
        public CyveliaWorkstation()
        {
            this.name = "Cyvelia Workstation";
        }
    }
}
