/*
 * Pairs a dispatcher name with its endpoint string.
 */
namespace GartaTix.Application.Configuration.Data.Types
{
    public class Dispatcher
    {
        public string Name;
        public string Endpoint;

        public Dispatcher() { }
    }
}
