using log4net;
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace FTUTools.Windows
{
    public class NetworkConnectivity
    {
        private const int CONNECTION_TIMEOUT = 3000;

        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Tests if a TCP connection opens to the endpoint within a short timeout
        /// </summary>
        /// <param name="endpoint">Address and port to connect to</param>
        /// <returns><c>true</c> if the connection opened or else <c>false</c></returns>
        public bool TCPConnectionTest(IPEndPoint endpoint)
        {
            return connectionTest(endpoint, (client, callback) => client.Client.BeginConnect(endpoint, callback, null));
        }

        /// <summary>
        /// Tests if a TCP connection opens to the host and port within a short timeout
        /// </summary>
        /// <param name="host">Host name or address to connect to</param>
        /// <param name="port">Port to connect to</param>
        /// <returns><c>true</c> if the connection opened or else <c>false</c></returns>
        public bool TCPConnectionTest(string host, int port)
        {
            return connectionTest(host + ":" + port, (client, callback) => client.Client.BeginConnect(host, port, callback, null));
        }

        /// <summary>
        /// Starts the connection and waits for it for the timeout
        /// </summary>
        /// <param name="target">Target to log</param>
        /// <param name="beginConnect">Starts the connection of the client</param>
        /// <returns><c>true</c> if the connection opened or else <c>false</c></returns>
        private bool connectionTest(object target, Func<TcpClient, AsyncCallback, IAsyncResult> beginConnect)
        {
            var connected = false;
            using (var client = new TcpClient())
            {
                try
                {
                    var result = beginConnect(client, null);
                    if (result.AsyncWaitHandle.WaitOne(CONNECTION_TIMEOUT))
                    {
                        client.Client.EndConnect(result);
                        connected = client.Connected;
                    }
                    else
                    {
                        logger.InfoFormat("TCP connection to {0} timed out", target);
                    }
                }
                catch (SocketException e)
                {
                    logger.Error(string.Format("TCP connection to {0} failed", target), e);
                }
                catch (ArgumentNullException e)
                {
                    logger.Error("TCP connection endpoint is null", e);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    logger.Error("TCP connection port is out of range", e);
                }
                catch (ObjectDisposedException e)
                {
                    logger.Error("TCP connection closed", e);
                }
            }
            logger.InfoFormat("TCP connection to {0} resulted in {1}", target, connected);
            return connected;
        }
    }
}
