/*
 * Holds a single nullable OID string; SupplyItem derives from it, so each supply item also carries
 * an Oid.
 */
namespace Quaberel.DataCollectionIntelligence.Models.Origins
{
    public class SnmpOriginResult
    {
        public string? Oid { get; set; }
    }
}
