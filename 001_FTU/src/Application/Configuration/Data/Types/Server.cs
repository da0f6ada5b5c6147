/*
 * Pairs a numeric server ID with its endpoint string.
 */
namespace GartaTix.Application.Configuration.Data.Types
{
    public class Server
    {
        public int ID;
        public string Endpoint;

        public Server() { }
    }
}
