using System.Collections.Generic;
using System.Linq;
using FTUTools.Windows;
using FTUTools.WindowsRegistry;
using GartaTix.Application;
using GartaTix.Application.Configuration.Loaders;
using GartaTix.FTU.Configuration;
using GartaTix.FTU.Configuration.Data;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using GartaTix.FTU.Implementation.Network;
using Microsoft.Win32;
using Xunit;

namespace GartaTix.Tests
{
    /// <summary>
    /// Each test builds the state it needs inside a Machine and disposes it, so the registry and
    /// file state of one test never carries into the next.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void SymbolWaitsForItsReferenceAndMissingValuesAreDropped()
        {
            using (var machine = new Machine())
            {
                // The third argument names the symbol this one depends on in brackets, and the
                // fourth is the value looked up under that key.
                var symbol = new UnresolvedRegistrySymbol("CyveliaDirectory", "Search", "[FileLocations]", "CyveLiaDir");
                var table = new Dictionary<string, string>();
                // Resolve reports false and adds nothing while the referenced FileLocations entry
                // is absent, so resolution can be retried once dependencies are known.
                Assert.False(symbol.Resolve(table));
                table["FileLocations"] = Machine.FileLocations;
                // Once the reference is in the table, the resolved value is written back into the
                // same table under the symbol's own name.
                Assert.True(symbol.Resolve(table));
                Assert.Equal(machine.CyveliaDir, table["CyveliaDirectory"]);

                CheckExcelAddin.CheckBothWorkstationAndOfficeLiteInstalled();
                var directory = new SettingsLoader().Loaded()["Directory"];
                Assert.Equal(machine.CyveliaDir, directory["CyveliaDirectory"]);
                // No MarqueeDir value exists on this machine, so the key is left out entirely
                // rather than stored with an empty value.
                Assert.False(directory.ContainsKey("MarqueeDirectory"));
            }
        }

