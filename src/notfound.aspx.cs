/*
 * Serves the not-found page. It logs the requested URL and the raw request body at debug level,
 * then shows an HTML-encoded message naming the URL in the placeholder literal. OnInit adds a date
 * meta tag to the page header.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ioClasses;

namespace ws.velbeto.com
{
    public class notfound : System.Web.UI.Page
    {
        /// <summary>
        /// f1 and placeholder are filled from controls declared in the page markup; Page_Load
        /// writes only to placeholder.
        /// </summary>
        protected HtmlForm f1;

        protected Literal placeholder;

        /// <summary>
        ///     Define log4net logger
        /// </summary>
        /// <remarks></remarks>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(notfound));

        protected override void OnInit(EventArgs e)
        {
            // Adds a meta tag holding the server's local date in yyyy-MM-dd form. Header is only
            // available when the page has a server-side head element. base.OnInit is not called
            // here.
            HtmlMeta metaTag = new HtmlMeta();
            metaTag.Name = "date";
            metaTag.Content = DateTime.Now.ToString("yyyy-MM-dd");
            metaTag.Scheme = "YYYY-MM-DD";
            Header.Controls.Add(metaTag);
        }


        /// <summary>
        ///     Log access requests with IP-address to graylog
        /// </summary>
        /// <remarks></remarks>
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

        protected void Page_Load(object sender, EventArgs e)
        {
            // The raw URL is logged as is and HTML-encoded only when it is written into the page.
            string strRequestUrl = Request.RawUrl.ToString();
            log.Debug("Request URL  : " + strRequestUrl);

            string strRequestContent = "";
            try
            {
                // Reads the whole request body in the request's content encoding. If the read
                // fails, the error is logged and the content stays empty.
                System.IO.StreamReader sr = new System.IO.StreamReader(System.Web.HttpContext.Current.Request.InputStream, System.Web.HttpContext.Current.Request.ContentEncoding);
                strRequestContent = sr.ReadToEnd();
                log.Debug("Request content: " + strRequestContent);
            }
            catch (Exception ex1) {
                log.Error("Exception with notfound page: " + ex1.Message);
            }


            // Error message
            placeholder.Text = "This url " + HttpUtility.HtmlEncode(strRequestUrl) + " is not valid";
        }
    }
}
