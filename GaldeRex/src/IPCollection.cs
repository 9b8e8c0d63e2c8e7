using System;

namespace QUABEREL.Config
{
    // Information stored in database to manage IP collection in Tree ctrl in QUABEREL Router
    public class IPCollection
    {
        #region Properties

        public int ObjectType { get; set; } // 0 for IP, 1 for Network
        public string StartIp { get; set; } // IP or start of range IP
        public string EndIp { get; set; }   // End of range IP if network
        public int SnmpTimeout { get; set; }
        public int SnmpRetries { get; set; }
        public int SnmpVersion { get; set; }
        public string SnmpCommunity { get; set; }
        public string SnmpSecurity { get; set; }

        #endregion

        #region Constructors
        public IPCollection()
        {
            this.ObjectType = 0;
            this.StartIp = String.Empty;
            this.EndIp = String.Empty;
            // Defaults for a new entry: 5000 timeout, one retry, SNMP version 1 and the "public"
            // community. SnmpSecurity is empty because it is only used with version 3.
            this.SnmpTimeout = 5000;
            this.SnmpRetries = 1;
            this.SnmpVersion = 1;
            this.SnmpCommunity = "public";
            this.SnmpSecurity = String.Empty;
        }
        #endregion

        #region Public_Functions

        #endregion
    }
}
