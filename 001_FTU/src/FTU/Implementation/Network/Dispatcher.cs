/*
 * Probes a dispatcher server by requesting ConnTest.htm under the base URI given at construction;
 * TestConnection returns the already closed response on success, or null after logging any
 * WebException.
 */
using System;
using System.Net;
using System.Reflection;
using System.Text;

namespace GartaTix.FTU.Implementation.Network
{
    public class Dispatcher
    {
        private string uri;
        public string Uri { get { return uri; } }

        private log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        public Dispatcher(string dispatcherUri)
        {
            this.uri = dispatcherUri;
        }

        public HttpWebResponse TestConnection()
        {
            StringBuilder uriStringBuilder = new StringBuilder(this.uri);
            // The file name is appended with no separator, so the base URI must already end in a
            // slash.
            uriStringBuilder.Append("ConnTest.htm");
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uriStringBuilder.ToString());
            req.Timeout = 5000;
            HttpWebResponse resp = null;
            try
            {
                resp = (HttpWebResponse)req.GetResponse();
                resp.Close();
            }
            catch (WebException exc)
            {
                // HTTP error statuses and the 5000 ms timeout also arrive here as WebException,
                // leaving resp null; other exception types propagate.
                logger.ErrorFormat("Dispatcher connection test error with {0}", exc.Message);
                
            }
            finally
            {
                req.Abort();
            }

            return resp;
        }
    }
}
