using Quaberel.DataCollectionIntelligence.Enums;

namespace Quaberel.DataCollectionIntelligence.Models
{
    /// <summary>
    /// Parameters used to perform an SNMP call towards a device.
    /// </summary>
    public class SnmpParameters
    {
        /// <summary>
        /// SNMP version to use.
        /// </summary>
        public CSnmp.SnmpVersion snmpVersion { get; set; }

        /// <summary>
        /// SNMP communty ("public" by default).
        /// </summary>
        public string community { get; set; }

        /// <summary>
        /// The SNMP timeout.
        /// </summary>
        public int timeout { get; set; }

        /// <summary>
        /// The SNMP amount of retries.
        /// </summary>
        public int retries { get; set; }

        /// <summary>
        /// SNMPv3 username.
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// Authentication digest to use (None|MD5|SHA).
        /// </summary>
        public CSnmp.AuthenticationDigests authentication { get; set; }

        /// <summary>
        /// Passed through as it stands. The default is an empty string, not null.
        /// </summary>
        public string password1 { get; set; }

        /// <summary>
        /// Privacy Protocol to use (None|DES|AES).
        /// </summary>
        public CSnmp.PrivacyProtocols protocol { get; set; }

        public string password2 { get; set; }

        public string contextname { get; set; }

        /// <summary>
        /// Defaults for an SNMPv1 query with community "public" and one retry.
        /// </summary>
        public SnmpParameters()
        {            // default parameters
            snmpVersion = CSnmp.SnmpVersion.Ver1;   // SNMP.VERSION.V1
            community = "public";
            // The unit of this value depends on the SNMP client that consumes it.
            timeout = 6000;
            retries = 1;
            // No authentication digest and no privacy protocol by default. The v3 credential
            // fields start empty and have no effect under version 1.
            authentication = CSnmp.AuthenticationDigests.None;
            // Empty strings instead of nulls, so callers can pass these to the SNMP client without
            // null checks.
            password1 = string.Empty;
            protocol = CSnmp.PrivacyProtocols.None;
            username = string.Empty;
            password2 = string.Empty;
            contextname = string.Empty;
        }
    }
}
