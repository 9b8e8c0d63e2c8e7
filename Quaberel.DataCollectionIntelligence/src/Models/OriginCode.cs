/*
 * Tags which source a collected value came from; None is zero and the type is serializable.
 */
namespace Quaberel.DataCollectionIntelligence.Models;

[Serializable]
public enum OriginCode
{
    None = 0,
    Snmp = 1,
    Udp = 2,
    Ws = 3,
    Html = 4,
    Calc = 5,
    Static = 6,
    Other = 7
}
