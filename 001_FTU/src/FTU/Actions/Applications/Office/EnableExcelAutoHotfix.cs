using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.FTU.Actions.Applications.Office
{
    /// <summary>
    /// Listed only in the High Risk group. Excel is listed in closeProcess.
    /// </summary>
    public class EnableExcelAutoHotfix : ActionDisplay, IRun
    {
        private MicrosoftExcel excel;

        public EnableExcelAutoHotfix(MicrosoftExcel excelFunctions)
        {
            excel = excelFunctions;
            name = "Enable Excel Automation Hotfix";
            description = "Warning: The Excel Automation Hotfix (KB320058) is not compatible with CyveLia Partners. If you use CyveLia Partners please do not use this CyveLia Troubleshooting option. For more information contact partnerssupport@vendor.example.";
            closeProcess.Add("excel");
        }

        public ActionResult Run()
        {
            // Success is reported whenever EnableAutomation returns without throwing.
            excel.EnableAutomation();
            return ActionResult.Success;
        }
    }
}
