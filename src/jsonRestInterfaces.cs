/*
 * Builds SMS submissions from web requests, either as a JSON body or as short query keys through
 * MapFieldsToObject, and turns each into a queued message with ProcessMessage. ProcessMessage
 * looks up a credential, merges the account's delivery-report configuration with the overrides
 * allowed per request, hands everything to wsTools.sendMessageToFile and writes the answer into
 * its out parameters. Each answer is either JSON from JsonError and jsonState or a bare legacy
 * code, chosen by ResAsJson. The file also holds reflection helpers for copying properties and
 * filling models from query strings, plus two string extensions.
 */
using System;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ws.velbeto.com.models;
using ws.velbeto.com;
using log4net;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

public class jsonStateProperties
{
    public string propertyKey { get; set; }
    public string propertyValie { get; set; }
}

/// <summary>
/// Success payload; the constructor's code 500 and empty strings are what gets serialized for any
/// field the caller leaves unset.
/// </summary>
public class jsonStateMessage
{
    public string transactionId { get; set; }
    public int statusCode { get; set; }
    public string statusDetails { get; set; }
    public string statusMessage { get; set; }
    public List<jsonStateProperties> statusProperties { get; set; }


    public jsonStateMessage()
    {
        transactionId = "";
        statusCode = 500;
        statusDetails = "";
        statusMessage = "";
        // Starting with an empty list means the property serializes as [] rather than null.
        statusProperties = new List<jsonStateProperties>();
    }
}

/*  error model  */
public class jsonErrorMessage
{
    public int errorCode { get; set; }
    public string errorMessage { get; set; }
    public string errorDetails { get; set; }

    public jsonErrorMessage()
    {
        errorCode = 500;
        errorDetails = "";
        errorMessage = "";
    }
}

/*  api request model  */
public class jsonSendMessage
{

    /// <summary>
    /// ProcessMessage does not evaluate these validation attributes itself, so they only take
    /// effect where a caller runs validation before passing the object on.
    /// </summary>
    [Required]
    [StringLength(24, MinimumLength = 7)]
    public string recipient { get; set; }
    [Required]
    [StringLength(1500, MinimumLength = 1)]
    public string msg { get; set; }
    [Range(0, 2)]
    public int msgType { get; set; }
    [Range(0, 1)]
    public int unicode { get; set; }
    [Range(0, 1)]
    public int smsreply { get; set; }
    [Range(0, 9)]
    public int smsreplypool { get; set; }
    [StringLength(100, MinimumLength = 0)]
    public string account { get; set; } = "";
    [StringLength(100, MinimumLength = 0)]
    public string password { get; set; } = "";
    [StringLength(24, MinimumLength = 0)]
    public string smsorig { get; set; } = "";

    /// <summary>
    /// For maxMsgParts, replaceId and dlrMask, -1 means "not given": ProcessMessage only takes one
    /// of them when it is above -1, and otherwise keeps the account value.
    /// </summary>
    [Range(-1, 9)]
    public int maxMsgParts { get; set; } = -1;
    [Range(-1, 7)]
    public int replaceId { get; set; } = -1;
    [Range(-1, 8)]
    public int dlrMask { get; set; } = -1;
    /// <summary>
    /// Defaults to 240 when the request does not set it, so ProcessMessage's validity &gt; -1 test
    /// normally passes and replaces its own -1.
    /// </summary>
    [Range(1, 10000)]
    public int validity { get; set; } = 240;
}

/*  queryString helpers   */
public class ControllerHelpers
{
    private static readonly ILog log = LogManager.GetLogger(typeof(ControllerHelpers));

    /// <summary>
    /// Turns any text that is not an integer into -1, e.g. "7" gives 7 but "abc" or null gives -1,
    /// which later code reads as "not given".
    /// </summary>
    private static int ParseInt(string value)
    {
        int i = -1;
        if (!int.TryParse(value, out i)) i = -1;
        return i;
    }

