/*
 * Identifies Samsung printers and fills an AuditInfo record for them from SNMP reads made through
 * IApi. IsHandler claims a device by its vendor text or its object id, and Parse then does only
 * the steps the task kind asks for. Discovery stops once the manufacturer is set, and the other
 * tasks first read identity and device parameters. Later steps share class state: snmpStatus is
 * reset before GetSupply, and jsonSupplyRoot is read after it.
 */
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Samsung
    {
        /// <summary>
        /// Only used inside withFullTrace checks, so it needs a value only when full tracing is
        /// switched on.
        /// </summary>
        public AppTrace TTrace;
        public bool withFullTrace = false;

        public int Priority => 1000;
        /// <summary>
        /// Uses the runtime type, so this class yields "SAMSUNG" but a derived class would report
        /// its own name.
        /// </summary>
        public string Name { get => GetType().Name.ToUpper(); }
        /// <summary>
        /// Vendor is compared case-insensitively, but obj must match exactly; the trailing dot
        /// keeps out an id such as 1.3.6.1.4.1.2360. Example: vendor "HP Color" with obj
        /// 1.3.6.1.4.1.236.1 gives false.
        /// </summary>
        public bool IsHandler(string Vendor, string obj) =>
            Vendor.ToUpper().StartsWith("SAMSUNG") ||
            (obj.StartsWith("1.3.6.1.4.1.236.") && !Vendor.ToUpper().StartsWith("HP"));

        /// <summary>
        /// Fills printerinfo for the task, in the order the other brands use: identity, device
        /// parameters, alerts, supplies, then meters. The meters come from the per-job meter table
        /// read row by row from index 1 (GetMetersSamsung), or by a GetNext walk
        /// (GetMetersSamsungOld) when the table has no row 1.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
            }

            Task mtask = itask;
            string vendorName = "SAMSUNG";
            // Set as a fixed value before any SNMP read, so even a Discovery task leaves the
            // manufacturer filled.
            printerinfo.PrinterManufacturer.value = "Samsung";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Samsung";

            if (mtask == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                }
                return;
            }

            api.GetPrinterModel("1.3.6.1.2.1.25.3.2.1.3.1", "1.3.6.1.4.1.236.11.5.1.1.1.1.0", printerinfo, vendorName);
            // The manufacturer was set to "Samsung" above, so this passes only if GetPrinterModel
            // left both the manufacturer and the model empty; no further reads are made then.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                return;
            }

            // The Samsung-private OID is passed first and the standard Printer MIB general serial
            // number second.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber("1.3.6.1.4.1.236.11.5.1.1.1.4.0", "1.3.6.1.2.1.43.5.1.1.17.1", vendorName);
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            printerinfo.PrinterName = api.GetPrinterName("1.3.6.1.2.1.1.5.0", "", "", "");
            api.GetInstallDate("", printerinfo);
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber("");
            printerinfo.FirmwareVersion = api.GetFirmwareVersion("1.3.6.1.4.1.236.11.5.1.1.1.2.0", "", "", "");
            printerinfo.PrinterLocation = api.GetPrinterLocation("1.3.6.1.2.1.1.6.0", "");
            // An existing contact is kept; the OID is read only when the contact is empty.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                printerinfo.PrinterContact = api.GetPrinterContact("1.3.6.1.2.1.1.4.0", "");
            }

            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            DefineDeviceParameters(api, printerinfo);

            // Laser support is read only if it is still empty after DefineDeviceParameters, so any
            // value already present is kept.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                printerinfo.LaserSupport = api.GetLaserSupport("1.3.6.1.2.1.43.10.2.1.2.1.1", "1.3.6.1.2.1.43.11.1.1.5.1.1", "1.3.6.1.2.1.43.11.1.1.5.1.2", printerinfo);
            }
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            // Alert and Parts tasks skip color detection.
            if (mtask == Task.Meters || mtask == Task.Supply || mtask == Task.Full)
            {
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport = api.GetColorSupport("1.3.6.1.2.1.43.10.2.1.6.1.1", "1.3.6.1.2.1.43.11.1.1.5.1.2", printerinfo);
                }
            }

            if (mtask == Task.Alert || mtask == Task.Full)
            {
                printerinfo.Alert = api.GetPrinterAlert("1.3.6.1.2.1.43.18.1.1.8.1", null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel("1.3.6.1.2.1.43.16.5.1.2.1.1", null);
                PrintMibAlertParser alertParser = new PrintMibAlertParser(api);
                printerinfo.JsonAlerts = alertParser.BuildJsonAlertString(api, null);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{printerinfo.JsonAlerts}]");
                }
            }

            if (mtask == Task.Supply || mtask == Task.Full)
            {
                // Reset so that each supply pass starts from None.
                snmpStatus = SnmpStatus.None;
                GetSupply(api, printerinfo);
                // When no supplies were found, XmlSupplies keeps whatever value it already had.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                }
            }

            if (mtask == Task.Parts || mtask == Task.Full)
            {
                // Passes the description, maximum capacity and level columns of the standard
                // marker supplies table.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
            }

            if (mtask == Task.Meters || mtask == Task.Full)
            {
                // This is an exact OID test, not a prefix test, so a meter table without row 1
                // goes to the GetNext walk.
                if (api.ExistExactOid("1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.1"))
                {
                    GetMetersSamsung(api, printerinfo);
                }
                else
                {
                    GetMetersSamsungOld(api, printerinfo);
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
            }
        }
    }
}
