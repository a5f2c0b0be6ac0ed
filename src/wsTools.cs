/*
 * Helper methods that check credentials and API keys against an XML accounts file, pick a delivery
 * route for a target number from an XML routing file, and deliver a message by mail, by a SOAP
 * client call, or by writing a job file into a configured folder. Settings are copied into static
 * fields when the class is first used. Every file access tries the configured path first and then
 * maps it through the current HTTP request. The send methods call getTargetRoute first and act on
 * the route type it returns. Credential checks and sends report failures through a res string and
 * a false return rather than by throwing.
 */
using ioClasses;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Net.Configuration;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using ws.velbeto.com.UmgSvc;


namespace ws.velbeto.com
{
    /// <summary>
    /// All members are static; the only shared state is the configuration fields below, which every
    /// method reads and none writes.
    /// </summary>
    public class wsTools
    {
        static readonly ILog log = LogManager.GetLogger(typeof(wsTools));
        /// <summary>
        /// Copied from application settings once, when the type is initialized. When true,
        /// exception messages are returned to callers in res; otherwise fixed generic texts are
        /// used.
        /// </summary>
        public static bool isDebug = Properties.Settings.Default.Debug;
        /// <summary>
        /// Turns routing-file lookup on. When false, getTargetRoute returns the configured defaults
        /// and sendMessageToFile skips route lookup entirely.
        /// </summary>
        public static bool UseWsRouting = Properties.Settings.Default.UseWsRouting;
        /// <summary>
        /// Appended directly to a routing rule's ws_url to form the SOAP endpoint address, so any
        /// separator between the two must be part of one of the values.
        /// </summary>
        public static string UmgSoapWsPath = Properties.Settings.Default.UmgSoapWsPath;
        /// <summary>
        /// Paths may be physical or application-relative; the check and read methods try them as
        /// given first and then through Server.MapPath.
        /// </summary>
        public static string AccountXmlFile = Properties.Settings.Default.AccountsFileName;
        /// <summary>
        /// The schema used by CheckValidRoutingXml is this path with its extension changed to xsd.
        /// </summary>
        public static string RoutingXmlFile = Properties.Settings.Default.WsRoutingRulesFileName;

        /// <summary>
        /// Normalizes a phone number to international form. It strips everything except digits and
        /// plus signs, then rewrites the prefix only when more than 8 characters remain. For
        /// example "079 123 45 67" becomes "0791234567" and then "+41791234567", and "0041 79 123
        /// 45 67" and "41 79 123 45 67" give the same result. A value already starting with "+" is
        /// kept. Returns an empty string if anything throws, including on null input.
        /// </summary>
        public static string getValidMsisdn(string input)
        {
            try
            {
                // Keeps only digits and '+' characters, wherever they appear; spaces, dashes and
                // brackets are dropped.
                input = Regex.Replace(input, @"[^+\d]", "");

                // Values of 8 characters or fewer are returned stripped but without any prefix
                // change, so the Substring calls below always have enough characters.
                if (input.Length > 8)
                {
                    // Caps the length at 64 characters before the prefix rules run.
                    if (input.Length > 64)
                    {
                        input = input.Substring(0, 64);
                    }
                    // Order matters: "00" must be tested before the single "0", or "0041791234567"
                    // would become "+41041791234567".
                    if (input.Substring(0, 2) == "00")
                    {
                        input = "+" + input.Substring(2);
                    }
                    else if (input.Substring(0, 1) == "0")
                    {
                        // A single leading zero is treated as a national number and gets the +41
                        // country prefix.
                        input = "+41" + input.Substring(1);
                    }
                    else if (input.Substring(0, 2) == "41")
                    {
                        input = "+41" + input.Substring(2);
                    }
                    else if (input.Substring(0, 1) != "+")
                    {
                        // Any other form without a plus, e.g. "4915112345678", just gets a leading
                        // "+".
                        input = "+" + input;
                    }
                }
                return input;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as an empty string rather than thrown.
                log.Error("getValidMsisdn Exception: ", ex);
                return "";
            }
        }

        /// <summary>
        /// Returns the attribute's value, or ifNullVal when the node has no attribute of that name;
        /// the missing case is logged at info level. A null node is not handled here and throws.
        /// </summary>
        public static string getAttribute(XmlNode n, string attr, string ifNullVal)
        {
            if (n.Attributes[attr] != null)
            {
                return n.Attributes[attr].Value.ToString();
            }
            log.Info("Attribute: " + attr + " not found in node: " + n.ToString());
            return ifNullVal;
        }

