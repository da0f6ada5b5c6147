/*
 * Registers CyveLia domains as trusted sites. It first sets the fdstp2 keys and then applies the
 * trusted-site setup to several registry roots through the injected ALVATECNetworkSettings.
 */
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation.Network;
using FTUTools.WindowsRegistry;
using Microsoft.Win32;

namespace GartaTix.FTU.Actions.Cyvelia
{
    public class AddCyveLiaTrustedSites : ActionDisplay, IRun
    {
        private ALVATECNetworkSettings network;

        public AddCyveLiaTrustedSites(ALVATECNetworkSettings networkSettings)
        {
            name = "Add CyveLia to Trusted Sites";
            description = "Adds CyveLia domains and fdstp2:// to Trusted Sites. Note: Typically needed to use CyveLia Connect.";
            network = networkSettings;
        }


        /// <summary>
        /// Executes action
        /// </summary> 
        public ActionResult Run()
        {
            network.SetFDSTP2Keys();
            // The setup runs for the current user and twice for the local machine. The second
            // local-machine pass passes an extra false flag to RegistryAccess. Run returns Success
            // without inspecting any of these calls.
            network.SetupTrustedSites(new RegistryAccess(Registry.CurrentUser));
            network.SetupTrustedSites(new RegistryAccess(Registry.LocalMachine));
            network.SetupTrustedSites(new RegistryAccess(Registry.LocalMachine, false));
            return ActionResult.Success;
        }
    }
}
