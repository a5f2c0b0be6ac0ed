/*
 * Defines the help page, whose OnInit and Page_Load are both empty, so no code-behind logic runs
 * while the page is built. OnInit is overridden without calling the base, which changes how the
 * page's init phase behaves. The class also carries a LogAccess helper with the same address
 * selection as the other pages: the first X-Forwarded-For entry when present, otherwise
 * REMOTE_ADDR. Page_Load does not call it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ws.velbeto.com
{
    public class help : System.Web.UI.Page
    {
        /// <summary>
        ///     Define log4net logger
        /// </summary>
        /// <remarks></remarks>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(help));


        /// <summary>
        /// Empty override with no call to base.OnInit, so the page's Init event is not raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
        }


        /// <summary>
        ///     Log access requests with IP-address to graylog, but only if it comes from outside.
        ///     Any of our inside system access the Frontend, and an access log should not be produced.
        /// </summary>
        /// <remarks></remarks>
        private void LogAccess()
        {
            // Logs the first comma-separated X-Forwarded-For entry when that header is non-empty,
            // otherwise REMOTE_ADDR, at info level. There is no inside/outside filtering: every
            // call logs an address. Any exception is logged as an error and swallowed.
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
        /// Empty handler; nothing is computed when the page loads.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
