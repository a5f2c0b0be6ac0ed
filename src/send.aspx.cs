/*
 * Handles an HTTP request that submits one SMS and answers with a single integer result code as
 * the response body. Page_Load logs the caller's address and applies flood protection. It then
 * reads parameters from the query string or, when ac is absent there, from the posted form, and
 * validates destination, text and credentials in that order. Credentials are checked either by an
 * ELS credential lookup or by wsTools.CheckLogin, chosen by the UseElsMode setting, and request
 * parameters then override account settings. The message is either written to an outgoing file or
 * passed to the SOAP bridge, chosen by isAsync, and the outcome is logged and written as a
 * ResultState value.
 */
namespace ws.velbeto.com
{
    using System;
    using System.Web;
    using ws.velbeto.com.models;
    using ioClasses;

    /// <summary>
    /// Page whose work all happens in Page_Load; it renders no markup of its own. Every path ends
    /// either by writing one ResultState number or by ending the response with nothing written.
    /// </summary>
    public class send : System.Web.UI.Page
    {
        // Logger instance
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(send));

        // DOS protection configuration
        private static bool EnableFloodProtection = Properties.Settings.Default.EnableFloodProtection;
        /// <summary>
        /// Like the other static settings fields, these are read once per application domain when
        /// the class is first used, so later setting changes take effect only after the application
        /// restarts.
        /// </summary>
        private static string DosProtectionStatisticMinutes = Properties.Settings.Default.DosProtectionStatisticMinutes.ToString();
        private static string DosProtectionStatisticRequestsLimit = Properties.Settings.Default.DosProtectionStatisticRequestsLimit.ToString();
        /// <summary>
        /// Copied into pvActionValidator.IpWhiteList on every flood check, before IsValid runs.
        /// </summary>
        private static string DosProtectionStatisticWhiteList = Properties.Settings.Default.DosProtectionStatisticWhiteList.ToString();


        // SOAP bridge configuration
        private static string UMGwslogin = Properties.Settings.Default.VelbeToSoap_wslogin.ToString();
        private static string UMGwspassword = Properties.Settings.Default.VelbeToSoap_wspassword.ToString();
        private static string SmsDefaultOriginator = Properties.Settings.Default.SmsDefaultOriginator.ToString();

        // Service configuration
        private static bool isDebug = Properties.Settings.Default.Debug;
        /// <summary>
        /// Chooses the send path in Page_Load: true writes the message to a file, false calls the
        /// SOAP bridge. Being static, it is shared by all requests, and the ELS login path sets it
        /// to true.
        /// </summary>
        private static bool isAsync = Properties.Settings.Default.FileMode;

        // Choice of file to use for credentials, call static method to get name.
        private static string AccountFileName()
        {

            // Read from settings on each call rather than cached in a static field like the other
            // settings.
            return Properties.Settings.Default.AccountsFileName;
        }

        /// <summary>
        /// Websender result states
        /// </summary>
        public enum ResultState
        {
            /// <summary>
            /// Message sent OK.
            /// </summary>
            rsMessageSentOk = 0,
            /// <summary>
            /// Authentication credentials OK
            /// </summary>
            rsAuthenticationOk = 1,
            /// <summary>
            /// Unknown error from service provider
            /// </summary>
            rsHostingServiceError = -1,
            /// <summary>
            /// No login or incorrect password
            /// </summary>
            rsInvalidLoginOrPassword = -2,
            /// <summary>
            /// Invalid message text, too long or odd character
            /// </summary>
            rsInvalidMessageText = -3,
            /// <summary>
            /// Invalid message option, cannot encode as requested.
            /// </summary>
            rsInvalidMessageOption = -4,
            /// <summary>
            /// Invalid destination, no to or bad msisdn format
            /// </summary>
            rsInvalidDestination = -5,
            /// <summary>
            /// System generic error
            /// </summary>
            rsGenericError = -999
        }

