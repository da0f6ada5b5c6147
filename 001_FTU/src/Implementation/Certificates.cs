namespace GartaTix.Implementation
{
    using FTUTools.Windows;
    using log4net;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;

    /// <summary>
    /// Certificates class
    /// </summary>
    public class Certificates
    {
        /// <summary>
        /// settings
        /// </summary>
        /// <remarks>Dictionary string, string.</remarks>
        private Dictionary<string, string> settings;

        /// <summary>
        /// logger
        /// </summary>
        /// <remarks>ILog.</remarks>
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the 
        /// class.
        /// </summary>
        /// <param name="scopedSettings">ScopedSettings parameter.</param>
        public Certificates(Dictionary<string, string> scopedSettings)
        {
            // Each Add method reads one fixed key from this dictionary, so a missing key throws
            // KeyNotFoundException when that method is called.
            this.settings = scopedSettings;
        }

        /// <summary>
        /// Installs a Thawte SSL certificate into the CA store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddThawteSSL()
        {
            logger.Info("Installing Thawte SSL CA");
            string thawteCAData = this.settings["Thawte_SSL_CA"];
            // All stores here are under LocalMachine, so writing to them usually needs an elevated
            // process.
            CertificateAccess thawteCACert = new CertificateAccess(StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(thawteCAData, thawteCACert);
        }

        /// <summary>
        /// Installs a Thawte Primary Root certificate into the Root store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddThawtePrimaryRoot()
        {
            logger.Info("Installing Thawte Primary Root CA");
            string thawteRootData = this.settings["Thawte_Primary_Root_CA"];
            // Root certificates go to the Root store, while intermediates such as the one above go
            // to the CertificateAuthority store.
            CertificateAccess thawteRootCert = new CertificateAccess(StoreName.Root, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(thawteRootData, thawteRootCert);
        }

        /// <summary>
        /// Installs a CyveLia Research Systems certificate into the trusted publisher store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddCyveLiaResearchSystems()
        {
            logger.Info("Installing CyveLia Research Systems");
            string frsData = this.settings["CyveLia_Research_Systems"];
            // This one goes to TrustedPublisher, unlike the CA certificates the other methods
            // install.
            CertificateAccess frsCert = new CertificateAccess(StoreName.TrustedPublisher, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(frsData, frsCert);
        }

        /// <summary>
        /// Installs a Thawte SHA-256 Code Signing (intermediate) certificate into the CA store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddThawteSHA256CodeSigning()
        {
            logger.Info("Installing Thawte SHA256 Code Signing");
            string thawteShaData = this.settings["Thawte_SHA256_Code_Signing"];
            CertificateAccess thawteShaCert = new CertificateAccess(StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(thawteShaData, thawteShaCert);
        }

        /// <summary>
        /// Installs a DigiCert Global Root certificate into the Root store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddDigiCertGlobalRoot()
        {
            logger.Info("Installing DigiCert Global Root CA");
            string digiCertGlobalRootData = this.settings["DigiCert_Global_Root_CA"];
            CertificateAccess digiCertGlobalRootCert = new CertificateAccess(StoreName.Root, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(digiCertGlobalRootData, digiCertGlobalRootCert);
        }

        /// <summary>
        /// Installs a Thawte RSA 2018 (intermediate) certificate into the CA store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddThawteRSA()
        {
            logger.Info("Installing Thawte RSA CA 2018");
            string thawteRSAData = this.settings["Thawte_RSA_CA_2018"];
            CertificateAccess thawteRSACert = new CertificateAccess(StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(thawteRSAData, thawteRSACert);
        }

        /// <summary>
        /// Installs a DigiCert Assured ID Root CA certificate into the CA store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddDigiCertAssuredIDRoot()
        {
            logger.Info("Installing DigiCert Assured ID Root CA");
            string digiCertAssuredRootData = this.settings["DigiCert_Assured_ID_Root_CA"];
            CertificateAccess digiCertAssuredRootCert = new CertificateAccess(StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(digiCertAssuredRootData, digiCertAssuredRootCert);
        }

        /// <summary>
        /// Installs a DigiCert SHA2 Assured ID Code Signing (intermediate) certificate into the CA store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddDigiCertSHA2AssuredIDCodeSigning()
        {
            logger.Info("Installing DigiCert SHA2 Assured ID Code Signing CA");
            string digiCertSha2Data = this.settings["DigiCert_SHA2_Assured_ID_Code_Signing_CA"];
            CertificateAccess digiCertSha2Cert = new CertificateAccess(StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(digiCertSha2Data, digiCertSha2Cert);
        }

        /// <summary>
        /// Installs a DigiCert Global Root G2 certificate into the Root store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddDigiCertGlobalRootG2()
        {
            logger.Info("Installing DigiCert Global Root G2");
            string digiCertGlobalRootData = this.settings["DigiCert_Global_Root_G2"];
            CertificateAccess digiCertGlobalRootCert = new CertificateAccess(StoreName.Root, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(digiCertGlobalRootData, digiCertGlobalRootCert);
        }

        /// <summary>
        /// Installs a Thawte TLS RSA CA G1 certificate into the CA store.
        /// </summary>
        /// <returns>bool</returns>
        public bool AddThawteTLSRSACAG1()
        {
            logger.Info("Installing Thawte TLS RSA CA G1");
            string thawteTLSData = this.settings["Thawte_TLS_RSA_CA_G1"];
            CertificateAccess thawteTLSCert = new CertificateAccess(StoreName.CertificateAuthority, System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            return this.tryCertificateInstall(thawteTLSData, thawteTLSCert);
        }

        /// <summary>
        /// Attempts to install a certificate into the windows certificate store.
        /// </summary>
        /// <param name="certData">Certificate data string taken from config file.</param>
        /// <param name="certAccess">CertificateAccess object that will interact with the certificate store.</param>
        /// <returns>bool</returns>
        private bool tryCertificateInstall(
        string certData,
        CertificateAccess certAccess)
        {
            // Starts true so that a certificate already present in the store counts as success
            // without any write.
            bool installed = true;
            // The setting text is turned into bytes as ASCII, so it must be a text form of the
            // certificate that the X509Certificate2 byte constructor can parse, such as Base64 or
            // PEM. Unparsable data throws CryptographicException, and a null setting throws before
            // any store is touched.
            var cert = new X509Certificate2(Encoding.ASCII.GetBytes(certData));
            // The store is first checked read-only, so it is opened for writing only when the
            // certificate is missing.
            if (!certAccess.CheckCertInstalled(cert, OpenFlags.ReadOnly))
            {
                // The return value comes from InstallCert alone. The second check below only
                // writes to the log and does not change the result.
                installed = certAccess.InstallCert(cert, OpenFlags.ReadWrite);
                if (certAccess.CheckCertInstalled(cert, OpenFlags.ReadOnly))
                {
                    logger.Info("Certificate install verified");
                }
                else
                {
                    logger.Info("Could not install Certificate");
                }
            }
            else
            {
                logger.Info("Certificate already installed");
            }

            return installed;
        }
    }
}
