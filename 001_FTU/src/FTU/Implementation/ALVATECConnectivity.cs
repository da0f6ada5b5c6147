/*
 * Probes the vendor's routing dispatchers and collects the server modules they report. The
 * constructor keeps the caller's settings dictionary by reference and seeds routingDispatchers
 * with one dispatcher URL. GetACServers queries every dispatcher in that list and passes the
 * "Username" and "Serial" settings to each one. TestACDispatcher does not use the list and checks
 * any URI the caller supplies.
 */
namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    using Network;
    using Network.Data;

    using log4net;

    public class ALVATECConnectivity
    {
        #region Variables & Private Implementation Members

        private Dictionary<string, string> settings;
        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Public and mutable, so callers can add dispatchers before GetACServers runs. Entries are
        /// queried in list order.
        /// </summary>
        public List<string> routingDispatchers = new List<string>();
        #endregion Variables & Private Implementation Members

        #region Constructors & Destructors

        public ALVATECConnectivity(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
            routingDispatchers.Add(@"https://dispatcher.vendor.example/RequestRouting.aspx");

        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        [Obsolete]
        public void TestALVATECServers()
        {
            // Any setting whose key contains "ALVATECServer" is taken as a server address.
            List<string> alvatecServers = this.settings.Where(x => x.Key.Contains("ALVATECServer")).Select(x => x.Value).ToList();

            foreach (string alvatecServer in alvatecServers)
            {
                CyveliaServer server = new CyveliaServer(alvatecServer);
                server.TestConnection();
            }
        }

        /// <summary>
        /// The cast needs an http or https URI, since other schemes produce non-HTTP request types.
        /// Exceptions from WebRequest.Create are outside the try, so they propagate. A null return
        /// means a WebException was logged.
        /// </summary>
        public HttpWebResponse TestACDispatcher(string uri)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            req.Timeout = 5000; // 5 sec.
            HttpWebResponse httpWebResponse = null;
            try
            {
                httpWebResponse = (HttpWebResponse)req.GetResponse();
                httpWebResponse.Close();

            }
            catch (WebException e)
            {
                this.logger.ErrorFormat("Disaptcher connection test error with {0}", e.Message);
            }
            finally
            {
                // Abort runs after success and failure alike.
                req.Abort();
            }
            
            return httpWebResponse;
        }
            
        /// <summary>
        /// A missing "Username" or "Serial" setting throws KeyNotFoundException. An empty
        /// dispatcher list returns an empty list.
        /// </summary>
        public List<DispatcherModule> GetACServers()
        {
            List<DispatcherModule> modules = new List<DispatcherModule>();
            
            foreach (string routingDispatcher in routingDispatchers)
            {
                RoutingModuleDispatcher rmd = new RoutingModuleDispatcher(routingDispatcher);
                modules.AddRange(rmd.GetModules(this.settings["Username"], this.settings["Serial"]));
            }
            return modules;
        }

        #endregion Public Interface Members
    }
}
