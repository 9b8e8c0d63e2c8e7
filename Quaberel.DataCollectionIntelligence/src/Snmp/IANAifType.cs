namespace Quaberel.DataCollectionIntelligence.Snmp;

/// <summary>
/// Interface types of ifType (1.3.6.1.2.1.2.2.1.3), numbered as in the IANAifType-MIB.
/// </summary>
public enum IANAifType
{
    other = 1,
    ethernetCsmacd = 6,
    iso88023Csmacd = 7,
    ethernet3Mbit = 26,
    fastEther = 62,
    ieee80211 = 71
}
