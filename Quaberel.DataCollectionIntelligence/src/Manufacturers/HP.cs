/*
 * Decides whether a device is handled as HP, either because its vendor string starts with "HP" or
 * because its system object identifier lies under 1.3.6.1.4.1.11.2.3.9.1, and then fills an
 * AuditInfo through IApi calls. Parse sets the manufacturer, then reads identity and device
 * parameters and runs only the alert, meter, supply and parts steps that the task asks for. When
 * withFullTrace is true, Parse logs through TTrace, so TTrace must be assigned before Parse runs.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Manufacturer class for HP
    /// </summary>
    public partial class HP
    {
        /// <summary>
        /// Class variables
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// When true, Parse writes start, end and alert JSON lines to TTrace, which must then be
        /// non-null.
        /// </summary>
        public bool withFullTrace = false; //SHOULD SET false by default

        /// <summary>
        /// Priority of the manufacturer handler
        /// </summary>
        public int Priority
        {
            get { return 1900; }
        }

        /// <summary>
        /// Name of class
        /// </summary>
        /// <returns>string name</returns>
        public string Name
        {
            // Upper-cases the runtime type name, so an HP instance yields "HP".
            get { return GetType().Name.ToUpper(); }
        }

        private bool stopCollecte = false;//SHOULD SET false by default

        /// <summary>
        /// To whether the manufacturer acts or not
        /// </summary>
        /// <param name="Vendor">Vendor of device</param>
        /// <param name="obj">System object identifier of device</param>
        /// <returns>bool true/false</returns>
        public bool IsHandler(string Vendor, string obj)
        {
            // Only the vendor test ignores case, so "hp" matches, while "Hewlett-Packard" matches
            // only through the object identifier prefix, which is compared exactly; a null
            // argument throws.
            return Vendor.ToUpper().StartsWith("HP") || obj.StartsWith("1.3.6.1.4.1.11.2.3.9.1");
        }

        /// <summary>
        /// Fills printerinfo for the task, in the order the other brands use: identity, device
        /// parameters, alerts, meters, supplies, parts. Devices that serve the XML device
        /// management pages are read from them; the others from the Printer-MIB marker counter and
        /// the usage web page.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
            }

            Task mtask = itask;
            string vendorName = "HP";
            printerinfo.PrinterManufacturer.value = "HP";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "HP";

            // Discovery stops after the fixed manufacturer fields are set, with no device reads.
            if (mtask == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                }
                return;
            }

            api.GetPrinterModel("1.3.6.1.2.1.25.3.2.1.3.1", "1.3.6.1.4.1.11.2.3.9.1.1.7.0", printerinfo, vendorName);
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                return;
            }

            printerinfo.PrinterSerialNumber = api.GetSerialNumber("1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0", "1.3.6.1.2.1.43.5.1.1.17.1", vendorName);
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            printerinfo.PrinterName = api.GetPrinterName("1.3.6.1.2.1.1.5.0", "", "", "");
            api.GetInstallDate("1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0", printerinfo);
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber("");
            printerinfo.FirmwareVersion = api.GetFirmwareVersion("1.3.6.1.2.1.25.3.2.1.3.2", "", "", "");
            printerinfo.PrinterLocation = api.GetPrinterLocation("1.3.6.1.2.1.1.6.0", "");
            // A contact already present in printerinfo is kept, and the device is queried only
            // when the contact is empty.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                printerinfo.PrinterContact = api.GetPrinterContact("1.3.6.1.2.1.1.4.0", "");
            }

            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            // This runs before the laser and color checks, which query only when their value is
            // still empty, so any value set here is kept.
            DefineDeviceParameters(api, printerinfo);

            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                printerinfo.LaserSupport = api.GetLaserSupport("1.3.6.1.2.1.43.10.2.1.2.1.1", "1.3.6.1.2.1.43.11.1.1.5.1.1", "1.3.6.1.2.1.43.11.1.1.5.1.2", printerinfo);
            }
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            // Color support is resolved only for the meter, supply and full tasks, and the Color
            // Accent read below depends on it.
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

            // The XML pages carry both the meters and the supply levels, so they are read once
            // for either task.
            bool xmlSupport = (mtask == Task.Meters || mtask == Task.Supply || mtask == Task.Full) && XMLSupport(api);
            if (xmlSupport)
            {
                ReadXmlFiles(api, printerinfo, printerinfo.PrinterModel.value.Length == 0);
            }

            if (mtask == Task.Meters || mtask == Task.Full)
            {
                // When the XML pages are absent, meters come from the Printer-MIB marker counter
                // column and the usage web page; otherwise ReadXmlFiles has already filled them.
                if (!xmlSupport)
                {
                    ReadUsageMetersFromMib(api, ref printerinfo, "1.3.6.1.2.1.43.10.2.1.4.1", "", "engine", false);
                    GetHtml(api, printerinfo, 1);
                }
                // The Color Accent page is read only when color support is exactly "Yes",
                // whichever meter source was used.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    GetHtmlHPColorAccent(api, printerinfo);
                }
            }

            if (mtask == Task.Supply || mtask == Task.Full)
            {
                // The status is cleared to None before the supply reads start, so a value left by
                // earlier steps does not carry into them.
                snmpStatus = SnmpStatus.None;
                GetSupply(api, printerinfo);
                GetDetailSupplies(api, printerinfo);
                // This comes last in the supply step, after both SNMP reads, and is called whether
                // or not the XML pages were read.
                SetXmlSupplies(printerinfo);
            }

            if (mtask == Task.Parts || mtask == Task.Full)
            {
                // Parts come first from three Printer-MIB marker supplies table columns and are
                // then read from the settings XML.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                GetPartsFromSettingsXml(api, printerinfo);
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
            }
        }
    }
}
