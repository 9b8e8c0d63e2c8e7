/*
 * Builds supply information from the vendor's private toner OIDs. It returns a single SupplyItem
 * whose fields are filled only where the device answers with usable data.
 */
using System;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Enums;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG
{
    // GG (GestetnerGafi) printers use a deprecated version of the PrtMarkerSupplies MIB and private OIDs under enterprise GESTETNER-MIB::gestetner  
    public class GgSuppliesParser
    {
        private readonly IApi api;
        
        private const string tonerColorOid = "1.3.6.1.4.1.40093.10.1.5.2.1.1.4";
        private const string tonerPagesCapacityOid = "1.3.6.1.4.1.40093.10.1.5.2.1.4.4";
        private const string tonerPartNumberOid = "1.3.6.1.4.1.40093.10.1.5.2.1.5.4";

        public GgSuppliesParser(IApi api)
        {
            this.api = api;
        }

        public List<SupplyItem> GetSuppliesInfoFromGgPrivateOids(AuditInfo printerInfo)
        {
            if (printerInfo == null)
            {
                throw new ArgumentNullException(nameof(printerInfo));
            }
            
            var supplies = new SupplyItem();

            // null is passed as the fallback value for a missing OID.
            var tonerColor = api.GetOid(tonerColorOid, null, out var statusToner);
            if (statusToner == SnmpStatus.ExistOid)
            {
                // Only the codes 'K' and '4B' are recognized. Any other answer leaves Color at its
                // default.
                if (tonerColor == "K" || tonerColor == "4B")
                {
                    supplies.Color = Colors.Black;
                }
            }

            var cartridgeIdentification = api.GetOid(tonerPartNumberOid, null, out var statusCartridge);
            // A part number is stored only when the OID exists and the string is not empty.
            if (statusCartridge == SnmpStatus.ExistOid && !string.IsNullOrEmpty(cartridgeIdentification))
            {
                supplies.PartNumber = cartridgeIdentification;
            }

            // 0 is the fallback, and only a positive capacity is copied, so a missing or zero
            // value leaves Capacity unset.
            var tonerCapacity = api.GetOidNumber(tonerPagesCapacityOid, 0, out var statusCapacity);
            if (statusCapacity == SnmpStatus.ExistOid && tonerCapacity > 0)
            {
                supplies.Capacity = tonerCapacity;
            }

            // The list always holds exactly one item, even when no OID answered.
            return new List<SupplyItem> { supplies};
        }
    }
}