        /// <summary>
        /// Validates an XML file against a single schema file. Validation errors are collected
        /// through the callback, so every problem is reported in info, joined by newlines. A load
        /// or schema error throws instead, is caught, and its message goes to info. Returns true
        /// only when no message was collected.
        /// </summary>
        private static bool CheckXmlWithSchema(string xmlFullFileName, string schemaFullFileName, out string info)
        {
            info = "";
            string msg = "";

            try
            {
                if (string.IsNullOrEmpty(xmlFullFileName) || string.IsNullOrEmpty(schemaFullFileName))
                {
                    log.Error("Invalid input: xmlFullFileName=" + xmlFullFileName + " schemaFullFileName=" + schemaFullFileName);
                    return false;
                }

                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add("", schemaFullFileName);

                XDocument doc = XDocument.Load(xmlFullFileName);
                // Passing a handler keeps Validate from throwing on the first error; each error is
                // appended to msg instead.
                doc.Validate(schemas, (o, e) => { msg += e.Message + Environment.NewLine; });

                if (msg.Length > 0)
                {
                    info = msg;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("CheckXmlWithSchema EXCEPTION", ex);
                info = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Checks the routing file against a schema kept next to it, e.g. routes.xml against
        /// routes.xsd. Returns false both when validation fails and when the schema file is
        /// missing; only the log tells the two apart. The routing path is used as given, without
        /// the MapPath fallback that readRouting uses.
        /// </summary>
        public static bool CheckValidRoutingXml()
        {
            bool res = false;
            string info;

            string xsdfilename = System.IO.Path.ChangeExtension(RoutingXmlFile, "xsd");
            if (System.IO.File.Exists(xsdfilename))
            {
                log.Debug("Schemafile: " + xsdfilename);
                if (CheckXmlWithSchema(RoutingXmlFile, xsdfilename, out info))
                {
                    log.Info("Schemacheck for config file ok");
                    res = true;
                }
                else
                {
                    log.Error("Error in config file!\n" + info);
                }
            }
            else
            {
                log.Warn("Corresponding schema file " + xsdfilename + " not found! Configcheck can not be done.");
            }
            return res;
        }

        /// <summary>
        /// Looks for the accounts file at its configured path, then at that path mapped through the
        /// current request. HttpContext.Current must be available for the second step, otherwise it
        /// throws. Returns false only when neither location exists.
        /// </summary>
        public static bool checkAccountFileExists()
        {
            string f = AccountXmlFile;
            if (!System.IO.File.Exists(f)) { log.Debug(f + " in physical path does not exists!"); f = HttpContext.Current.Server.MapPath(f); }
            if (!System.IO.File.Exists(f)) { log.Debug(f + " in virtual path does not exists!"); return false; }
            return true;
        }

        /// <summary>
        /// Same two-step lookup as checkAccountFileExists, for the routing file.
        /// </summary>
        public static bool checkRoutingFileExists()
        {
            string f = RoutingXmlFile;
            if (!System.IO.File.Exists(f)) { log.Debug(f + " in physical path does not exists!"); f = HttpContext.Current.Server.MapPath(f); }
            if (!System.IO.File.Exists(f)) { log.Debug(f + " in virtual path does not exists!"); return false; }
            return true;
        }

        /// <summary>
        /// Loads the accounts file into x, using the same path fallback as checkAccountFileExists,
        /// and reports a missing file or an exception in res. When the file exists, the result of
        /// ioClasses.WsTools.ReadXmlFromFile is returned as is, and res stays empty.
        /// </summary>
        internal static bool readAccounts(out XmlDocument x, out string res)
        {
            x = null;
            res = "";
            try
            {
                string f = AccountXmlFile;
                if (!System.IO.File.Exists(f)) { f = HttpContext.Current.Server.MapPath(f); }
                if (!System.IO.File.Exists(f)) { res = "Account informations are not accessable: " + f; return false; }
                return ioClasses.WsTools.ReadXmlFromFile(f, out x);
            }
            catch (Exception ex)
            {
                // Exception text goes to the caller only in debug mode; otherwise a fixed message
                // is returned.
                if (isDebug)
                {
                    res = "readAccounts Exception: " + ex.Message;
                }
                else
                {
                    res = "Account informations are not accessable: 3";
                }
                return false;
            }
        }

        /// <summary>
        /// Loads the routing file the same way readAccounts loads the accounts file, except that
        /// the not-found message here does not include the path.
        /// </summary>
        private static bool readRouting(out XmlDocument x, out string res)
        {
            x = null;
            res = "";
            try
            {
                string f = RoutingXmlFile;
                if (!System.IO.File.Exists(f)) { f = HttpContext.Current.Server.MapPath(f); }
                if (!System.IO.File.Exists(f)) { res = "Routing informations are not accessable: 1"; return false; }
                return ioClasses.WsTools.ReadXmlFromFile(f, out x);
            }
            catch (Exception ex)
            {
                if (isDebug)
                {
                    res = "readRoutings Exception: " + ex.Message;
                }
                else
                {
                    res = "Routing informations are not accessable: 3";
                }
                return false;
            }
        }

        /// <summary>
        /// Chooses how a message to target number t is delivered. All outputs start with defaults:
        /// type "ws", no URL, the SOAP login and password from settings, and empty SMTP fields.
        /// With routing on, the first gateway whose match text is a prefix of t, or is "*",
        /// supplies the route, and its attributes replace the defaults for its type. Returns false
        /// only for a number shorter than 6 characters or a malformed matched rule. res holds the
        /// reason on failure and a short description of the route used on success.
        /// </summary>
        public static bool getTargetRoute(string t,
                                            out string res,
                                            out string url,
                                            out string wsLogin,
                                            out string wsPassword,
                                            out string type,
                                            out string smtp_domain,
                                            out string smtp_destination,
                                            out string smtp_mailfrom,
                                            out string smtp_subject,
                                            out string smtp_smart_host,
                                            out string smtp_smart_Port
        )
        {
            res = "";

            url = "";
            wsLogin = Properties.Settings.Default.VelbeToSoap_wslogin;
            wsPassword = Properties.Settings.Default.VelbeToSoap_wspassword;

            type = "ws";
            smtp_domain = "";
            smtp_smart_host = "";
            smtp_smart_Port = "";
            smtp_destination = "";
            smtp_subject = "";
            smtp_mailfrom = "";

            // Runs before the try block, so a null t throws to the caller instead of becoming a
            // false result.
            if (t.Length < 6)
            {
                log.Debug("Precheck: Invalid number");
                res = "invalid target number";
                return false;
            }

            try
            {
                if (UseWsRouting)
                {
                    log.Debug("WS Routing switched on");

                    XmlDocument doc;
                    XmlNode rules = null;

                    // If the routing file cannot be read, rules stays null and the code falls
                    // through to the default route; the read error in res is then overwritten.
                    if (readRouting(out doc, out res))
                    {
                        log.Debug("WS Routing xml read ok");
                        // A gateway element may hold several match children; every one is tried in
                        // document order.
                        XmlNodeList gwList = doc.SelectNodes("/gateways/gateway/match");

                        log.Debug("  xml nodes found: " + gwList.Count.ToString());

                        foreach (XmlNode xgw in gwList)
                        {
                            string wsrule = xgw.InnerText;
                            log.Debug("  line: " + wsrule);

                            // This is a prefix match on the raw string: a rule "+4179" matches
                            // "+41791234567" but not "0791234567", so targets must use the same
                            // form as the rules. A "*" rule matches everything, so any gateway
                            // after it is never reached.
                            if (t.Length > 0 && (t.StartsWith(wsrule) || wsrule == "*"))
                            {
                                // The gateway element itself, parent of the matching match node,
                                // carries the route attributes.
                                rules = xgw.ParentNode;
                                break;
                            }
                        }
                    }

                    if (rules != null)
                    {
                        try
                        {
                            string dummy = "";

                            // The type attribute is required; if it is missing, this line throws
                            // and the outer handler reports an invalid format. The value is
                            // lowercased, so "SMTP" and "smtp" are the same.
                            type = rules.Attributes["type"].Value.ToString().ToLower();

                            if (type == "ws")
                            {
                                // For a ws route, missing attributes become empty strings. This
                                // also replaces the settings login and password, and an empty url
                                // leaves the client's configured endpoint in place in
                                // sendMessageToUmgWs.
                                url = (rules.Attributes["ws_url"] == null) ? dummy : rules.Attributes["ws_url"].Value.ToString();
                                wsLogin = (rules.Attributes["ws_login"] == null) ? dummy : rules.Attributes["ws_login"].Value.ToString();
                                wsPassword = (rules.Attributes["ws_password"] == null) ? dummy : rules.Attributes["ws_password"].Value.ToString();
                            }
                            else if (type == "smtp")
                            {
                                // All six SMTP attributes are optional; the send methods
                                // substitute defaults for an empty host, port, sender and subject.
                                smtp_domain = (rules.Attributes["smtp_domain"] == null) ? dummy : rules.Attributes["smtp_domain"].Value.ToString();
                                smtp_smart_Port = (rules.Attributes["smtp_smart_Port"] == null) ? dummy : rules.Attributes["smtp_smart_Port"].Value.ToString();
                                smtp_smart_host = (rules.Attributes["smtp_smart_host"] == null) ? dummy : rules.Attributes["smtp_smart_host"].Value.ToString();
                                smtp_mailfrom = (rules.Attributes["smtp_mailfrom"] == null) ? dummy : rules.Attributes["smtp_mailfrom"].Value.ToString();
                                smtp_destination = (rules.Attributes["smtp_destination"] == null) ? dummy : rules.Attributes["smtp_destination"].Value.ToString();
                                smtp_subject = (rules.Attributes["smtp_subject"] == null) ? dummy : rules.Attributes["smtp_subject"].Value.ToString();
                            }
                            else
                            {
                                // An unknown type is still returned in type, with the ws defaults
                                // untouched; callers send anything but "smtp" down their non-mail
                                // path.
                                log.Info("Rule unknown node type: " + type);
                            }


                            // The name attribute is also required; it is used only for the log and
                            // the res text.
                            string role = rules.Attributes["name"].Value.ToString();
                            log.Info("Routing Role match: " + role);
                            res = "Match: " + role;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exception", ex);
                            // Rethrown after logging so the outer handler turns it into a false
                            // result.
                            throw;
                        }
                    }
                    else
                    {
                        log.Debug("No match: Default config used");
                        res = "No match: Default config used";
                    }
                }
                else
                {
                    log.Debug("WS Routing switched off");
                    res = "Default web config route";
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("Exception", ex);
                if (isDebug)
                {
                    res = "getTargetRoute Exception: " + ex.Message;
                }
                else
                {
                    res = "Routing informations are in a invalid format!";
                }

                return false;
            }
        }

        /// <summary>
        /// Sends one message to target using the route from getTargetRoute. An "smtp" route sends
        /// MessageText as mail; any other route calls SendMessageChargeTo on a UmgMsgWsClient. On
        /// success res holds the mail result for mail, or the routing description for SOAP. On
        /// failure res holds the reason. Exceptions, including those from the client call, are
        /// caught.
        /// </summary>
        public static bool sendMessageToUmgWs(
                                            string target,
                                            string chargeTo,
                                            string defOptions,
                                            string SmsDefaultOriginator,
                                            string MsgType,
                                            string NotifyType,
                                            string DeliveryInformationMailTo,
                                            string CopyMessageMailTo,
                                            string MessageText,
                                            out string res)
        {
            res = "";
            try
            {
                string wsUrl = "";
                string wsLogin = "";
                string wsPassword = "";

                string routType;
                string mailDomain;
                string mailDest;
                string mailFrom;
                string mailSub;
                string mailHost;
                string mailPort;

                // Any false result here, such as a target shorter than 6 characters, stops the
                // send before any client or mail object is created.
                if (getTargetRoute(target, out res, out wsUrl, out wsLogin, out wsPassword, out routType, out mailDomain, out mailDest, out mailFrom, out mailSub, out mailHost, out mailPort))
                {
                    if (routType == "smtp")
                    {
                        log.Debug("MailFrom system   : " + chargeTo);
                        SmtpSection smtpConf = new SmtpSection();
                        // The rule's smtp_mailfrom wins; without it, the account's chargeTo value
                        // is used as the sender.
                        smtpConf.From = (mailFrom == "") ? chargeTo : mailFrom;
                        log.Debug("MailFrom overwrite: " + smtpConf.From);
                        smtpConf.Network.Host = (mailHost == "") ? "localhost" : mailHost;
                        // A non-numeric smtp_smart_Port makes int.Parse throw; the outer catch
                        // then returns false with the parse message.
                        smtpConf.Network.Port = (mailPort == "") ? 25 : int.Parse(mailPort);
                        log.Debug("Mail host: " + smtpConf.Network.Host);
                        log.Debug("Mail Port: " + smtpConf.Network.Port.ToString());

                        // The default subject names the target. A configured subject may contain
                        // the placeholder [msisdn], e.g. "SMS for [msisdn]" becomes "SMS for
                        // +41791234567".
                        if (mailSub == "")
                        {
                            mailSub = "FORWARD SMS: " + target;
                        }
                        else
                        {
                            mailSub = mailSub.Replace("[msisdn]", target);
                        }
                        log.Debug("Subject: " + mailSub);

                        res = WsTools.SendMail(
                                             smtpConf,
                                             false,
                                             mailDest,
                                             "",
                                             mailSub,
                                             MessageText
                                             );
                        log.Debug("SendMail result: " + res);

                        // Only a result reading "OK", ignoring case and surrounding spaces, counts
                        // as sent; anything else is returned with "Error: " in front.
                        if (res.Trim().ToUpper() != "OK")
                        {
                            res = "Error: " + res;
                            return false;
                        }

                        return true;
                    }
                    else
                    {
                        // Created with its default configuration; only the address is changed
                        // below, and only when the rule gave a URL.
                        UmgMsgWsClient clt = new UmgMsgWsClient();

                        if (wsUrl.Length > 0)
                        {
                            // The address is the rule's ws_url with UmgSoapWsPath appended as
                            // plain text.
                            clt.Endpoint.Address = new System.ServiceModel.EndpointAddress(wsUrl + UmgSoapWsPath);
                        }

                        // The fixed option prefix goes before the account's own options, so it
                        // comes first in the options string sent.
                        defOptions = "[MM:9]" + defOptions;

                        // Login, password and target are passed by ref, so the client may change
                        // these local copies; they are not read again afterwards.
                        int err = clt.SendMessageChargeTo(
                                                        false,
                                                        ref wsLogin, //userName
                                                        ref wsPassword, //passWord
                                                        ref target, //targets,
                                                        chargeTo, //SjChargeTo,
                                                        defOptions, //options,
                                                        SmsDefaultOriginator, //sender,
                                                        MsgType, //mType,
                                                        NotifyType, //notifyType,
                                                        "", //replaceID,   
                                                        "", //validMinutes,
                                                        DeliveryInformationMailTo, //deliveryMail,
                                                        CopyMessageMailTo, //archivMail,
                                                        MessageText //message)
                                                        );

                        // A return code of 0 means success; any other code is reported in res as
                        // "Error: " followed by the code.
                        if (err == 0)
                        {
                            return true;
                        }
                        else
                        {
                            res = "Error: " + err.ToString();
                            return false;
                        }
                    }
                }
                else
                {
                    log.Error("Check routing function error: " + res);
                    res = "Check routing function error: " + res;
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error("Check routing function exception: ", ex);
                res = ex.Message;
                // When present, the inner exception's message is reported instead of the outer
                // one.
                if (ex.InnerException != null) { res = ex.InnerException.Message; }
                return false;
            }
        }

        /// <summary>
        /// Queues a message by writing a job file into the folder named by the FilePath setting,
        /// after first checking for a mail route when routing is on. Only an "smtp" route is acted
        /// on there; a "ws" route falls through and the file is still written, ignoring its URL and
        /// credentials. On success res holds the transaction id, which also names the file. Most
        /// optional parameters default to values that leave their lines out. subscriptionId,
        /// accountId and accountType always produce a line, and the day and month limits default to
        /// 0, which is written.
        /// </summary>
        public static bool sendMessageToFile(
                                            string target,
                                            string chargeTo,
                                            string defOptions,
                                            string SmsDefaultOriginator,
                                            string MsgType,
                                            string dlrRequested,
                                            string dlrMail,
                                            string CopyMessageMailTo,
                                            string MessageText,
                                            bool prio,
                                            out string res,
                                            string dlrType = "-1",
                                            string hookauth = "",
                                            string dlrUrl = "",
                                            string subscriptionId = "",
                                            string accountId = "",
                                            int accountType = 0,
                                            int replaceId = -1,
                                            int maxSms = -1,
                                            int validMinutes = -1,
                                            int dayLimit = 0,
                                            int monthLimit = 0,
                                            string smsShortId = "",
                                            int forceUnicode = 0,
                                            int smsReplyMode = 0,
                                            int smsReplyPool = 0,
                                            string transId = ""
                                            )
        {
            res = "";
            string wsUrl = "";
            string wsLogin = "";
            string wsPassword = "";

            string routType;
            string mailDomain;
            string mailDest;
            string mailFrom;
            string mailSub;
            string mailHost;
            string mailPort;

            object oLock = new object();

            // A caller may pass its own transaction id; otherwise a new GUID in "N" format, 32 hex
            // digits without dashes, is used. A null transId throws here, before the try block.
            if (transId.Length == 0)
            { transId = Guid.NewGuid().ToString("N"); }

            lock (oLock)
            {
                try
                {
                    // With routing off, no route is looked up and the message always goes to the
                    // file.
                    if (UseWsRouting)
                    {
                        // A routing failure, such as a target shorter than 6 characters, returns
                        // false without writing a file.
                        if (getTargetRoute(target, out res, out wsUrl, out wsLogin, out wsPassword, out routType, out mailDomain, out mailDest, out mailFrom, out mailSub, out mailHost, out mailPort))
                        {
                            log.Debug(transId + " getTargetRoute res:  " + res);
                            log.Debug(transId + " getTargetRoute wsUrl: " + wsUrl);
                            log.Debug(transId + " getTargetRoute routType: " + routType);

                            // Only mail routes end here; every other route type continues to the
                            // file writing below.
                            if (routType == "smtp")
                            {
                                log.Debug(transId + " MailFrom system   : " + chargeTo);
                                log.Debug(transId + " MailFrom overwrite: " + mailFrom);

                                SmtpSection smtpConf = new SmtpSection();
                                smtpConf.From = (mailFrom == "") ? chargeTo : mailFrom;
                                smtpConf.Network.Host = (mailHost == "") ? "localhost" : mailHost;
                                // The defaults match sendMessageToUmgWs: sender from chargeTo,
                                // host localhost, port 25. A non-numeric port throws into the
                                // catch below.
                                smtpConf.Network.Port = (mailPort == "") ? 25 : int.Parse(mailPort);

                                if (mailSub == "")
                                {
                                    mailSub = "FORWARD SMS: " + target;
                                }
                                else
                                {
                                    mailSub = mailSub.Replace("[msisdn]", target);
                                }
                                log.Debug(transId + " Subject: " + mailSub);

                                res = WsTools.SendMail(
                                                     smtpConf,
                                                     false,
                                                     mailDest,
                                                     "",
                                                     mailSub,
                                                     MessageText
                                                     );
                                log.Debug(transId + " SendMail result: " + res);

                                if (res.Trim().ToUpper() != "OK")
                                {
                                    res = "Error: " + res;
                                    return false;
                                }

                                // Unlike sendMessageToUmgWs, a successful mail send sets res to
                                // "OK".
                                res = "OK";
                                return true;
                            }
                        }
                        else
                        {
                            log.Error(transId + " Check routing function error: " + res);
                            res = "Check routing function error: " + res;
                            return false;
                        }
                    }

                    string fPath = Properties.Settings.Default.FilePath;

                    // A missing folder is reported as a failure; the folder is never created here.
                    if (System.IO.Directory.Exists(fPath))
                    {
                        // The file name is "asweb" plus the transaction id, with extension .pri
                        // when prio is set and .txt otherwise.
                        string fName = "asweb" + transId;

                        if (prio) { fName = fName + ".pri"; } else { fName = fName + ".txt"; }

                        // An existing file of the same name is overwritten, because append is
                        // false. Text is encoded with code page 1252.
                        using (TextWriter writer = new StreamWriter(fPath + "\\" + fName, false, System.Text.Encoding.GetEncoding(1252)))
                        {
                            log.Info(transId + " Create new file ok: " + fPath + "\\" + fName);


                            // Each line is a two-letter key, a colon and a value. The header lines
                            // before the timestamps are always written, with fixed values where no
                            // parameter feeds them.
                            writer.WriteLine("FN:WEB");
                            // Caller values go through oneLine so that a CR or LF in them cannot
                            // start an extra key line.
                            writer.WriteLine("SI:" + oneLine(subscriptionId.Trim()));
                            writer.WriteLine("PT:" + accountType.ToString());
                            writer.WriteLine("PI:" + oneLine(accountId.Trim()));
                            writer.WriteLine("PC:1");
                            writer.WriteLine("TR:" + oneLine(transId));
                            writer.WriteLine("ID:0");
                            writer.WriteLine("LA:127.0.0.1");
                            writer.WriteLine("RA:127.0.0.1");
                            writer.WriteLine("LH:localhost");

                            // Both timestamps are the server's local time in the dd.MM.yyyy
                            // HH:mm:ss pattern.
                            writer.WriteLine("ST:" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
                            writer.WriteLine("RT:" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));

                            if (!string.IsNullOrEmpty(SmsDefaultOriginator)) { writer.WriteLine("OR:" + oneLine(SmsDefaultOriginator.Trim())); }
                            // For dlrRequested and dlrType, the values -1 and -2, like empty
                            // strings, leave the RE and NT lines out; CheckApiKey's default
                            // dlrType of -1 therefore writes no NT line.
                            if (!string.IsNullOrEmpty(dlrRequested) && dlrRequested != "-1" && dlrRequested != "-2") { writer.WriteLine("RE:" + oneLine(dlrRequested.Trim())); }
                            if (!string.IsNullOrEmpty(dlrType) && dlrType != "-1" && dlrType != "-2") { writer.WriteLine("NT:" + oneLine(dlrType.Trim())); }
                            if (!string.IsNullOrEmpty(dlrMail)) { writer.WriteLine("NA:" + oneLine(dlrMail.Trim())); }
                            if (!string.IsNullOrEmpty(hookauth)) { writer.WriteLine("HA:" + oneLine(hookauth.Trim())); }
                            if (!string.IsNullOrEmpty(dlrUrl)) { writer.WriteLine("NU:" + oneLine(dlrUrl.Trim())); }
                            // Numeric options are written only inside their accepted ranges:
                            // replaceId and validMinutes above 0, and maxSms from 1 to 9.
                            if (replaceId > 0) { writer.WriteLine("RI:" + replaceId.ToString()); }
                            if (maxSms > 0 & maxSms < 10) { writer.WriteLine("MM:" + maxSms.ToString()); }
                            if (validMinutes > 0) { writer.WriteLine("SV:" + validMinutes.ToString()); }
                            // FU:1 can appear twice: once here and once more for MsgType "2"
                            // below.
                            if (forceUnicode > 0) { writer.WriteLine("FU:1"); }

                            if (smsReplyMode > 0)
                            {
                                writer.WriteLine("RP:1");
                            }
                            if (smsReplyPool > 0)
                            {
                                // Unlike the other flags, the reply pool number itself is written,
                                // e.g. smsReplyPool 3 gives PO:3.
                                writer.WriteLine($"PO:{smsReplyPool}");
                            }
                            if (!string.IsNullOrEmpty(smsShortId)) { writer.WriteLine("AI:" + oneLine(smsShortId)); }
                            // The limits are written for any value from -1 up, including the
                            // default 0; only -2 or lower leaves them out.
                            if (dayLimit > -2) { writer.WriteLine("LD:" + dayLimit.ToString()); }
                            if (monthLimit > -2) { writer.WriteLine("LM:" + monthLimit.ToString()); }

                            // MsgType "1" writes TY:1, "2" writes FU:1 and TY:0, and anything
                            // else, including null or empty, writes TY:0.
                            if (!string.IsNullOrEmpty(MsgType))
                            {
                                if (MsgType == "1")
                                {
                                    writer.WriteLine("TY:1");
                                }
                                else if (MsgType == "2")
                                {
                                    writer.WriteLine("FU:1");
                                    writer.WriteLine("TY:0");
                                }
                                else
                                {
                                    writer.WriteLine("TY:0");
                                }
                            }
                            else
                            {
                                writer.WriteLine("TY:0");
                            }

                            if (!string.IsNullOrEmpty(chargeTo))
                            {
                                // Spaces and semicolons in chargeTo become underscores after
                                // trimming, e.g. " Team A;B " gives FR:Team_A_B. An empty chargeTo
                                // falls back to the DefaultChargeTo setting.
                                writer.WriteLine("FR:" + oneLine(chargeTo.Trim()).Replace(" ", "_").Replace(";", "_"));
                            }
                            else
                            {
                                writer.WriteLine("FR:" + Properties.Settings.Default.DefaultChargeTo);
                            }

                            // Written empty in every file.
                            writer.WriteLine("SJ:"); // optional
                            // The target is written as given, trimmed; it is not passed through
                            // getValidMsisdn here.
                            writer.WriteLine("TO:" + oneLine(target.Trim()));
                            // The trimmed message text is written twice: once converted by
                            // WsTools.UnicodeToUmgHexString, and once by WsTools.UnicodeMaskBody
                            // on the next line.
                            writer.WriteLine("MB:" + WsTools.UnicodeToUmgHexString(MessageText.Trim()));
                            writer.WriteLine("MS:" + WsTools.UnicodeMaskBody(MessageText.Trim()));
                        }

                        log.Info(transId + "Async sent ok");
                        // On success res carries the transaction id, the same id that names the
                        // file and fills the TR line.
                        res = transId;
                        return true;
                    }

                    log.Error(transId + " Path does not exists!" + fPath);
                    res = "File target path not exists: " + fPath;
                    return false;
                }
                catch (Exception ex)
                {
                    res = ex.Message;
                    log.Error(transId + " Exception: ", ex);
                    if (ex.InnerException != null) { res = ex.InnerException.Message; }
                    return false;
                }
            }
        }

        /// <summary>
        /// Removes CR and LF characters so a value fits on one line of the job file; null is
        /// returned unchanged.
        /// </summary>
        private static string oneLine(string value)
        {
            return value == null ? value : value.Replace("\r", "").Replace("\n", "");
        }

        /// <summary>
        /// Finds the login whose name and password both match exactly, with case, in the accounts
        /// file, and fills the outputs from it and from its customer element. The first matching
        /// login in document order wins. Returns false with res set when the file cannot be read,
        /// no login matches, or the file is malformed.
        /// </summary>
        public static bool CheckLogin(string user, string password, out string accountName, out string chargeTo, out string defOptions, out bool isAdmin, out string res)
        {
            accountName = "";
            chargeTo = "";
            res = "";
            defOptions = "";
            isAdmin = false;

            try
            {
                XmlDocument doc;
                if (readAccounts(out doc, out res))
                {
                    XmlNodeList nList = doc.SelectNodes("/customers/customer/logins/login");

                    foreach (XmlNode x in nList)
                    {
                        // Every login before the match needs name and password attributes; a
                        // missing one throws, and the whole check fails as an invalid format.
                        string uname = x.Attributes["name"].Value.ToString();
                        string upass = x.Attributes["password"].Value.ToString();
                        if (uname == user && upass == password)
                        {
                            if (x.Attributes["admin"] != null)
                            {
                                // admin is compared without case, so "True" and "TRUE" also grant
                                // admin; any other value or a missing attribute leaves it false.
                                isAdmin = (x.Attributes["admin"].Value.ToLower() == "true");
                            }

                            // Two levels up from login, past logins, is the customer element,
                            // which must carry name and chargeto.
                            XmlNode accountNode = x.ParentNode.ParentNode;
                            accountName = accountNode.Attributes["name"].Value.ToString();
                            chargeTo = accountNode.Attributes["chargeto"].Value.ToString();

                            // Order matters: the customer's defoptions is set first, so a
                            // defoptions on the login itself overrides it.
                            if (accountNode.Attributes["defoptions"] != null) { defOptions = accountNode.Attributes["defoptions"].Value.ToString(); }
                            if (x.Attributes["defoptions"] != null) { defOptions = x.Attributes["defoptions"].Value.ToString(); }

                            return true;
                        }
                    }
                    res = "Unknown user or bad password";
                }

                return false;
            }
            catch (Exception ex)
            {
                if (isDebug)
                {
                    res = "CheckLogin Exception: " + ex.Message;
                }
                else
                {
                    res = "Account informations are in a invalid format!";
                }
                return false;
            }
        }

        /// <summary>
        /// Checks credentials against the omsregistration entries of each customer and, on a match,
        /// returns the value of every domain child in domains. Matching is exact and the first
        /// match wins; an entry without domains still succeeds, with an empty list.
        /// </summary>
        public static bool CheckOmsRegLogin(string user, string password, out string accountName, out List<string> domains, out string res)
        {
            accountName = "";
            domains = new List<string>();
            res = "";
            try
            {
                XmlDocument doc;
                if (readAccounts(out doc, out res))
                {
                    XmlNodeList nList = doc.SelectNodes("/customers/customer/omsregistration");

                    foreach (XmlNode x in nList)
                    {
                        string uname = x.Attributes["name"].Value.ToString();
                        string upass = x.Attributes["password"].Value.ToString();
                        if (uname == user && upass == password)
                        {
                            foreach (XmlNode omsRegNode in x.SelectNodes("domains/domain"))
                            {
                                // A domain without a value attribute throws; domains then keeps
                                // the values added so far, although the method returns false.
                                string domain = omsRegNode.Attributes["value"].Value;
                                domains.Add(domain);
                            }

                            return true;
                        }
                    }
                    res = "OMS Unknown user or bad password";
                }

                return false;
            }
            catch (Exception ex)
            {
                if (isDebug)
                {
                    res = "CheckOmsRegLogin Exception: " + ex.Message;
                }
                else
                {
                    res = "Account informations are in a invalid format!";
                }
                return false;
            }
        }

        /// <summary>
        /// Looks up an API key, ignoring case, and returns the owning customer's name, chargeTo and
        /// options, plus delivery-report settings from the key entry. On no match or an unreadable
        /// file it returns false with res set. A null apiKey throws inside the try and is reported
        /// the same way.
        /// </summary>
        public static bool CheckApiKey(string apiKey,
                                        out string accountName,
                                        out string subscriptionId,
                                        out string chargeTo,
                                        out string dlrType,
                                        out string dlrRequest,
                                        out string dlrMailAddr,
                                        out string dlrUrlAuth,
                                        out string dlrUrl,
                                        out string defOptions,
                                        out bool isAdmin,
                                        out string res)
        {
            accountName = "";
            chargeTo = "";
            res = "";
            subscriptionId = "";
            defOptions = "";

            // These defaults apply when the key entry has no delivery-report attributes;
            // sendMessageToFile treats a dlrType of "-1" as absent.
            dlrType = "-1";
            dlrRequest = "0";
            dlrMailAddr = "";
            dlrUrlAuth = "";
            dlrUrl = "";

            isAdmin = false;
            try
            {
                string keyToFind = apiKey.ToLower();
                XmlDocument doc;

                if (readAccounts(out doc, out res))
                {
                    XmlNodeList nList = doc.SelectNodes("/customers/customer/apiKeys/apiKey");

                    foreach (XmlNode x in nList)
                    {
                        // Every apiKey element before the match needs a value attribute, or the
                        // loop throws.
                        string key = x.Attributes["value"].Value.ToLower();
                        if (key == keyToFind)
                        {
                            XmlNode accountNode = x.ParentNode.ParentNode;
                            accountName = accountNode.Attributes["name"].Value.ToString();
                            chargeTo = accountNode.Attributes["chargeto"].Value.ToString();

                            // As in CheckLogin, the customer-level defoptions and subscriptionId
                            // are read first and then overridden by the same attributes on the
                            // key.
                            if (accountNode.Attributes["defoptions"] != null) { defOptions = accountNode.Attributes["defoptions"].Value.ToString(); }

                            if (accountNode.Attributes["subscriptionId"] != null) { subscriptionId = accountNode.Attributes["subscriptionId"].Value.ToString(); }
                            if (x.Attributes["defoptions"] != null) { defOptions = x.Attributes["defoptions"].Value.ToString(); }
                            if (x.Attributes["subscriptionId"] != null) { subscriptionId = x.Attributes["subscriptionId"].Value.ToString(); }

                            // Delivery-report settings are read only from the key element; the
                            // customer element is not consulted for them.
                            if (x.Attributes["dlrType"] != null) { dlrType = x.Attributes["dlrType"].Value.ToString(); }
                            if (x.Attributes["dlrRequest"] != null) { dlrRequest = x.Attributes["dlrRequest"].Value.ToString(); }
                            if (x.Attributes["dlrMailAddr"] != null) { dlrMailAddr = x.Attributes["dlrMailAddr"].Value.ToString(); }
                            if (x.Attributes["dlrUrlAuth"] != null) { dlrUrlAuth = x.Attributes["dlrUrlAuth"].Value.ToString(); }
                            if (x.Attributes["dlrUrl"] != null) { dlrUrl = x.Attributes["dlrUrl"].Value.ToString(); }

                            return true;
                        }
                    }
                    res = "Unknown CheckApiKey";
                }

                return false;
            }
            catch (Exception ex)
            {
                if (isDebug)
                {
                    res = "CheckApiKey Exception: " + ex.Message;
                }
                else
                {
                    res = "ApiKey informations are in a invalid format!";
                }
                return false;
            }
        }
    }
}
