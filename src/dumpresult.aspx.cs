/*
 * Shows the tail of the application's rolling log file as an HTML page that reloads itself every
 * two seconds. Page_Load takes the file path from the log4net appender named RollingFileAppender
 * and answers with status 400 when no such file exists. Otherwise it uses ReadEndTokens to read
 * about the last hundred lines and writes them newest first, HTML-encoded.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using ioClasses;

namespace ws.velbeto.com
{
    /// <summary>
    ///     This class should be used for debugging purpose and error checking.
    ///     -> It is not possible to see the log Files from an external device
    /// </summary>
    /// <remarks></remarks>
    public class readlog : System.Web.UI.Page
    {


        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(readlog));

        /// <summary>
        /// Empty override with no call to base.OnInit, so the page's Init event is not raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
        }

        private void LogAccess()
        {
            try
            {
                log.Debug("Web app: " + System.Web.HttpContext.Current.Request.ApplicationPath.ToString());
                string strRemoteAdr = "";
                // Try using HTTP Headers
                String forwardedHttpHeader = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (!String.IsNullOrEmpty(forwardedHttpHeader))
                {
                    // using X-Forwarded-For (csv list):  Using the first entry in the list seems to work
                    // for 99% of cases however it has been suggested that a better (although tedious)
                    // approach might be to read each IP from right to left and use the first public IP.
                    strRemoteAdr = forwardedHttpHeader.Split(new char[] { ',' })[0];
                    log.Debug("Function: LogAccess: Get HTTP_X_FORWARDED_FOR: " + strRemoteAdr.ToString());
                }
                else
                {
                    // You can't trust the Remote Address with non-transparent proxies
                    //but it seems on Azure you can, and you need it!
                    strRemoteAdr = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                    log.Debug("Function: LogAccess: REMOTE_ADDR: " + strRemoteAdr);
                }
                // Log access to http
                log.Info("Connect: Remote IP: " + strRemoteAdr);
            }
            catch (Exception ex)
            {
                log.Error("Function: GetUserIP Exception: " + ex);
            }
        }

        /// <summary>
        /// Read the file ends.
        /// </summary>
        /// <param name="path">The path to file.</param>
        /// <param name="numberOfTokens">The number of tokens.</param>
        /// <param name="encoding">The encoding style like Encoding.Unicode.</param>
        /// <param name="tokenSeparator">The token separator like "\n".</param>
        /// <returns>Last N lines from text</returns>
        /// see: http://www.codeproject.com/Articles/155230/Reading-Lines-From-Big-File-in-NET-from-To-or-Randomly
        public static string ReadEndTokens(String path, Int64 numberOfTokens, Encoding encoding, String tokenSeparator)
        {
            // Scans the file backwards one character width at a time and compares each position
            // with the separator, counting matches. When the count reaches numberOfTokens it
            // returns everything after the current read position. With one-byte characters, the
            // file "a\nb\nc" and numberOfTokens 1, the scan finds the last separator and returns
            // "c". The character width comes from the byte length of a newline: 1 in a single-byte
            // code page, 2 in UTF-16.
            Int32 sizeOfChar = encoding.GetByteCount("\n");
            // The separator's bytes also size the read buffer, so each probe reads exactly as many
            // bytes as the separator has.
            byte[] buffer = encoding.GetBytes(tokenSeparator);

            // FileShare.ReadWrite allows reading while the logger still holds the file open for
            // writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Int64 tokenCount = 0;
                Int64 endPosition = fs.Length / sizeOfChar;

                for (Int64 position = sizeOfChar; position < endPosition; position += sizeOfChar)
                {
                    fs.Seek(-position, SeekOrigin.End);
                    fs.Read(buffer, 0, buffer.Length);

                    if (encoding.GetString(buffer) == tokenSeparator)
                    {
                        tokenCount++;
                        if (tokenCount == numberOfTokens)
                        {
                            // After the probe read, fs.Position sits just past the separator, so
                            // the returned text starts with the line after it.
                            byte[] returnBuffer = new byte[fs.Length - fs.Position];
                            fs.Read(returnBuffer, 0, returnBuffer.Length);
                            return encoding.GetString(returnBuffer);
                        }
                    }
                }

                // handle case where number of tokens in file is less than numberOfTokens
                fs.Seek(0, SeekOrigin.Begin);
                // Fallback when the file holds fewer separators than requested: the whole file is
                // read and returned.
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                return encoding.GetString(buffer);
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            String strRequestUrl = Request.RawUrl.ToString();

            // We have to get the logfile out... this varies with debug mode
            //  enabled or not... hmm
            string currentLogfile = "";
            // Takes the file of the appender named RollingFileAppender. If several match, the last
            // one wins. If none does, the path stays empty and the existence check below fails.
            var repository = log4net.LogManager.GetRepository() as log4net.Repository.Hierarchy.Hierarchy;
            if (repository != null)
            {
                var appenders = repository.GetAppenders();
                if (appenders != null)
                {
                    foreach (var appender in appenders)
                    {
                        if (appender.Name == "RollingFileAppender")
                        {
                            currentLogfile = (appender as log4net.Appender.RollingFileAppender).File;
                        }
                    }
                }
            }

            // We only show logfiles if the logfile does exists!
            if (!System.IO.File.Exists(currentLogfile))
            {
                log.Error("Logfile not valid!");
                Response.StatusCode = 400;
                Response.Write("logfiles only visible in dev debug mode");
                Response.Flush();
                return;
            }

            // Page header
            Response.Write("<html><head><meta http-equiv='refresh' content='2'></head>"
                + "<body><h1>LOGFILE: " + HttpUtility.HtmlEncode(currentLogfile) + " </h1><p/>");

            // Now read the logfiles
            try {
                // Asks for 100 newline-separated tokens, decoded with the system default encoding.
                var logContent = ReadEndTokens(currentLogfile, 100, System.Text.Encoding.Default, "\n");
                // Splits on carriage returns and reverses, so the newest entry is shown first.
                // Lines separated by a bare newline stay together as one entry.
                var logContent2 = logContent.Split(new char[] { '\r' }).Reverse();
                foreach (var logEntry in logContent2) {
                    if (logEntry.Trim().Length > 0) {
                        // Each entry is HTML-encoded so log text is shown as text rather than read
                        // as markup.
                        Response.Write(HttpUtility.HtmlEncode(logEntry) + "\r<br>");
                    }
                }
            } catch (Exception ex) {
                // A read failure is only logged; the page is still closed by the footer below.
                log.Error("Exception: " + ex.Message);
            }

            // Footer
            Response.Write("</body></html>");

        }
    }
}
