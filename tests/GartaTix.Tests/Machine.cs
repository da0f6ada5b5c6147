using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GartaTix.Application;
using GartaTix.Application.Configuration.Loaders;
using GartaTix.FTU.Configuration;
using GartaTix.FTU.FunctionGroup;
using GartaTix.MVVM.ViewModel;
using GartaTix.MVVM.ViewModel.Run;
using log4net.Config;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GartaTix.Tests
{
    /// <summary>
    /// A CyveLia Workstation installed in temporary folders and the registry, removed again on Dispose.
    /// </summary>
    public sealed class Machine : IDisposable
    {
        /// <summary>
        /// User and Serial go into signon.fcr and NetId into signon.fid, so tests can match them.
        /// </summary>
        public const string User = "jdoe";
        public const string Serial = "123456";
        public const string NetId = "jdoe@cyvelia.net";
        /// <summary>
        /// The key under the current user that names the program's folders.
        /// </summary>
        public const string FileLocations = @"SOFTWARE\CyveLia\File Locations";

        /// <summary>
        /// Static and not locked. Test parallelisation is off for the assembly, so constructors
        /// never run at the same time.
        /// </summary>
        private static bool logConfigured;
        private readonly string desktopLog;
        private readonly List<Tuple<RegistryKey, string>> createdKeys = new List<Tuple<RegistryKey, string>>();

        /// <summary>
        /// A new folder for each instance; Dispose deletes it with everything in it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ftu-" + Guid.NewGuid().ToString("N"));
        public string CyveliaDir => Path.Combine(Root, "CyveLia");
        public string CacheDir => Path.Combine(Root, "Cache");
        public string ProgramDir => Path.Combine(Root, "Program");

        /// <summary>
        /// Installs the Workstation; signon files name the user unless withSignon is false.
        /// </summary>
        public Machine(bool withCache = true, bool withSignon = true)
        {
            if (!logConfigured)
            {
                XmlConfigurator.Configure(new MemoryStream(Properties.Resources.App));
                logConfigured = true;
            }
            Directory.CreateDirectory(CyveliaDir);
            Directory.CreateDirectory(ProgramDir);
            // SetValues tracks the key, so Dispose removes it if this call created it.
            var locations = SetValues(Registry.CurrentUser, FileLocations, "CyveLiaDir", CyveliaDir, "ProgramDir", ProgramDir);
            if (withCache)
            {
                Directory.CreateDirectory(CacheDir);
                locations.SetValue("CacheDir", CacheDir);
            }
            else
            {
                // The key may already exist with a CacheDir value, so it is removed explicitly;
                // false means no error if it is absent.
                locations.DeleteValue("CacheDir", false);
                // without a cache folder the program logs to the desktop
                var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The FTU folder on the desktop, or the desktop path itself when the desktop does
                // not exist.
                desktopLog = Directory.Exists(desktop) ? Path.Combine(desktop, "FTU") : desktop;
                // Set to null if the folder is already there, so Dispose deletes only a folder
                // that appeared during the test.
                desktopLog = Directory.Exists(desktopLog) ? null : desktopLog;
            }
            SetValues(Registry.CurrentUser, @"SOFTWARE\CyveLia\Setup", "MSI_PROD_CODE", "{00000000-FTU-TEST}");
            if (withSignon)
            {
                // A JSON object with username and serial_number, e.g.
                // {"username":"jdoe","serial_number":"123456"}.
                File.WriteAllText(Path.Combine(CyveliaDir, "signon.fcr"), "{\"username\":\"" + User + "\",\"serial_number\":\"" + Serial + "\"}");
                File.WriteAllText(Path.Combine(CyveliaDir, "signon.fid"), NetId + "\n");
            }
        }

        /// <summary>
        /// Creates the key (removed on Dispose) and sets name/value pairs in it.
        /// </summary>
        public RegistryKey SetValues(RegistryKey hive, string key, params object[] namesAndValues)
        {
            // Must come before CreateSubKey; once the key exists, Track finds no missing part and
            // nothing would be removed.
            Track(hive, key);
            var created = hive.CreateSubKey(key);
            // Names and values alternate. An odd count throws at the last name, and a name that is
            // not a string throws on the cast.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                created.SetValue((string)namesAndValues[i], namesAndValues[i + 1]);
            }
            return created;
        }

        /// <summary>
        /// Removes on Dispose the first missing key on the path of each key (keys the program will create).
        /// </summary>
        public void Track(RegistryKey hive, params string[] keys)
        {
            foreach (var key in keys)
            {
                var parts = key.Split('\\');
                // For "A\B\C" where only A exists, this records "A\B", and deleting that tree
                // takes C with it. If every part exists, nothing is recorded and the key is kept.
                var missing = Enumerable.Range(1, parts.Length).Select(i => string.Join("\\", parts.Take(i))).FirstOrDefault(x => hive.OpenSubKey(x) == null);
                if (missing != null)
                {
                    createdKeys.Add(Tuple.Create(hive, missing));
                }
            }
        }

        /// <summary>
        /// Installs the Office Lite Add-in beside the Workstation, with its folders under Root/OfficeLite.
        /// </summary>
        public string InstallOfficeLite()
        {
            var officeLite = Path.Combine(Root, "OfficeLite");
            // The product code goes under the machine hive, the folders under the current user.
            SetValues(Registry.LocalMachine, @"SOFTWARE\CyveLiaExcelAddin\Setup", "MSI_PROD_CODE", "{00000000-FTU-TEST}");
            SetValues(Registry.CurrentUser, @"SOFTWARE\CyveLiaExcelAddin\File Locations", "AlvatecAppDir", officeLite,
                "AlvatecCacheDir", Path.Combine(officeLite, "Cache"), "AlvatecLogsDir", Path.Combine(officeLite, "Logs"),
                "AlvatecUserDataDir", Path.Combine(officeLite, "UserData"));
            return officeLite;
        }

        public string WriteFile(string relative, string contents = "x")
        {
            var path = Path.Combine(Root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, contents);
            return path;
        }

        public void Dispose()
        {
            // Static state, reset so the next Machine starts with the installed-products check
            // undone.
            CheckExcelAddin.bothWorkstationAndOfficeLiteInstalled = false;
            // Deleted newest first. false skips a key that an earlier tree deletion already
            // removed.
            foreach (var key in createdKeys.AsEnumerable().Reverse())
            {
                key.Item1.DeleteSubKeyTree(key.Item2, false);
            }
            // Throws if a file under Root is still open.
            Directory.Delete(Root, true);
            if (desktopLog != null && Directory.Exists(desktopLog))
            {
                Directory.Delete(desktopLog, true);
            }
        }

        /// <summary>
        /// Checks the named actions on the Advanced screen, runs them and waits for the Finished screen.
        /// </summary>
        public static FinishedViewModel Run(MainViewModel main, params string[] actionNames)
        {
            // Assumes the program opens on the Advanced screen.
            var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
            foreach (var action in actionNames.Select(x => Action(advanced, x)))
            {
                action.Checked = true;
                advanced.ContinueCheckCommand.Execute(action);
            }
            advanced.FixIssuesCommand.Execute(null);
            // After FixIssues the main view model is the Run screen.
            return WaitForFinish((RunViewModel)main.CurrentMainViewModel);
        }

        /// <summary>
        /// Loads the settings as MainViewModel does: the installed products first, then the settings loader.
        /// </summary>
        public static SettingsFactory LoadSettings()
        {
            // Must run before the loader, as MainViewModel does.
            CheckExcelAddin.CheckBothWorkstationAndOfficeLiteInstalled();
            return new SettingsFactory(new SettingsLoader().Loaded());
        }

        /// <summary>
        /// Starts the program, runs the one named action from the Advanced screen and waits for the Finished screen.
        /// </summary>
        public static FinishedViewModel RunAction(string name, out ActionDisplay action)
        {
            var main = new MainViewModel();
            // Taken from the same MainViewModel that runs it, so its Result reflects this run.
            action = Action((AdvancedViewModel)main.CurrentMainViewModel, name);
            return Run(main, name);
        }

        public static ActionDisplay Action(AdvancedViewModel advanced, string name)
        {
            // Single throws if the name is missing or appears in more than one node.
            return advanced.ActionNodes.SelectMany(x => x.Actions).Single(x => x.Name == name);
        }

        public static FinishedViewModel WaitForFinish(RunViewModel run)
        {
            // Gives up after 90 seconds and reports the screen the run was left on.
            Assert.True(SpinWait.SpinUntil(() => run.CurrentRunViewModel is FinishedViewModel, TimeSpan.FromSeconds(90)), "run did not finish: " + run.CurrentRunViewModel);
            return (FinishedViewModel)run.CurrentRunViewModel;
        }
    }
}
