using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CyveliaServices;
using FTUTools.Windows;
using GartaTix.FTU.Configuration;
using GartaTix.FTU.FunctionGroup;
using GartaTix.MVVM.ViewModel;
using GartaTix.MVVM.ViewModel.Run;
using Microsoft.Win32;
using Xunit;

namespace GartaTix.Tests
{
    /// <summary>
    /// Each test drives the view models against a Machine, which provides the signed-on user jdoe
    /// with serial 123456 unless told otherwise.
    /// </summary>
    public class ScreensTests
    {
        [Fact]
        public void StartLoadsSettingsTitleAndGroups()
        {
            using (var machine = new Machine())
            {
                var main = new MainViewModel();

                // The title has the form "Workstation - user:serial - net ID (role)".
                Assert.Equal("Workstation - jdoe:123456 - jdoe@cyvelia.net (Administrator)", main.Title);
                var advanced = Assert.IsType<AdvancedViewModel>(main.CurrentMainViewModel);
                Assert.Equal(new[] { "Issue Fixes", "Test", "CyveLia", "Applications", "Computer", "Instant Messenger" },
                    advanced.ActionNodes.Select(x => x.Description));
                // The six groups hold 37 actions in total.
                Assert.Equal(37, advanced.ActionNodes.Sum(x => x.Actions.Count));
                Assert.All(advanced.ActionNodes.SelectMany(x => x.Actions), x => Assert.True(x.Enabled));
                // Starting up already creates the log under the cache directory, before any action
                // runs.
                Assert.True(File.Exists(Path.Combine(machine.CacheDir, "FTU", "FTU_Log.txt")));
            }
        }

        [Fact]
        public void AdvancedRunShowsInfoWarningAndFinishedLog()
        {
            using (var machine = new Machine())
            {
                // With OfficeLite installed, Fix Excel Add-Ins is reported as incompatible.
                machine.InstallOfficeLite();
                var main = new MainViewModel();
                var advanced = (AdvancedViewModel)main.CurrentMainViewModel;

                advanced.RequestInfoCommand.Execute(Machine.Action(advanced, "Fix Excel Add-Ins"));
                Assert.True(advanced.Incompatible);
                Assert.Equal("Fix Excel Add-Ins", advanced.CurrentActionName);

                var end = Machine.Action(advanced, "End CyveLia Processes");
                end.Checked = true;
                // Checking a compatible action clears the incompatible flag and shows that
                // action's info.
                advanced.ContinueCheckCommand.Execute(end);
                Assert.False(advanced.Incompatible);
                Assert.Equal("Ends all currently-running CyveLia processes.", advanced.CurrentActionInfo);
                Assert.True(advanced.ContinueRun);
                end.Checked = false;
                var finished = Machine.Run(main, "End CyveLia Processes");

                Assert.Equal(ActionResult.Success, end.Result);
                // The finished log records the signed-on user and serial.
                Assert.Contains("jdoe:123456 - jdoe@cyvelia.net", finished.DisplayMessages);
                Assert.Contains("The selected option End CyveLia Processes ran with the status of: Success", finished.DisplayMessages);
                Assert.Contains("Completed - Please click Finish", finished.DisplayMessages);
            }
        }

