using FTUTools.Windows;
using GartaTix.Actions;
using GartaTix.Actions.Computer;
using GartaTix.Actions.Cyvelia;
using GartaTix.Actions.CyveliaMessenger;
using GartaTix.FTU.Actions.Applications.Excel;
using GartaTix.FTU.Actions.Applications.Office;
using GartaTix.FTU.Actions.Applications.OneNote;
using GartaTix.FTU.Actions.Applications.Outlook;
using GartaTix.FTU.Actions.Applications.PowerPoint;
using GartaTix.FTU.Actions.Applications.Word;
using GartaTix.FTU.Actions.BatchFixes;
using GartaTix.FTU.Actions.Computer;
using GartaTix.FTU.Actions.Cyvelia;
using GartaTix.FTU.Actions.Cyvelia.Configuration;
using GartaTix.FTU.Actions.Cyvelia.Workspace;
using GartaTix.FTU.Actions.CyveliaMessenger;
using GartaTix.FTU.Actions.Network;
using GartaTix.FTU.Actions.NetworkDiagnosis;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using GartaTix.FTU.Implementation.Network;
using GartaTix.FTU.Implementation.Office;
using GartaTix.Implementation;
using System.Collections.Generic;
using System.Linq;

namespace GartaTix.FTU.Configuration
{
    /// <summary>
    /// Builds the catalogue of actions, grouped for display, with the implementation and settings each one needs
    /// </summary>
    public class ConfigurationLoader
    {
        private SettingsFactory factory;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="settingsFactory">Source of the settings handed to the actions</param>
        public ConfigurationLoader(SettingsFactory settingsFactory)
        {
            factory = settingsFactory;
        }

        /// <summary>
        /// Loads the actions of every group but the high risk ones
        /// </summary>
        /// <param name="permissions">Permissions of the current user, disabling the actions it cannot run</param>
        /// <returns>Group name and its actions</returns>
        public Dictionary<string, List<ActionDisplay>> LoadAllActions(AdminPermissions permissions)
        {
            // Each call builds settings from the named usage sets. The dispatcher settings combine
            // the Dispatcher and General sets.
            var directory = factory.CreateSettings(new string[] { "Directory" }).AccessSettings();
            var general = factory.CreateSettings(new string[] { "General" }).AccessSettings();
            var dispatcher = factory.CreateSettings(new string[] { "Dispatcher", "General" }).AccessSettings();
            var certificate = factory.CreateSettings(new string[] { "Certificate" }).AccessSettings();

            // Each of these instances is handed to several actions below, which share it.
            var clientHTTP = new ALVATECClientHTTP();
            var clientFiles = new ALVATECClientFiles(directory);
            var office = new MicrosoftOfficeApplication(directory);
            var excel = new MicrosoftExcel(directory);

            // Keys are the group names. The initializer uses Add, so a repeated group name throws.
            var actions = new Dictionary<string, List<ActionDisplay>>()
            {
                { "Issue Fixes", new List<ActionDisplay>()
                    {
                        new GeneralFix(new ResetOnlineComponents(new OnlineComponents(directory))),
                    }
                },
                { "Test", new List<ActionDisplay>()
                    {
                        new TestACServers(new ALVATECConnectivity(general)),
                        new TestRTServers(new CentralDispatcher(dispatcher), clientHTTP),
                        new TestConduitServers(clientHTTP),
                        new TestClientHTTP(clientHTTP),
                        new TestMDSConnectivity(),
                        new TestFTPconnectivity(),
                        new TestSFTPconnectivity(),
                        new TestOfficeLiteAddinConnectivity(),
                    }
                },
                { "CyveLia", new List<ActionDisplay>()
                    {
                        new ClearCyveliaCache(clientFiles, directory),
                        new ClearCachedConfig(new ALVATECConfig(directory), directory),
                        new ClearCachedWorkspace(new OnlineWorkspace(directory), directory),
                        new ClearCyveLiaLogs(clientFiles, directory),
                        new ClearCyveLiaCrashDumps(clientFiles, directory),
                        new EndCyveLiaProcesses(),
                        new StartWithBlankWorkspace(directory),
                        new StartWithNoAutoLoad(directory),
                        new ResetCredentials(clientFiles, directory),
                        new ResetCredentialsOfficeLite(clientFiles),
                        new SetCacheFixedDisk(new CacheFolder(directory)),
                        new AddCyveLiaTrustedSites(new ALVATECNetworkSettings()),
                        new RegisterFdswExe(new FileRegister(directory)),
                        new GenerateAtlasLog(directory),
                    }
                },
                { "Applications", new List<ActionDisplay>()
                    {
                        new FixExcelAddIns(office, excel),
                        new ResetExcelPositions(excel),
                        new FixWordAddIns(office, new MicrosoftWord()),
                        new FixPowerPointAddIns(office),
                        new FixOutlookAddIns(office),
                        new FixOneNoteAddIns(office, new MicrosoftOneNote()),
                        new EnablePSTOutlook(office),
                        new DisableHyperlinkWarnings(office),
                        new DisableAdobeReaderProtection(new AdobeReader()),
                    }
                },
                { "Computer", new List<ActionDisplay>()
                    {
                        new InstallCerts(new Certificates(certificate)),
                        new IncreaseGDILimit(new GDIObjects()),
                        new RepairHeapSize(),
                    }
                },
                { "Instant Messenger", new List<ActionDisplay>()
                    {
                        new EndInstantMessengerProcess(),
                        new ResetInstantMessengerCredentials(new IMClientFiles(directory), directory),
                    }
                },
            };

            // Actions are returned even when disabled, so the catalogue size does not depend on
            // permissions.
            return applyPermissions(actions, permissions);
        }

        /// <summary>
        /// Loads the high risk actions as one group
        /// </summary>
        /// <param name="permissions">Permissions of the current user, disabling the actions it cannot run</param>
        /// <returns>Group name and its actions</returns>
        public Dictionary<string, List<ActionDisplay>> LoadHighRiskActions(AdminPermissions permissions)
        {
            // High risk actions need only the Directory settings.
            var directory = factory.CreateSettings(new string[] { "Directory" }).AccessSettings();

            var actions = new Dictionary<string, List<ActionDisplay>>()
            {
                { "High Risk", new List<ActionDisplay>()
                    {
                        new EnableExcelAutoHotfix(new MicrosoftExcel(directory)),
                        new ResetOnlineComponents(new OnlineComponents(directory)),
                    }
                },
            };

            return applyPermissions(actions, permissions);
        }

        /// <summary>
        /// Disables the actions that need an administrator for a non-admin, and those that cannot run elevated for an elevated user
        /// </summary>
        /// <param name="actions">Grouped actions</param>
        /// <param name="permissions">Permissions of the current user</param>
        /// <returns>The same grouped actions</returns>
        private Dictionary<string, List<ActionDisplay>> applyPermissions(Dictionary<string, List<ActionDisplay>> actions, AdminPermissions permissions)
        {
            // Permissions are queried once per load, not once per action.
            var isAdmin = permissions.IsAdmin();
            var isUACAdmin = permissions.IsUserUACAdmin();
            foreach (var action in actions.Values.SelectMany(x => x))
            {
                // Disables actions that need an administrator when the user is not one, and
                // NotUACAdmin actions when the user is a UAC admin. Enabled is never set to true
                // here, so an earlier disable stays.
                if ((action.AdminNeeded && !isAdmin) || (action.NotUACAdmin && isUACAdmin))
                {
                    action.Enabled = false;
                }
            }
            return actions;
        }
    }
}