        [Fact]
        public void SearchReadsCurrentUserThen32BitThenNativeMachine()
        {
            using (var machine = new Machine())
            {
                var symbol = new UnresolvedRegistrySymbol("MarqueeDirectory", "Search", "[FileLocations]", "MarqueeDir");
                var table = new Dictionary<string, string>() { { "FileLocations", Machine.FileLocations } };
                // Values are written from the lowest to the highest priority, so each Resolve
                // shows that the newly written location beats the ones already present.
                machine.SetValues(Registry.LocalMachine, Machine.FileLocations, "MarqueeDir", "native");
                symbol.Resolve(table);
                Assert.Equal("native", table["MarqueeDirectory"]);

                machine.SetValues(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\CyveLia\File Locations", "MarqueeDir", "32-bit");
                // Resolve overwrites the entry it set earlier, so the same table can be resolved
                // again after the registry changes.
                symbol.Resolve(table);
                Assert.Equal("32-bit", table["MarqueeDirectory"]);

                machine.SetValues(Registry.CurrentUser, Machine.FileLocations, "MarqueeDir", "user");
                symbol.Resolve(table);
                Assert.Equal("user", table["MarqueeDirectory"]);
            }
        }

        [Fact]
        public void SettingsFactoryScopesToTheNamedSets()
        {
            using (var machine = new Machine())
            {
                var factory = Machine.LoadSettings();

                // Only the General set is requested; Equal on the key sequence also checks that
                // the keys come back in this order.
                var general = factory.CreateSettings(new[] { "General" }).AccessSettings();
                Assert.Equal(new[] { "Serial", "Username", "CyveliaNetID", "UploadServer", "UploadVersion" }, general.Keys);
                // Unlike the scoped call, this includes keys from every set, such as dispatcher
                // entries and certificate names.
                var all = factory.CreateAllSettings().AccessSettings();
                Assert.Equal(Machine.User, all["Username"]);
                Assert.Equal(machine.CacheDir, all["CacheDirectory"]);
                Assert.Contains("Dispatcher:INET", all.Keys);
                Assert.Contains("Thawte_SSL_CA", all.Keys);
            }
        }

        [Fact]
        public void ActionOrderPutsIssueFixesAndTestFirst()
        {
            // The groups are deliberately listed out of the expected order, and their lists are
            // empty, so only the mapper's ordering is under test.
            var groups = new[] { "Computer", "Test", "Applications", "Issue Fixes" }.ToDictionary(x => x, x => new List<ActionDisplay>());

            var nodes = new ActionsMapper().MapToActionNodes(groups);

            // Issue Fixes and Test are moved to the front; the other two keep the order the
            // dictionary yields them, Computer before Applications.
            Assert.Equal(new[] { "Issue Fixes", "Test", "Computer", "Applications" }, nodes.Select(x => x.Description));
        }

        [Fact]
        public void CatalogueDisablesActionsTheUserCannotRun()
        {
            using (var machine = new Machine())
            {
                var loader = new ConfigurationLoader(Machine.LoadSettings());

                // Without admin rights, exactly these four actions are disabled, in this order.
                var nonAdmin = loader.LoadAllActions(new Permissions(admin: false, elevated: false)).Values.SelectMany(x => x).ToList();
                Assert.Equal(new[] { "Register FDSW32.EXE", "Install Required Certificates", "Increase GDI Limit", "Increase WinXP 32-bit Heap" },
                    nonAdmin.Where(x => !x.Enabled).Select(x => x.Name));

                // Even with admin and elevation, the two start actions are disabled, so Enabled
                // does not simply follow admin rights.
                var elevated = loader.LoadAllActions(new Permissions(admin: true, elevated: true)).Values.SelectMany(x => x).ToList();
                Assert.Equal(new[] { "Start CyveLia With Blank Workspace", "Start CyveLia With NoAutoLoad" },
                    elevated.Where(x => !x.Enabled).Select(x => x.Name));
            }
        }

        [Fact]
        public void CacheFolderStatusTellsWhereTheCacheIs()
        {
            // A missing CacheDirectory is reported as PREVIOUS_CONFIG, not as an error.
            Assert.Equal(CacheStatus.PREVIOUS_CONFIG, new CacheFolder(new Dictionary<string, string>()).CacheFolderStatus());
            // A UNC share path counts as not local.
            Assert.Equal(CacheStatus.NOT_LOCAL, new CacheFolder(new Dictionary<string, string>() { { "CacheDirectory", @"\\fileserver\profiles\Cache" } }).CacheFolderStatus());
            Assert.Equal(CacheStatus.ALREADY_LOCAL, new CacheFolder(new Dictionary<string, string>() { { "CacheDirectory", System.IO.Path.GetTempPath() } }).CacheFolderStatus());
        }

        [Fact]
        public void RegistryAccessFindsTheMachineKeyItCreatedInTheSameView()
        {
            using (var machine = new Machine())
            {
                const string key = @"SOFTWARE\CyveLia\FTU Test";
                // The Wow6432Node form of the key below is handed to the Machine as well, since a
                // write to HKLM SOFTWARE can land there under 32-bit registry redirection.
                machine.Track(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\CyveLia\FTU Test");
                var access = new RegistryAccess(Registry.LocalMachine);
                // The key must be absent first; otherwise the later True would prove nothing about
                // CreateSubKey.
                Assert.False(access.ExistsSubKey(key));
                access.CreateSubKey(key);
                Assert.True(access.ExistsSubKey(key));
            }
        }

        [Fact]
        public void DispatcherModulesAreEqualOnlyWithTheSameDnsServers()
        {
            var comparer = new DispatcherModuleEqualityComparer();
            var one = new DispatcherModule("RT1", "local", "rt.example", 16672, new List<string>() { "dns1.example" });
            var two = new DispatcherModule("RT1", "local", "rt.example", 16672, new List<string>() { "dns1.example", "dns2.example" });
            // One server list is contained in the other, yet the modules are unequal in both
            // directions, so a subset does not count as a match.
            Assert.False(comparer.Equals(one, two));
            Assert.False(comparer.Equals(two, one));
            // The same servers in a different order compare equal.
            Assert.True(comparer.Equals(two, new DispatcherModule("RT1", "local", "rt.example", 16672, new List<string>() { "dns2.example", "dns1.example" })));
        }

        /// <summary>
        /// The permissions of another user than the one running the tests (root, an administrator, not elevated through UAC).
        /// </summary>
        private class Permissions : AdminPermissions
        {
            private readonly bool admin;
            private readonly bool elevated;

            public Permissions(bool admin, bool elevated)
            {
                this.admin = admin;
                this.elevated = elevated;
            }

            /// <summary>
            /// Returns the value fixed at construction, independent of the account running the
            /// tests.
            /// </summary>
            public override bool IsAdmin() => admin;

            public override bool IsUserUACAdmin() => elevated;
        }
    }
}