        /// <summary>
        /// Asks pvActionValidator whether another SmsSubmit action is allowed for this request.
        /// When it is not, the response ends with an empty body, so the caller gets no result code
        /// at all.
        /// </summary>
        private void CheckFloodProtection()
        {
            try
            {
                if (EnableFloodProtection)
                {
                   log.Debug("CheckFloodProtection: Enabled");
                        // The white list is assigned before every check so IsValid always sees the
                        // configured value.
                        pvActionValidator.IpWhiteList = DosProtectionStatisticWhiteList;

                        // Only the SmsSubmit action type is checked here.
                        if (!pvActionValidator.IsValid(pvActionValidator.ActionTypeEnum.SmsSubmit))
                        {
                            log.Info("CheckFloodProtection: Hit, no reponse sent!");
                            // Response.End stops the page by throwing ThreadAbortException, so
                            // nothing in Page_Load after this call runs.
                            HttpContext.Current.Response.End();
                        }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Rethrown so the abort raised by Response.End is not swallowed by the general
                // handler below and the request really stops.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure in the check is only logged, and the request goes on as if it
                // were allowed.
                log.Error($"Function: CheckFloodProtection Exception: {ex}");
            }

        }

        /// <summary>
        /// Logs the client's address; any failure here is logged and never stops the request.
        /// </summary>
        private void LogAccess()
        {
            try
            {
               
                log.Debug($"Web app: {System.Web.HttpContext.Current.Request.ApplicationPath.ToString()}");
               
                string remoteIpAddress = "";

                // The forwarding header is preferred over the direct connection address when it is
                // present and non-empty.
                var ForwardedFor = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];

                if (!string.IsNullOrEmpty(ForwardedFor))
                {
                    log.Debug($"Function: LogAccess: Get HTTP_X_FORWARDED_FOR: {ForwardedFor.ToString()}");
                    // Only the first entry of a comma-separated chain is kept, untrimmed; for
                    // example "client, proxy1, proxy2" gives "client".
                    remoteIpAddress = ForwardedFor.Split(',')[0];
                }
                else
                {
                    // Without a forwarding header, the address of the direct connection is used.
                    remoteIpAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                    log.Debug($"Function: LogAccess: REMOTE_ADDR: {remoteIpAddress}");
                }

                log.Info($"Connect: Remote IP: {remoteIpAddress}");
            }
            catch (Exception ex)
            {
                log.Error($"Function: LogAccess Exception: {ex}");
            }
        }

        /// <summary>
        /// Runs the whole submit flow. Each validation failure writes its code and returns at once,
        /// so only the first problem found is reported.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // web service parameters
            string ac = "";
            string pw = "";
            string to = "";
            string ms = "";
            string or = "";
            string op = "";
            string nt = "";
            string nm = "";
            string ct = "";
            string fl = "";
            string cm = "";
            string fu = "";
            string mm = "";
            string sf = "";
            string ri = "";
            string pr = "";

            // Log access (new 8.22.4.52)

            LogAccess();

            // CheckFloodProtection (new 8.22.4.52)

            CheckFloodProtection();

