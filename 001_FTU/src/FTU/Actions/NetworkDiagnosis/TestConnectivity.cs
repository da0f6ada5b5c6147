/*
 * Groups the network-diagnosis actions. Each one sets its shown name and description in its
 * constructor and implements Run to probe one kind of service, mapping the outcome to
 * ActionResult.Success or Fail. Most probes create a fresh NetworkConnectivity, try a TCP
 * connection to a fixed host or address and port, and log the attempt at warn level. The conduit
 * and real-time actions instead rely on an injected ALVATECClientHTTP or CentralDispatcher.
 * TestRTServers also resets the dispatcher's countConduit after using it.
 */
namespace GartaTix.FTU.Actions.NetworkDiagnosis
{
    using GartaTix.FTU.FunctionGroup;
    using GartaTix.FTU.Implementation;
    using FTUTools.Windows;
    using log4net;
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Reflection;

    /// <summary>
    /// Passes only when every status code returned by the client's conduit tests is 200 OK.
    /// </summary>
    public class TestConduitServers : ActionDisplay, IRun
    {
        private ALVATECClientHTTP clientServices;

        public TestConduitServers(ALVATECClientHTTP clientHTTP)
        {
            this.clientServices = clientHTTP;
            this.name = "Test HTTPS (HS) Connectivity";
            this.description = "Tests CyveLia Workstation HTTPS (HS) connectivity to TCP port 443.";
        }

