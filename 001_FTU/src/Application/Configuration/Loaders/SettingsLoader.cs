/*
 * Builds a two-level settings map, from set name to key to value, using configuration records,
 * registry lookups and local sign-on files. The constructor runs three steps in a fixed order.
 * First, load fills a flat symbol table and records which keys belong to which set. Then postload
 * adds general values read from files. Finally, fillSettingsSymbols copies each symbol's value
 * into every set that lists it. All three steps share symbolTable and settings, and Loaded hands
 * back the same settings dictionary the loader built.
 */
using GartaTix.Application.Configuration.Data.Types;
using GartaTix.Application.ConfigurationResources;
using GartaTix.FTU.Configuration.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GartaTix.Application.Configuration.Loaders
{
    public class SettingsLoader
    {
        private SettingsDataAccess dataAccess;
        /// <summary>
        /// Flat map from every symbol key to its value; each set in settings looks its keys up here
        /// by name.
        /// </summary>
        private Dictionary<string, string> symbolTable;
        /// <summary>
        /// Maps a set name to its own key-to-value dictionary; the values stay empty strings until
        /// fillSettingsSymbols runs.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> settings;

        public SettingsLoader()
        {
            dataAccess = new SettingsDataAccess();
            symbolTable = new Dictionary<string, string>();
            settings = new Dictionary<string, Dictionary<string, string>>();

            // The order matters: loadGeneral reads symbolTable["CyveliaDirectory"], so that key
            // must exist once load finishes, and fillSettingsSymbols needs every mapped key in the
            // table, including the ones postload adds.
            load();
            postload();
            fillSettingsSymbols();
        }

        /// <summary>
        /// Returns the settings field itself rather than a copy.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Loaded()
        {
            return this.settings;
        }

        private void load()
        {
            // Registry lookups are queued here instead of being added directly, and are resolved
            // against symbolTable in passes after all the other loads.
            Queue<UnresolvedKeyValue> unresolvedSymbols = new Queue<UnresolvedKeyValue>();
            loadBaseKeyValues();
            loadRegistryLookupValues(unresolvedSymbols);
            loadServers();
            loadCertificates();
            loadDispatchers();
            // Passes repeat for as long as the previous pass made progress; an empty queue returns
            // false on the first pass and ends the loop.
            bool resolvable = true;
            while (resolvable)
            {
                resolvable = resolveSymbolPass(unresolvedSymbols);
            }
        }

        private void loadDispatchers()
        {
            foreach (Dispatcher ld in dataAccess.GetDispatchers())
            {
                // Keys take the form "Dispatcher:<Name>", so a dispatcher named Main is stored as
                // Dispatcher:Main; a repeated name makes Dictionary.Add throw ArgumentException.
                StringBuilder sb = new StringBuilder();
                sb.Append("Dispatcher");
                sb.Append(":");
                sb.Append(ld.Name);
                symbolTable.Add(sb.ToString(), ld.Endpoint);
                mapSettingsConfiguration("Dispatcher", sb.ToString());
            }
        }

        private void loadCertificates()
        {
            foreach (Certificate certificate in dataAccess.GetCertificates())
            {
                // Certificate keys are used exactly as given, so they must not match any key
                // already in the table, or Add throws.
                symbolTable.Add(certificate.Key, certificate.Value);
                mapSettingsConfiguration("Certificate", certificate.Key);
            }
        }

        private void loadServers()
        {
            foreach (Server server in dataAccess.GetServers())
            {
                // Server ID 3 becomes the key "Server:3", because the int is appended with its
                // default formatting.
                StringBuilder sb = new StringBuilder();
                sb.Append("Server");
                sb.Append(":");
                sb.Append(server.ID);
                symbolTable.Add(sb.ToString(), server.Endpoint);
                mapSettingsConfiguration("Server", sb.ToString());
            }
        }

        private void loadRegistryLookupValues(Queue<UnresolvedKeyValue> unresolvedSymbols)
        {
            foreach (RegistryLookup rl in dataAccess.GetRegistryLookups())
            {
                UnresolvedRegistrySymbol symbol = new UnresolvedRegistrySymbol(rl.Name, rl.RootKey, rl.RegistryKey, rl.KeyValue);
                unresolvedSymbols.Enqueue(symbol);
                // Only the name is mapped into its set at this point; the value arrives later
                // through the resolution passes.
                mapSettingsConfiguration(rl.Set, rl.Name);
            }
        }

        private void loadBaseKeyValues()
        {
            foreach (BaseKey bk in dataAccess.GetBaseKeyValues())
            {
                // Each base key becomes both a symbol and a member of its Set; a key that repeats
                // across sources throws on Add.
                symbolTable.Add(bk.Key, bk.Value);
                mapSettingsConfiguration(bk.Set, bk.Key);
            }
        }

        private void loadGeneral(Dictionary<string, string> symbolTable)
        {
            SignonFCRAccess fcr = new SignonFCRAccess();
            // Both file readers take their directory from the CyveliaDirectory symbol; if that key
            // is missing, the indexer throws KeyNotFoundException here.
            fcr.LoadFile(symbolTable["CyveliaDirectory"]);
            mapSettingsConfiguration("General", "Serial");
            mapSettingsConfiguration("General", "Username");
            string u, s;
            // TryGetValue finds both keys, because SignonFCRAccess seeds them with "Unknown"; a
            // file that omits a field leaves null instead, and fillSettingsSymbols later drops
            // that entry.
            fcr.FileSettings.TryGetValue("Serial", out s);
            fcr.FileSettings.TryGetValue("Username", out u);
            symbolTable.Add("Serial", s);
            symbolTable.Add("Username", u);

            SignonFIDAccess fid = new SignonFIDAccess();
            fid.LoadFile(symbolTable["CyveliaDirectory"]);
            mapSettingsConfiguration("General", "CyveliaNetID");
            // CyveliaNetID is "" unless a file supplied an ID.
            symbolTable.Add("CyveliaNetID", fid.CyveliaNetID);

            mapSettingsConfiguration("General", "UploadServer");
            mapSettingsConfiguration("General", "UploadVersion");

            // The upload target and version are fixed values, not read from any store.
            symbolTable.Add("UploadServer", "https://update.diagnostics-host.example/Diagnostics/Upload.aspx");
            symbolTable.Add("UploadVersion", "2.0");
        }

        private void postload()
        {
            this.loadGeneral(symbolTable);
        }

        /// <summary>
        /// One pass over the items present when it starts: each item is dequeued once and then
        /// either requeued or dropped. The method returns whether anything counted as progress.
        /// </summary>
        private bool resolveSymbolPass(Queue<UnresolvedKeyValue> unresolvedSymbols)
        {
            // The count is captured first, so items requeued during this pass are not visited
            // again in the same pass.
            int size = unresolvedSymbols.Count;
            bool hasResolved = false;
            while (size > 0)
            {
                UnresolvedKeyValue ukv = unresolvedSymbols.Dequeue();
                // Resolve's result is negated, so true means still unresolved; a null result
                // requeues the item but still counts as progress, which keeps the outer loop
                // going.
                bool? unresolved = !ukv.Resolve(symbolTable);
                if (!unresolved.HasValue)
                {
                    unresolvedSymbols.Enqueue(ukv);
                    hasResolved = true;
                }
                else if (unresolved.Value)
                {
                    unresolvedSymbols.Enqueue(ukv);
                }
                else
                {
                    hasResolved = true;
                }
                size--;
            }

            return hasResolved;
        }

        private void mapSettingsConfiguration(string usageSet, string key)
        {
            // The first key of a set creates its inner dictionary; later keys are added to it, and
            // a key repeated within a set throws.
            if (!settings.ContainsKey(usageSet))
            {
                var newKeyValue = new Dictionary<string, string>();
                // Empty placeholder; fillSettingsSymbols replaces it with the symbol's value.
                newKeyValue.Add(key, "");
                settings.Add(usageSet, newKeyValue);
                return;
            }
            settings[usageSet].Add(key, "");
        }

        /// <summary>
        /// For each set, replaces every placeholder with the symbol's value, then removes keys
        /// whose value is null, for example a Username left null by the sign-on file.
        /// </summary>
        private void fillSettingsSymbols()
        {
            for (int i = 0; i < settings.Values.Count; i++)
            {
                Dictionary<string, string> query = settings.Values.ElementAt(i);
                // The keys are copied to a list first, so the loop does not walk the live key
                // collection while assigning values.
                List<string> keys = query.Keys.ToList();
                for (int j = 0; j < keys.Count; j++)
                {
                    // Throws KeyNotFoundException if a mapped key never made it into symbolTable.
                    query[keys[j]] = symbolTable[keys[j]];
                }

                // ToList collects the null-valued keys before any removal, so the dictionary is
                // not modified while it is being queried.
                foreach (string key in query.Where(x => x.Value == null).Select(x => x.Key).ToList())
                {
                    query.Remove(key);
                }
            }
        }

    }
}
