// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Names of the value types, and the USM statistics objects a Report carries (RFC 3414).
    /// </summary>
    public static class SnmpConstants
    {
        internal static readonly Oid usmStatsUnsupportedSecLevels = new Oid("1.3.6.1.6.3.15.1.1.1.0");
        internal static readonly Oid usmStatsNotInTimeWindows = new Oid("1.3.6.1.6.3.15.1.1.2.0");
        internal static readonly Oid usmStatsUnknownUserNames = new Oid("1.3.6.1.6.3.15.1.1.3.0");
        internal static readonly Oid usmStatsUnknownEngineIDs = new Oid("1.3.6.1.6.3.15.1.1.4.0");
        internal static readonly Oid usmStatsWrongDigests = new Oid("1.3.6.1.6.3.15.1.1.5.0");
        internal static readonly Oid usmStatsDecryptionErrors = new Oid("1.3.6.1.6.3.15.1.1.6.0");

        /// <summary>Name of the value type with the given BER tag.</summary>
        public static string GetTypeName(byte type)
        {
            switch (type)
            {
                case AsnType.INTEGER: return "Integer32";
                case AsnType.OCTETSTRING: return "OctetString";
                case AsnType.NULL: return "Null";
                case AsnType.OBJECTID: return "ObjectId";
                case AsnType.IPADDRESS: return "IPAddress";
                case AsnType.COUNTER32: return "Counter32";
                case AsnType.GAUGE32: return "Gauge32";
                case AsnType.TIMETICKS: return "TimeTicks";
                case AsnType.OPAQUE: return "Opaque";
                case AsnType.COUNTER64: return "Counter64";
                case AsnType.NOSUCHOBJECT: return "NoSuchObject";
                case AsnType.NOSUCHINSTANCE: return "NoSuchInstance";
                case AsnType.ENDOFMIBVIEW: return "EndOfMibView";
                default: return "Unknown";
            }
        }
    }
}
