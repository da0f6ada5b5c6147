using log4net;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace FTUTools.Windows
{
    public class CertificateAccess
    {
        private StoreName storeName;
        private StoreLocation storeLocation;

        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// CertificateAccess class that works with one certificate store
        /// </summary>
        /// <param name="name">The store to work with</param>
        /// <param name="location">The location of the store</param>
        public CertificateAccess(StoreName name, StoreLocation location)
        {
            storeName = name;
            storeLocation = location;
        }

        /// <summary>
        /// Determines if the store holds a certificate with the thumbprint of the certificate
        /// </summary>
        /// <param name="certificate">Certificate to look for</param>
        /// <param name="flags">How to open the store</param>
        /// <returns><c>true</c> if installed or else <c>false</c></returns>
        public bool CheckCertInstalled(X509Certificate2 certificate, OpenFlags flags)
        {
            var returnValue = false;
            var store = new X509Store(storeName, storeLocation);
            try
            {
                store.Open(flags);
                returnValue = store.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false).Count > 0;
                logger.InfoFormat("Certificate {0} in store {1} {2}: {3}", certificate.Subject, storeLocation, storeName, returnValue);
            }
            catch (CryptographicException e)
            {
                logger.Error("Check Certificate store could not be opened", e);
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Check Certificate Security Error", e);
            }
            finally
            {
                store.Close();
            }
            return returnValue;
        }

        /// <summary>
        /// Adds the certificate to the store
        /// </summary>
        /// <param name="certificate">Certificate to add</param>
        /// <param name="flags">How to open the store</param>
        /// <returns><c>true</c> if added or else <c>false</c> when the store refuses</returns>
        public bool InstallCert(X509Certificate2 certificate, OpenFlags flags)
        {
            var returnValue = false;
            var store = new X509Store(storeName, storeLocation);
            try
            {
                store.Open(flags);
                logger.InfoFormat("Adding Certificate {0} to store {1} {2}", certificate.Subject, storeLocation, storeName);
                store.Add(certificate);
                returnValue = true;
            }
            catch (CryptographicException e)
            {
                logger.Error("Install Certificate refused by the store", e);
            }
            catch (System.Security.SecurityException e)
            {
                logger.Error("Install Certificate Security Error", e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                logger.Error("Install Certificate Unauthorized", e);
            }
            finally
            {
                store.Close();
            }
            return returnValue;
        }
    }
}