    /// <summary>
    /// Maps the two-letter query keys onto a jsonSendMessage; keys it does not recognise are
    /// ignored, and unicode, smsreply and smsreplypool are never set from here, so they stay 0.
    /// </summary>
    public static jsonSendMessage MapFieldsToObject(NameValueCollection collectionString)
    {
        jsonSendMessage collectionMap = new jsonSendMessage();

        foreach (string key in collectionString.Keys)
        {
            string keyLow = key?.ToLower();

            string value = collectionString[keyLow];
            if (keyLow == "ac") collectionMap.account = value;
            if (keyLow == "pw") collectionMap.password = value;
            if (keyLow == "ri") collectionMap.replaceId = ParseInt(value);
            if (keyLow == "re") collectionMap.dlrMask = ParseInt(value);
            if (keyLow == "or") collectionMap.smsorig = value;
            if (keyLow == "to") collectionMap.recipient = value;
            if (keyLow == "ms") collectionMap.msg = value;
            if (keyLow == "mt") collectionMap.msgType = ParseInt(value);
            if (keyLow == "mm") collectionMap.maxMsgParts = ParseInt(value);
            // A "vi" value that is not a number becomes -1, which makes ProcessMessage skip it and
            // pass validity -1 on to the queue.
            if (keyLow == "vi") collectionMap.validity = ParseInt(value);
        }
        return collectionMap;
    }