        /// <summary>
        /// All over an empty sequence is true, so if RunConduitTests yields no codes the action
        /// reports Success. A single non-OK code, such as OK followed by 503, gives Fail.
        /// </summary>
        public ActionResult Run()
        {
            ActionResult returnValue = ActionResult.Success;

            if (this.clientServices.RunConduitTests().All(x => x == HttpStatusCode.OK))
            {
                returnValue = ActionResult.Success;
            }
            else
            {
                returnValue = ActionResult.Fail;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Checks TCP reachability of each database-service address on port 1433 and succeeds only when
    /// all of them connect.
    /// </summary>
    public class TestMDSConnectivity : ActionDisplay, IRun
    {
        /// <summary>
        /// Port used by Managed Database Service.
        /// </summary>
        private const int PORT = 1433;

        /// <summary>
        /// MDS Path.
        /// </summary>
        private const string ADDRESS1 = "203.0.113.12";

        /// <summary>
        /// MDS Path.
        /// </summary>
        private const string ADDRESS2 = "203.0.113.30";

        /// <summary>
        /// appSettings key of the MDS addresses (comma separated), replacing the two above.
        /// </summary>
        private const string MDS_ADDRESSES_SETTING = "MDSAddresses";
        /// <summary>
        /// Logger.
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TestMDSConnectivity()
        {
            this.name = "Test MDS Connectivity";
            this.description = string.Format("Tests Managed Database Service connectivity via {0} and {1} on TCP port {2}.", ADDRESS1, ADDRESS2, PORT);
        }

        public ActionResult Run()
        {
            // Counts the endpoints that accepted a connection; after the loop it is compared with
            // the list size.
            int count = 0;
            ActionResult returnValue;

            NetworkConnectivity netConnect = new NetworkConnectivity();

            // A missing or empty appSettings value falls back to the two built-in addresses.
            // Otherwise the value is split on commas, so a value containing two commas yields
            // three endpoints to test.
            var configured = ConfigurationManager.AppSettings[MDS_ADDRESSES_SETTING];
            var list = string.IsNullOrEmpty(configured) ? new System.Collections.Generic.List<string>() { ADDRESS1, ADDRESS2 } : configured.Split(',').ToList();

            foreach (var mdsServer in list)
            { 
                // Each entry goes through IPAddress.Parse, so entries must be literal IP
                // addresses; an entry that does not parse throws a FormatException out of Run.
                if (netConnect.TCPConnectionTest(new IPEndPoint(IPAddress.Parse(mdsServer), PORT)))
                {
                    count++;
                    // The per-endpoint result here only feeds the log line below; the returned
                    // value is recomputed after the loop.
                    returnValue = ActionResult.Success;
                }
                else
                {
                    returnValue = ActionResult.Fail;
                }

                logger.WarnFormat("Tested MDS Connectivity: with endpoint {0}:{1} resulted in {2}", mdsServer, PORT, returnValue == ActionResult.Success ? "Success" : "Failure");
            }

            // Every endpoint must connect. With two endpoints where one fails, count is 1 against
            // a list size of 2, so Fail.
            if (count == list.Count)
            {
                returnValue = ActionResult.Success;
            }
            else
            {
                returnValue = ActionResult.Fail;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Probes the FTP host on TCP port 21 through the host-name overload of TCPConnectionTest and
    /// maps the single result to Success or Fail.
    /// </summary>
    public class TestFTPconnectivity : ActionDisplay, IRun
    {
        /// <summary>
        /// FTP Path.
        /// </summary>
        private const string FTP_PATH = "ftp.example";

        /// <summary>
        /// Port used by FTP server.
        /// </summary>
        private const int PORT = 21;

        /// <summary>
        /// Logger.
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TestFTPconnectivity()
        {
            this.name = "Test FTP Connectivity";
            this.description = string.Format("Tests FTP Server connectivity via {0} on TCP port {1}.", FTP_PATH, PORT);
        }

        public ActionResult Run()
        {
            ActionResult returnValue = ActionResult.Success;
            NetworkConnectivity netConnect = new NetworkConnectivity();

            if (netConnect.TCPConnectionTest(FTP_PATH, PORT))
            {
                returnValue = ActionResult.Success;
            }
            else
            {
                returnValue = ActionResult.Fail;
            }
            logger.WarnFormat("Tested FTP Connectivity: with endpoint {0}:{1} resulted in {2}", FTP_PATH, PORT, returnValue == ActionResult.Success ? "Success" : "Failure");

            return returnValue;
        }
    }

    /// <summary>
    /// Follows the same single-endpoint pattern as the FTP probe, aimed at the real-time data feed
    /// host on TCP port 6681. This class is internal, unlike the public probes here.
    /// </summary>
    internal class TestOfficeLiteAddinConnectivity : ActionDisplay, IRun
    {
        /// <summary>
        /// Office Lite Add-in Path.
        /// </summary>
        private const string PATH = "api.df.example";

        /// <summary>
        /// Port used by Office Lite Add-in service.
        /// </summary>
        private const int PORT = 6681;

        /// <summary>
        /// Logger.
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TestOfficeLiteAddinConnectivity()
        {
            this.name = "Test Office Lite Add-in Real-Time Connectivity";
            this.description = string.Format("Tests Real-Time Exchange DataFeed connectivity via {0} on TCP port {1}.", PATH, PORT);
        }

        public ActionResult Run()
        {
            ActionResult returnValue = ActionResult.Success;
            NetworkConnectivity netConnect = new NetworkConnectivity();

            if (netConnect.TCPConnectionTest(PATH, PORT))
            {
                returnValue = ActionResult.Success;
            }
            else
            {
                returnValue = ActionResult.Fail;
            }
            logger.WarnFormat("Tested Real-Time Exchange DataFeed Connectivity: with endpoint {0}:{1} resulted in {2}", PATH, PORT, returnValue == ActionResult.Success ? "Success" : "Failure");

            return returnValue;
        }
    }


    /// <summary>
    /// Follows the same single-endpoint pattern, aimed at the SFTP host on TCP port 6671.
    /// </summary>
    public class TestSFTPconnectivity : ActionDisplay, IRun
    {
        /// <summary>
        /// SFTP Path.
        /// </summary>
        private const string SFTP_PATH = "sftp.example";

        /// <summary>
        /// Port used by SFTP server.
        /// </summary>
        private const int PORT = 6671;

        /// <summary>
        /// Logger.
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TestSFTPconnectivity()
        {
            this.name = "Test SFTP Connectivity";
            this.description = string.Format("Tests SFTP Server connectivity via {0} on TCP port {1}.", SFTP_PATH, PORT);

        }

        public ActionResult Run()
        {
            ActionResult returnValue = ActionResult.Success;
            NetworkConnectivity netConnect = new NetworkConnectivity();

            if (netConnect.TCPConnectionTest(SFTP_PATH, PORT))
            {
                returnValue = ActionResult.Success;
            }
            else
            {
                returnValue = ActionResult.Fail;
            }
            logger.WarnFormat("Tested SFTP Connectivity: {0} {1} resulted in {2}", SFTP_PATH, PORT, returnValue == ActionResult.Success ? "Success" : "Failure");

            return returnValue;
        }
    }

    /// <summary>
    /// Combines three checks, all of which must pass. At least one real-time dispatcher must answer
    /// 200 OK. At least one real-time server must accept a connection, or none may be configured.
    /// When the dispatcher reports conduit connections, every regionalized conduit test must return
    /// OK.
    /// </summary>
    public class TestRTServers : ActionDisplay, IRun
    {
        /// <summary>
        /// Run reads this field at call time, so assigning the CentralDispatcher property changes
        /// which dispatcher the next run queries.
        /// </summary>
        private CentralDispatcher centralDispatcher;
        /// <summary>
        /// Gets or sets the the RT servers.
        /// </summary>
        public CentralDispatcher CentralDispatcher
        { 
            get { return centralDispatcher; }
            set { centralDispatcher = value; } 
        }

        private ALVATECClientHTTP clientServices;

        /// <summary>
        /// Gets or sets a reference to the <see cref="ALVATECClientHTTP"/>.
        /// </summary>
        public ALVATECClientHTTP ClientServices
        { 
            get { return clientServices; }
            set { clientServices = value; } 
        }

        /// <summary>
        /// Logger.
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TestRTServers(CentralDispatcher cd, ALVATECClientHTTP cs)
        {
            this.name = "Test Real-Time (RT) Connectivity";
            this.description = "Tests CyveLia Workstation Real-Time (RT) connectivity on TCP port 6672 and Conduit connectivity (where applicable) on TCP port 443.";
            centralDispatcher = cd;
            clientServices = cs;
        }

        public ActionResult Run()
        {
            // Both flags start false and are only ever set to true inside the loops, so each one
            // means that at least one target succeeded.
            bool testsPassed_RT = false;
            bool testsPassed_conduitRT = false;
            bool testsPassed_conduitRegionalized;

            // Every dispatcher is tried and logged even after one succeeds. With no dispatchers,
            // testsPassed_conduitRT stays false and the action fails.
            var dispatchers = centralDispatcher.GetRTDispatchers();

            for (int i = 0; i < dispatchers.Count; i++)
            {
                bool isConnected = false;
                var dispatcher = dispatchers[i];
                var response = dispatcher.TestConnection();

                // A null response counts as a failure and is logged as "no response" instead of
                // being dereferenced.
                if(response != null && (response.StatusCode == HttpStatusCode.OK))
                {
                    isConnected = true;
                    testsPassed_conduitRT = true;
                }
                else
                {
                    logger.WarnFormat("RT Dispatcher resulted in status of {0}", response != null ? response.StatusCode.ToString() : "no response");
                }
                logger.WarnFormat("Tested RT Dispatcher: {0} resulted in {1}", dispatcher.Uri, isConnected ? "Success" : "Failure");
            }

            var list = centralDispatcher.GetRTServers();

            // An empty server list counts as passing, so this part fails only when servers are
            // configured and none of them connects.
            if (list.Count() == 0)
            {
                testsPassed_RT = true;
            }

            foreach (MarqueeServer mr in list)
            {
                bool isConnected = false;
                if (mr.TestConnection())
                {
                    isConnected = true;
                    testsPassed_RT = true;
                }
                // The logged endpoint is the IP when one is set, otherwise the host name.
                logger.WarnFormat("Tested RT Server: {0} with endpoint {1}:{2} resulted in {3}", mr.Name, mr.IP == null? mr.HostName : mr.IP.ToString(), mr.Port, isConnected ? "Success" : "Failure");
            }


            testsPassed_conduitRegionalized = false;
            
            //Test for Reginalized Conduit Server
            if (centralDispatcher.countConduit != 0)
            {
                //Run the Conduit Servers test, and check that all of the returns were OK
                if (clientServices.conduitRegionalizedTest().All(x => x == HttpStatusCode.OK))
                {
                    testsPassed_conduitRegionalized = true;
                }
                else
                {
                    testsPassed_conduitRegionalized = false;
                }
                //Return amount of connections back to 0
                centralDispatcher.countConduit = 0;
            }
            else
            {
                // With no recorded conduit connections the regionalized check does not apply and
                // passes.
                testsPassed_conduitRegionalized = true;
            }

            // Example: one dispatcher answering OK, zero RT servers and countConduit 0 give true,
            // true, true, so Success. If every dispatcher fails, the result is Fail regardless of
            // the other checks.
            if (testsPassed_conduitRT && testsPassed_RT && testsPassed_conduitRegionalized)
            {
                return ActionResult.Success;
            }
            else
            {
                return ActionResult.Fail;
            }
        }
    }
}
