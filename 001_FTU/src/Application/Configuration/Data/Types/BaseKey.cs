/*
 * Holds one key with its value and the name of the settings set that lists it.
 */
namespace GartaTix.Application.Configuration.Data.Types
{
    public class BaseKey
    {
        public string Key;
        public string Value;
        public string Set;

        public BaseKey() { }
    }
}
