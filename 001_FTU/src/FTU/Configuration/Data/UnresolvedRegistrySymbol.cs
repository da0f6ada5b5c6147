using FTUTools.WindowsRegistry;
using log4net;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace GartaTix.FTU.Configuration.Data
{
    /// <summary>
    /// A setting read from a registry value whose key refers to other symbols as [Symbol]
    /// </summary>
    public class UnresolvedRegistrySymbol : UnresolvedKeyValue
    {
        private const string ROOT_KEY_SEARCH = "Search";
        /// <summary>
        /// Captures the text between square brackets, so "[Root]\Data" yields the reference "Root";
        /// "[]" is not a reference.
        /// </summary>
        private static readonly Regex symbolReference = new Regex(@"\[([^\]]+)\]");

        private string name;
        private string rootKey;
        private string registryKey;
        private string keyValue;
        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="symbolName">Name of the symbol to add</param>
        /// <param name="symbolRootKey">Hives to read: Search looks in the current user, then the local machine</param>
        /// <param name="symbolRegistryKey">Key location, may refer to other symbols as [Symbol]</param>
        /// <param name="symbolKeyValue">Name of the value to read</param>
        public UnresolvedRegistrySymbol(string symbolName, string symbolRootKey, string symbolRegistryKey, string symbolKeyValue)
        {
            name = symbolName;
            rootKey = symbolRootKey;
            registryKey = symbolRegistryKey;
            keyValue = symbolKeyValue;
        }

        /// <summary>
        /// Reads the value once every symbol of its key is known and adds it, null when no hive holds it
        /// </summary>
        /// <param name="symbolTable">Symbols known so far</param>
        /// <returns><c>true</c> if resolved or else <c>false</c> while a referred symbol is unknown</returns>
        public override bool Resolve(Dictionary<string, string> symbolTable)
        {
            var references = symbolReference.Matches(registryKey).Cast<Match>().Select(x => x.Groups[1].Value);
            // One unknown reference defers the whole setting to a later pass, and nothing is read
            // from the registry until every reference is known.
            if (references.Any(x => !symbolTable.ContainsKey(x)))
            {
                return false;
            }

            // Each [Symbol] becomes its value from the table, e.g. "[Root]\Data" with Root =
            // "SOFTWARE\CyveLia" gives "SOFTWARE\CyveLia\Data".
            var location = symbolReference.Replace(registryKey, x => symbolTable[x.Groups[1].Value]);
            string value = null;
            // The first hive holding a non-null value wins and later hives are not read.
            foreach (var registry in searchOrder())
            {
                value = registry.GetKeyValue(location, keyValue);
                if (value != null)
                {
                    break;
                }
            }

            logger.InfoFormat("Resolved {0} from {1} {2} to {3}", name, location, keyValue, value);
            // Stored even when null, so settings that refer to this symbol find its key and can
            // resolve.
            symbolTable[name] = value;
            return true;
        }

        /// <summary>
        /// The hives to read, in order
        /// </summary>
        /// <returns>Registry access for each hive</returns>
        private List<RegistryAccess> searchOrder()
        {
            var hives = new List<RegistryAccess>();
            // Any root key other than "Search" gives no hives, so the value resolves to null.
            if (rootKey == ROOT_KEY_SEARCH)
            {
                hives.Add(new RegistryAccess(Registry.CurrentUser));
                hives.Add(new RegistryAccess(Registry.LocalMachine));
                // LocalMachine is read a second time through access built with false, after the
                // default LocalMachine read.
                hives.Add(new RegistryAccess(Registry.LocalMachine, false));
            }
            return hives;
        }
    }
}
