namespace GartaTix.FTU.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;

    using Network;

    using log4net;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Asks the RT dispatchers named in the settings for the user's real-time servers.
    /// </summary>
    public class CentralDispatcher
    {
        #region Variables & Private Implementation Members

        private Dictionary<string, string> settings;
        private readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string KEY_DISPATCHER_PREFIX = "Dispatcher:";

        /// <summary>
        /// How many of the RT servers found are reached through a regional conduit.
        /// </summary>
        public int countConduit;
        #endregion Variables & Private Implementation Members

        #region Constructors & Destructors

        public CentralDispatcher(Dictionary<string, string> scopedSettings)
        {
            this.settings = scopedSettings;
        }

        #endregion Constructors & Destructors

        #region Public Interface Members

        /// <summary>
        /// Gets a <see cref="Dispatcher"/> for each configured RT dispatcher.
        /// </summary>
        /// <returns>The RT dispatchers.</returns>
        public List<Dispatcher> GetRTDispatchers()
        {
            // Each setting whose key starts with "Dispatcher:" gives one dispatcher built from its
            // value.
            return this.settings.Where(x => x.Key.StartsWith(KEY_DISPATCHER_PREFIX)).Select(x => new Dispatcher(x.Value)).ToList();
        }

        /// <summary>
        /// Asks each RT dispatcher for the user's real-time servers.
        /// </summary>
        /// <returns>The RT servers, none when the dispatchers could not be asked.</returns>
        public List<MarqueeServer> GetRTServers()
        {
            List<MarqueeServer> servers = new List<MarqueeServer>();

            // A failing dispatcher adds no servers and the rest are still asked.
            foreach (Dispatcher dispatcher in this.GetRTDispatchers())
            {
                servers.AddRange(this.requestServers(dispatcher.Uri));
            }

            return servers;
        }

        #endregion Public Interface Members

        #region Private Implementation Members

        /// <summary>
        /// Builds "uri?Username=...&amp;Serial=...", so the uri must carry no query of its own. A
        /// username "a b" is sent as "a+b".
        /// </summary>
        private List<MarqueeServer> requestServers(string uri)
        {
            List<MarqueeServer> servers = new List<MarqueeServer>();

            StringBuilder stBuilder = new StringBuilder(uri);
            stBuilder.Append("?Username=");
            // Outside the try, so missing Username or Serial throws KeyNotFoundException to the
            // caller.
            stBuilder.Append(WebUtility.UrlEncode(this.settings["Username"]));
            stBuilder.Append("&Serial=");
            stBuilder.Append(WebUtility.UrlEncode(this.settings["Serial"]));
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(stBuilder.ToString());

            try
            {
                // In milliseconds, 5 seconds for the GetResponse wait.
                webRequest.Timeout = 5000;

                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                using (var sr = new System.IO.StreamReader(webResponse.GetResponseStream()))
                {
                    servers = this.parseServers(sr.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                // Any failure, malformed JSON included, gives no servers for this dispatcher.
                // Entries counted before a parse failure stay counted in countConduit.
                this.logger.Error("Exception Getting RT Servers", ex);
            }
            finally
            {
                webRequest.Abort();
            }

            return servers;
        }

        private List<MarqueeServer> parseServers(string json)
        {
            List<MarqueeServer> servers = new List<MarqueeServer>();
            // Expects a JSON object with a "servers" array. Without it the loop throws, and
            // requestServers catches that.
            JArray serverList = (JArray)JsonConvert.DeserializeObject<JObject>(json)["servers"];

            foreach (JObject server in serverList)
            {
                servers.Add(new MarqueeServer(
                    server.Value<string>("name"),
                    server.Value<string>("port"),
                    server.Value<string>("ip"),
                    server.Value<int>("coefficient"),
                    server.Value<int>("client_coefficient")));

                if (server.Value<bool>("conduit"))
                {
                    // Grows over every call and every dispatcher and is never reset here.
                    this.countConduit++;
                }
            }

            return servers;
        }

        #endregion Private Implementation Members
    }
}
