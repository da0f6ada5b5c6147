using System;
using System.IO;
using System.Linq;
using GartaTix.FTU.FunctionGroup;
using GartaTix.Implementation;
using GartaTix.MVVM.ViewModel;
using GartaTix.MVVM.ViewModel.Run;
using Microsoft.Win32;
using Xunit;

namespace GartaTix.Tests
{
    public class ApplicationsTests
    {
        /// <summary>
        /// An empty params array means the plain "Interface" key, through DefaultIfEmpty below. The
        /// last two cases cover the Wow6432Node key alone and both keys together.
        /// </summary>
        [Theory]
        [InlineData("Fix Excel Add-Ins", "Excel")]
        [InlineData("Fix Word Add-Ins", "Word")]
        [InlineData("Fix PowerPoint Add-Ins", "PowerPoint")]
        [InlineData("Fix Outlook Add-Ins", "Outlook")]
        [InlineData("Fix OneNote Add-Ins", "OneNote")]
        [InlineData("Fix Outlook Add-Ins", "Outlook", @"Wow6432Node\Interface")]
        [InlineData("Fix Outlook Add-Ins", "Outlook", "Interface", @"Wow6432Node\Interface")]
        public void FixAddInsEnablesDisabledItemsAndIntegration(string actionName, string app, params string[] typeLibInterfaces)
        {
            using (var machine = new Machine())
            {
                var resiliency = @"SOFTWARE\Microsoft\Office\16.0\" + app + @"\Resiliency";
                // The DisabledItems key must be gone afterwards, not merely emptied.
                machine.SetValues(Registry.CurrentUser, resiliency + @"\DisabledItems", "1", new byte[] { 1 });
                // Integration starts at 0 and must end as 1.
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\CyveLia\Setup\Office", app, 0);
                machine.SetValues(Registry.ClassesRoot, "TypeLib");
                foreach (var typeLibInterface in typeLibInterfaces.DefaultIfEmpty("Interface"))
                {
                    machine.SetValues(Registry.ClassesRoot, typeLibInterface + @"\{00063001-0000-0000-C000-000000000046}\TypeLib", "Version", "9.6");
                }
                var wordStartup = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft\\Word\\STARTUP");
                // Remembered so that cleanup deletes the startup folder only when this test
                // created it.
                var newStartup = !Directory.Exists(wordStartup);
                Directory.CreateDirectory(wordStartup);
                // Written for every app. Only the Word action may remove it, as the File.Exists
                // assertion below expects.
                File.WriteAllText(Path.Combine(wordStartup, "ACLIB.dot"), "x");
                try
                {
                    Machine.RunAction(actionName, out var action);

                    Assert.Equal(ActionResult.Success, action.Result);
                    Assert.Null(Registry.CurrentUser.OpenSubKey(resiliency + @"\DisabledItems"));
                    Assert.Equal("1", Registry.CurrentUser.OpenSubKey(@"SOFTWARE\CyveLia\Setup\Office").GetValue(app).ToString());
                    Assert.Equal(app != "Word", File.Exists(Path.Combine(wordStartup, "ACLIB.dot")));
                }
                finally
                {
                    File.Delete(Path.Combine(wordStartup, "ACLIB.dot"));
                    if (newStartup)
                    {
                        Directory.Delete(wordStartup);
                    }
                }
            }
        }

