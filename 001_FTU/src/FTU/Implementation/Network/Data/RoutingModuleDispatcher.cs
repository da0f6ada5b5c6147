/*
 * Fetches the module list from a routing dispatcher over HTTP and turns its JSON reply into
 * DispatcherModule objects. GetModules appends the URL-encoded username and serial as query
 * parameters to the stored base URI. It sends the request with a five-second timeout and hands the
 * body to parseModules, which reads each entry of the top-level connections array. A failure
 * during the request or the parse is logged and yields an empty list, so callers cannot tell an
 * error from a dispatcher with no modules.
 */
namespace GartaTix.FTU.Implementation.Network.Data
{
    using log4net;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text;

    public class RoutingModuleDispatcher
    {
        ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// URI of the RouteModuleDispatcher.
        /// </summary>
        private string uri;

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingModuleDispatcher"/> class.
        /// </summary>
        /// <param name="dispatcherUri">URI of the RoutingModuleDispatcher.</param>
        public RoutingModuleDispatcher(string dispatcherUri)
        {
            this.uri = dispatcherUri;
        }

        /// <summary>
        /// Retrieves a list of <see cref="DispatcherModule"/>s.
        /// </summary>
        /// <param name="username">Using the provided username.</param>
        /// <param name="serial">Using the provided serial.</param>
        /// <returns>A collection of <see cref="DispatcherModule"/>s.</returns>
        public List<DispatcherModule> GetModules(string username, string serial)
        {
            List<DispatcherModule> modules = new List<DispatcherModule>();

            // The stored URI must carry no query string of its own, because "?Username=" is
            // appended directly. For example, a username of "a b" is encoded as "a+b".
            StringBuilder stBuilder = new StringBuilder(this.uri);
            stBuilder.Append("?Username=");
            stBuilder.Append(WebUtility.UrlEncode(username));
            stBuilder.Append("&Serial=");
            stBuilder.Append(WebUtility.UrlEncode(serial));
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(stBuilder.ToString());

            try
            {
                webRequest.Timeout = 5000;

                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    var sr = new System.IO.StreamReader(webResponse.GetResponseStream());

                    // If parseModules throws, this assignment never happens and the empty list
                    // created above is returned.
                    modules = parseModules(sr.ReadToEnd());
                    sr.Close();
                    webResponse.Close();
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception Getting Modules", ex);
            }
            finally
            {
                // Abort runs on both the success and failure paths, cancelling any outstanding
                // work on the request.
                webRequest.Abort();
            }

            return modules;
        }

        /// <summary>
        /// Parses the JSON string for <see cref="DispatcherModule"/>s
        /// </summary>
        /// <param name="json">JSON String from RoutingModuleDispatcher.</param>
        /// <returns>A collection of <see cref="DispatcherModule"/>s.</returns>
        private List<DispatcherModule> parseModules(string json)
        {
            List<DispatcherModule> modules = new List<DispatcherModule>();
            // Expects a JSON object whose connections property is an array. Each element is read
            // as an object with name, dns, host, port and dns_server_list.
            JArray connections = (JArray)JsonConvert.DeserializeObject<JObject>(json)["connections"];

            foreach (JObject connection in connections.Value<JArray>())
            {
                string name = parseJToken(connection["name"]);
                string dns = parseJToken(connection["dns"]);
                string host = parseJToken(connection["host"]);
                int port;
                // A TryParse failure leaves port at 0, so an unparsable port value yields a module
                // with port 0 rather than an error.
                int.TryParse(parseJToken(connection["port"]), out port);

                List<string> dnsServerList = parseJList(connection["dns_server_list"]);

                DispatcherModule module = new DispatcherModule(name, dns, host, port, dnsServerList);
                modules.Add(module);
            }

            return modules;
        }

        /// <summary>
        /// Returns the token's string value, or null when the conversion raises
        /// NullReferenceException; any other exception propagates up to GetModules.
        /// </summary>
        private string parseJToken(JToken token)
        {
            string returnValue = null;

            try
            {
                returnValue = token.Value<string>();
            }
            catch (NullReferenceException)
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Collects each child value of the token as a string, so a JSON array of two strings
        /// becomes a two-item list. A NullReferenceException yields an empty list instead.
        /// </summary>
        private List<string> parseJList(JToken token)
        {
            List<string> returnValue = new List<string>();

            try
            {
                returnValue = token.Values<string>().ToList();
            }
            catch (NullReferenceException)
            {
            }

            return returnValue;
        }
    }
}
