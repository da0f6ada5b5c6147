using log4net;
using System.Net;
using System.Reflection;
using System.Windows.Input;

namespace GartaTix.MVVM.ViewModel.Run {
    /// <summary>
    /// Handle proxy credentials
    /// </summary>
    public class ProxyCredentialsViewModel: ViewModelBase {
        
    /// <summary>
    /// Command for continuing
    /// </summary>
    public ICommand ContinueCommand { get; set; }

    /// <summary>
    /// Command for going back
    /// </summary>
    public ICommand BackCommand { get; set; }

        private bool proxyDetected;
        private log4net.ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Does proxy appear to need basic login
        /// </summary>
        public bool ProxyDetected {
            get => proxyDetected;
            set {
                proxyDetected = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProxyCredentialsViewModel() {
            // Makes a network request during construction and blocks until it completes or fails.
            proxyDetected = testForProxyCredentials();
        }

        /// <summary>
        /// Test a known facset unprotected resource and trigger a error if proxy info was needed
        /// </summary>
        /// <returns></returns>
        private bool testForProxyCredentials() {
            // Only a 407 proxy authentication response sets this. Timeouts, name lookup failures
            // and other status codes leave it false. Exceptions other than WebException propagate.
            var needed = false;

            try {
                using (var web = new WebClient()) {
                    web.DownloadString("http://www.cyvelia.com");
                }
            } catch (WebException e) {
                if (e.Response != null && ((HttpWebResponse)e.Response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired) {
                    logger.Info("Proxy needed, appears to be basic auth", e);
                    needed = true;
                }
                // Closes the error response to release its connection.
                e.Response?.Close();
            }

            return needed;
        }

        public void SetProxy() {
            
        }
    }
}
