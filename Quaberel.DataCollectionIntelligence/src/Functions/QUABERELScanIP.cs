/*
 * Scan settings for one target address: SNMP connection options, v3 credentials and a collection
 * index, with usable defaults set by the constructor.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class QUABERELScanIP
    {
        public string ip { get; set; }
        public int timeout { get; set; }
        public int retries { get; set; }
        public int version { get; set; } //snmp version inside quaberel = 1 snmp real version = 0 snmpV1
        public string community { get; set; }
        public QUABERELSnmpSecurity quaberelSnmpSecurity { get; set; }
        public int collectionIndex { get; set; }

        /// <summary>
        /// Defaults are a timeout of 6000, one retry, version 1, community "public", a default
        /// credentials object and collectionIndex -1.
        /// </summary>
        public QUABERELScanIP()
        {
            ip = string.Empty;
            timeout = 6000;
            retries = 1;
            version = 1;
            community = "public";
            quaberelSnmpSecurity = new QUABERELSnmpSecurity();
            collectionIndex = -1;
        }
    }
}
