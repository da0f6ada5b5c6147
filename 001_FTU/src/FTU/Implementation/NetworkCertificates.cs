/*
 * Checks whether one HTTPS GET succeeds when the server certificate is accepted only if its hash
 * equals a built-in value. TestCyveliaCertificate replaces the process-wide ServicePointManager
 * validation callback with ValidateCyveliaCertificate, sends the request through httpRequest, then
 * restores the earlier callback. A completed request returns true and any exception returns false.
 */
namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using log4net;
    using System.IO;
    using System.Security.Cryptography;
    using System.Net.Security;

    [Obsolete()]
    public class NetworkCertificates
    {
        #region Variables & Private Implementation Members

        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Variables & Private Implementation Members

        #region Public Interface Members
        public bool TestCyveliaCertificate()
        {
            bool value;
            // Saved so the global callback can be put back. The catch handles every Exception, so
            // control reaches the restore after either outcome.
            RemoteCertificateValidationCallback stored = ServicePointManager.ServerCertificateValidationCallback;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateCyveliaCertificate);
            try
            {
                // A rejected certificate makes GetResponse throw a WebException, which is how a
                // hash mismatch becomes false.
                this.httpRequest(new Uri("https://www.vendor.example"));
                value = true;
            }
            catch (Exception e)
            {
                this.logger.ErrorFormat("Failed http web request in testing Cyvelia Certificates: {0}", e.Message);
                value = false;
            }

            ServicePointManager.ServerCertificateValidationCallback = stored;
            return value;
        }
        #endregion Public Interface Members

        #region Private Implementation Members

        private void httpRequest(Uri uri)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.KeepAlive = false;
            request.ProtocolVersion = HttpVersion.Version10;
            request.Method = "GET";
            // Milliseconds. A timeout also surfaces as an exception and so yields false.
            request.Timeout = 5000;
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            response.Close();
        }

        /// <summary>
        /// The result depends only on whether the certificate's SHA-1 hash from GetCertHash, which
        /// is 20 bytes, equals the stored 20-byte array. Chain and policy errors are not consulted.
        /// </summary>
        private bool ValidateCyveliaCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            byte[] cyveliaCertHash = new byte[] { 5, 219, 147, 126, 112, 233, 31, 128, 29, 13, 200, 193, 43, 203, 169, 2, 27, 191, 147, 139 };
            return certificate.GetCertHash().SequenceEqual(cyveliaCertHash);
        }
        #endregion Private Implementation Members
    }
}
