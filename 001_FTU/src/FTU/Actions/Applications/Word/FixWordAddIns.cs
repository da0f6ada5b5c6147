using System.Collections.Generic;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;

namespace GartaTix.FTU.Actions.Applications.Word
{
    /// <summary>
    /// Repairs Word add-in state. Winword is listed in closeProcess.
    /// </summary>
    public class FixWordAddIns : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;
        private MicrosoftWord word;

        public FixWordAddIns(MicrosoftOfficeApplication officeFunctions, MicrosoftWord wordApp)
        {
            office = officeFunctions;
            word = wordApp;
            name = "Fix Word Add-Ins";
            description = "Enables disabled add-ins and ensures the CyveLia COM add-in is loaded.";
            closeProcess.Add("winword");
        }

        public ActionResult Run()
        {
            // These steps always run in this fixed order. The action reports Success once all of
            // them return without throwing.
            office.EnableDisabledApplicationItems(MicrosoftOffice.Word);
            office.CheckOfficeIntegrationSWP(MicrosoftOffice.Word);
            // The patterns go to DeleteTemplates together with the Templates folder name and the
            // Word member's name.
            var templateFile = new List<string>() { "*Normal.dot*", "*Normal11.dot*", "*Normal.dotm*" };
            office.DeleteClickToRun(MicrosoftOffice.Word);
            office.DeleteRedundantLoadBehaviorKey(MicrosoftOffice.Word);
            office.EnableCOMLoadAddins(MicrosoftOffice.Word);
            office.SetupCOMLoadAddins(MicrosoftOffice.Word);
            office.DeleteTemplates("Templates", MicrosoftOffice.Word.ToString(), templateFile);
            office.DeleteSecurityItems(MicrosoftOffice.Word);
            word.DeleteACLIB();
            return ActionResult.Success;
        }
    }
}
