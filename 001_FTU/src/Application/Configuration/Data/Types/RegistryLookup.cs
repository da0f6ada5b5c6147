/*
 * Holds the fields of one registry read, the symbol Name it fills, and the settings set that lists
 * it.
 */
namespace GartaTix.Application.Configuration.Data.Types
{
    public class RegistryLookup
    {
        public string RootKey;
        public string KeyValue;
        public string Name;
        public string RegistryKey;
        public string Set;

        public RegistryLookup() { }
    }
}
