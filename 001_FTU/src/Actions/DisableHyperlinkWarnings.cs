using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.Actions
{
    /// <summary>
    /// No processes are listed to close before this action runs.
    /// </summary>
    public class DisableHyperlinkWarnings : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;
        public DisableHyperlinkWarnings(MicrosoftOfficeApplication officeFunctions)
        {
            name = "Disable MS Office Hyperlink Warnings";
            description = "Disables hyperlink warning messages in Microsoft Office applications.";
            office = officeFunctions;
        }

        public ActionResult Run()
        {
            office.DisableOfficeHyperlinkWarnings();
            // Success is reported unconditionally, because the Office call returns nothing that is
            // checked here.
            return ActionResult.Success;
        }
    }
}
