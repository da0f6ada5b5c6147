using System.Collections.Generic;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.FTU.Actions.Applications.Outlook
{
    public class FixOutlookAddIns : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;

        public FixOutlookAddIns(MicrosoftOfficeApplication officeFunctions)
        {
            office = officeFunctions;
            name = "Fix Outlook Add-Ins";
            description = "Enables disabled add-ins and ensures the CyveLia COM add-in is loaded.";
            closeProcess.Add("Outlook");
        }

        public ActionResult Run()
        {
            office.EnableDisabledApplicationItems(MicrosoftOffice.Outlook);
            office.CheckOfficeIntegrationSWP(MicrosoftOffice.Outlook);
            office.DeleteClickToRun(MicrosoftOffice.Outlook);
            office.DeleteRedundantLoadBehaviorKey(MicrosoftOffice.Outlook);
            // Here setup runs before template deletion and before EnableCOMLoadAddins, an order
            // that differs from the Excel and PowerPoint actions.
            office.SetupCOMLoadAddins(MicrosoftOffice.Outlook);
            // Only .dat files are matched for Outlook.
            var templateFile = new List<string>() { "*.dat" };
            office.DeleteTemplates(MicrosoftOffice.Outlook, templateFile);
            office.EnableCOMLoadAddins(MicrosoftOffice.Outlook);
            office.DeleteSecurityItems(MicrosoftOffice.Outlook);
            // Of these add-in actions, FixVersions is called only for Outlook.
            office.FixVersions(MicrosoftOffice.Outlook);
            return ActionResult.Success;
        }
    }
}
