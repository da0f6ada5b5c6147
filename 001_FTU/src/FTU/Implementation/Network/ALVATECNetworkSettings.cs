namespace GartaTix.FTU.Implementation.Network
{
    using FTUTools.WindowsRegistry;
    using log4net;
    using Microsoft.Win32;
    using System.Collections.Generic;

    /// <summary>
    /// Writes Windows Internet Settings zone entries: the fdstp2 protocol default and per-domain
    /// trusted-site values.
    /// </summary>
    public class ALVATECNetworkSettings
    {
        /// <summary>
        /// Registry Key for FDSTP2.
        /// </summary>
        private const string KEY_FDSTP2 = "fdstp2";

        /// <summary>
        /// FDSTP2 trusted site value.
        /// </summary>
        private const int TRUSTED_SITE_VALUE = 2;

        public ALVATECNetworkSettings()
        {
        }

        /// <summary>
        /// Adds the FDSTP2 Protocol to the Windows Registry.
        /// </summary>
        public void SetFDSTP2Keys()
        {
            // machine and machineWow differ only in the second constructor argument, and both
            // write the same LocalMachine path.
            RegistryAccess user = new RegistryAccess(Registry.CurrentUser);
            RegistryAccess machine = new RegistryAccess(Registry.LocalMachine, false);
            RegistryAccess machineWow = new RegistryAccess(Registry.LocalMachine);

            //CURRENT USER
            //User Group Policy
            if (user.ExistsSubKey(@"Software\Policies\Microsoft\Windows\CurrentVersion\Internet Settings"))
            {
                // ProtocolDefaults is created only when its Internet Settings parent already
                // exists.
                if (!user.ExistsSubKey(@"Software\Policies\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults"))
                {
                    user.CreateSubKey(@"Software\Policies\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults");
                }
            }

            //User Internet Setting
            if (user.ExistsSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
            {
                if (!user.ExistsSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults"))
                {
                    user.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults");
                }
            }

            // Both user values are set unconditionally, after the conditional key creation above.
            user.SetKeyValue(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults", KEY_FDSTP2, TRUSTED_SITE_VALUE, RegistryValueKind.DWord);
            user.SetKeyValue(@"Software\Policies\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults", KEY_FDSTP2, TRUSTED_SITE_VALUE, RegistryValueKind.DWord);

            //LOCAL MACHINE
            machine.SetKeyValue(@"Software\Policies\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults", KEY_FDSTP2, TRUSTED_SITE_VALUE, RegistryValueKind.DWord);
            machineWow.SetKeyValue(@"Software\Policies\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\ProtocolDefaults", KEY_FDSTP2, TRUSTED_SITE_VALUE, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Adds trusted sites.
        /// </summary>
        /// <param name="access">The registry access.</param>
        public void SetupTrustedSites(RegistryAccess access)
        {
            // Each listed domain gets an https value of 2; other schemes for these domains are not
            // written.
            List<string> siteName = new List<string>();

            siteName.Add("vendor.example");
            siteName.Add("transcripts.example");
            siteName.Add("ownership.example");
            siteName.Add("vendormergers.example");
            siteName.Add("mergerdata.example");
            siteName.Add("takeoverdefense.example");
            siteName.Add("filings.example");

            // Ensures Domains exists before it is opened for writing.
            if (!access.ExistsSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\Domains"))
            {
                access.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\Domains");
            }

            access.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\Domains", true);

            access.CreateSubKey(@"//");
            // The "//" subkey receives the fdstp2 value rather than an https one.
            access.SetKeyValue(@"//", KEY_FDSTP2, TRUSTED_SITE_VALUE, RegistryValueKind.DWord);

            foreach (string name in siteName)
            {
                access.CreateSubKey(name);
                access.SetKeyValue(name, "https", TRUSTED_SITE_VALUE, RegistryValueKind.DWord);
            }
        }
    }
}
