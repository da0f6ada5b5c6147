/*
 * Treats two DispatcherModule instances as equal when name, dns value, host and port match and
 * their DNS server lists hold the same set of entries.
 */
namespace GartaTix.FTU.Implementation.Network
{
    using System.Collections.Generic;
    using System.Linq;

    public class DispatcherModuleEqualityComparer : IEqualityComparer<DispatcherModule>
    {
        /// <summary>
        /// Determines equality between two <see cref="DispatcherModule"/>s.
        /// </summary>
        /// <param name="x"><see cref="DispatcherModule"/> one.</param>
        /// <param name="y"><see cref="DispatcherModule"/> two.</param>
        /// <returns>Whether they are equal.</returns>
        public bool Equals(DispatcherModule x, DispatcherModule y)
        {
            bool returnValue = true;

            // This is the symmetric difference of the two DNS lists. It is empty exactly when both
            // hold the same set, ignoring order and duplicates, so [a, b] and [b, a, a] compare
            // equal.
            var dns = x.DnsServers.Except(y.DnsServers).Concat(y.DnsServers.Except(x.DnsServers));

            if ((returnValue == true) &&
                (x.Name == y.Name) &&
                   (x.DnsValue == y.DnsValue) &&
                   (x.Host == y.Host) &&
                   (x.Port == y.Port) &&
                   (dns.Count() == 0))
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        public int GetHashCode(DispatcherModule obj)
        {
            // DNS servers are left out of the hash, which stays consistent with Equals because
            // equal modules share the four hashed values. The int sum wraps silently in the
            // default unchecked context.
            return obj.Name.GetHashCode() +
                   obj.DnsValue.GetHashCode() +
                   obj.Host.GetHashCode() +
                   obj.Port.GetHashCode();
        }
    }
}
