/*
 * Fills the identity and descriptive fields of AuditInfo for one vendor's devices from its private
 * SNMP OIDs plus a few system OIDs. Most fields come back whole from IApi helpers and replace the
 * matching AuditInfo member. The MAC address is instead read as a raw OID string and given its own
 * SNMP origin.
 */
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG
{
    internal class GeneralInformationSetter
    {
        public void SetPrinterModel(IApi api, AuditInfo printerInfo, string vendorName)
        {
            var modelOid = "1.3.6.1.4.1.40093.1.1.1.10";
            
            // GetPrinterModel writes into printerInfo directly, so nothing is assigned here.
            api.GetPrinterModel(modelOid, string.Empty, printerInfo, vendorName); // It has no origin
        }

        public void SetSerialNumber(IApi api, AuditInfo printerInfo, string vendorName)
        {
            var serialNumberOid = "1.3.6.1.4.1.40093.1.1.1.5";
            printerInfo.PrinterSerialNumber = api.GetSerialNumber(serialNumberOid, string.Empty, vendorName); // It has no origin

            // An empty serial leads to one more identical call.
            if (string.IsNullOrEmpty(printerInfo.PrinterSerialNumber.value))
            {
                printerInfo.PrinterSerialNumber = api.GetSerialNumber(serialNumberOid, string.Empty, vendorName);
            }
        }

        public void SetMacAddress(IApi api, AuditInfo printerInfo)
        {
            var macOid = "1.3.6.1.4.1.40093.1.1.2.6";
            // No formatting is applied; the value is stored exactly as GetOid returns it.
            printerInfo.MacAddress.value = api.GetOid(macOid);
            printerInfo.MacAddress.origin = Origin.SetSnmpOrigin(macOid);
        }

        public void SetHostname(IApi api, AuditInfo printerInfo)
        {
            var nameOid = "1.3.6.1.2.1.1.5.0";
            var descriptionOid = "1.3.6.1.4.1.40093.1.1.1.10";

            // The model OID is passed as the second source for the name.
            printerInfo.PrinterName = api.GetPrinterName(nameOid, descriptionOid, string.Empty, string.Empty); // It has no origin
        }

        public void SetModelNumber(IApi api, AuditInfo printerInfo)
        {
            printerInfo.PrinterModelNumber = api.GetPrinterModelNumber(string.Empty); // It has no origin
        }

        public void SetFirmware(IApi api, AuditInfo printerInfo)
        {
            var firmwareVersionOid = "1.3.6.1.4.1.40093.1.1.1.3";
            printerInfo.FirmwareVersion = api.GetFirmwareVersion(firmwareVersionOid, string.Empty, string.Empty, string.Empty); // It has no origin
        }

        public void SetLocation(IApi api, AuditInfo printerInfo)
        {
            var locationOid = "1.3.6.1.2.1.1.6.0";
            printerInfo.PrinterLocation = api.GetPrinterLocation(locationOid, string.Empty); // It has no origin
            // A literal 'unknown' becomes an empty string, and other values pass through
            // unchanged.
            if (printerInfo.PrinterLocation.value == "unknown") printerInfo.PrinterLocation.value = string.Empty;
        }

        public void SetAdministratorContact(IApi api, AuditInfo printerInfo)
        {
            var contactOid = "1.3.6.1.2.1.1.4.0";
            printerInfo.PrinterContact = api.GetPrinterContact(contactOid, string.Empty); // It has no origin
            // This uses the same 'unknown' handling as the location.
            if (printerInfo.PrinterContact.value == "unknown") printerInfo.PrinterContact.value = string.Empty;
        }
    }
}
