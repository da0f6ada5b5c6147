// Stand-in for CyveLia's web services, which cannot be reached here: the dispatchers' connection
// test (ConnTest.htm), the AC request routing (RequestRouting.aspx) and RT server requests answered
// from a data file of users, the conduit and web endpoints (200), the log upload (Upload.aspx) and
// the FTU reporting service (SOAP). It listens on 127.0.0.1 and keeps each upload and report for
// whoever started it to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CyveliaServices
{
    /// <summary>
    /// A log file received by the upload endpoint, with the form fields that named it.
    /// </summary>
    public class UploadedLog
    {
        /// <summary>Form fields such as Username and Serial.</summary>
        public Dictionary<string, string> Fields = new Dictionary<string, string>();

        /// <summary>Name the file was sent under.</summary>
        public string FileName;

        /// <summary>Contents of the file.</summary>
        public byte[] Content;
    }

    /// <summary>
    /// Answers the CyveLia web requests of the FTU on a 127.0.0.1 port.
    /// </summary>
    public class CyveliaServicesStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JArray users;
        private readonly List<UploadedLog> uploads = new List<UploadedLog>();
        private readonly List<string> reports = new List<string>();

        /// <summary>
        /// Starts listening on http://127.0.0.1:port/.
        /// </summary>
        /// <param name="port">Port to listen on.</param>
        /// <param name="usersFile">JSON file: {"users":[{"username","serial","connections":[...],"servers":[...]}]}.</param>
        public CyveliaServicesStandIn(int port, string usersFile)
        {
            users = (JArray)JObject.Parse(File.ReadAllText(usersFile))["users"];
            BaseAddress = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        /// <summary>The address the stand-in answers on.</summary>
        public string BaseAddress { get; }

        /// <summary>The logs uploaded so far.</summary>
        public List<UploadedLog> Uploads
        {
            get { lock (uploads) { return uploads.ToList(); } }
        }

        /// <summary>The SOAP requests received by the reporting service so far.</summary>
        public List<string> Reports
        {
            get { lock (reports) { return reports.ToList(); } }
        }

        /// <summary>Stops listening.</summary>
        public void Dispose()
        {
            listener.Close();
        }

        private void serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(x => answer(context));
            }
        }

        private void answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            string contentType = "text/plain";
            string body = "OK";
            try
            {
                if (request.HttpMethod == "POST" && (request.ContentType ?? "").StartsWith("multipart/form-data"))
                {
                    receiveUpload(request);
                }
                else if (request.HttpMethod == "POST")
                {
                    string soap;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        soap = reader.ReadToEnd();
                    }
                    lock (reports)
                    {
                        reports.Add(soap);
                    }
                    var operation = (request.Headers["SOAPAction"] ?? "").Trim('"').Split('/').Last();
                    contentType = "text/xml; charset=utf-8";
                    body = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + "Response xmlns=\"http://tempuri.org/\"/></s:Body></s:Envelope>";
                }
                else if (request.QueryString["Username"] != null && !path.EndsWith("ConnTest.htm"))
                {
                    var user = users.FirstOrDefault(x => (string)x["username"] == request.QueryString["Username"] && (string)x["serial"] == request.QueryString["Serial"]);
                    var list = path.EndsWith("RequestRouting.aspx") ? "connections" : "servers";
                    contentType = "application/json";
                    body = new JObject(new JProperty(list, user?[list] ?? new JArray())).ToString();
                }
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                body = e.Message;
            }

            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private void receiveUpload(HttpListenerRequest request)
        {
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            var boundary = "--" + Regex.Match(request.ContentType, "boundary=\"?([^\";]+)").Groups[1].Value;
            string content;
            using (var reader = new StreamReader(request.InputStream, latin1))
            {
                content = reader.ReadToEnd();
            }

            var upload = new UploadedLog();
            foreach (var part in content.Split(new[] { boundary }, StringSplitOptions.None))
            {
                var headerEnd = part.IndexOf("\r\n\r\n");
                if (headerEnd < 0)
                {
                    continue;
                }
                var headers = part.Substring(0, headerEnd);
                var value = part.Substring(headerEnd + 4);
                value = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
                var name = Regex.Match(headers, "name=\"([^\"]*)\"").Groups[1].Value;
                var fileName = Regex.Match(headers, "filename=\"([^\"]*)\"");
                if (fileName.Success)
                {
                    upload.FileName = fileName.Groups[1].Value;
                    upload.Content = latin1.GetBytes(value);
                }
                else
                {
                    upload.Fields[name] = value;
                }
            }
            lock (uploads)
            {
                uploads.Add(upload);
            }
        }
    }
}
