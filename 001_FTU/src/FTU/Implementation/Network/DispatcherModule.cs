/*
 * Represents one dispatcher-reported server entry and tests TCP reachability of its host and port.
 * TestConnection picks the path from the dns value. "local", compared case-insensitively, resolves
 * the host through the system resolver in testLocal. Any other value has testCyveLia resolve the
 * host separately against each DNS server in the module's list via nslookup. Both paths try every
 * resolved address, log each attempt and report true when at least one connection succeeds.
 */
namespace GartaTix.FTU.Implementation.Network
{
    using FTUTools.Windows;
    using JHSoftware;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;

    public class DispatcherModule
    {
        /// <summary>
        /// Port of DispatcherModule.
        /// </summary>
        private int port;

        /// <summary>
        /// DNS of DispatcherModule.
        /// </summary>
        private string dns;

        /// <summary>
        /// Host of DispatcherModule.
        /// </summary>
        private string host;

        /// <summary>
        /// Name of DispatcherModule.
        /// </summary>
        private string name;

        /// <summary>
        /// All known DNS Servers.
        /// </summary>
        private List<string> dnsServers;

        /// <summary>
        /// Gets the <see cref="DispatcherModule"/>'s port.
        /// </summary>
        public int Port
        {
            get { return port; }
        }

        /// <summary>
        /// Gets the <see cref="DispatcherModule"/>'s hosts.
        /// </summary>
        public string Host
        {
            get { return host; }
        }

        /// <summary>
        /// Gets the <see cref="DispatcherModule"/>'s DNS value.
        /// </summary>
        public string DnsValue
        {
            get { return dns; }
        }

        /// <summary>
        /// Gets the <see cref="DispatcherModule"/>'s name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the <see cref="DispatcherModule"/>'s DNS list.
        /// </summary>
        public List<string> DnsServers
        {
            get { return dnsServers; }
        }

        /// <summary>
        /// Logger.
        /// </summary>
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherModule"/> class.
        /// </summary>
        /// <param name="moduleName">Name.</param>
        /// <param name="moduleDns">DNS.</param>
        /// <param name="moduleHost">Host.</param>
        /// <param name="modulePort">Port.</param>
        /// <param name="moduleDnsServers">DNS Server list.</param>
        public DispatcherModule(string moduleName, string moduleDns, string moduleHost, int modulePort, List<string> moduleDnsServers)
        {
            this.name = moduleName;
            this.dns = moduleDns;
            this.host = moduleHost;
            this.port = modulePort;
            // The list is kept as passed in. testCyveLia iterates it with foreach, so a non-local
            // module needs a non-null list.
            this.dnsServers = moduleDnsServers;
        }

        /// <summary>
        /// Finds a IP for the module.
        /// </summary>
        /// <returns>The <see cref="IPEndPoint"/>.</returns>
        [Obsolete]
        private IPEndPoint findEndpoint()
        {
            // Returns the first address the system resolver gives for the host, paired with the
            // port, only when dns is local. Otherwise it returns null, as it also does when
            // resolution yields nothing or throws SocketException.
            IPEndPoint backup = null;
            if (String.Equals(this.dns, "local", StringComparison.CurrentCultureIgnoreCase))
            {
                try
                {
                    IPHostEntry hEntry = Dns.GetHostEntry(this.host);

                    if (hEntry.AddressList.Length > 0)
                    {
                        backup = new IPEndPoint(hEntry.AddressList[0], this.port);
                    }
                }
                catch (SocketException soc)
                {
                    logger.ErrorFormat("Can't resolve host:{0} with exception{1}", this.host, soc);
                }
            }

            return backup;
        }

        /// <summary>
        /// Performs a test against a <see cref="DispatcherModule"/>.
        /// </summary>
        /// <returns>The success of the test.</returns>
        public bool TestConnection()
        {
            bool succes = false;

            NetworkConnectivity netConnect = new NetworkConnectivity();

            // CurrentCultureIgnoreCase lets "LOCAL" or "Local" select the system-resolver path as
            // well.
            if (String.Equals(this.dns, "local", StringComparison.CurrentCultureIgnoreCase))
            {
                succes = testLocal(netConnect);
            }
            else
            {
                succes = testCyveLia(netConnect);
            }

            return succes;
        }

        private bool testCyveLia(NetworkConnectivity net)
        {
            bool returnValue = false;

            // Each DNS server is queried in turn and no loop exits early, so every server and
            // every address it returns is tested and logged. For example, two servers each
            // returning one address give two TCP attempts.
            foreach (string dns in this.dnsServers)
            {
                // Parse sits outside the try, so an entry that is not an IP literal throws
                // FormatException out of TestConnection instead of being skipped.
                IPAddress dnsIP = IPAddress.Parse(dns);
                try
                {
                    // nslookup catches its own exceptions and returns an empty list, which skips
                    // the inner loop for that server.
                    List<IPAddress> ips = nslookup(host, dnsIP);

                    if (ips.Count > 0)
                    {
                        foreach (IPAddress ip in ips)
                        {
                            bool result = net.TCPConnectionTest(new IPEndPoint(ip, this.port));

                            logger.WarnFormat("Tested AC Server: {0} with DNS server {1} returned {2} for hostname {3} - {4}:{5} resulted in {6}", this.name, dnsIP, ip, this.host, ip, this.port, result ? "Success" : "Failure");

                            if (result)
                            {
                                // One success is enough for true, but the loops keep going so the
                                // log covers every endpoint.
                                returnValue = true;
                            }
                        }
                    }
                }
                catch (SocketException soc)
                {
                    logger.WarnFormat("Can't resolve host:{0}", host);
                    logger.Error("Exception: ", soc);
                }
            }

            // An empty DNS server list leaves this false.
            return returnValue;
        }

        private bool testLocal(NetworkConnectivity net)
        {
            bool returnValue = false;

            try
            {
                // Every address from the system resolver is tried, IPv6 included if returned,
                // whereas nslookup asks only for IPv4.
                IPHostEntry hEntry = Dns.GetHostEntry(host);

                if (hEntry.AddressList.Length > 0)
                {
                    foreach (IPAddress ip in hEntry.AddressList)
                    {
                        bool result = net.TCPConnectionTest(new IPEndPoint(ip, this.port));

                        logger.WarnFormat("Tested AC Server: {0} with host {1} - {2}:{3} resulted in {4}", this.name, this.host, ip, this.port, result ? "Success" : "Failure");

                        if (result)
                        {
                            returnValue = true;
                        }
                    }
                }
            }
            catch (SocketException soc)
            {
                logger.WarnFormat("No response from the Windows DNS server for hostname {0}", host);
                logger.Error("Exception: ", soc);
            }

            return returnValue;
        }

        private List<IPAddress> nslookup(string host, IPAddress dnsServer)
        {
            List<IPAddress> returnValue = new List<IPAddress>();

            // The lookup is confined to the single given server and waits at most five seconds.
            DnsClient.RequestOptions options = new DnsClient.RequestOptions();
            options.DnsServers = new IPAddress[] { dnsServer };
            options.TimeOut = new TimeSpan(0, 0, 5);
            try
            {
                returnValue = DnsClient.LookupHost(host, DnsClient.IPVersion.IPv4, options).ToList();
            }
            catch
            {
                // The bare catch turns any failure, including a timeout, into an empty result plus
                // a warning.
                logger.WarnFormat("No response from DNS Server {0} for hostname {1}", dnsServer.ToString(), host);
            }

            return returnValue;
        }
    }
}
