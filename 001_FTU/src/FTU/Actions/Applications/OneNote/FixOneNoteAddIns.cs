using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Office;
using FTUTools.WindowsRegistry;
using Microsoft.Win32;

namespace GartaTix.FTU.Actions.Applications.OneNote
{
    public class FixOneNoteAddIns : ActionDisplay, IRun
    {
        private MicrosoftOfficeApplication office;
        private MicrosoftOneNote oneNote;

        public FixOneNoteAddIns(MicrosoftOfficeApplication officeFunctions, MicrosoftOneNote oneNoteApp)
        {
            name = "Fix OneNote Add-Ins";
            description = "Enables disabled add-ins and ensures the CyveLia COM add-in is loaded.";
            office = officeFunctions;
            oneNote = oneNoteApp;
            closeProcess.Add("OneNote");
        }

        public ActionResult Run()
        {
            office.EnableDisabledApplicationItems(MicrosoftOffice.OneNote);
            office.CheckOfficeIntegrationSWP(MicrosoftOffice.OneNote);
            // Click-to-run entries are removed by explicit version string, 15.0 and 16.0, instead
            // of through the MicrosoftOffice value.
            oneNote.DeleteClickToRun("15.0");
            oneNote.DeleteClickToRun("16.0");
            office.DeleteRedundantLoadBehaviorKey(oneNote.LoadBehaviorKey);
            // Enabling is repeated for three registry accesses: current user, local machine, and
            // local machine again with false as the second argument.
            office.EnableCOMLoadAddins(oneNote.LoadBehaviorKey, new RegistryAccess(Registry.CurrentUser));
            office.EnableCOMLoadAddins(oneNote.LoadBehaviorKey, new RegistryAccess(Registry.LocalMachine));
            office.EnableCOMLoadAddins(oneNote.LoadBehaviorKey, new RegistryAccess(Registry.LocalMachine, false));
            // Setup is done only through the two local machine accesses, not through the current
            // user.
            office.SetupCOMLoadAddins(MicrosoftOffice.OneNote, oneNote.SetupKey, new RegistryAccess(Registry.LocalMachine));
            office.SetupCOMLoadAddins(MicrosoftOffice.OneNote, oneNote.SetupKey, new RegistryAccess(Registry.LocalMachine, false));
            office.DeleteSecurityItems(MicrosoftOffice.OneNote, oneNote.UnformattedInstallRootKey);

            // No step's result is checked.
            return ActionResult.Success;
        }
    }
}
