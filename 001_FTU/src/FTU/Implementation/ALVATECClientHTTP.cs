namespace GartaTix.FTU.Implementation
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    using log4net;

    /// <summary>
    /// Checks that the vendor's HTTPS endpoints answer. Each list is tested in order, one status
    /// per address.
    /// </summary>
    public class ALVATECClientHTTP
    {
        #region Variables & Private Implementation Members

        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Public lists read at test time, so addresses added or removed before a test are the ones
        /// checked.
        /// </summary>
        public List<string> conduitServers = new List<string>();
        public List<string> regionalConduitServers = new List<string>();
        public List<string> httpServices = new List<string>();
        #endregion Variables & Private Implementation Members

        #region Constructors & Destructors

        public ALVATECClientHTTP()
        {
            conduitServers.Add(@"https://conduit.vendor.example/");
            conduitServers.Add(@"https://conduit2.vendor.example/");

            regionalConduitServers.Add(@"https://conduit-emea.vendor.example/");
            regionalConduitServers.Add(@"https://conduit-apac.vendor.example/");

            httpServices.Add(@"https://web.vendor.example/");
            httpServices.Add(@"https://api.vendor.example/officelite/");
        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        /// <summary>
        /// Tests the conduit servers over HTTPS.
        /// </summary>
        /// <returns>The status of each conduit server.</returns>
        public List<HttpStatusCode> RunConduitTests()
        {
            return this.conduitServers.Select(x => this.testAddress(x)).ToList();
        }

        /// <summary>
        /// Tests the regional conduit servers over HTTPS.
        /// </summary>
        /// <returns>The status of each regional conduit server.</returns>
        public List<HttpStatusCode> conduitRegionalizedTest()
        {
            return this.regionalConduitServers.Select(x => this.testAddress(x)).ToList();
        }

        /// <summary>
        /// Tests the CyveLia Web and Office Lite Add-in API endpoints over HTTPS.
        /// </summary>
        /// <returns>The status of each endpoint.</returns>
        public List<HttpStatusCode> RunHTTPServicesTests()
        {
            return this.httpServices.Select(x => this.testAddress(x)).ToList();
        }

        #endregion Public Interface Members

        #region Private Implementation Members

        /// <summary>
        /// GETs the address; a request that gets no HTTP answer counts as InternalServerError.
        /// </summary>
        /// <param name="uri">Address to test.</param>
        /// <returns>The HTTP status of the answer.</returns>
        private HttpStatusCode testAddress(string uri)
        {
            // Kept when no HTTP answer arrives at all, such as a timeout or a failed name lookup,
            // so InternalServerError also means unreachable.
            HttpStatusCode status = HttpStatusCode.InternalServerError;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            // In milliseconds, bounding the GetResponse wait.
            req.Timeout = 5000; // 5 sec.
            try
            {
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                {
                    status = resp.StatusCode;
                }
            }
            catch (WebException e)
            {
                // A 4xx or 5xx answer throws WebException but carries the response, so its real
                // code is kept, e.g. NotFound for 404.
                HttpWebResponse errorResponse = e.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    status = errorResponse.StatusCode;
                }
                this.logger.ErrorFormat("HTTPS connection test error with {0}", e.Message);
            }
            finally
            {
                // Runs on success and on failure alike.
                req.Abort();
            }

            // Logged at Warn for every test, successful ones included.
            this.logger.WarnFormat("Tested HTTPS endpoint: {0} resulted in {1}", uri, status);
            return status;
        }

        #endregion Private Implementation Members
    }
}
