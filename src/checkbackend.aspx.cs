/*
 * Serves a plain-text health check of the service configuration. It checks that the statistics log
 * directory, the routing file and the accounts file exist, and writes one line of the form
 * flag:bool:message. Flood protection runs in OnInit before the page loads, with only local
 * addresses white-listed. The HTTP status carries the outcome: a caller-chosen code (default 203)
 * when every check passes, 402 when a check fails or the query cannot be parsed, and 503 on any
 * other exception.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

namespace ws.velbeto.com
{
    public class CheckBackend : System.Web.UI.Page
    {
        /// <summary>
        ///     Define log4net logger
        /// </summary>
        /// <remarks></remarks>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(CheckBackend));

        /// <summary>
        ///     Stores cluster name for Cacheing the configuration
        /// </summary>
        private const string ElsClusterName = "UMG_Cluster";

        /// <summary>
        /// Runs before Page_Load. The white list and duration are written to static
        /// pvActionValidator members that UmgService also assigns on each call, so the most recent
        /// assignment is the one in effect.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Properties.Settings.Default.EnableFloodProtection) {
                ioClasses.pvActionValidator.IpWhiteList = "127.0.0.1,::1";
                ioClasses.pvActionValidator.DURATION = Properties.Settings.Default.DosProtectionStatisticMinutes;
                // Checks the ConnectionWithoutPassphrase action, unlike the Transmit action
                // UmgService uses. There is no catch here, so validator exceptions propagate out
                // of OnInit.
                if (!ioClasses.pvActionValidator.IsValid(ioClasses.pvActionValidator.ActionTypeEnum.ConnectionWithoutPassphrase)) {
                    log.Info("CheckFloodProtection: Hit, no reponse sent!");
                    System.Web.HttpContext.Current.Response.End();
                };
            }
        }


        /// <summary>
        ///     Log access requests with IP-address to graylog
        /// </summary>
        /// <remarks></remarks>
        private void LogAccess()
        {
            // Uses the same address selection as the service: the first X-Forwarded-For entry,
            // otherwise REMOTE_ADDR. Failures are only logged.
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
                    
                    // Get X-Forwarded-For

                    strRemoteAdr = forwardedHttpHeader.Split(new char[] { ',' })[0];
                    log.Debug("Function: LogAccess: Get HTTP_X_FORWARDED_FOR: " + strRemoteAdr.ToString());
                } else {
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
            // Status used on success when the query has no code value, so a passing check answers
            // 203 unless the caller asks for another code.
            int ResultFlag = 203;

            try
            {
                LogAccess();

                // process querystring
                try
                {
                    String strQueryString = Request.QueryString.ToString();
                    log.Debug("QueryString: " + strQueryString);
                    if (!String.IsNullOrEmpty(strQueryString))
                    {
                        // Check output type
                        if (strQueryString.ToLower().Contains("rest"))
                        {
                            log.Debug("Result code: REST Style");
                        }
                        if (strQueryString.ToLower().Contains("xml"))
                        {
                            log.Debug("Result code: XML Style");
                        }

                        // Check status code
                        if (!String.IsNullOrEmpty(Request.QueryString.Get("code")))
                        {
                            log.Debug("Code Value : " + ResultFlag.ToString());
                            // A non-numeric code throws and is answered by the inner catch with
                            // status 402. Values outside 200 to 599 become 200: code=700 gives
                            // 200, while code=404 is kept.
                            ResultFlag = int.Parse(Request.QueryString.Get("code"));
                            if (ResultFlag < 200 | ResultFlag > 599) {
                                log.Debug("Invalid code, set to: 200");
                                ResultFlag = 200;
                            }
                        }
                    }
                }
                catch (Exception ex1)
                {
                    Response.StatusCode = 402;
                    log.Error("Parsing exception", ex1);
                    Response.Write("0:false:Parsing exception");
                    Response.Flush();
                    return;
                }


                // check if base directory exists
                if (!System.IO.Directory.Exists(Global.statLogPath))
                {
                    Response.StatusCode = 402;
                    log.Error("VelbeTo root path not correct or empty: " + Global.statLogPath);
                    Response.Write("0:false:files or path configuration not correct");
                    Response.Flush();
                    return;
                }

                // Each failed check writes its message and returns, so only the first missing item
                // is reported. The order is log directory, routing file, accounts file.
                if (System.IO.File.Exists(Properties.Settings.Default.WsRoutingRulesFileName)) {
                    log.Debug("Config file does exists: " + Properties.Settings.Default.WsRoutingRulesFileName);
                } else {
                    Response.StatusCode = 402;
                    log.Error("Config file not existing: " + Properties.Settings.Default.WsRoutingRulesFileName);
                    Response.Write("0:false:Config path not existing: " + Properties.Settings.Default.WsRoutingRulesFileName);
                    Response.Flush();
                    return;
                }



                if (System.IO.File.Exists(Properties.Settings.Default.AccountsFileName)) {
                    log.Debug("Config file does exists: " + Properties.Settings.Default.AccountsFileName);
                } else {
                    Response.StatusCode = 402;
                    log.Error("Config file not existing: " + Properties.Settings.Default.AccountsFileName);
                    Response.Write("0:false:Config path not existing: " + Properties.Settings.Default.AccountsFileName);
                    Response.Flush();
                    return;
                }


                // Everything is OK
                log.Debug("Configuration ok");
                // The requested status is applied only after every check passes; each failure path
                // sets its own code.
                Response.StatusCode = ResultFlag;
                Response.Write("1:true:configuration ok");
                Response.Flush();
                return;
            }
            catch (Exception ex)
            {
                // Reached for failures outside query parsing, such as in the file checks or while
                // writing the response.
                Response.StatusCode = 503;
                log.Error("Exception: ", ex);
                Response.Write("0:false:exception generated by checking the services");
                Response.Flush();
                return;
            }
        }
    }
}
