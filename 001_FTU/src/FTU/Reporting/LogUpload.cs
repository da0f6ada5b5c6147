/*
 * Sends the program's log file to the upload server as one multipart/form-data POST. It finds the
 * log4net file appender by name, reads its file, then builds the form body by hand: one text part
 * for each of three settings values, a file part with the log bytes, and a closing delimiter. The
 * body is posted to the UploadServer setting. A missing appender, a read error or an HTTP failure
 * is logged and not thrown.
 */
namespace GartaTix.FTU.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using log4net;
    using log4net.Appender;

    /// <summary>
    /// Uploads the program's log file to the CyveLia upload server.
    /// </summary>
    public class LogUpload
    {
        private const string LOG_APPENDER = "RollingFileAppender";

        private Dictionary<string, string> settings;

        private ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initializes a new instance of the <see cref="LogUpload"/> class.
        /// </summary>
        /// <param name="useSettings">Settings holding UploadServer, Username, Serial and UploadVersion.</param>
        public LogUpload(Dictionary<string, string> useSettings)
        {
            this.settings = useSettings;
        }

        /// <summary>
        /// Posts the log file as a form naming the user; a failure is logged.
        /// </summary>
        public void UploadLog()
        {
            try
            {
                // First throws InvalidOperationException when no file appender has this name, and
                // the last catch logs it.
                var appender = LogManager.GetRepository().GetAppenders().OfType<FileAppender>().First(x => x.Name == LOG_APPENDER);
                byte[] log;
                // FileShare.ReadWrite lets the file open while the appender still holds it open
                // for writing.
                using (var stream = new FileStream(appender.File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    log = memory.ToArray();
                }

                // The hex tick count makes the delimiter unique to this upload, for example ticks
                // 255 give "----FTUff", and every part then starts with "--" followed by it.
                var boundary = "----FTU" + DateTime.Now.Ticks.ToString("x");
                var body = new MemoryStream();
                foreach (var field in new string[] { "Username", "Serial", "UploadVersion" })
                {
                    writeText(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, field, this.settings[field]));
                }
                // The file part sends only the log's file name, not its folder, and its header
                // ends with a blank line so the raw log bytes follow at once.
                writeText(body, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{1}\"\r\nContent-Type: text/plain\r\n\r\n", boundary, Path.GetFileName(appender.File)));
                body.Write(log, 0, log.Length);
                // The CRLF ends the log content, and the trailing "--" after the delimiter closes
                // the whole form.
                writeText(body, string.Format("\r\n--{0}--\r\n", boundary));

                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
                    client.UploadData(this.settings["UploadServer"], "POST", body.ToArray());
                }
                logger.InfoFormat("Uploaded log {0} to {1}", appender.File, this.settings["UploadServer"]);
            }
            catch (WebException e)
            {
                logger.Error("Could not upload the log file", e);
            }
            catch (IOException e)
            {
                logger.Error("Could not read the log file", e);
            }
            catch (InvalidOperationException e)
            {
                logger.Error("Could not find the log file appender", e);
            }
        }

        /// <summary>
        /// Writes the text as UTF-8 bytes at the stream's current position, so the parts stay in
        /// the order they were written.
        /// </summary>
        private void writeText(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
