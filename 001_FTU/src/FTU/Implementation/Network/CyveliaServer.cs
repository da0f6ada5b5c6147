namespace GartaTix.FTU.Implementation.Network
{
    using FTUTools.Windows;
    using System.Net;

    /// <summary>
    /// Holds one TCP endpoint to test, built either from a "host:port" string or from an address
    /// and a port.
    /// </summary>
    public class CyveliaServer
    {
        /// <summary>
        /// Parsed endpoint of the ALVATEC Server.
        /// </summary>
        private IPEndPoint endpoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="CyveliaServer"/> class.
        /// </summary>
        /// <param name="alvatecServer">Server via connection string.</param>
        public CyveliaServer(string alvatecServer)
        {
            this.endpoint = parseAlvatecServer(alvatecServer);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyveliaServer"/> class.
        /// </summary>
        /// <param name="addr">IP Address.</param>
        /// <param name="port">Port.</param>
        public CyveliaServer(IPAddress addr, int port)
        {
            this.endpoint = new IPEndPoint(addr, port);
        }

        /// <summary>
        /// Parses a ALVATEC Connection string.
        /// </summary>
        /// <param name="alvatecServer">ALVATEC Connection string.</param>
        /// <returns>An <see cref="IPEndPoint"/>.</returns>
        private IPEndPoint parseAlvatecServer(string alvatecServer)
        {
            // Stays null when the port is not numeric or DNS returns no addresses, and
            // TestConnection then passes that null on.
            IPEndPoint returnValue = null;

            // Expects "host:port", where the host may be a name or an IP literal. For example,
            // "server01:6672" gives port 6672.
            string[] alvatec = alvatecServer.Split(':');
            string address = alvatec[0];
            int port;

            if (int.TryParse(alvatec[1], out port))
            {
                // GetHostEntry throws SocketException on a failed lookup. It is not caught here,
                // so the constructor throws.
                IPHostEntry hEntry = Dns.GetHostEntry(address);

                if (hEntry.AddressList.Length > 0)
                {
                    // Only the first resolved address is kept.
                    returnValue = new IPEndPoint(hEntry.AddressList[0], port);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Attempt connection to server.
        /// </summary>
        /// <returns>Weither connection returned.</returns>
        public bool TestConnection()
        {
            NetworkConnectivity netConnect = new NetworkConnectivity();
            return netConnect.TCPConnectionTest(this.endpoint);
        }
    }
}