    /// <summary>
    /// Only logs; any exception, for example when there is no current HTTP context, is caught and
    /// logged, so callers never see a failure.
    /// </summary>
    public static void LogAccess()
    {
        try
        {
            log.Debug("Web app: " + System.Web.HttpContext.Current.Request.ApplicationPath.ToString());

            string ipAddress = "";
            string mipAddress = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(mipAddress))
            {
                log.Debug("Function: LogAccess: Get HTTP_X_FORWARDED_FOR: " + mipAddress.ToString());
                // A forwarded header lists hops separated by commas, and only the first entry is
                // kept, so "a, b" logs "a".
                ipAddress = mipAddress.Split(',')[0];
            }
            else
            {
                ipAddress = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                log.Debug("Function: LogAccess: REMOTE_ADDR: " + ipAddress);
            }
            log.Info("Connect: Remote IP: " + ipAddress);
        }
        catch (Exception ex)
        {
            log.Error("Function: LogAccess Exception: " + ex?.ToString());
        }
    }

    /// <summary>
    /// Serializes a jsonErrorMessage; ProcessMessage uses it for every JSON failure answer.
    /// </summary>
    public static string JsonError(int code, string errInfo, string errDetails)
    {
        jsonErrorMessage jsonError = new jsonErrorMessage();
        jsonError.errorCode = code;
        jsonError.errorMessage = errInfo;
        jsonError.errorDetails = errDetails;
        return JsonConvert.SerializeObject(jsonError);
    }

    /// <summary>
    /// Serializes a jsonStateMessage; the transaction id defaults to an empty string when not
    /// given.
    /// </summary>
    public static string jsonState(int code, string info, string details, string transactionId = "")
    {
        jsonStateMessage jsonState = new jsonStateMessage();
        jsonState.statusCode = code;
        jsonState.statusMessage = info;
        jsonState.statusDetails = details;
        jsonState.transactionId = transactionId;
        return JsonConvert.SerializeObject(jsonState);
    }


    /// <summary>
    /// Returns true only when the message was queued. In every outcome, thrown exceptions included,
    /// code and info already hold the full response: an HTTP status with a JSON body when ResAsJson
    /// is set, otherwise status 200 with a bare code string.
    /// </summary>
    public static bool ProcessMessage(jsonSendMessage sendObject, string HttpapiKey, string HttpAuth,
            string SmsDefaultOriginator, string defaultChargeTo, bool ResAsJson, out string info, out int code)
    {
        code = 400;
        info = "GENERAL ERROR";
        try
        {
            log.Debug("Source Recipient Number:" + sendObject.recipient);
            // The recipient is normalised first, and the normalised value is the one used later
            // for queueing and statistics.
            sendObject.recipient = wsTools.getValidMsisdn(sendObject.recipient);
            log.Debug("Normalized Recipient Number:" + sendObject.recipient);

            string msgChargeTo = defaultChargeTo;
            int msgType = 0;
            int dlrRequest = -1;
            int dlrType = -1;
            string dlrEmailAddress = null;
            string dlrWebUrlAuth = null;
            string dlrWebUrl = null;
            string altOrig = null;
            int multiMax = -1;
            int replaceID = -1;
            string SmsShortId = null;
            int validity = -1;
            int unicode = 0;
            int smsre = 0;
            int smsrePool = 0;

            CredentialEntry ako = null;
            string sAuthError = "";

            // Query ELS authorization data
            if (!string.IsNullOrEmpty(sendObject.account))
            {
                log.Debug("Search URL AUTH: " + sendObject.account);
                ako = CredentialElsFunctions.QueryCredentialUser(sendObject.account, out sAuthError);
                if (ako != null && ako.Secret != sendObject.password)
                {
                    ako = null;
                    log.Debug("Password not valid!");

                }
            }

            // The three credential sources run in turn and each overwrites ako, so when several
            // are supplied the last non-empty one (API key, then Basic auth) decides, even if an
            // earlier one matched.
            if (!string.IsNullOrEmpty(HttpapiKey))
            {
                log.Debug("Search API KEY");
                ako = CredentialElsFunctions.QueryCredentialApiKey(HttpapiKey, out sAuthError);
            }

            if (!string.IsNullOrEmpty(HttpAuth))
            {
                // Drops the first six characters of the header value, such as a "Basic " prefix,
                // decodes the rest and splits only at the first colon, so a password may itself
                // contain colons.
                string[] auth = converter.Base64UnicodeDecode(HttpAuth.Substring(6)).Split(new char[] { ':' }, 2);
                log.Debug("Search BASIC AUTH USER: " + auth[0]);

                ako = CredentialElsFunctions.QueryCredentialUser(auth[0], out sAuthError);
                if (ako != null && ako.Secret != auth[1])
                {
                    ako = null;
                    log.Debug("Password not valid!");
                }
            }

            // A missing credential and a wrong password both end up here; the legacy answer is
            // "-2" with HTTP 200.
            if (ako == null)
            {
                log.Debug("Auth Check is not valid: " + sAuthError);
                log.Error("Auth not found (APIKEY or BASIC AUTH USER)");

                if (ResAsJson)
                {
                    code = 402;
                    info = ControllerHelpers.JsonError(code, "UNAUTHORIZED", "Invalid User, apikey or account");
                }
                else
                {
                    code = 200;
                    info = "-2";
                }
                return false;
            }

            // In case of credential found action is allowed
            string subscriptionId = ako.SubscriptionId;
            string credentialID = ako.Id.ToString();
            string accountName = ako.Name;
            // The account's ChargeTo wins, and defaultChargeTo is only the fallback when the
            // account has none.
            msgChargeTo = ako.ChargeTo ?? defaultChargeTo;
            int dayLimit = ako.DayLimit;
            int monthLimit = ako.MonthLimit;

            // Check ELS configOptions
            DlrConfigurationOptions ako_config = ako.ConfigOptions;
            if (ako_config != null)
            {
                // Each ternary yields the configured value in both branches, so -1 or null stays
                // -1 or null; without a config object all of these keep their initial -1 or null.
                dlrRequest = ako_config.DeliveryDetails != -1 ? ako_config.DeliveryDetails : -1;
                dlrType = ako_config.DlrType != -1 ? ako_config.DlrType : -1;
                dlrEmailAddress = ako_config.DlrEmailAddress != null ? ako_config.DlrEmailAddress : null;
                dlrWebUrlAuth = ako_config.DlrWebAuth != null ? ako_config.DlrWebAuth : null;
                dlrWebUrl = ako_config.DlrWebUrl != null ? ako_config.DlrWebUrl : null;
                altOrig = ako_config.SmsOriginator != null ? ako_config.SmsOriginator : null;
                multiMax = ako_config.MaxMulti != -1 ? ako_config.MaxMulti : -1;
                replaceID = ako_config.ReplaceId != -1 ? ako_config.ReplaceId : -1;
                SmsShortId = ako_config.SmsShortId != null ? ako_config.SmsShortId : null;
            }

            log.Debug("---   FROM ELS CONFIG   ---");
            log.Debug("subscriptionId : " + subscriptionId);
            log.Debug("credentialID   : " + credentialID);
            log.Debug("accountName    : " + accountName);
            log.Debug("ako.ChargeTo   : " + ako.ChargeTo);
            log.Debug("msg.chargeTo   : " + msgChargeTo);

            log.Debug("DayLimit       : " + dayLimit.ToString());
            log.Debug("MonthLimit     : " + monthLimit.ToString());
            log.Debug("dlrRequest     : " + dlrRequest.ToString());
            log.Debug("dlrType        : " + dlrType.ToString());
            log.Debug("dlrMailAddr    : " + dlrEmailAddress);
            log.Debug("dlrUrlAuth     : " + (string.IsNullOrEmpty(dlrWebUrlAuth) ? "" : "***"));
            log.Debug("dlrUrl         : " + dlrWebUrl);
            log.Debug("AltOrig        : " + altOrig);
            log.Debug("MultiMax       : " + multiMax.ToString());
            log.Debug("ReplaceID      : " + replaceID.ToString());
            log.Debug("SmsShortId     : " + SmsShortId);
            log.Debug("Validity       : " + validity.ToString());

            // msgType 1 selects message type 1 and msgType 2 sets unicode instead of changing the
            // type; for example msgType 2 with unicode 0 still sends with unicode 1.
            if (sendObject.msgType >= 0 & sendObject.msgType < 3)
            {
                if (sendObject.msgType == 1) msgType = 1;
                if (sendObject.msgType == 2) unicode = 1;
            }

            if (sendObject.unicode > 0) unicode = 1;
            if (sendObject.smsreply > 0) smsre = 1;
            if (sendObject.smsreplypool > 0) smsrePool = sendObject.smsreplypool;
            // Request values for validity, replaceId and originator always override the account
            // configuration when they are present.
            if (sendObject.validity > -1) validity = sendObject.validity;

            if (sendObject.replaceId > -1) replaceID = sendObject.replaceId;
            if (!string.IsNullOrEmpty(sendObject.smsorig)) altOrig = sendObject.smsorig;

            // The delivery-report mask and the maximum part count can only be overridden while the
            // DisableUserOverrides setting is off. The mask is applied only if the account already
            // has a delivery-report type, e.g. dlrType 1 with dlrMask 4 gives dlrRequest 4, while
            // dlrType -1 ignores the mask.
            if (!ws.velbeto.com.Properties.Settings.Default.DisableUserOverrides)
            {
                if (dlrType > -1 && sendObject.dlrMask > -1) dlrRequest = sendObject.dlrMask;
                if (sendObject.maxMsgParts > -1) multiMax = sendObject.maxMsgParts;
            }

            log.Debug("---   Customized CONFIG   ---");
            log.Debug("DlrRequest     : " + dlrRequest.ToString());
            log.Debug("Unicode        : " + unicode.ToString());
            log.Debug("SMSRE          : " + smsre.ToString());
            log.Debug("SMSREPool      : " + smsrePool.ToString());
            log.Debug("MessageType    : " + msgType.ToString());
            log.Debug("AltOrig        : " + altOrig);
            log.Debug("MultiMax       : " + multiMax.ToString());
            log.Debug("ReplaceID      : " + replaceID.ToString());
            log.Debug("Validity       : " + validity.ToString());

            // Try to add message to hosting queue
            log.Debug("SendMessageToQueue");

            string transactionID;
            // The numeric settings for type, report request and report type are passed as strings;
            // transactionID comes back through an out argument and is used on both success and
            // failure.
            bool result = wsTools.sendMessageToFile(sendObject.recipient, msgChargeTo, "", altOrig,
                msgType.ToString(), dlrRequest.ToString(), dlrEmailAddress, "", sendObject.msg, false,
                out transactionID, dlrType.ToString(), dlrWebUrlAuth, dlrWebUrl, subscriptionId, credentialID,
                0, replaceID, multiMax, validity, dayLimit, monthLimit, SmsShortId,
                unicode, smsre, smsrePool, ""
                );

            log.Info("TransactionID: " + transactionID);
            if (result)
            {
                Global.logStat("WEB", accountName, sendObject.recipient, 1, transactionID, "submit sms ok");
                log.Info("Message to: " + sendObject.recipient + " sent successfully");

                code = 200;
                if (ResAsJson)
                {
                    info = jsonState(code, "SENT OK", "", transactionID);
                }
                else
                {
                    info = "0";
                }
                return true;
            }
            else
            {
                Global.logStat("WEB", accountName, sendObject.recipient, 0, transactionID, "error submitting message");
                log.Error("Message to: " + sendObject.recipient + " Error: HostingServiceError");

                if (ResAsJson)
                {
                    code = 400;
                    info = ControllerHelpers.JsonError(code, "NOT SENT", transactionID);
                }
                else
                {
                    code = 200;
                    // The legacy failure answer is "-1" followed by the transaction id, so the
                    // caller can still correlate it.
                    info = "-1 " + transactionID;
                }
                return false;
            }
        }
        catch (Exception ex)
        {
            // Any exception in the steps above ends here and produces the same answer formats as a
            // queueing failure, with the exception message instead of a transaction id.
            if (ResAsJson)
            {
                code = 400;
                info = ControllerHelpers.JsonError(code, "EXCEPTION", ex.Message);
            }
            else
            {
                code = 200;
                info = "-1 " + ex.Message;
            }
            return false;
        }
    }
}

