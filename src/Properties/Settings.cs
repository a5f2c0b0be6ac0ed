/*
 * Exposes the site's read-only application settings as typed properties; every getter reads the
 * stored value by its name and casts it to the property's type. One synchronized instance is
 * shared through Default. The test harness changes these values per site copy in Web.config, which
 * is how it switches file mode, ELS mode, routing, flood protection and user overrides.
 */
using System.Configuration;

namespace ws.velbeto.com.Properties {

    /// <summary>
    ///     The site's settings, read from the applicationSettings section of Web.config.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase {

        /// <summary>
        /// Synchronized wraps the instance so concurrent requests can read settings through one
        /// shared object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        public bool Debug {
            get { return ((bool)(this["Debug"])); }
        }

        [ApplicationScopedSetting]
        public string SmsDefaultOriginator {
            get { return ((string)(this["SmsDefaultOriginator"])); }
        }

        [ApplicationScopedSetting]
        public string DefaultChargeTo {
            get { return ((string)(this["DefaultChargeTo"])); }
        }

        [ApplicationScopedSetting]
        public bool EnableFloodProtection {
            get { return ((bool)(this["EnableFloodProtection"])); }
        }

        [ApplicationScopedSetting]
        public int DosProtectionStatisticMinutes {
            get { return ((int)(this["DosProtectionStatisticMinutes"])); }
        }

        [ApplicationScopedSetting]
        public int DosProtectionStatisticRequestsLimit {
            get { return ((int)(this["DosProtectionStatisticRequestsLimit"])); }
        }

        /// <summary>
        /// Holds the client addresses that are exempt from flood counting; the tests set it to a
        /// single address.
        /// </summary>
        [ApplicationScopedSetting]
        public string DosProtectionStatisticWhiteList {
            get { return ((string)(this["DosProtectionStatisticWhiteList"])); }
        }

        [ApplicationScopedSetting]
        public string VelbeToSoap_wslogin {
            get { return ((string)(this["VelbeToSoap_wslogin"])); }
        }

        [ApplicationScopedSetting]
        public string VelbeToSoap_wspassword {
            get { return ((string)(this["VelbeToSoap_wspassword"])); }
        }

        /// <summary>
        /// The tests show that when this is false the message goes to the upstream SOAP service and
        /// no file is written to the outgoing folder.
        /// </summary>
        [ApplicationScopedSetting]
        public bool FileMode {
            get { return ((bool)(this["FileMode"])); }
        }

        [ApplicationScopedSetting]
        public bool UseWsRouting {
            get { return ((bool)(this["UseWsRouting"])); }
        }

        [ApplicationScopedSetting]
        public string WsRoutingRulesFileName {
            get { return ((string)(this["WsRoutingRulesFileName"])); }
        }

        [ApplicationScopedSetting]
        public string AccountsFileName {
            get { return ((string)(this["AccountsFileName"])); }
        }

        [ApplicationScopedSetting]
        public string UmgSoapWsPath {
            get { return ((string)(this["UmgSoapWsPath"])); }
        }

        [ApplicationScopedSetting]
        public string FilePath {
            get { return ((string)(this["FilePath"])); }
        }

        /// <summary>
        /// The tests show that when this is true the account's own options stay, such as its
        /// delivery report mask, even when the request supplies maxMsgParts or dlrMask.
        /// </summary>
        [ApplicationScopedSetting]
        public bool DisableUserOverrides {
            get { return ((bool)(this["DisableUserOverrides"])); }
        }

        [ApplicationScopedSetting]
        public bool UseElsMode {
            get { return ((bool)(this["UseElsMode"])); }
        }
    }
}
