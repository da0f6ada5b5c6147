// Stand-in for JH Software's DnsClient library (JHSoftware.DnsClient.dll), which no package
// registry serves. It holds only the members that DispatcherModule calls and hands the lookup
// on to the served DnsClient package, asking the given DNS servers with the given timeout.
using System;
using System.Linq;
using System.Net;

namespace JHSoftware
{
    /// <summary>
    /// Looks up host addresses through chosen DNS servers.
    /// </summary>
    public static class DnsClient
    {
        /// <summary>
        /// The address family to ask for.
        /// </summary>
        public enum IPVersion
        {
            IPv4
        }

        /// <summary>
        /// The DNS servers to ask and how long to wait for them.
        /// </summary>
        public class RequestOptions
        {
            /// <summary>
            /// The DNS servers to ask.
            /// </summary>
            public IPAddress[] DnsServers { get; set; }

            /// <summary>
            /// How long to wait for an answer.
            /// </summary>
            public TimeSpan TimeOut { get; set; }
        }

        /// <summary>
        /// Looks up the addresses of a host; throws when no DNS server answers.
        /// </summary>
        /// <param name="host">Host name</param>
        /// <param name="version">Address family</param>
        /// <param name="options">DNS servers and timeout</param>
        /// <returns>The addresses found</returns>
        public static IPAddress[] LookupHost(string host, IPVersion version, RequestOptions options)
        {
            var lookupOptions = new global::DnsClient.LookupClientOptions(options.DnsServers)
            {
                Timeout = options.TimeOut,
                Retries = 0,
                UseCache = false,
                ThrowDnsErrors = true
            };
            var client = new global::DnsClient.LookupClient(lookupOptions);
            var response = client.Query(host, global::DnsClient.QueryType.A);
            return response.Answers.ARecords().Select(x => x.Address).ToArray();
        }
    }
}
