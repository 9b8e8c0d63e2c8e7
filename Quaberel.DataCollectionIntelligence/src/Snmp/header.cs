/*
 * Enums for TLS versions, valued as .NET's SecurityProtocolType members, and for SNMP lookup
 * outcomes; since None is -1, default(SnmpStatus) is ExistOid.
 */
namespace Quaberel.DataCollectionIntelligence.Snmp;

public enum SecurityProtocol
{
    SystemDefault = 0,
    Ssl3 = 48,
    Tls = 192,
    Tls11 = 768,
    Tls12 = 3072,
    Tls13 = 12288,
}

public enum SnmpStatus
{
    None = -1,
    ExistOid = 0,
    NotExist = 1,
    NotResponding = 2,
    ResultNull = 3
}
