/*
 * Holds a certificate entry as a key paired with its value string.
 */
namespace GartaTix.Application.Configuration.Data.Types
{
    public class Certificate
    {
        public string Key;
        public string Value;

        public Certificate() { }
    }
}
