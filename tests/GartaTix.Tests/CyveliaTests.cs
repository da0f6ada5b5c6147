using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FTUTools.Windows;
using GartaTix.FTU.Configuration;
using GartaTix.FTU.FunctionGroup;
using GartaTix.FTU.Implementation;
using Microsoft.Win32;
using Xunit;

namespace GartaTix.Tests
{
    /// <summary>
    /// Actions of the CyveLia group, each run on a fresh Machine through the Advanced screen.
    /// </summary>
    public class CyveliaTests
    {
        [Fact]
        public void ClearCyveliaCacheEmptiesCachesButKeepsLogs()
        {
            using (var machine = new Machine())
            {
                // The loose files in the CyveLia folder and the top of the cache folder are
                // expected to go; cacheLog is expected to stay.
                var log = machine.WriteFile(@"CyveLia/old.log");
                var backup = machine.WriteFile(@"CyveLia/settings.bak");
                var config = machine.WriteFile(@"Cache/OnlineConfig/config.xml");
                var top = machine.WriteFile(@"Cache/session.dat");
                var cacheLog = machine.WriteFile(@"Cache/Logs/client.log");
                var workspace = machine.WriteFile(@"CyveLia/Cache/OnlineWorkspace/tabs.ini");

                Machine.RunAction("Clear CyveLia Cache", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.All(new[] { log, backup, config, top, workspace }, x => Assert.False(File.Exists(x), x));
                // The OnlineConfig folder itself must be removed, not just emptied.
                Assert.False(Directory.Exists(Path.GetDirectoryName(config)));
                Assert.True(File.Exists(cacheLog));
                // signon.fcr was written by the Machine constructor, and clearing the cache must
                // keep it.
                Assert.True(File.Exists(Path.Combine(machine.CyveliaDir, "signon.fcr")));
            }
        }

        [Fact]
        public void ResetWorkstationCredentialsRemovesSignonAndLogs()
        {
            using (var machine = new Machine())
            {
                var cacheLog = machine.WriteFile(@"Cache/Logs/client.log");
                // An unrelated file in the CyveLia folder must survive; only the signon files and
                // the Logs folder go.
                var keep = machine.WriteFile(@"CyveLia/readme.pdf");

                Machine.RunAction("Reset Workstation Credentials", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(File.Exists(Path.Combine(machine.CyveliaDir, "signon.fcr")));
                Assert.False(File.Exists(Path.Combine(machine.CyveliaDir, "signon.fid")));
                // The whole Logs folder under the cache is removed, not just its files.
                Assert.False(Directory.Exists(Path.GetDirectoryName(cacheLog)));
                Assert.True(File.Exists(keep));
            }
        }

        [Fact]
        public void ClearCachedConfigDeletesOnlineConfigOfTheConfiguredCache()
        {
            using (var machine = new Machine())
            {
                var config = machine.WriteFile(@"Cache/OnlineConfig/config.xml");
                Machine.RunAction("Clear Cached Config", out var action);
                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(Directory.Exists(Path.GetDirectoryName(config)));
            }
            // With no CacheDir value, the action is expected to use the CACHE folder inside the
            // CyveLia folder. The name is spelled in upper case, which matters on a case-sensitive
            // file system.
            using (var machine = new Machine(withCache: false))
            {
                var config = machine.WriteFile(@"CyveLia/CACHE/OnlineConfig/config.xml");
                Machine.RunAction("Clear Cached Config", out var action);
                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(Directory.Exists(Path.GetDirectoryName(config)));
            }
        }

        [Fact]
        public void ClearCachedWorkspaceDeletesOnlineWorkspace()
        {
            using (var machine = new Machine())
            {
                var workspace = machine.WriteFile(@"Cache/OnlineWorkspace/tabs.ini");
                var config = machine.WriteFile(@"Cache/OnlineConfig/config.xml");

                Machine.RunAction("Clear Cached Workspace", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(Directory.Exists(Path.GetDirectoryName(workspace)));
                // Clearing the workspace must leave OnlineConfig alone.
                Assert.True(File.Exists(config));
            }
        }

        [Fact]
        public void ClearCyveliaLogsDeletesLogsAndKeepsDumps()
        {
            using (var machine = new Machine())
            {
                var log = machine.WriteFile(@"Cache/Logs/client.log");
                var text = machine.WriteFile(@"Cache/Logs/trace.txt");
                var dump = machine.WriteFile(@"Cache/Logs/crash.dmp");

                Machine.RunAction("Clear CyveLia Logs", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(File.Exists(log));
                Assert.False(File.Exists(text));
                // .log and .txt files count as logs, while .dmp files are kept.
                Assert.True(File.Exists(dump));
            }
        }

        [Fact]
        public void ClearCyveliaCrashDumpsDeletesDumpsAndKeepsLogs()
        {
            using (var machine = new Machine())
            {
                var log = machine.WriteFile(@"Cache/Logs/client.log");
                var dump = machine.WriteFile(@"Cache/Logs/crash.dmp");

                Machine.RunAction("Clear CyveLia Crash Dumps", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(File.Exists(dump));
                Assert.True(File.Exists(log));
            }
        }

        [Theory]
        [InlineData("Start CyveLia With Blank Workspace", "-blank")]
        [InlineData("Start CyveLia With NoAutoLoad", "-noautoload")]
        public void StartCyveliaPassesItsArgument(string actionName, string argument)
        {
            using (var machine = new Machine())
            {
                var started = Path.Combine(machine.Root, "started.txt");
                // Marquee.exe is a shell script that records the arguments it was started with.
                script(machine, "Program/Marquee.exe", started);

                Machine.RunAction(actionName, out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                // The program is started without waiting for it, so the file is polled for up to
                // 10 seconds until it holds the argument.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(started) && File.ReadAllText(started).Trim() == argument, 10000));
            }
        }

        [Fact]
        public void RegisterFdswExeRunsItsRegistration()
        {
            using (var machine = new Machine())
            {
                var started = Path.Combine(machine.Root, "started.txt");
                script(machine, "Program/fdsw32.exe", started);

                Machine.RunAction("Register FDSW32.EXE", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                // The file is read without polling, so this passes only if the action waits for
                // the registration to exit.
                Assert.Equal("/regserver", File.ReadAllText(started).Trim());
            }
        }

        [Fact]
        public void ResetOfficeLiteCredentialsClearsItsFoldersOnlyWhenInstalled()
        {
            using (var machine = new Machine())
            {
                // This first run comes before InstallOfficeLite, so the add-in is absent and the
                // action must fail.
                var finished = Machine.RunAction("Reset Office Lite Add-in Credentials", out var action);
                Assert.Equal(ActionResult.Fail, action.Result);

                machine.InstallOfficeLite();
                var credentials = machine.WriteFile(@"OfficeLite/UserData/credentials.fea");
                var log = machine.WriteFile(@"OfficeLite/Logs/addin.log");
                var data = machine.WriteFile(@"OfficeLite/Cache/quotes.data");
                // Other files in UserData must survive; only credentials.fea and the Logs and
                // Cache contents go.
                var keep = machine.WriteFile(@"OfficeLite/UserData/layout.ini");

                Machine.RunAction("Reset Office Lite Add-in Credentials", out action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.All(new[] { credentials, log, data }, x => Assert.False(File.Exists(x), x));
                Assert.True(File.Exists(keep));
            }
        }

        [Fact]
        public void SetCacheFixedDiskMovesRemoteCacheToLocalAppData()
        {
            // The action writes into the real LocalApplicationData, outside Root, so Dispose will
            // not clean it up.
            var localCache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyveLia", "Marquee", "Cache");
            var createdRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyveLia");
            // Recorded so that only a CyveLia folder created by this test is deleted. A folder
            // that already existed is never touched.
            var existed = Directory.Exists(createdRoot);
            using (var machine = new Machine(withCache: false))
            {
                // A network path for CacheDir is what makes the action move the cache to a local
                // disk.
                machine.SetValues(Registry.CurrentUser, Machine.FileLocations, "CacheDir", @"\\fileserver\profiles\Cache");
                var loader = new ConfigurationLoader(Machine.LoadSettings());
                // The action is loaded through ConfigurationLoader with AdminPermissions and run
                // directly through IRun, not from the Advanced screen.
                var action = loader.LoadAllActions(new AdminPermissions())["CyveLia"].Single(x => x.Name == "Set CyveLia Cache to Fixed Disk");
                try
                {
                    Assert.Equal(ActionResult.Success, ((IRun)action).Run());

                    // The registry must now point at the local cache folder, and that folder must
                    // exist.
                    Assert.Equal(localCache, Registry.CurrentUser.OpenSubKey(Machine.FileLocations).GetValue("CacheDir"));
                    Assert.True(Directory.Exists(localCache));
                }
                finally
                {
                    if (!existed && Directory.Exists(createdRoot))
                    {
                        // Deletes the whole CyveLia folder under LocalApplicationData, not just
                        // the Cache folder.
                        Directory.Delete(createdRoot, true);
                    }
                }
            }
        }

        /// <summary>
        /// Mono's registry cannot hold the key named "//" that the action writes before the domains, so here the
        /// run ends there and only the fdstp2 protocol part is seen done.
        /// </summary>
        [Fact]
        public void AddTrustedSitesAddsProtocol()
        {
            using (var machine = new Machine())
            {
                const string internetSettings = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings";
                const string policies = @"SOFTWARE\Policies\Microsoft\Windows\CurrentVersion\Internet Settings";
                // Creates the user key and tracks the keys the action may create, so Dispose
                // removes whatever appears under either hive.
                machine.SetValues(Registry.CurrentUser, internetSettings);
                machine.Track(Registry.CurrentUser, policies);
                machine.Track(Registry.LocalMachine, internetSettings, policies,
                    @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Internet Settings", @"SOFTWARE\Wow6432Node\Policies\Microsoft\Windows\CurrentVersion\Internet Settings");

                Machine.RunAction("Add CyveLia to Trusted Sites", out var action);

                // Only the protocol default is checked.
                Assert.Equal(2, Registry.CurrentUser.OpenSubKey(internetSettings + @"\ZoneMap\ProtocolDefaults").GetValue("fdstp2"));
            }
        }

        [Fact]
        public void CreateWorkstationLogFailsWithoutDiagnosticsOrLogsFolder()
        {
            using (var machine = new Machine())
            {
                // The diagnostics program is looked for first, so its message comes before any
                // check of the Logs folder.
                var finished = Machine.RunAction("Create Workstation Log", out var action);
                Assert.Equal(ActionResult.Fail, action.Result);
                Assert.Contains("Unable to locate ALVATECDiagnostics.exe", finished.DisplayMessages);

                // Once the program exists, the missing Cache/Logs folder becomes the reason for
                // failure.
                machine.WriteFile(@"Program/ALVATECDiagnostics.exe");
                finished = Machine.RunAction("Create Workstation Log", out action);
                Assert.Equal(ActionResult.Fail, action.Result);
                Assert.Contains("Unable to locate Logs folder.", finished.DisplayMessages);
            }
            // Without a cache folder the Logs folder cannot be found either.
            using (var machine = new Machine(withCache: false))
            {
                machine.WriteFile(@"Program/ALVATECDiagnostics.exe");
                var finished = Machine.RunAction("Create Workstation Log", out var action);
                Assert.Equal(ActionResult.Fail, action.Result);
                Assert.Contains("Unable to locate Logs folder.", finished.DisplayMessages);
            }
        }

        [Fact]
        public void GeneralFixClearsUpdateFiles()
        {
            using (var machine = new Machine())
            {
                // OnlineComponents is removed from both the CyveLia folder and the cache folder.
                var components = machine.WriteFile(@"CyveLia/OnlineComponents/module.dll");
                var cached = machine.WriteFile(@"Cache/OnlineComponents/module.dll");

                Machine.RunAction("General Fix", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(Directory.Exists(Path.GetDirectoryName(components)));
                Assert.False(Directory.Exists(Path.GetDirectoryName(cached)));
            }
            using (var machine = new Machine(withCache: false))
            {
                var components = machine.WriteFile(@"CyveLia/OnlineComponents/module.dll");
                // Without a cache, OCDir names a separate components folder inside Root.
                machine.SetValues(Registry.CurrentUser, Machine.FileLocations, "OCDir", Directory.CreateDirectory(Path.Combine(machine.Root, "OC")).FullName);

                Machine.RunAction("General Fix", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(Directory.Exists(Path.GetDirectoryName(components)));
                // settings with the cache folder but no CyveLia folder run through
                new OnlineComponents(new Dictionary<string, string>() { { "CacheDirectory", machine.Root } }).DeleteOnlineComponents();
            }
        }

        /// <summary>
        /// Writes an executable script standing in for a CyveLia program: it writes its arguments to a file.
        /// </summary>
        private static void script(Machine machine, string relative, string argumentsFile)
        {
            // Needs /bin/sh. The script writes "$@" to the file, replacing any earlier contents.
            var path = machine.WriteFile(relative, "#!/bin/sh\necho \"$@\" > '" + argumentsFile + "'\n");
            // Waits for chmod so the script is executable before the action starts it.
            Process.Start("chmod", "+x '" + path + "'").WaitForExit();
        }
    }
}