public class ObjectHelper
{
    /// <summary>
    /// Copies every readable and writable public property of T from source to target; null values
    /// are skipped, so the target keeps what it had, while value-type properties are always copied.
    /// </summary>
    public static void CopyValues<T>(T target, T source)
    {
        Type t = typeof(T);
        var properties = t.GetProperties().Where(prop => prop.CanRead && prop.CanWrite);

        foreach (var prop in properties)
        {
            var value = prop.GetValue(source, null);
            if (value != null)
                prop.SetValue(target, value, null);
        }
    }

    /// <summary>
    /// Walks the source type's properties and writes each to the target's property of the same
    /// name; names the target lacks are skipped through the null-conditional call.
    /// </summary>
    public static void CopyValues<T1, T2>(T1 target, T2 source)
    {
        Type t = typeof(T2);
        var properties = t.GetProperties().Where(prop => prop.CanRead && prop.CanWrite);

        foreach (var prop in properties)
        {
            var value = prop.GetValue(source, null);
            if (value != null)
                typeof(T1).GetProperty(prop.Name)?.SetValue(target, value, null);
        }
    }

    /// <summary>
    /// Fills a new T from query values whose keys match property names; a value that is missing or
    /// cannot be converted leaves that property at whatever the constructor or initializer set.
    /// </summary>
    public T GetFromQueryString<T>(NameValueCollection qString) where T : new()
    {
        T model = new T();
        foreach (var prop in typeof(T).GetProperties())
        {
            string value = qString[prop.Name];
            object convertValue = Parse(prop.PropertyType, value);
            if (convertValue != null)
            {
                prop.SetValue(model, convertValue, null);
            }
        }
        return model;
    }
    public object Parse(Type dataType, string ValueToConvert)
    {
        // Conversion uses the invariant culture, so "1.5" parses the same way on every server
        // locale.
        TypeConverter obj = TypeDescriptor.GetConverter(dataType);
        try
        {
            return obj.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, ValueToConvert);
        }
        catch (Exception)
        {
            // missing or not convertible: the caller leaves the property as it is
            return null;
        }
    }
}

public static class StringExtensions
{
    /// <summary>
    /// Truncates to at most maxLength characters and returns null or empty input unchanged.
    /// </summary>
    public static string Left(this string value, int maxLength)
    {
        // Check if the value is valid
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        // A negative length is taken as its absolute value, so "abcdef".Left(-3) gives "abc".
        maxLength = Math.Abs(maxLength);
        if (value.Length > maxLength)
        {
            // Make the string no longer than the max length
            return value.Substring(0, maxLength);
        }

        // Return the value
        return value;
    }

    /// <summary>
    /// A shorthand for string.Format with the receiver as the format, e.g. "{0}-{1}".Sub(1, 2)
    /// gives "1-2".
    /// </summary>
    public static string Sub(this string format, params object[] args)
    {
        return string.Format(format, args);
    }
}
