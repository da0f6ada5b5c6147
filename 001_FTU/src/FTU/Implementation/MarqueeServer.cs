namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Linq;
    using System.Net;

    using FTUTools.Windows;

    using log4net;

    /// <summary>
    /// Server class that represents a marquee server
    /// </summary>
    public class MarqueeServer
    {
        #region Variables & Private Implementation Members

        /// <summary>
        /// Server name
        /// </summary>
        private string name;

        /// <summary>
        /// Port that the server utilizes
        /// </summary>
        private int port;

        /// <summary>
        /// Ip Address associated to this server
        /// </summary>
        private IPAddress ip;

        /// <summary>
        /// Hostname associated to this server
        /// </summary>
        private string hostName;

        /// <summary>
        /// Load Balancing parameter. This value determines the weighted randomizer of how frequently it will pull this server when choosing the client Access Points
        /// </summary>
        private int coefficient;

        /// <summary>
        /// Loac Balancing parameter. This value determines the weighted randomizer of how frequently it will pull this server when choosing Vault servers
        /// </summary>
        private int clientCoefficient;

        /// <summary>
        /// Named after the declaring type, so log entries from this class are grouped under
        /// MarqueeServer.
        /// </summary>
        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Variables & Private Implementation Members

        #region Constructors & Destructors

        /// <summary>
        /// Marquee Server Constructor
        /// </summary>
        /// <param name="serverName">Server name identifier</param>
        /// <param name="serverPort">Server port to utilize</param>
        /// <param name="serverIP">Server IP to utilize</param>
        /// <param name="serverCoefficient">Server Access Point load balancing parameter</param>
        /// <param name="serverClientCoefficient">Server Vault load balancing parameter</param>
        public MarqueeServer(string serverName, string serverPort, string serverIP, int serverCoefficient, int serverClientCoefficient)
        {
            this.name = serverName;
            // A non-numeric port leaves port at 0. A value above 65535 is kept here and only fails
            // later, when the endpoint is built.
            Int32.TryParse(serverPort, out this.port);
            // An unparsable address, such as a host name, leaves ip null, so TestConnection always
            // returns false for it.
            IPAddress.TryParse(serverIP, out this.ip);
            // Keeps the raw input text, which the log warning reports even when it did not parse
            // as an address.
            this.hostName = serverIP;
            this.coefficient = serverCoefficient;
            this.clientCoefficient = serverClientCoefficient;
        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the port the server communicates on.
        /// </summary>
        public int Port
        {
            get { return this.port; }
        }

        /// <summary>
        /// Gets the server's IP address.
        /// </summary>
        public IPAddress IP
        {
            get { return this.ip; }
        }

        /// <summary>
        /// Gets the server's host name.
        /// </summary>
        public string HostName
        {
            get { return this.hostName; }
        }

        /// <summary>
        /// Gets the Server Online Component weightage value.
        /// </summary>
        public int Coefficient
        {
            get { return this.coefficient; }
        }

        /// <summary>
        /// Gets the Server Vaults weightage value.
        /// </summary>
        public int ClientCoefficient
        {
            get { return this.clientCoefficient; }
        }

        /// <summary>
        /// Runs the connection test to determine server availability
        /// </summary>
        /// <returns>true if tcp connection found</returns>
        public bool TestConnection()
        {
            // Starts false so that any failure below, including building the endpoint, reports the
            // server as unavailable.
            bool tcpTest = false;
            NetworkConnectivity network = new NetworkConnectivity();
            try
            {
                IPEndPoint remoteEp = new IPEndPoint(this.ip, this.port);
                tcpTest = network.TCPConnectionTest(remoteEp);
            }
            catch (Exception)
            {
                // Reached for a null ip, an out-of-range port or any error from the TCP test. The
                // exception itself is not logged.
                this.logger.WarnFormat("No response from the Windows DNS server for hostname {0}", this.hostName);
            }

            return tcpTest;
        }

        #endregion Public Interface Members
    }
}