            // LogAccess and CheckFloodProtection run outside this try, so the ThreadAbortException
            // from a flood hit is not turned into a -1 code by the catch at the end.
            try
            {
                var loggedQuery = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                // The password is removed only from the copy that is logged; the request itself is
                // unchanged.
                loggedQuery.Remove("pw");
                log.Debug($"Page load query string: {loggedQuery}");

                ac = Request.QueryString["ac"];
                // The presence of ac in the query string picks the source for every field. With no
                // ac there, all fields come from the form and query string values are ignored;
                // otherwise form values are ignored.
                if (String.IsNullOrEmpty(ac))
                {
                    // if no querystring parameter ac, assume Post
                    log.Debug("Post");

                    ac = Request.Form["ac"];
                    pw = Request.Form["pw"];
                    to = Request.Form["to"];              // destination msisdn (phone number) required
                    ms = Request.Form["ms"];              // the SMS text, required
                    or = Request.Form["or"];              // alternative originator, authorization may be needed
                    op = Request.Form["op"];              // free text tag to this sms, overrides default tag
                    nt = Request.Form["nt"];              // message class, default: replace 1
                    nm = Request.Form["nm"];              // subscription, the client id in the big account
                    ct = Request.Form["ct"];              // command type to send
                    fl = Request.Form["fl"];              // subscription 'flash' parameter ('1')
                    cm = Request.Form["cm"];              // use test connection
                    fu = Request.Form["fu"];              // fl scheme 'unicode'
                    mm = Request.Form["mm"];              // max multi
                    sf = Request.Form["sf"];              // sms filter scheme
                    ri = Request.Form["ri"];              // replace id scheme
                    pr = Request.Form["pr"];              // request dlr for this sms

                }
                else
                {
                    log.Debug("Get");

                    pw = Request.QueryString["pw"];
                    to = Request.QueryString["to"];
                    ms = Request.QueryString["ms"];
                    or = Request.QueryString["or"];
                    op = Request.QueryString["op"];
                    nt = Request.QueryString["nt"];
                    nm = Request.QueryString["nm"];
                    ct = Request.QueryString["ct"];
                    fl = Request.QueryString["fl"];
                    cm = Request.QueryString["cm"];
                    fu = Request.QueryString["fu"];
                    mm = Request.QueryString["mm"];
                    sf = Request.QueryString["sf"];
                    ri = Request.QueryString["ri"];
                    pr = Request.QueryString["pr"];
                }

                // validate parameters 

                // 1. validate to
                log.Debug($"Source Number:{to}");

                // Normalized before validation, so the emptiness and length checks below apply to
                // the normalized number.
                to = wsTools.getValidMsisdn(to);

                log.Debug($"Normalized Number:{to}");

                if (!string.IsNullOrEmpty(to))
                {
                    // A normalized number needs at least six characters; a five-character result
                    // is answered with -5.
                    if (to.Length < 6)
                    {
                        log.Error($"Invalid destination: {to}");
                        // Codes are written as plain integer text, here "-5", with no other
                        // content.
                        Response.Write((int)(ResultState.rsInvalidDestination));
                        return;
                    }
                }
                else
                {
                    log.Error($"Invalid destination: [empty] ");
                    Response.Write((int)(ResultState.rsInvalidDestination));
                    return;
                }

                // validate text
                if (string.IsNullOrEmpty(ms))
                {
                    log.Error($"Invalid message text: [empty] ");
                    Response.Write((int)(ResultState.rsInvalidMessageText));
                    return;
                }

                // validate credentials

                if ((string.IsNullOrEmpty(ac)) || (string.IsNullOrEmpty(pw)))
                {
                    // Missing account or password is rejected before any lookup; a wrong password
                    // is reported later with the same code.
                    log.Error($"Invalid login (bad account or wrong password)");
                    Response.Write((int)(ResultState.rsInvalidLoginOrPassword));
                    return;
                }

                // The pw value is what is compared with the stored ELS secret or passed to
                // CheckLogin as the login.
                string aclogin = pw;

                // flash and other message options, not handled by CheckLogin, add as textual options for now.

                string flash = "0";
                // flash becomes "1" only when fl trims to exactly "1"; any other value, such as
                // "2", leaves "0".
                if (!string.IsNullOrEmpty(fl))
                {
                    if (fl.Trim() == "1")
                    {
                        flash = "1";
                    }
                }

                if (!string.IsNullOrEmpty(nt))
                {
                    nt = nt.Trim();
                }
                else
                {
                    nt = "";
                }

                // The tags below are added in a fixed order, most of them prepended, so the last
                // one prepended comes first. With sf="A", cm set, mm="3", ri="1", fu="1" and
                // op="tag", op ends as "[FU:1][RI:1][CM:1][SF:A]tag[MM:3]".
                if (!string.IsNullOrEmpty(sf))
                {
                    op = "[SF:" + sf.Trim() + "]" + op;
                }

                if (!string.IsNullOrEmpty(cm))
                {
                    // Any non-empty cm adds [CM:1]; the value itself is not used.
                    op = "[CM:1]" + op;
                }

                if (!string.IsNullOrEmpty(mm))
                {
                    // If op was not sent it is null, and string concatenation treats it as empty.
                    op = op + "[MM:" + mm.Trim() + "]";
                }

                if (!string.IsNullOrEmpty(ri))
                {
                    op = "[RI:" + ri.Trim() + "]" + op;
                }

                if (!string.IsNullOrEmpty(fu))
                {
                    op = "[FU:1]" + op;
                }

                // Use the passed originator for this request if any
                string originator = SmsDefaultOriginator;
           
                if (!string.IsNullOrEmpty(or))
                {
                    // Only an originator whose first character is a space is normalized as a phone
                    // number; any other value is used exactly as given.
                    if (or.Substring(0,1) == " ")
                    {
                        or = wsTools.getValidMsisdn(or);
                    }
                    originator = or;
                }

                bool requestDlr = false;
                if (!string.IsNullOrEmpty(pr))
                {
                    // A delivery report is requested only when pr trims to "1".
                    requestDlr = (pr.Trim() == "1");
                }

                if (String.IsNullOrEmpty(nm))
                {
                    nm = "";
                    // new 8.19.9.23
                }

                // ct is cleared whenever nm is empty, so a command type only goes through together
                // with a subscription value.
                if (String.IsNullOrEmpty(nm))
                {
                    ct = "";
                }

              
                // Defaults used when the login path supplies no value. The ELS path overwrites
                // most of them; the file path sets only AccName, ChargeTo, AccOptions and isAdm.
                string RealAc = "";
                string AccName = "";
                string ChargeTo = "";
                string AccOptions = "";
                int checkDayLimit = 0;
                int checkMonthLimit = 0;
                string AltOrig = Properties.Settings.Default.SmsDefaultOriginator;      // alternative originator, let web parameter override
                int MaxMulti = 9;
                string LargeAccount = "";
                int ReplaceID = -1;                                                   // override master account for SMS with client ID if '1' is submited
                int DlrType = -1;                                                 // add request dlr for all messages ('1')
                string DlrEmailAddress = "";
                int DelDetailReq = -1;                                              // dlr delivery detail level 0-2, override flag (pr)

                string error;
                bool loginOK = false;
                bool isAdm = false;


                // ELS => Main user authentication check
                if (Properties.Settings.Default.UseElsMode)
                {

                    log.Debug($"ELS Mode: Check User");
                    // Setting this shared static flag sends ELS requests down the file path, and
                    // the value stays true for every later request in this application domain.
                    isAsync = true;

                    // When creds is null, or any check below fails, loginOK stays false and the
                    // request is answered with -2.
                    var creds = CredentialElsFunctions.QueryCredentialUser(ac, out error);

                    if (creds != null)
                    {
                        if (!string.IsNullOrEmpty(creds.ChargeTo))
                        {

                            // A plain string comparison of the stored secret with the pw
                            // parameter.
                            if (creds.Secret == aclogin)
                            {
                                #region            

                                // Even with a matching secret, login fails when CredentialType is
                                // negative.
                                loginOK = creds.CredentialType > -1;
                                RealAc = creds.SubscriptionId;
                                AccName = creds.Name;

                                isAdm = false;
                                checkDayLimit = creds.DayLimit;
                                checkMonthLimit = creds.MonthLimit;

                                if (!string.IsNullOrEmpty(creds.ChargeTo))
                                {
                                    ChargeTo = creds.ChargeTo;
                                }
                                else
                                {
                                    ChargeTo = AccName;
                                }

                                log.Debug($"ELS Mode: Account Name {creds.Name}, Subscription: { creds.SubscriptionId}" );
                                log.Debug($"chargeTo: {ChargeTo}");

                                #region==== Step 2 - ConfigurationOptions process ==================

                                // Si le fournisseur ELS donne un numéro d'affichage on l'utilise
                                DelDetailReq = creds.ConfigOptions.DeliveryDetails;
                                // The account's ConfigOptions fill the send settings; Step 3 can
                                // still override ReplaceID, DelDetailReq, DlrEmailAddress and
                                // AltOrig from the request.
                                AltOrig = creds.ConfigOptions.SmsOriginator;
                                MaxMulti = creds.ConfigOptions.MaxMulti;
                                ReplaceID = creds.ConfigOptions.ReplaceId;
                                LargeAccount = creds.ConfigOptions.SmsShortId;
                                DlrType = creds.ConfigOptions.DlrType;
                                DlrEmailAddress = creds.ConfigOptions.DlrEmailAddress;

                                // AccOptions is still empty on this path, so it ends as just the
                                // op string built from the URL.
                                AccOptions = AccOptions + op; // Merge URL options and account options

                                #endregion

                                #endregion
                            }
                            else
                            {
                                log.Info($"Credentials not valid: Secret does not match");
                            }
                        }
                        else
                        {
                            log.Info($"Credentials not valid for sending sms: Invalid or empty 'chargeTo' property defined");
                        }
                    }
                }
                else
                {
                    // MODE FICHIER

                    log.Debug($"File Mode, Check User");

                    // Check Login : 
                    // Paramètres en entrée :
                    // CheckLogin(RequestedAcName,RequestedAcLogin,out AcName,out ChargeTo,out AccOptions,out isAdm,out Error)

                    // Vérifications du compte pour voir si le compte existe et autorisé à envoyer le message
                    // Le paramètre retourné AccOptions contient les Sms Options définis dans le fichier compte
                    // isAdm : Compte d'admin, permission d'accéder au panel
                    // ChargeTo: compte sur lequel faire le débit, null si même que compte de connexion

                    loginOK = wsTools.CheckLogin(ac, aclogin, out AccName, out ChargeTo, out AccOptions, out isAdm, out error);

                    #region==== Step 2 - Defaults options merge, local SmsOptions + URL Options ==================

                    // URL tags are appended after the account's SmsOptions returned by CheckLogin.
                    AccOptions = AccOptions + op; // Merge URL options and account options

                    #endregion

                }


                // error holds the reason set by whichever login path ran, and is logged with the
                // failure.
                if (!loginOK)
                {
                    // invalid password:
                    Response.Write((int)(ResultState.rsInvalidLoginOrPassword));
                    log.Error($"Message to: {to} Error: InvalidLoginOrPassword");
                    log.Error($"Message: {error}");
                    return;
                }

                if (isAdm)
                {
                    log.Info($"CheckLogin is Admin = True");
                }

                log.Debug($"CheckLogin ok: Account: {ac} AccountName: {AccName} ChargeTo: {ChargeTo} DefOptions: {AccOptions}");

                #region==== Step 3 - Merge Options with URL parameters ==================

                if (!string.IsNullOrEmpty(ri))
                {
                    // Request values override account settings only when they parse as integers;
                    // for example ri="abc" keeps the account's ReplaceId.
                    if (int.TryParse(ri, out int riValue)) ReplaceID = riValue;
                }
                if (!string.IsNullOrEmpty(nt))
                {
                    // A numeric nt overrides the delivery detail level.
                    if (int.TryParse(nt, out int ntValue)) DelDetailReq = ntValue;
                }

                if (!string.IsNullOrEmpty(nm)) // See new 8.19.9.23
                {
                    // A non-empty nm replaces the account's DLR e-mail address.
                    DlrEmailAddress = nm;
                }

                // originator starts as SmsDefaultOriginator, so this replaces the account's
                // SmsOriginator whenever that setting or the or parameter is non-empty.
                if (!string.IsNullOrEmpty(originator))
                {
                    AltOrig = originator;
                }

                log.Debug($"chargeTo       : {ChargeTo}");
                log.Debug($"----------------- Final merged Options --------------------------");
                log.Debug($"LargeAccount   : {LargeAccount}");
                log.Debug($"AltOrig        : {AltOrig}");
                log.Debug($"MultiMax       : {MaxMulti}");
                log.Debug($"ReplaceID      : {ReplaceID}");
                log.Debug($"DelDetailReq   : {DelDetailReq}");
                log.Debug($"DeliveryType   : {DlrType}");
                log.Debug($"DeliveryAddress: {DlrEmailAddress}");

                #endregion

                #region==== Step 4 - Send Sms  ==================
                // Send SMS

                bool ok;
                string SmsId = "";
                error = "";
                
                // isAsync is the FileMode setting, or true once any ELS request has run in this
                // application domain.
                if (isAsync)
                {
                    // Async Mode => Write to Outgoing sms file
                    log.Debug($"Async mode: sendMessageToFile");

                    // Queues the message with the merged options, and SmsId receives the id
                    // assigned to it. The fixed literals fill fields that this page does not take
                    // from the request.
                    ok = wsTools.sendMessageToFile(
                        to,
                        ChargeTo,
                        AccOptions,
                        AltOrig,
                        flash,
                        DelDetailReq.ToString(),
                        DlrEmailAddress,
                        ct,
                        ms,
                        requestDlr,
                        out SmsId,
                        DlrType.ToString(),
                        "",                  // hook auth
                        "",                  // dlr url
                        RealAc,              // subscription id
                        LargeAccount,
                        1,                   // account type
                        ReplaceID,
                        MaxMulti,
                        -1,                  // valid minutes, not used
                        checkDayLimit,
                        checkMonthLimit,
                        "",                  // sms short id
                        0,
                        0,
                        0,
                        ""                   // transaction id: a new one
                        );
                }
                else
                {
                    // Sync Mode, Call underlying VelbeTo SOAP Bridge Service

                    log.Debug($"Sync mode: sendMessageToUmgWs");
                    // The sync path passes the request's originator, nt and nm directly rather
                    // than the merged AltOrig, DelDetailReq and DlrEmailAddress. It also leaves
                    // out the account limits and ELS settings.
                    ok = wsTools.sendMessageToUmgWs(to, ChargeTo, AccOptions, originator, flash, nt, nm, ct, ms, out SmsId);
                }


                if (ok)
                {
                    // Json Stats connection au start.
                    if (isAsync)
                    {
                        // Success statistics are recorded only on the file path.
                        Global.logStat("WEB", AccName, to, 1, SmsId, "submit sms ok");
                    }

                    Response.Write((int)(ResultState.rsMessageSentOk));
                    log.Info($"Message to: {to} sent successfully");
                    return;

                }
                else
                {
                    // Json Stats connection au start.
                    Global.logStat("WEB", AccName, to, 0, "-", $"error submitting message: {SmsId}");
                    // Failures are recorded in statistics on both paths, with SmsId as the error
                    // detail, before -1 is written.
                    Response.Write((int)(ResultState.rsHostingServiceError));
                    log.Error($"Message to: {to} Error: HostingServiceError");
                    return;
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any unexpected exception after the flood check ends as -1, the same code as a
                // failed send, and the exception is logged.
                Response.Write((int)(ResultState.rsHostingServiceError));
                log.Error($"Message to: {to} Exception", ex);
            }
        }
       
    }
}
