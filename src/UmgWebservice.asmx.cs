/*
 * Exposes a SOAP web service in which every web method first runs the flood check and then logs
 * the caller's address before doing its own work. CheckWebserviceState and CheckRouting probe the
 * configuration through wsTools. CheckLogin and the two send methods authenticate against the
 * account data, and EncryptText hands text to a UmgMsgWsClient. The send methods validate their
 * inputs, normalize the destination with getValidMsisdn and authenticate. They then either write
 * the message to a file or pass it to a remote service, chosen by the static isAsync setting.
 * Settings are read once into static fields and shared by every request.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web.Services;
using ws.velbeto.com.UmgSvc;
using ioClasses;

namespace ws.velbeto.com
{
    /// <summary>
    ///     Summary description for WebServiceSms
    /// </summary>
    /// <remarks>
    ///     Since we are going to have quite a few messages floating around, it is wise to give WebM service client a name.
    ///     Naming convention is to add WS to all generic webservices, so that they are easy to identify
    /// </remarks>
    [WebService(Namespace = "http://ns.example/sms/generic",
        Description =
            "This is the Universal Mobile Gateway SOAP webservice interface.<br />Please read the documentation page for more information.<br /><br /><b><a href='/help'>Service Information Page</a></b><br /><br><br />VERSION: " +
            "8.0.0.0" +
            "     <br /><br /><H3>This webservice is protected against flooding and brute-force login attacks.<br>We log all remote addresses</H3><br /><H2>VelbeTo sms interface - PortType</H2><br />",
        Name = "GenericSmsWebservice")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class UmgService : WebService
    {
        /// <summary>
        ///     Define the log4net logger
        /// </summary>
        /// <remarks>Use log4net to log important debug informations</remarks>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof(UmgService));

        /// <summary>
        ///     Load the config data from the app.config file.
        /// </summary>
        private static bool EnableFloodProtection = Properties.Settings.Default.EnableFloodProtection;

        /// <summary>
        /// Kept as strings after ToString. Only the white list is used in this class, handed to
        /// pvActionValidator on each flood check.
        /// </summary>
        private static string DosProtectionStatisticMinutes = Properties.Settings.Default.DosProtectionStatisticMinutes.ToString();
        private static string DosProtectionStatisticRequestsLimit = Properties.Settings.Default.DosProtectionStatisticRequestsLimit.ToString();
        private static string DosProtectionStatisticWhiteList = Properties.Settings.Default.DosProtectionStatisticWhiteList.ToString();


        private static string UMGwslogin = Properties.Settings.Default.VelbeToSoap_wslogin.ToString();
        private static string UMGwspassword = Properties.Settings.Default.VelbeToSoap_wspassword.ToString();

        /// <summary>
        /// Originator that SendSms always uses, and that SendSmsEnhanced uses when the caller
        /// passes an empty originator.
        /// </summary>
        private static string SmsDefaultOriginator = Properties.Settings.Default.SmsDefaultOriginator.ToString();

        private static bool isDebug = Properties.Settings.Default.Debug;
        /// <summary>
        /// True makes both send methods call sendMessageToFile, false makes them call
        /// sendMessageToUmgWs. It is read once when the class is first used, so a later change to
        /// the setting is not seen by this field.
        /// </summary>
        private static bool isAsync = Properties.Settings.Default.FileMode;
        /// <summary>
        /// When false, CheckWebserviceState skips the routing file existence check.
        /// </summary>
        private static bool useRouting = Properties.Settings.Default.UseWsRouting;
        /// <summary>
        /// Unlike the static fields above, this reads the setting on every call; here the name only
        /// appears in status and log text.
        /// </summary>
        private static string RoutingFileName()
        {
            return Properties.Settings.Default.WsRoutingRulesFileName;
        }

        private static string AccountFileName()
        {
            return Properties.Settings.Default.AccountsFileName;
        }

        /// <summary>
        /// Asks pvActionValidator whether the current caller may perform a Transmit action, after
        /// setting its white list. On a hit it ends the response, which in ASP.NET raises
        /// ThreadAbortException. Any other error is only logged and the web method continues.
        /// </summary>
        private void CheckFloodProtection()
        {
            try {
                if (EnableFloodProtection) {
                    log.Debug("CheckFloodProtection: Enabled");
                    // IpWhiteList is a static member of pvActionValidator shared with other pages,
                    // so it is assigned again on every call rather than relied on from elsewhere.
                    pvActionValidator.IpWhiteList = UmgService.DosProtectionStatisticWhiteList;
                    if (!pvActionValidator.IsValid(pvActionValidator.ActionTypeEnum.Transmit)) {
                        log.Info("CheckFloodProtection: Hit, no reponse sent!");
                        // Ends the request with no SOAP body, so the calling web method never runs
                        // its own work.
                        System.Web.HttpContext.Current.Response.End();
                    };
                }
            } catch (System.Threading.ThreadAbortException) {
                // Lets the abort raised by Response.End pass through instead of being logged as an
                // error by the general catch.
                throw;
            } catch (Exception ex) {
                log.Error("Function: CheckFloodProtection Exception: " + ex);
            }
        }


        /// <summary>
        ///     Log access requests with IP-address to graylog
        /// </summary>
        /// <remarks></remarks>
        private void LogAccess()
        {
            // Chooses the caller address: the first entry of a comma-separated X-Forwarded-For
            // header when it is present and non-empty, otherwise REMOTE_ADDR. A header "A, B" logs
            // "A". Nothing is trimmed, so any leading space in the header stays. Exceptions are
            // only logged, so logging never fails the request.
            try {
                log.Debug("Web app: " + System.Web.HttpContext.Current.Request.ApplicationPath.ToString());
                string strRemoteAdr = "";
                // Try using HTTP Headers
                String forwardedHttpHeader = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (!String.IsNullOrEmpty(forwardedHttpHeader)) {
                    log.Debug("Function: LogAccess: Get HTTP_X_FORWARDED_FOR: " + forwardedHttpHeader.ToString());
                    // using X-Forwarded-For (csv list):  Using the first entry in the list seems to work
                    // for 99% of cases however it has been suggested that a better (although tedious)
                    // approach might be to read each IP from right to left and use the first public IP.
                    strRemoteAdr = forwardedHttpHeader.Split(new char[] { ',' })[0];
                } else {
                    log.Debug("Function: LogAccess: REMOTE_ADDR: " + strRemoteAdr);
                    // You can't trust the Remote Address with non-transparent proxies
                    //but it seems on Azure you can, and you need it!
                    strRemoteAdr = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                }
                // Log access to http
                log.Info("Connect: Remote IP: " + strRemoteAdr);
            }  catch (Exception ex) {
            log.Error("Function: LogAccess Exception: " + ex);
            }
        }

        /// <summary>
        ///     Use this function to test the state of the webservice. We check the authentication file.
        /// </summary>
        /// <remarks></remarks>
        [WebMethod(Description = "Test the current state of the webservice - online or offline")]
        public string CheckWebserviceState()
        {
            // The flood check runs first, so a request it ends stops before its address is logged
            // here.
            CheckFloodProtection();
            LogAccess();

            // Reports outcomes as text starting with OK or ERROR instead of throwing. Any
            // exception becomes the generic offline message.
            try {
                // Step 1: Check account file
                if (!wsTools.checkAccountFileExists()) {
                    return "ERROR: The service is offline at the moment";
                }
                if (!wsTools.checkAccountFileExists()) {
                    return "ERROR: the webservice account config file does not exists: " + AccountFileName();
                } else {
                    log.Debug("Account file ok: " + AccountFileName());
                }

                // Step 2: Check routing File
                if (useRouting && !wsTools.checkRoutingFileExists()) {
                    return "ERROR: the webservice routing config file does not exists: " + RoutingFileName();
                }
                log.Debug("Routing file ok: " + RoutingFileName());

                return "OK: The service is online and running";
            }  catch (Exception ex) {
            log.Error("CheckWebserviceState Exception: " + ex.ToString());
            return "ERROR: The service is offline at the moment";
            }
        }


        /// <summary>
        /// Returns the text with an ECHO prefix. A null argument yields just "ECHO: ", because
        /// string concatenation treats null as empty.
        /// </summary>
        [WebMethod(Description = "Test the functionality of the webservice and hosting provider configuration")]
        public string TestWebserviceEcho(string TextToEcho)
        {
            CheckFloodProtection();
            LogAccess();

            try {
                return "ECHO: " + TextToEcho;
            }  catch (Exception ex) {
            return "ERROR!";
            }
        }


        /// <summary>
        /// Encrypts through a remote UmgMsgWsClient call. The bool reports success, and the out
        /// parameter holds the returned text or, on an exception, a fixed error message.
        /// </summary>
        [WebMethod(
             Description =
                 "Use this function to encrypt text for use in this webservice.<br>Encryption can be used to the field Password"
         )]
        public bool EncryptText(string TextToEncrypt, out string EncryptedText)
        {
            CheckFloodProtection();
            LogAccess();

            // Created before the try, so an exception while constructing the client is not turned
            // into a false result here.
            UmgMsgWsClient umgcrypt = new UmgMsgWsClient();

            EncryptedText = "";
            try {
                EncryptedText = umgcrypt.EncryptText(TextToEncrypt);
                return true;
            }
            catch (Exception ex)
            {
                EncryptedText = "ERROR: The supplied text could not encrypt!";
                return false;
            }
            
        }



        /// <summary>
        /// Resolves which route wsTools would pick for a number and reports it as text, without
        /// sending anything. The route fields come back through out parameters, but only the
        /// message from getTargetRoute reaches the caller.
        /// </summary>
        [WebMethod(
             Description =
                 "This function check the routing functions"
         )]
        public string CheckRouting(string target)
        {
            CheckFloodProtection();
            LogAccess();

            // Returns early when the routing configuration fails validation, before the number is
            // looked at.
            if (!wsTools.CheckValidRoutingXml()) {
                return "Check routing error: Invalid config file";
            }

            string msg = "";
            try
            {
                // use test function from routing function

                string rWsUrl = "";
                // These locals exist to receive getTargetRoute's out parameters; none of them is
                // returned.
                string rWsLogin = "";
                
                string rRouteType = "";
                string rMailDomain = "";

                string rMailDest = "";
                string rMailFrom = "";

                string rWsPassword = "";

                string rMailHost = "";
                string rMailPort = "";

                string rMailSub = "";

                log.Debug("Source Number:" + target);
                // The length test applies to the normalized form, so anything shorter than six
                // characters after normalization is rejected.
                target = wsTools.getValidMsisdn(target);
                log.Debug("Normalized Number:" + target);
                if (target.Length < 6) {
                    log.Debug("Precheck: Invalid number");
                    msg = "invalid target number";
                    return "ERROR: invalid target number";
                }

                if (wsTools.getTargetRoute(target,
                                                out msg,
                                                out rWsUrl,
                                                out rWsLogin,
                                                out rWsPassword,
                                                out rRouteType,
                                                out rMailDomain,
                                                out rMailDest,
                                                out rMailFrom,
                                                out rMailSub,
                                                out rMailHost,
                                                out rMailPort)) {
                    return "Check routing function ok: " + msg;
                } else {
                    return "Check routing function error: " + msg;
                }
                
            }
            catch (Exception ex) {
                return "ERROR: " + ex.Message;
            }
        }



        /// <summary>
        /// Verifies credentials through wsTools.CheckLogin. Returns OK with the account name, or
        /// ERROR with the reason text that CheckLogin wrote into log_string.
        /// </summary>
        [WebMethod(
            Description =
                "Use this function to check the login credentials"
        )]
        public string CheckLogin(
            string Login,
            string PasswordEnc
        )
        {
            CheckFloodProtection();
            LogAccess();
            string log_string = "";
            try
            {
                // The incoming value is handed to wsTools.CheckLogin unchanged.
                string PasswordDec = PasswordEnc;

                string AccountName = "";
                string ChargeTo = "";
                string DefOptions = "";
                // CheckLogin reports admin mode, but this method's reply does not depend on it.
                bool adminMode;
                if (wsTools.CheckLogin(Login, PasswordDec, out AccountName, out ChargeTo, out DefOptions, out adminMode, out log_string)) {
                    return "OK: Login ok; Customer Name: " + AccountName;
                } else {
                    return "ERROR: Login failed: " + log_string;
                }
            }
            catch (Exception ex) {
                return "ERROR: " + ex.Message;
            }
        }



        /// <summary>
        /// Sends a message with fixed options and the default originator. Checks run in this order:
        /// raw destination length, empty text, empty credentials, normalized destination length,
        /// then login. The first failure decides the ResultState, and any exception returns
        /// rsHostingServiceError.
        /// </summary>
        [WebMethod(
            Description =
                "Use this function for sending simple sms messages. Text with over 160 characters is split in to multiple sms"
        )]
        public ResultState SendSms(
            string Login,
            string PasswordEnc,
            string Destination,
            string MessageText
        )
        {
            CheckFloodProtection();
            LogAccess();

            try
            {
                // Checks the raw input before normalization, so fewer than nine characters fails
                // here even if normalization would succeed. A null destination throws and ends in
                // the catch as rsHostingServiceError.
                if (Destination.Length < 9)
                {
                    return ResultState.rsInvalidDestination;
                }

                if (MessageText.Length == 0)
                {
                    return ResultState.rsInvalidMessageText;
                }

                // The non-short-circuit | evaluates both lengths, so a null in either field throws
                // and ends as rsHostingServiceError instead of rsInvalidLoginOrPassword.
                if (Login.Length == 0 | PasswordEnc.Length == 0)
                {
                    return ResultState.rsInvalidLoginOrPassword;
                }
                string PasswordDec = PasswordEnc;

                string AccountName = "";
                string ChargeTo = "";
                string DefOptions = "";

                // Step 1: check number valid and routing
                log.Debug("Source Number:" + Destination);
                Destination = wsTools.getValidMsisdn(Destination);
                log.Debug("Normalized Number:" + Destination);
                // Second length test on the normalized number, which can be shorter than the raw
                // input that passed the nine-character test.
                if (Destination.Length < 6) {
                    log.Debug("Precheck: Invalid number");
                    return ResultState.rsInvalidDestination;
                }

                // Step 2: Authenticate Login
                bool adminMode;
                string logstring = "";
                if (wsTools.CheckLogin(Login, PasswordDec, out AccountName, out ChargeTo, out DefOptions, out adminMode, out logstring))
                {
                    if (adminMode) {
                        log.Info("CheckLogin is Admin = True");
                    }

                    log.Debug("CheckLogin ok: Account:" + Login + " AccountName:" + AccountName + " ChargeTo:" + ChargeTo + " DefOptions:" + DefOptions);

                    string rMessageId = "";
                    if (isAsync) {
                        log.Debug("Async mode: sendMessageToFile");
                        // Options are fixed literals here ("0", "2" and two empty mail fields).
                        // The file call also takes a trailing true that the synchronous call does
                        // not.
                        if (wsTools.sendMessageToFile(Destination, ChargeTo, DefOptions, UmgService.SmsDefaultOriginator, "0", "2", "", "", MessageText, true, out rMessageId)) {
                            return ResultState.rsMessageSentOk;
                        } else {
                            return ResultState.rsHostingServiceError;
                        }
                    } else {
                        // A false result from either transport is reported as
                        // rsHostingServiceError, the same as an exception. rMessageId is not
                        // returned to the caller.
                        if (wsTools.sendMessageToUmgWs(Destination, ChargeTo, DefOptions, UmgService.SmsDefaultOriginator, "0", "2", "", "", MessageText, out rMessageId)) {
                            return ResultState.rsMessageSentOk;
                        } else {
                            return ResultState.rsHostingServiceError;
                        }
                    }


                }
                else
                {
                    return ResultState.rsInvalidLoginOrPassword;
                }
            }
            catch (Exception ex) {
                // Destination holds the normalized number if normalization already ran, otherwise
                // the raw input.
                log.Error("Message to: " + Destination + " Exception", ex);
                return ResultState.rsHostingServiceError;
            }
        }


        /// <summary>
        /// Values returned to SOAP clients: zero for a sent message, negative numbers for failures.
        /// </summary>
        public enum ResultState
        {
            rsMessageSentOk = 0,
            rsAuthenticationOk = 1,
            rsHostingServiceError = -1,
            rsInvalidLoginOrPassword = -2,
            rsInvalidMessageText = -3,
            rsInvalidMessageOption = -4,
            rsInvalidDestination = -5,
            rsGenericError = -999
        }

        /// <summary>
        /// Members take positions 0 to 7 in declaration order. SendSmsEnhanced sends that integer,
        /// so ddNone becomes "0" and ddBN_DN_ND becomes "7". Reordering the members changes what is
        /// sent.
        /// </summary>
        public enum DeliveryInformationDetail
        {
            ddNone,
            ddDN,
            ddND,
            ddDN_ND,
            ddBN,
            ddBN_DN,
            ddBN_ND,
            ddBN_DN_ND
        }

        /// <summary>
        /// Follows the same validation and authentication path as SendSms. The caller supplies the
        /// originator, flash flag, delivery detail and two mail addresses, which are passed through
        /// to the chosen transport.
        /// </summary>
        [WebMethod(
            Description =
                "Use this function to send complex sms messages. Text with over 160 characters is split in to multiple sms"
        )]
        public ResultState SendSmsEnhanced(
            string Login,
            string PasswordEnc,
            string Destination,
            string MessageText,
            string SmsOriginator,
            string CopyMessageMailTo,
            string DeliveryInformationMailTo,
            bool FlashSms,
            DeliveryInformationDetail DeliveryDetail
        )
        {

            CheckFloodProtection();
            LogAccess();

            try
            {
                if (Destination.Length < 9)
                {
                    return ResultState.rsInvalidDestination;
                }

                if (MessageText.Length == 0)
                {
                    return ResultState.rsInvalidMessageText;
                }

                if (Login.Length == 0 | PasswordEnc.Length == 0)
                {
                    return ResultState.rsInvalidLoginOrPassword;
                }
                string PasswordDec = PasswordEnc;

                // Prepare options
                string SendFlashSms = "";
                // Flash is sent as "1" when set and as an empty string otherwise, whereas SendSms
                // always sends "0".
                if (FlashSms) {
                    SendFlashSms = "1";
                }
                // Example: ddDN_ND has position 3, so the option string is "3".
                string SendDeliveryInformationDetail = ((int)DeliveryDetail).ToString();
                 
                // An empty originator falls back to the default. A null one throws and ends as
                // rsHostingServiceError.
                if (SmsOriginator.Length == 0) {
                    SmsOriginator = UmgService.SmsDefaultOriginator;  
                }
                
                string AccountName = "";
                string ChargeTo = "";
                string DefOptions = "";

                // Step 1: check number valid and routing
                log.Debug("Source Number:" + Destination);
                Destination = wsTools.getValidMsisdn(Destination);
                log.Debug("Normalized Number:" + Destination);
                if (Destination.Length < 6) {
                    log.Debug("Precheck: Invalid number");
                    return ResultState.rsInvalidDestination;
                }

                // Login, PassEnc and check in XML file
                bool adminMode;
                string logstring = "";
                if (wsTools.CheckLogin(Login, PasswordDec, out AccountName, out ChargeTo, out DefOptions, out adminMode, out logstring))
                {
                    if (adminMode) {
                        log.Info("CheckLogin is Admin = True");
                    }

                    log.Debug("CheckLogin ok: Account:" + Login + " AccountName:" + AccountName + " ChargeTo:" + ChargeTo + " DefOptions:" + DefOptions);
                    // Prefixes the account's default options with a fixed tag before either
                    // transport sees them; for example "X" becomes "[MM:9]X". SendSms does not add
                    // this tag.
                    DefOptions = "[MM:9]" + DefOptions;

                    string rMessageId = "";
                    if (isAsync) {
                        log.Debug("Async mode: sendMessageToFile");
                        // The delivery-information address comes before the copy address, in the
                        // two positions SendSms fills with empty strings.
                        if (wsTools.sendMessageToFile(Destination, ChargeTo, DefOptions, SmsOriginator, SendFlashSms, SendDeliveryInformationDetail, DeliveryInformationMailTo, CopyMessageMailTo, MessageText, true, out rMessageId)) {
                            return ResultState.rsMessageSentOk;
                        } else {
                            return ResultState.rsHostingServiceError;
                        }
                    } else {
                        log.Debug("Sync mode: sendMessageToUmgWs");
                        if (wsTools.sendMessageToUmgWs(Destination, ChargeTo, DefOptions, SmsOriginator, SendFlashSms, SendDeliveryInformationDetail, DeliveryInformationMailTo, CopyMessageMailTo, MessageText, out rMessageId)) {
                            return ResultState.rsMessageSentOk;
                        } else {
                            return ResultState.rsHostingServiceError;
                        }
                    }


                }
                else
                {
                    return ResultState.rsInvalidLoginOrPassword;
                }
            }
            catch (Exception ex) {
                log.Error("Message to: " + Destination + " Exception", ex);
                return ResultState.rsHostingServiceError;
            }
        }
    }
}