        /// <summary>
        /// Mono's Dispatcher does not implement Invoke(Delegate, object[]), through which End Processes refreshes
        /// the list: the test ends the checked processes as End Processes does, then continues the run as the
        /// screen does once they are gone.
        /// </summary>
        [Fact]
        public void StopProcessScreenListsSelectsAndEndsRunningProcess()
        {
            using (var machine = new Machine())
            {
                var fake = Path.Combine(machine.Root, "FCPController");
                // A copy of sleep named FCPController gives the stop screen a running process with
                // the name it looks for; 120 seconds outlasts the test.
                File.Copy("/bin/sleep", fake);
                var process = Process.Start(fake, "120");
                try
                {
                    var main = new MainViewModel();
                    var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
                    var action = Machine.Action(advanced, "End Instant Messenger Process");
                    action.Checked = true;
                    advanced.FixIssuesCommand.Execute(null);

                    var run = (RunViewModel)main.CurrentMainViewModel;
                    var stop = Assert.IsType<StopProcessViewModel>(run.CurrentRunViewModel);
                    var listed = Assert.Single(stop.StopProcesses);
                    Assert.Equal("FCPController", listed.Process);
                    // The run cannot continue until at least one listed process is selected.
                    Assert.False(stop.ContinueRun);
                    stop.SelectAllCommand.Execute(null);
                    Assert.True(listed.IsChecked);
                    Assert.True(stop.ContinueRun);

                    stop.EndProcess(listed);
                    Assert.True(listed.Stopped);
                    // The process must really be gone, waiting at most five seconds, before the
                    // run continues.
                    Assert.True(process.WaitForExit(5000));
                    stop.RunCommand.Execute(null);

                    Machine.WaitForFinish(run);
                    Assert.Equal(ActionResult.Success, action.Result);
                }
                finally
                {
                    // Kills the sleeper if an assertion failed before it was ended, so no process
                    // outlives the test.
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }

        [Fact]
        public void CredentialsScreenStoresUserRetitlesAndRuns()
        {
            // Without a sign-on, the title shows Unknown for user and serial and an empty net ID,
            // which leaves two spaces after the dash.
            using (var machine = new Machine(withSignon: false))
            {
                var main = new MainViewModel();
                Assert.Equal("Workstation - Unknown:Unknown -  (Administrator)", main.Title);
                var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
                var rt = Machine.Action(advanced, "Test Real-Time (RT) Connectivity");
                rt.Checked = true;
                advanced.FixIssuesCommand.Execute(null);

                var run = (RunViewModel)main.CurrentMainViewModel;
                // The RT action needs credentials, so the run opens this screen before running
                // anything.
                var credentials = Assert.IsType<CyveLiaCredentialsViewModel>(run.CurrentRunViewModel);
                credentials.Username = "asmith";
                credentials.Serial = "654321";
                credentials.ContinueCommand.Execute(null);

                // The entered user and serial go into the title at once, while the net ID stays
                // empty.
                Assert.Equal("Workstation - asmith:654321 -  (Administrator)", main.Title);
                Machine.WaitForFinish(run);
                // Any result but NotRun is accepted, since connectivity to RT depends on the
                // network the test runs on.
                Assert.NotEqual(ActionResult.NotRun, rt.Result);
            }
        }

        [Fact]
        public void HighRiskScreenRunsOneOption()
        {
            using (var machine = new Machine())
            {
                var components = Directory.CreateDirectory(Path.Combine(machine.CyveliaDir, "OnlineComponents")).FullName;
                // A file under OnlineComponents gives Clear Update Files something to delete, so
                // the removal checked at the end is observable.
                machine.WriteFile(Path.Combine("CyveLia", "OnlineComponents", "module.dll"));
                var main = new MainViewModel();
                var advanced = (AdvancedViewModel)main.CurrentMainViewModel;
                advanced.HighRiskViewCommand.Execute(null);

                var highRisk = Assert.IsType<HighRiskViewModel>(main.CurrentMainViewModel);
                Assert.Equal(new[] { "Enable Excel Automation Hotfix", "Clear Update Files" }, highRisk.ActionDisplays.Select(x => x.Name));
                // Every high-risk option's description starts with a warning.
                Assert.All(highRisk.ActionDisplays, x => Assert.StartsWith("Warning:", x.Description));
                var clear = highRisk.ActionDisplays.Single(x => x.Name == "Clear Update Files");
                // Runs only the chosen option, switching the main screen to a run.
                highRisk.RunOptionCommand.Execute(clear);

                Machine.WaitForFinish((RunViewModel)main.CurrentMainViewModel);
                Assert.Equal(ActionResult.Success, clear.Result);
                Assert.False(Directory.Exists(components));
            }
        }

        [Fact]
        public void SimpleFixIssuesWithoutCompassAsksForManualFixes()
        {
            using (var machine = new Machine())
            {
                var main = new MainViewModel();
                ((AdvancedViewModel)main.CurrentMainViewModel).NavigateToSimpleCommand.Execute(null);
                var simple = Assert.IsType<SimpleViewModel>(main.CurrentMainViewModel);

                simple.FixIssuesCommand.Execute(null);

                var advanced = Assert.IsType<AdvancedViewModel>(main.CurrentMainViewModel);
                Assert.Equal("Could not detect issues. Please manually apply fixes", advanced.CurrentActionInfo);
                // When no issues are detected, the simple screen falls back to the advanced one
                // with nothing pre-checked.
                Assert.DoesNotContain(advanced.ActionNodes.SelectMany(x => x.Actions), x => x.Checked);
            }
        }

        [Fact]
        public void FinishUploadsLogAndReportsActions()
        {
            using (var machine = new Machine())
            using (var services = new CyveliaServicesStandIn(18765, "users.json"))
            {
                var finished = finishRun(services.BaseAddress + "Diagnostics/Upload.aspx", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                var upload = Assert.Single(services.Uploads);
                Assert.Equal("jdoe", upload.Fields["Username"]);
                Assert.Equal("123456", upload.Fields["Serial"]);
                Assert.Equal("2.0", upload.Fields["UploadVersion"]);
                Assert.Equal("FTU_Log.txt", upload.FileName);
                Assert.Contains("The selected option End CyveLia Processes ran with the status of: Success", System.Text.Encoding.UTF8.GetString(upload.Content));
                var report = Assert.Single(services.Reports);
                // The leading colons and .* skip namespace prefixes, and the pattern requires the
                // elements to appear in this order.
                Assert.Matches(":ActionName>End CyveLia Processes</.*:Result>Success</.*:Serial>123456</.*:Username>jdoe<", report);
                Assert.Contains("Completed - Please click Finish", finished.DisplayMessages);
            }
        }

        [Fact]
        public void FinishWithServicesDownLeavesRunAsItIs()
        {
            using (var machine = new Machine())
            {
                // No services are started in this test, so the upload to this port has nothing to
                // reach.
                var finished = finishRun("http://127.0.0.1:18766/Diagnostics/Upload.aspx", out var action);

                // A failed upload changes neither the action's result nor the finished messages.
                Assert.Equal(ActionResult.Success, action.Result);
                Assert.Contains("The selected option End CyveLia Processes ran with the status of: Success", finished.DisplayMessages);
                Assert.Contains("Completed - Please click Finish", finished.DisplayMessages);
            }
        }

        /// <summary>
        /// Runs End CyveLia Processes through a RunViewModel whose UploadServer is the one given.
        /// </summary>
        private static FinishedViewModel finishRun(string uploadServer, out ActionDisplay action)
        {
            // Only the constructor's setup is wanted here; the instance itself is never used.
            new MainViewModel();
            var factory = Machine.LoadSettings();
            var settings = factory.CreateAllSettings().AccessSettings();
            // The changed dictionary is the one handed to RunViewModel, so the run uploads to the
            // address given.
            settings["UploadServer"] = uploadServer;
            action = new ConfigurationLoader(factory).LoadAllActions(new AdminPermissions())["CyveLia"].Single(x => x.Name == "End CyveLia Processes");
            var run = new RunViewModel(settings);
            run.AcceptActions(new List<ActionDisplay>() { action });
            return Machine.WaitForFinish(run);
        }
    }
}
