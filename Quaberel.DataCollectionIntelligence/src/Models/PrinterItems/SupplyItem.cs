/*
 * Describes one printer supply with nullable description, serial and part numbers, color, capacity
 * and remaining amount. It inherits Oid from SnmpOriginResult, so one object also records an SNMP
 * OID.
 */
using Quaberel.DataCollectionIntelligence.Enums;
using Quaberel.DataCollectionIntelligence.Models.Origins;


namespace Quaberel.DataCollectionIntelligence.Models.PrinterItems
{
    public class SupplyItem : SnmpOriginResult
    {
        public string? Description { get; set; }
        public string? SerialNumber { get; set; }
        public string? PartNumber { get; set; }
        public Colors? Color { get; set; }
        public int? Capacity { get; set; }
        public int? Remaining { get; set; }
    }
}