        [Fact]
        public void FixExcelAddInsWritesTypeLibVersionAndInterfaceDefaultsAsText()
        {
            using (var machine = new Machine())
            {
                var excel = machine.WriteFile("EXCEL.EXE");
                machine.SetValues(Registry.LocalMachine, @"SOFTWARE\Microsoft\Office\16.0\Excel\InstallRoot", "Path", machine.Root + Path.DirectorySeparatorChar);
                machine.SetValues(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\excel.exe", "", excel);
                machine.SetValues(Registry.ClassesRoot, "TypeLib");
                const string excelInterface = @"Wow6432Node\Interface\{000C0353-0000-0000-C000-000000000046}";
                machine.Track(Registry.ClassesRoot, excelInterface);

                Machine.RunAction("Fix Excel Add-Ins", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                var typeLib = Registry.ClassesRoot.OpenSubKey(excelInterface + @"\TypeLib");
                // Version and both default values must be stored as string values, not as another
                // registry kind.
                Assert.Equal(RegistryValueKind.String, typeLib.GetValueKind("Version"));
                Assert.Equal("2.8", typeLib.GetValue("Version"));
                Assert.Equal("{2DF8D04C-5BFA-101B-BDE5-00AA0044DE52}", typeLib.GetValue(""));
                Assert.Equal(RegistryValueKind.String, Registry.ClassesRoot.OpenSubKey(excelInterface).GetValueKind(""));
            }
        }

        [Fact]
        public void EnableExcelAutoHotfixFromHighRiskSetsAutomationOption()
        {
            using (var machine = new Machine())
            {
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\Microsoft\Office\16.0\Excel\Options");
                // The action is started through the high-risk screen's command, which leaves a
                // RunViewModel as the current main view model.
                var main = new MainViewModel();
                ((AdvancedViewModel)main.CurrentMainViewModel).HighRiskViewCommand.Execute(null);
                var highRisk = (HighRiskViewModel)main.CurrentMainViewModel;
                var hotfix = highRisk.ActionDisplays.Single(x => x.Name == "Enable Excel Automation Hotfix");

                highRisk.RunOptionCommand.Execute(hotfix);

                Machine.WaitForFinish((RunViewModel)main.CurrentMainViewModel);
                Assert.Equal(ActionResult.Success, hotfix.Result);
                // The hotfix is on when QFE_Jasper reads 1.
                Assert.Equal("1", Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\16.0\Excel\Options").GetValue("QFE_Jasper").ToString());
            }
        }

        [Fact]
        public void ResetExcelPositionsDeletesDialogPositions()
        {
            using (var machine = new Machine())
            {
                // Only the dialog position values may go: "Other" must survive, while TrackedForm
                // is emptied.
                var trace = machine.SetValues(Registry.CurrentUser, @"SOFTWARE\CyveLia\RalroMex\FastTrackXL", "TraceFormsHeight", 300, "TraceFormsTop", 20, "Other", 1);
                var tracked = machine.SetValues(Registry.CurrentUser, @"SOFTWARE\CyveLia\RalroMex\TrackedForm", "SmartDependentPrecedents_Left", 10);

                Machine.RunAction("Reset Excel Dialog Positions", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.Equal(new[] { "Other" }, Registry.CurrentUser.OpenSubKey(@"SOFTWARE\CyveLia\RalroMex\FastTrackXL").GetValueNames());
                Assert.Empty(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\CyveLia\RalroMex\TrackedForm").GetValueNames());
            }
        }

        [Fact]
        public void EnablePSTOutlookAllowsPstAndFailsUnderGroupPolicy()
        {
            using (var machine = new Machine())
            {
                // The per-user key and both the 64-bit and the 32-bit machine keys must all end at
                // 2.
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\Microsoft\Office\Outlook", "DisablePST", 1);
                machine.SetValues(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook", "DisablePST", 1);
                machine.SetValues(Registry.LocalMachine, @"SOFTWARE\Microsoft\Office\Outlook", "DisablePST", 1);
                Machine.RunAction("Enable PST in Outlook", out var action);
                Assert.Equal(ActionResult.Success, action.Result);
                Assert.Equal("2", Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\Outlook").GetValue("DisablePST").ToString());
                Assert.Equal("2", Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\Outlook").GetValue("DisablePST").ToString());
                Assert.Equal("2", Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\Outlook").GetValue("DisablePST").ToString());

                // The same action run again fails once a per-user policy value is present.
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\Policies\Microsoft\Office\Outlook", "DisablePST", 1);
                var finished = Machine.RunAction("Enable PST in Outlook", out action);
                Assert.Equal(ActionResult.Fail, action.Result);
                Assert.Contains("The Group Policy Microsoft Outlook administrative template is being used", finished.DisplayMessages);
            }
        }

        [Fact]
        public void DisableHyperlinkWarningsSetsOfficeSecurity()
        {
            using (var machine = new Machine())
            {
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\Microsoft\Office\16.0");

                var finished = Machine.RunAction("Disable MS Office Hyperlink Warnings", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.Equal("1", Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\16.0\Common\Security").GetValue("DisableHyperlinkWarning").ToString());
                Assert.Contains("please close and reopen the desired Microsoft Office application(s)", finished.DisplayMessages);
            }
        }

        [Fact]
        public void DisableAdobeProtectedModeAndFeatureLockDownFail()
        {
            using (var machine = new Machine())
            {
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\Adobe\Acrobat Reader\DC\Privileged", "bProtectedMode", 1);
                Machine.RunAction("Disable Adobe Protected Mode", out var action);
                Assert.Equal(ActionResult.Success, action.Result);
                Assert.Equal("0", Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Adobe\Acrobat Reader\DC\Privileged").GetValue("bProtectedMode").ToString());

                // disabling answers the protected mode it leaves, not the one read before
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\Adobe\Acrobat Reader\DC\Privileged", "bProtectedMode", 1);
                var reader = new AdobeReader();
                Assert.True(reader.ProtectedMode);
                Assert.False(reader.DisableProtectedMode());

                // A FeatureLockDown policy value makes the action fail, even though the earlier
                // run succeeded.
                machine.SetValues(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Policies\Adobe\Acrobat Reader\DC\FeatureLockDown", "bProtectedMode", 1);
                var finished = Machine.RunAction("Disable Adobe Protected Mode", out action);
                Assert.Equal(ActionResult.Fail, action.Result);
                Assert.Contains("Adobe Reader DC Protected Mode is enabled via FeatureLockDown", finished.DisplayMessages);
            }
        }
    }
}
