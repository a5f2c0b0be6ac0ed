using System;
using System.Text;
using System.Xml;

namespace ws.velbeto.com.models
{
    /// <summary>
    ///     Delivery report and message options of a credential; -1, null and "" are unset.
    /// </summary>
    public class DlrConfigurationOptions
    {
        public int DeliveryDetails { get; set; } = -1;
        public int DlrType { get; set; } = -1;
        public string DlrEmailAddress { get; set; }
        public string DlrWebAuth { get; set; }
        public string DlrWebUrl { get; set; }
        public string SmsOriginator { get; set; }
        public int MaxMulti { get; set; } = -1;
        public int ReplaceId { get; set; } = -1;
        public string SmsShortId { get; set; } = "";
    }

    /// <summary>
    ///     A login or an API key of the accounts file, with the account it belongs to.
    /// </summary>
    public class CredentialEntry
    {
        public string Secret { get; set; }
        public string SubscriptionId { get; set; } = "";
        public int Id { get; set; } = -1;
        public string Name { get; set; }
        public string ChargeTo { get; set; }
        public int DayLimit { get; set; } = -1;
        public int MonthLimit { get; set; } = -1;
        public int CredentialType { get; set; }
        public DlrConfigurationOptions ConfigOptions { get; set; } = new DlrConfigurationOptions();
    }

    /// <summary>
    ///     Credential lookups in the accounts file (Settings.AccountsFileName).
    /// </summary>
    public class CredentialElsFunctions
    {
        /// <summary>
        ///     The login of that name; its password is the Secret that the caller compares.
        /// </summary>
        public static CredentialEntry QueryCredentialUser(string name, out string error)
        {
            XmlDocument doc;
            if (wsTools.readAccounts(out doc, out error))
            {
                foreach (XmlNode x in doc.SelectNodes("/customers/customer/logins/login"))
                {
                    if (x.Attributes["name"].Value == name)
                    {
                        XmlNode accountNode = x.ParentNode.ParentNode;
                        return new CredentialEntry
                        {
                            Secret = x.Attributes["password"].Value,
                            Name = accountNode.Attributes["name"].Value,
                            ChargeTo = accountNode.Attributes["chargeto"].Value,
                            SubscriptionId = wsTools.getAttribute(accountNode, "subscriptionId", "")
                        };
                    }
                }
                error = "Unknown user: " + name;
            }
            return null;
        }

        /// <summary>
        ///     The apiKey entry of that value (wsTools.CheckApiKey).
        /// </summary>
        public static CredentialEntry QueryCredentialApiKey(string key, out string error)
        {
            string accountName, subscriptionId, chargeTo, dlrType, dlrRequest, dlrMailAddr, dlrUrlAuth, dlrUrl, defOptions;
            bool isAdmin;
            if (!wsTools.CheckApiKey(key, out accountName, out subscriptionId, out chargeTo, out dlrType, out dlrRequest,
                    out dlrMailAddr, out dlrUrlAuth, out dlrUrl, out defOptions, out isAdmin, out error))
            {
                return null;
            }

            return new CredentialEntry
            {
                Name = accountName,
                SubscriptionId = subscriptionId,
                ChargeTo = chargeTo,
                ConfigOptions = new DlrConfigurationOptions
                {
                    DlrType = int.Parse(dlrType),
                    DeliveryDetails = int.Parse(dlrRequest),
                    DlrEmailAddress = dlrMailAddr,
                    DlrWebAuth = dlrUrlAuth,
                    DlrWebUrl = dlrUrl
                }
            };
        }
    }

    public class converter
    {
        /// <summary>
        ///     Decodes Base64 text (the credentials of a Basic Authorization header) as UTF-8.
        /// </summary>
        public static string Base64UnicodeDecode(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
