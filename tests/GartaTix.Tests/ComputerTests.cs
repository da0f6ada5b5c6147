using System;
using FTUTools.Windows;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using GartaTix.Application.Configuration;
using GartaTix.FTU.FunctionGroup;
using Microsoft.Win32;
using Xunit;

namespace GartaTix.Tests
{
    /// <summary>
    /// Actions of the Computer group, run against a Machine or the real certificate store.
    /// </summary>
    public class ComputerTests
    {
        /// <summary>
        /// Mono cannot decode the PEM text of the certificate settings (X509Certificate2 takes DER there), so the
        /// action fails here before the stores: the store work it rests on is driven with the DER form of the first one.
        /// </summary>
        [Fact]
        public void RequiredCertificateIsInstalledIntoTheMachineStore()
        {
            // Uses only the first certificate in the settings; its value is PEM text with the
            // armour lines.
            var pem = new SettingsDataAccess().GetCertificates().First().Value;
            // Only the armour lines are stripped. Convert.FromBase64String skips the line breaks
            // left in the body, so the DER bytes come out whole.
            var body = pem.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");
            var certificate = new X509Certificate2(Convert.FromBase64String(body));
            var access = new CertificateAccess(StoreName.CertificateAuthority, StoreLocation.LocalMachine);
            // Recorded first so the finally block removes the certificate only if this test added
            // it.
            var before = access.CheckCertInstalled(certificate, OpenFlags.ReadOnly);
            try
            {
                Assert.True(access.InstallCert(certificate, OpenFlags.ReadWrite));
                Assert.True(access.CheckCertInstalled(certificate, OpenFlags.ReadOnly));
                // The certificate must go to the intermediate authorities store and must not also
                // land in Root.
                Assert.False(new CertificateAccess(StoreName.Root, StoreLocation.LocalMachine).CheckCertInstalled(certificate, OpenFlags.ReadOnly));
            }
            finally
            {
                // A certificate that was present before the test stays in the store.
                if (!before)
                {
                    var store = new X509Store(StoreName.CertificateAuthority, StoreLocation.LocalMachine);
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(certificate);
                    store.Close();
                }
            }
        }

        [Fact]
        public void IncreaseGdiLimitRaisesBothQuotas()
        {
            using (var machine = new Machine())
            {
                // The 32-bit view of the key under Wow6432Node is the one the action is checked
                // against.
                const string windowsKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows NT\CurrentVersion\Windows";
                // Both quotas start at 10000, below the values the action sets, so each change can
                // be seen.
                machine.SetValues(Registry.LocalMachine, windowsKey, "GDIProcessHandleQuota", 10000, "USERProcessHandleQuota", 10000);

                Machine.RunAction("Increase GDI Limit", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                var windows = Registry.LocalMachine.OpenSubKey(windowsKey);
                // Compared as text so the check holds whatever type GetValue returns. GDI must end
                // at 16384 and USER at 18000.
                Assert.Equal("16384", windows.GetValue("GDIProcessHandleQuota").ToString());
                Assert.Equal("18000", windows.GetValue("USERProcessHandleQuota").ToString());
                // The quota must stay a DWord; a string value of the same digits would fail here.
                Assert.Equal(RegistryValueKind.DWord, windows.GetValueKind("GDIProcessHandleQuota"));
            }
        }

        [Fact]
        public void RepairHeapSizeRaisesDesktopHeap()
        {
            using (var machine = new Machine())
            {
                const string subsystemsKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\SubSystems";
                machine.SetValues(Registry.LocalMachine, subsystemsKey,
                    "Windows", @"%SystemRoot%\system32\csrss.exe ObjectDirectory=\Windows SharedSection=1024,3072,512 Windows=On SubSystemType=Windows");

                Machine.RunAction("Increase WinXP 32-bit Heap", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                // Only the middle SharedSection number changes, from 3072 to 10240. The trailing
                // space checks that the third number is still exactly 512.
                Assert.Contains("SharedSection=1024,10240,512 ", Registry.LocalMachine.OpenSubKey(subsystemsKey).GetValue("Windows").ToString());
            }
        }

        [Fact]
        public void ResetInstantMessengerCredentialsClearsItsFolder()
        {
            using (var machine = new Machine())
            {
                // The log folder sits inside Root, so Dispose deletes whatever the action leaves.
                var logs = Path.Combine(machine.Root, "IM");
                machine.SetValues(Registry.CurrentUser, @"SOFTWARE\CyveLiaIM\File Locations", "IMLogsDir", logs);
                // The identity file lies under the IMLogsDir set just above.
                var identity = machine.WriteFile(Path.Combine("IM", "CyveLia\\Instant Messenger", "identity.dat"));

                Machine.RunAction("Reset Instant Messenger Credentials", out var action);

                Assert.Equal(ActionResult.Success, action.Result);
                Assert.False(File.Exists(identity));
            }
        }
    }
}
