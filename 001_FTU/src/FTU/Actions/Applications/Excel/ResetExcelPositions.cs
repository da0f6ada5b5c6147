using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.FTU.Actions.Applications.Excel
{
    public class ResetExcelPositions : ActionDisplay, IRun
    {
        private MicrosoftExcel excel;

        public ResetExcelPositions(MicrosoftExcel excelFunctions)
        {
            name = "Reset Excel Dialog Positions";
            description = "Resets the screen positioning for the Smart Precedents and Dependents dialog.";
            excel = excelFunctions;
            closeProcess.Add("excel");
        }

        public ActionResult Run()
        {
            // && short-circuits: if the trace forms deletion returns false, the tracked form
            // entries are left alone and Fail is returned.
            if (!(excel.DeleteTraceFormsEntries() && excel.DeleteTrackedFormEntries()))
            {
                return ActionResult.Fail;
            }

            return ActionResult.Success;
        }
    }
}
