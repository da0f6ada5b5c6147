using System.Collections.Generic;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.FTU.Actions.Applications.PowerPoint
{
    public class FixPowerPointAddIns : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;

        public FixPowerPointAddIns(MicrosoftOfficeApplication officeFunctions)
        {
            name = "Fix PowerPoint Add-Ins";
            description = "Enables disabled add-ins and ensures the CyveLia COM add-in is loaded.";
            office = officeFunctions;
            closeProcess.Add("PowerPnt");
        }

        public ActionResult Run()
        {
            // This is the same sequence as the Excel action without the type library checks.
            // Results are ignored, so Success is always returned.
            office.EnableDisabledApplicationItems(MicrosoftOffice.PowerPoint);
            office.CheckOfficeIntegrationSWP(MicrosoftOffice.PowerPoint);
            office.DeleteClickToRun(MicrosoftOffice.PowerPoint);
            office.DeleteRedundantLoadBehaviorKey(MicrosoftOffice.PowerPoint);
            office.EnableCOMLoadAddins(MicrosoftOffice.PowerPoint);
            office.SetupCOMLoadAddins(MicrosoftOffice.PowerPoint);
            // Only files matching "*.pcb*" are deleted as PowerPoint templates.
            var templateFile = new List<string>() { "*.pcb*" };
            office.DeleteTemplates(MicrosoftOffice.PowerPoint, templateFile);
            office.DeleteSecurityItems(MicrosoftOffice.PowerPoint);

            return ActionResult.Success;
        }
    }
}
