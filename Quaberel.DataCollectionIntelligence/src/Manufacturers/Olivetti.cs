/*
 * Collects identity, meter, supply, alert and parts data over SNMP for printers whose device
 * description starts with a fixed vendor prefix or matches a fixed list of model names, and writes
 * every result into an AuditInfo. A caller first asks IsHandler whether a description belongs to
 * this handler, then calls Parse. Parse sets the manufacturer and stops early for discovery;
 * otherwise it reads identity and capability values, then runs the meter, alert, supply and parts
 * steps that the task asks for. Meter OIDs depend on a family number taken from the sysObjectID,
 * and many fields are computed from earlier ones, so the step order inside Parse matters.
 * GetSupply and GetSupplyLevelOlivetti turn Printer MIB supply readings into percentages and
 * record raw levels in a JSON supply root, which Parse serializes into XmlSupplies at the end.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using System;

using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;


namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// The handler keeps per-run state in instance fields. snmpStatus is overwritten by each
    /// numeric read that reports a status. jsonSupplyRoot collects toner levels and mapped supplies
    /// written during GetSupply and is read back at the end of Parse. TTrace must be assigned
    /// before Parse runs with withFullTrace true, because every trace line dereferences it.
    /// GetSupply also hands TTrace to the supplies parser whatever the trace flag is.
    /// </summary>
    public class Olivetti
    {
        /// <summary>
        /// Appears only as the bracketed first part of each trace message, so the default -1 shows
        /// up in the logs when no caller has assigned an index.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Receives the out status of every GetOidNumber overload that reports one.
        /// GetSupplyLevelOlivetti clears it and then tests it for NotResponding after each pair of
        /// reads, and Parse clears it before the supply step. Because the field is shared, it only
        /// reflects the most recent read.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Fixed label written into every trace line right after the ip index, so log lines from
        /// this handler can be told apart from other handlers.
        /// </summary>
        private string logManufacturer = "Olivetti";

        /// <summary>
        /// trace object used for tracing 
        /// </summary>
        public AppTrace TTrace;

        /// <summary>
        /// property which indicates to do the full trace
        /// </summary>
        public bool withFullTrace;

        public int Priority => 100;

        /// <summary>
        /// Built from the runtime type name and upper-cased, so it yields OLIVETTI for this class
        /// and would follow the type name of any derived class.
        /// </summary>
        public string Name => GetType().Name.ToUpper();

        /// <summary>
        /// Created together with the handler and filled while supplies are read.
        /// GetSupplyLevelOlivetti stores the raw max, current and percent values for each colour
        /// whose capacity is above 100, and GetSupply maps the keyword-matched supplies into it.
        /// Parse turns it into XmlSupplies only when has_supplies is set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Decides case-insensitively by upper-casing both sides of every comparison, and Vendor
        /// must not be null. Names on the list below are replaced by the handler's vendor name
        /// before the final prefix test. Example: 'generic 28c-6' returns true, while 'Generic
        /// 28C-6 PS' returns false, because those entries need an exact match. Only the first entry
        /// is a prefix test.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            // Reassigning the parameter only affects this call, and the caller's string stays
            // unchanged. Example: 'C MF310P-1' starts with the first listed prefix, so it is
            // replaced and then passes the prefix test on the return line.
            if (Vendor.ToUpper().StartsWith("C MF310P".ToUpper()) ||
                Vendor.ToUpper() == "Generic 20C-4".ToUpper() ||
                Vendor.ToUpper() == "Generic 22C-1".ToUpper() ||
                Vendor.ToUpper() == "Generic 22C-6e".ToUpper() ||
                Vendor.ToUpper() == "Generic 22C-8".ToUpper() ||
                Vendor.ToUpper() == "Generic 25C-0i".ToUpper() ||
                Vendor.ToUpper() == "Generic 28C-1".ToUpper() ||
                Vendor.ToUpper() == "Generic 28C-6".ToUpper() ||
                Vendor.ToUpper() == "Generic 28C-8".ToUpper() ||
                Vendor.ToUpper() == "Generic 30C-0i".ToUpper() ||
                Vendor.ToUpper() == "Generic 35C-4".ToUpper() ||
                Vendor.ToUpper() == "Generic 36C-0i".ToUpper() ||
                Vendor.ToUpper() == "Generic 36C-6e".ToUpper() ||
                Vendor.ToUpper() == "Generic 45C-0i".ToUpper() ||
                Vendor.ToUpper() == "Generic 45C-5".ToUpper() ||
                Vendor.ToUpper() == "Generic 45C-6".ToUpper() ||
                Vendor.ToUpper() == "Generic 45C-6e".ToUpper())
                Vendor = "Olivetti";

            // Any description that starts with the vendor name, in any case, is accepted. Example:
            // 'olivetti d-COPIA3504' upper-cases to a string with that prefix, so it returns true.
            return Vendor.ToUpper().StartsWith("OLIVETTI");
        }

        // vendor is the value of 1.3.6.1.2.1.25.3.2.1.3.1 extracted with SNMP
        // objname is the value of 1.3.6.1.2.1.1.2.0 extracted with SNMP

        public void Parse(IApi api, Task itask, string vendor, string objname, AuditInfo printerinfo)
        {
            // full trace
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");

            // The order of steps is fixed. First come manufacturer, model, serial, MAC, name,
            // install date, part number, firmware, location and contact, then device parameters,
            // laser and duplex for every non-discovery task. After those, colour, alerts,
            // supplies, engine count and meters run according to the task, and the colour
            // upgrades, parts, calc-array flag and supply JSON close the parse. generalOi stays 0
            // unless the sysObjectID matches one of two enterprise subtrees; 1 and 2 select the
            // OID sets used in the switches below.
            int generalOi = 0;

            Task task = itask;

            string _manufacturer = "OLIVETTI";
            // The manufacturer and identification function are set before the Discovery check, so
            // even a discovery run returns with both fields filled and a static origin.
            printerinfo.PrinterManufacturer.value = "Olivetti";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

            printerinfo.IdentificationFunction = "Olivetti";

            // Discovery needs nothing beyond the manufacturer label, so no SNMP reads are made and
            // the method returns right after the three assignments above.
            if (task == Task.Discovery)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                return;
            }

            string objid = api.GetOid("1.3.6.1.2.1.1.1.0").Replace("\n", " ");

            // Both substring tests run, so an object name that contains both enterprise numbers
            // ends with generalOi 2. Example: an objname containing '.18334.' alone gives 1, one
            // containing '.1347.' gives 2, and anything else leaves 0, which uses the default OIDs
            // in every switch below.
            if (objname.Contains(".18334."))
                generalOi = 1;
            if (objname.Contains(".1347."))
                generalOi = 2;

            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");

            // The model is read from hrDeviceDescr for device 1. GetPrinterModel writes into
            // printerinfo itself rather than returning a value, and PrinterModelFromMib keeps a
            // copy of the model as it stands right after that call.
            string _printerModel_oid = "1.3.6.1.2.1.25.3.2.1.3.1";
            api.GetPrinterModel(_printerModel_oid, "", printerinfo, _manufacturer);
            printerinfo.PrinterModelFromMib = printerinfo.PrinterModel.value;


            // Ends the parse when GetPrinterModel has left both manufacturer and model empty, so
            // no serial, meter or supply reads are made for a device with no identity.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
                return;
            }

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");

            string tmpvalue = "";
            // prtGeneralSerialNumber for printer 1. When the first answer is empty the same
            // request is issued once more before the enterprise fallback is considered.
            string _printerSerial_oid = "1.3.6.1.2.1.43.5.1.1.17.1";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(tmpvalue, _printerSerial_oid, _manufacturer);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(tmpvalue, _printerSerial_oid, _manufacturer);
            }

            try
            {
                // Only the part before the first hyphen is kept, so 'A1B2C3-0042' becomes
                // 'A1B2C3'. A serial that begins with a hyphen becomes empty, which sends it into
                // the enterprise fallback below. Any exception, such as from a null value, is
                // caught and traced, so the parse continues.
                if (printerinfo.PrinterSerialNumber.value.Contains("-"))
                {
                    printerinfo.PrinterSerialNumber.value = printerinfo.PrinterSerialNumber.value.Substring(0, printerinfo.PrinterSerialNumber.value.IndexOf('-'));
                }
            }
            catch (Exception ex)
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{ex.Message}]");
            }

            try
            {
                // When no serial is left, the string at the enterprise OID is read and passed with
                // printerinfo to AnalyzeAreaContent; tmpvalue is reused here to hold that OID.
                // Failures are caught and only traced, so the steps after this one still run.
                if (string.IsNullOrEmpty(printerinfo.PrinterSerialNumber.value))
                {
                    tmpvalue = "1.3.6.1.4.1.18334.1.1.1.5.3.5.0";
                    string oidstr = api.GetOid(tmpvalue);
                    api.AnalyzeAreaContent(oidstr, printerinfo);
                }
            }
            catch (Exception ex)
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{ex.Message}]");
            }

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");

            // The MAC address is requested for every non-discovery task, passing true and the
            // device IP taken from printerinfo.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");

            // sysName is always passed as the primary OID. The second OID is family specific and
            // stays empty for generalOi 0, so in that case GetPrinterName receives only the
            // standard name OID.
            string _generalPrinterName_oid = "1.3.6.1.2.1.1.5.0";
            string _generalOiPrinterName_oid = "";
            switch (generalOi)
            {
                case 1:
                    _generalOiPrinterName_oid = "1.3.6.1.4.1.18334.1.1.2.1.5.7.1.1.1.12.1";
                    break;
                case 2:
                    _generalOiPrinterName_oid = "1.3.6.1.4.1.1347.40.10.1.1.5.1";
                    break;
            }
            printerinfo.PrinterName = api.GetPrinterName(_generalPrinterName_oid, _generalOiPrinterName_oid, "", "");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");

            // No install date OID is supplied for these devices, so an empty string is passed.
            // GetInstallDate writes into printerinfo directly instead of returning a value.
            string _printerInstallDate_oid = "";
            api.GetInstallDate(_printerInstallDate_oid, printerinfo);

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");

            // The part number is requested the same way, with an empty OID, and the returned
            // object replaces PrinterModelNumber.
            string _printerModelNumber_oid = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(_printerModelNumber_oid);

            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");

            // The defaults serve generalOi 0 and pass one enterprise OID from each family, the
            // second as the alternative. Family 1 keeps the first and clears the second. Family 2
            // switches both to OIDs in its own subtree, so each family only queries OIDs it is
            // expected to answer.
            string firmwareOid = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1";
            string firmwareOiOid = "1.3.6.1.4.1.1347.42.5.1.1.16.1";
            switch (generalOi)
            {
                case 1:
                    firmwareOid = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1";
                    firmwareOiOid = "";
                    break;
                case 2:
                    firmwareOid = "1.3.6.1.4.1.1347.42.5.4.1.5.1";
                    firmwareOiOid = "1.3.6.1.4.1.1347.42.5.1.1.16.1";
                    break;
            }
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmwareOid, "", firmwareOiOid, "");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");

            // Location comes from sysLocation only, with no family-specific alternative.
            string _printerLocation_oid = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(_printerLocation_oid, "");

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");

            // Contact is read from sysContact only when it is still empty, so a contact already
            // set on printerinfo before Parse was called is kept.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");

                string _printerContact_oid = "1.3.6.1.2.1.1.4.0";
                string _generalOiPrinterContact_oid = "";
                printerinfo.PrinterContact = api.GetPrinterContact(_printerContact_oid, _generalOiPrinterContact_oid);

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
            }

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");

            // NetworkSupport is fixed to Yes with a static origin. DefineDeviceParameters then
            // applies per-model settings through api.DefinePrinter before the laser, colour and
            // device type probes below, which each skip their field when it is already non-empty,
            // whatever set it.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");

            // Laser support is probed only while still empty. The OIDs passed are
            // prtMarkerMarkTech for device 1 and the prtMarkerSuppliesType entries for supplies 1
            // and 2, and GetLaserSupport also receives printerinfo. A preset value is only traced.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");

                string _laserSupport_device_oid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string _laserSupport_supplyYield_oid = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string _laserSupport_supplyDescription_oid = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(_laserSupport_device_oid, _laserSupport_supplyYield_oid, _laserSupport_supplyDescription_oid, printerinfo);

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
            }
            else if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser (static)"}] - [{printerinfo.LaserSupport.value}]");
            }


            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");

            // GetDuplexSupport is called without OIDs for every non-discovery task, and its result
            // replaces DuplexSupport.
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");

            // Color

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Colour support is resolved before the alert, supply and meter steps, because
                // GetSupply and the meter OID choices read ColorSupport. It is probed from
                // prtMarkerProcessColorants and the supply type of entry 2 only while it is empty,
                // and only for tasks that read meters or supplies.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    // full trace
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");

                    string color_oid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string _color_supplyDescription_oid = "1.3.6.1.2.1.43.11.1.1.5.1.2";

                    printerinfo.ColorSupport = api.GetColorSupport(color_oid, _color_supplyDescription_oid, printerinfo);

                    // full trace
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}] - [{printerinfo.ColorSupport.value}]");
                }
                else if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color (static)"}] - [{printerinfo.ColorSupport.value}]");
                }
            }

            //frontpanel
            if (task == Task.Alert || task == Task.Full)
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");

                // The defaults read the prtAlertDescription column and a fixed front panel OID.
                // Models whose name contains 4200MF read alert row 2 instead, and take the first
                // line of prtConsoleDisplayBufferText as the front panel text. Both reads pass
                // null as the second argument.
                string rpn = "1.3.6.1.2.1.43.18.1.1.8.1";
                string rfp = "1.3.6.1.2.1.43.18.1.1.8.1.5444";
                if (printerinfo.PrinterModel.value.ToUpper().Contains("4200MF"))
                {
                    rfp = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                    rpn = "1.3.6.1.2.1.43.18.1.1.8.1.2";
                }

                printerinfo.Alert = api.GetPrinterAlert(rpn, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(rfp, null);

                // A separate Print MIB alert parser builds a JSON alert string from the same api.
                // That string is stored in JsonAlerts next to the plain alert and front panel
                // texts read just above.
                var parser = new Quaberel.DataCollectionIntelligence.PrintMib.Services.PrintMibAlertParser(api);
                var jsonAlerts = parser.BuildJsonAlertString(api, null);

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{jsonAlerts}]");
                printerinfo.JsonAlerts = jsonAlerts;

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
            }

            // Supply

            if (task == Task.Supply || task == Task.Full)
            {
                // snmp status
                snmpStatus = SnmpStatus.None;

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");

                // snmpStatus is cleared just before this call. GetSupply fills Black and, when
                // ColorSupport is Yes, Cyan, Magenta and Yellow. It also adds entries to
                // jsonSupplyRoot, which is serialized near the end of Parse.
                GetSupply(api, printerinfo);

                // full trace
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
            }

            // EngineCounter

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");

            // The engine count defaults to prtMarkerLifeCount for device 1 and marker 1, and for
            // generalOi 0 it has no second OID. Family 1 tries its enterprise counter first and
            // falls back to the standard life count. Family 2 has only its own enterprise counter
            // and no fallback.
            string engineCount_device_oid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            string engineCount_supplyDescription_oid = "";
            switch (generalOi)
            {
                case 1:
                    engineCount_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0";
                    engineCount_supplyDescription_oid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                    break;
                case 2:
                    engineCount_device_oid = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                    engineCount_supplyDescription_oid = "";
                    break;
            }
            // Most numeric reads below follow the same pattern: a zero result is read once more
            // before it is accepted. The origin names the OID the value came from and is replaced
            // whenever the fallback OID is used.
            printerinfo.EngineCount.value = api.GetOidNumber(engineCount_device_oid, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { engineCount_device_oid });

            if (printerinfo.EngineCount.value == 0)
                printerinfo.EngineCount.value = api.GetOidNumber(engineCount_device_oid, 0, out snmpStatus);

            // Si esta en cero pruebo con otro OID
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineCount_supplyDescription_oid, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { engineCount_supplyDescription_oid });
                if (printerinfo.EngineCount.value == 0)
                    printerinfo.EngineCount.value = api.GetOidNumber(engineCount_supplyDescription_oid, 0, out snmpStatus);
            }

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");


            if (task == Task.Meters || task == Task.Full)
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}]");

                string totalMono_device_oid = "";

                printerinfo.TotalMono.value = api.GetOidNumber(totalMono_device_oid, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { totalMono_device_oid });
                if (printerinfo.TotalMono.value == 0)
                    printerinfo.TotalMono.value = api.GetOidNumber(totalMono_device_oid, 0, out snmpStatus);

                // Monochrome devices take TotalMono straight from EngineCount, so the engine count
                // step must stay above this one. Example: EngineCount 48210 gives TotalMono 48210
                // with a calc origin naming EngineCount.
                if (printerinfo.ColorSupport.value == "No")
                {
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                }
                else
                {
                    if (generalOi == 2)
                    {
                        // For family 2 colour devices, the existence of the per-function print
                        // counter OID works as a switch. When it exists, TotalMono is not read
                        // here and is filled later from print, copy and fax. When it is absent,
                        // the mono total is read from the family's totals table with the usual
                        // zero retry.
                        if (printerinfo.ColorSupport.value == "Yes" && !api.ExistExactOid("1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1"))
                        {
                            totalMono_device_oid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1";
                            printerinfo.TotalMono.value = api.GetOidNumber(totalMono_device_oid, 0, out snmpStatus);
                            printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { totalMono_device_oid });
                            if (printerinfo.TotalMono.value == 0)
                                printerinfo.TotalMono.value = api.GetOidNumber(totalMono_device_oid, 0, out snmpStatus);
                        }
                    }
                }


                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}] - [{printerinfo.TotalMono.value}]");
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}]");

                string totalColor_device_oid = "";
                printerinfo.TotalColor.value = api.GetOidNumber(totalColor_device_oid, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { totalColor_device_oid });
                if (printerinfo.TotalColor.value == 0)
                    printerinfo.TotalColor.value = api.GetOidNumber(totalColor_device_oid, 0, out snmpStatus);

                // The same rule applies to TotalColor. Family 2 colour devices without the
                // per-function print counter read the colour total directly; in every other case a
                // zero TotalColor is later rebuilt from TotalPrintColor plus TotalCopyColor.
                if (generalOi == 2)
                {
                    if (printerinfo.ColorSupport.value == "Yes" && !api.ExistExactOid("1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1"))
                    {
                        totalColor_device_oid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2";
                        printerinfo.TotalColor.value = api.GetOidNumber(totalColor_device_oid, 0, out snmpStatus);
                        printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { totalColor_device_oid });
                        if (printerinfo.TotalColor.value == 0)
                            printerinfo.TotalColor.value = api.GetOidNumber(totalColor_device_oid, 0, out snmpStatus);
                    }
                }

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}] - [{printerinfo.TotalColor.value}]");

            }

            if (task == Task.Meters || task == Task.Full)
            {
                // avanzados
                string totalPrintMono_deviceOlivetti_oid = "";
                string totalPrintMono_deviceFidelity_oid = "";
                string totalPrintMono_device_oid = "";
                string totalPrintColor_deviceOlivetti_oid = "";
                string totalPrintColor_deviceFidelity_oid = "";
                string totalPrintColor_device_oid = "";
                string totalCopyMono_device_oid = "";
                string totalCopyColor_device_oid = "";

                string totalFax_device_oid = "";
                string totalScan_device_oid_1 = "";
                string totalScan_device_oid_2 = "";
                string totalScan_device_oid_3 = "";

                int auxiliar = 0;

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Advanced meters"}] - [{"Start"}]");

                // OID sets are chosen by family and colour. Family 2 colour devices use the
                // per-function table with separate print, copy and extra colour entries. Family 2
                // mono devices only get print and copy mono OIDs. Every other family, generalOi 0
                // included, uses the enterprise .18334 counter table, which has an extra counter
                // for each base counter.
                if (generalOi == 2)
                {
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        totalPrintMono_device_oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                        totalCopyMono_device_oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                        totalPrintColor_device_oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                        totalCopyColor_device_oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                        totalPrintColor_deviceOlivetti_oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3";
                        totalPrintColor_deviceFidelity_oid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3";
                    }
                    else
                    {
                        totalPrintMono_device_oid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.1";
                        totalCopyMono_device_oid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.2";
                    }
                }
                else
                {
                    totalPrintMono_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                    totalPrintMono_deviceOlivetti_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                    totalCopyMono_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                    totalPrintMono_deviceFidelity_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                    totalPrintColor_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                    totalPrintColor_deviceOlivetti_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";
                    totalCopyColor_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
                    totalPrintColor_deviceFidelity_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";
                }

                // TotalPrintMono

                printerinfo.TotalPrintMono.value = api.GetOidNumber(totalPrintMono_device_oid);
                // The base counter gets its own origin first, so the extra counter below can be
                // appended to it with AddSnmpOrigin instead of replacing it.
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[] { totalPrintMono_device_oid });
                if (printerinfo.TotalPrintMono.value == 0)
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(totalPrintMono_device_oid);

                auxiliar = 0;
                auxiliar = api.GetOidNumber(totalPrintMono_deviceOlivetti_oid);
                if (auxiliar == 0)
                    auxiliar = api.GetOidNumber(totalPrintMono_deviceOlivetti_oid);
                // An extra counter is added to the base value only when it is positive, and only
                // then is its OID appended to the origin. Example: base 1200 and extra 300 give
                // TotalPrintMono 1500 with both OIDs in the origin, while an extra of 0 leaves
                // 1200 and the origin unchanged.
                if (auxiliar > 0)
                {
                    printerinfo.TotalPrintMono.value += auxiliar;
                    printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, totalPrintMono_deviceOlivetti_oid);
                }
                // TotalPrintColor

                printerinfo.TotalPrintColor.value = api.GetOidNumber(totalPrintColor_device_oid);
                // TotalPrintColor repeats the same two steps with the colour OIDs: base read with
                // a zero retry, then the extra counter added when positive.
                printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new string[] { totalPrintColor_device_oid });
                if (printerinfo.TotalPrintColor.value == 0)
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(totalPrintColor_device_oid);

                auxiliar = 0;
                auxiliar = api.GetOidNumber(totalPrintColor_deviceOlivetti_oid);
                if (auxiliar == 0)
                    auxiliar = api.GetOidNumber(totalPrintColor_deviceOlivetti_oid);
                if (auxiliar > 0)
                {
                    printerinfo.TotalPrintColor.value += auxiliar;
                    printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalPrintColor_deviceOlivetti_oid);
                }

                // TotalCopyMono

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-Color MF2554".ToUpper()) ||
                  printerinfo.PrinterModel.value.ToUpper().StartsWith("d-Color MF2555".ToUpper()) ||
                  printerinfo.PrinterModel.value.ToUpper().StartsWith("d-Color MF3254".ToUpper()))
                {
                    // For the three model prefixes tested just above, TotalCopyMono is the base
                    // copy reading alone, and both extra counters read below are summed into
                    // TotalCopyColor with their OIDs appended to its origin.
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(totalCopyMono_device_oid);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[] { totalCopyMono_device_oid });
                    if (printerinfo.TotalCopyMono.value == 0)
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(totalCopyMono_device_oid);


                    // TotalCopyColor

                    printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColor_device_oid);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[] { totalCopyColor_device_oid });
                    if (printerinfo.TotalCopyColor.value == 0)
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColor_device_oid);

                    auxiliar = 0;
                    auxiliar = api.GetOidNumber(totalPrintColor_deviceFidelity_oid);
                    if (auxiliar == 0)
                        auxiliar = api.GetOidNumber(totalPrintColor_deviceFidelity_oid);
                    if (auxiliar > 0)
                    {
                        printerinfo.TotalCopyColor.value += auxiliar;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalPrintColor_deviceFidelity_oid);
                    }
                    // TotalCopyColor

                    auxiliar = 0;
                    auxiliar = api.GetOidNumber(totalPrintMono_deviceFidelity_oid);
                    if (auxiliar == 0)
                        auxiliar = api.GetOidNumber(totalPrintMono_deviceFidelity_oid);
                    if (auxiliar > 0)
                    {
                        printerinfo.TotalCopyColor.value += auxiliar;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalPrintMono_deviceFidelity_oid);
                    }
                }
                else
                {
                    // All other models pair each copy total with one extra counter. Example: copy
                    // mono 900 plus an extra of 40 gives TotalCopyMono 940, and copy colour 200
                    // plus an extra of 0 stays 200.
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(totalCopyMono_device_oid);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[] { totalCopyMono_device_oid });
                    if (printerinfo.TotalCopyMono.value == 0)
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(totalCopyMono_device_oid);

                    auxiliar = 0;
                    auxiliar = api.GetOidNumber(totalPrintMono_deviceFidelity_oid);
                    if (auxiliar == 0)
                        auxiliar = api.GetOidNumber(totalPrintMono_deviceFidelity_oid);
                    if (auxiliar > 0)
                    {
                        //TotalCopyMono
                        printerinfo.TotalCopyMono.value += auxiliar;
                        printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, totalPrintMono_deviceFidelity_oid);
                    }
                    // TotalCopyColor

                    printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColor_device_oid);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[] { totalCopyColor_device_oid });
                    if (printerinfo.TotalCopyColor.value == 0)
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColor_device_oid);

                    auxiliar = 0;
                    auxiliar = api.GetOidNumber(totalPrintColor_deviceFidelity_oid);
                    if (auxiliar == 0)
                        auxiliar = api.GetOidNumber(totalPrintColor_deviceFidelity_oid);
                    if (auxiliar > 0)
                    {
                        printerinfo.TotalCopyColor.value += auxiliar;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalPrintColor_deviceFidelity_oid);
                    }
                }

                // Fax and scan OIDs exist only for families 1 and 2. Family 1 has one scan
                // counter, so the other two scan OIDs stay empty, and for generalOi 0 all four
                // OIDs stay empty. TotalFax is read once below, with no zero retry.
                switch (generalOi)
                {
                    case 1:
                        totalFax_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1";
                        totalScan_device_oid_1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1";
                        break;
                    case 2:
                        totalFax_device_oid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.4";
                        totalScan_device_oid_1 = "1.3.6.1.4.1.1347.42.3.1.3.1.1.2";
                        totalScan_device_oid_2 = "1.3.6.1.4.1.1347.42.3.1.3.1.1.4";
                        totalScan_device_oid_3 = "1.3.6.1.4.1.1347.42.3.1.4.1.1.1";
                        break;
                }

                // TotalFax
                printerinfo.TotalFax.value = api.GetOidNumber(totalFax_device_oid);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new string[] { totalFax_device_oid });

                // TotalScan
                printerinfo.TotalScan.value = 0;
                // TotalScan starts at zero and adds all three readings, so family 2 reports the
                // sum of its three scan counters, for example 120 + 30 + 5 = 155. The origin lists
                // all three OIDs, including any that are empty.
                printerinfo.TotalScan.value += api.GetOidNumber(totalScan_device_oid_1);
                printerinfo.TotalScan.value += api.GetOidNumber(totalScan_device_oid_2);
                printerinfo.TotalScan.value += api.GetOidNumber(totalScan_device_oid_3);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new string[] { totalScan_device_oid_1, totalScan_device_oid_2, totalScan_device_oid_3 });

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Advanced meters"}] - [{"End"}]");
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // avanzados

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size"}] - [{"Start"}]");

                // Calc

                if (printerinfo.TotalColor.value == 0)
                {
                    // A TotalColor that was read directly is kept; only a zero total is rebuilt
                    // from its parts. Example: print colour 700 plus copy colour 300 gives 1000
                    // with a calc origin.
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                }
                if (printerinfo.TotalMono.value == 0)
                {
                    // TotalMono likewise keeps a direct reading or the engine count copy, and only
                    // a zero value is rebuilt as print plus copy plus fax. Example: 800 + 150 + 50
                    // = 1000.
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                }
                // TotalPrint and TotalCopy are always recomputed from their mono and colour parts
                // here, replacing any earlier value along with its origin.
                printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");


                // Family 1 reads large-format counters and derives the normal-size counts by
                // subtraction. The subtraction uses the TotalPrint and TotalCopy parts computed
                // just above, so this block must stay after them.
                if (generalOi == 1)
                {

                    string _copyMonoLarge_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string _copyMonoLarge_deviceOlivetti_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                    string _printMonoLarge_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string _printMonoLarge_deviceOlivetti_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2";
                    string _copyColorLarge_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1";
                    string _copyColorLarge_xeroxSpecificMeters_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1";
                    string _printColorLarge_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                    string _printColorLarge_xeroxSpecificMeters_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";

                    // The eight local counters hold one reading each, with no zero retry. A
                    // reading of zero or less contributes nothing below.
                    int copyMonoLarge = 0;
                    int copyMonoLargeOlivetti = 0;
                    int printMonoLarge = 0;
                    int printMonoLargeOlivetti = 0;
                    int copyColorLarge = 0;
                    int copyColorLargeFidelity = 0;
                    int printColorLarge = 0;
                    int printColorLargeFidelity = 0;

                    copyMonoLarge = api.GetOidNumber(_copyMonoLarge_oid);
                    copyMonoLargeOlivetti = api.GetOidNumber(_copyMonoLarge_deviceOlivetti_oid);

                    printMonoLarge = api.GetOidNumber(_printMonoLarge_oid);
                    printMonoLargeOlivetti = api.GetOidNumber(_printMonoLarge_deviceOlivetti_oid);

                    copyColorLarge = api.GetOidNumber(_copyColorLarge_oid);
                    copyColorLargeFidelity = api.GetOidNumber(_copyColorLarge_xeroxSpecificMeters_oid);

                    printColorLarge = api.GetOidNumber(_printColorLarge_oid);
                    printColorLargeFidelity = api.GetOidNumber(_printColorLarge_xeroxSpecificMeters_oid);

                    // Each large count is set to zero first, then gets the base reading plus its
                    // extra reading. Each positive part appends its OID to the origin. Example:
                    // copy mono large 100 and an extra of 20 give CopyMonoLarge 120, with both
                    // OIDs in the origin.
                    printerinfo.CopyMonoLarge.value = 0;
                    if (copyMonoLarge > 0) { printerinfo.CopyMonoLarge.value += copyMonoLarge; printerinfo.CopyMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyMonoLarge.origin, _copyMonoLarge_oid); }
                    if (copyMonoLargeOlivetti > 0) { printerinfo.CopyMonoLarge.value += copyMonoLargeOlivetti; printerinfo.CopyMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyMonoLarge.origin, _copyMonoLarge_deviceOlivetti_oid); }
                    printerinfo.PrintMonoLarge.value = 0;
                    if (printMonoLarge > 0) { printerinfo.PrintMonoLarge.value += printMonoLarge; printerinfo.PrintMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintMonoLarge.origin, _printMonoLarge_oid); }
                    if (printMonoLargeOlivetti > 0) { printerinfo.PrintMonoLarge.value += printMonoLargeOlivetti; printerinfo.PrintMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintMonoLarge.origin, _printMonoLarge_deviceOlivetti_oid); }
                    printerinfo.CopyColorLarge.value = 0;
                    if (copyColorLarge > 0) { printerinfo.CopyColorLarge.value += copyColorLarge; printerinfo.CopyColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyColorLarge.origin, _copyColorLarge_oid); }
                    if (copyColorLargeFidelity > 0) { printerinfo.CopyColorLarge.value += copyColorLargeFidelity; printerinfo.CopyColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyColorLarge.origin, _copyColorLarge_xeroxSpecificMeters_oid); }
                    printerinfo.PrintColorLarge.value = 0;
                    if (printColorLarge > 0) { printerinfo.PrintColorLarge.value += printColorLarge; printerinfo.PrintColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintColorLarge.origin, _printColorLarge_oid); }
                    if (printColorLargeFidelity > 0) { printerinfo.PrintColorLarge.value += printColorLargeFidelity; printerinfo.PrintColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintColorLarge.origin, _printColorLarge_xeroxSpecificMeters_oid); }

                    //normales
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                    // A normal count is the total minus the large count. Example: TotalCopyMono
                    // 940 with CopyMonoLarge 120 gives CopyMonoNormal 820. The result is not
                    // clamped, so a large count above its total gives a negative normal count.
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");

                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");

                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyColorLarge");

                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");


                    //sum normales-grandes copia
                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    // The sums below group the four normal and large counts by function and by
                    // colour. Fax pages count toward NormalMono and TotalNormal but never toward
                    // any large total.
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    //sum normales-grandes impresion
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

                    //sum normales-grandes mono
                    printerinfo.NormalMono.value = printerinfo.CopyMonoNormal.value + printerinfo.PrintMonoNormal.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("CopyMonoNormal+PrintMonoNormal+TotalFax");

                    printerinfo.NormalColor.value = printerinfo.CopyColorNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("CopyColorNormal+PrintColorNormal");

                    printerinfo.LargeMono.value = printerinfo.CopyMonoLarge.value + printerinfo.PrintMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("CopyMonoLarge+PrintMonoLarge");

                    printerinfo.LargeColor.value = printerinfo.CopyColorLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("CopyColorLarge+PrintColorLarge");

                    //sum normales-grandes total
                    printerinfo.TotalNormal.value = printerinfo.NormalCopy.value + printerinfo.NormalPrint.value + printerinfo.TotalFax.value;
                    // TotalNormal adds fax to the normal copy and print sums. Example: NormalCopy
                    // 820, NormalPrint 1300 and TotalFax 50 give 2170.
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalCopy+NormalPrint+TotalFax");

                    printerinfo.TotalLarge.value = printerinfo.LargeCopy.value + printerinfo.LargePrint.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeCopy+LargePrint");

                    // The duplex count comes from the family 1 subtree, with the usual zero retry.
                    // Simplex is EngineCount minus duplex, set only when the engine count is
                    // larger. Example: 5000 - 1200 = 3800; with EngineCount 1000 and duplex 1000,
                    // TotalSimplex keeps whatever value it had before.
                    string _totalDuplex_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";
                    printerinfo.TotalDuplex.value = api.GetOidNumber(_totalDuplex_oid);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { _totalDuplex_oid });
                    if (printerinfo.TotalDuplex.value == 0)
                        printerinfo.TotalDuplex.value = api.GetOidNumber(_totalDuplex_oid);
                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }
                }
                else if (generalOi == 2)
                {
                    // leer tamaño de papel
                    string _pagesize1_device_oid = "1.3.6.1.4.1.1347.42.2.1.1.1.2.1.1";

                    // Family 2 reads the first paper size entry. The block runs only when that
                    // string or a preset LargeSupport is non-empty, so with neither, the size
                    // counters are left as they are. paperSize is only inspected when LargeSupport
                    // is empty, and the guard then ensures paperSize has text.
                    string paperSize = api.GetOid(_pagesize1_device_oid);
                    if (!String.IsNullOrEmpty(paperSize) || !String.IsNullOrEmpty(printerinfo.LargeSupport.value))
                    {
                        if (String.IsNullOrEmpty(printerinfo.LargeSupport.value))
                        {
                            // A derived LargeSupport starts as No with a static origin. It becomes
                            // Yes, with the paper size OID as origin, when the size text contains
                            // A3 or LEDGER in any case. Example: 'A3 Portrait' gives Yes and 'A4'
                            // gives No.
                            printerinfo.LargeSupport.value = "No";
                            printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                            if (paperSize.ToUpper().Contains("A3") || paperSize.ToUpper().Contains("LEDGER"))
                            {
                                printerinfo.LargeSupport.value = "Yes";
                                printerinfo.LargeSupport.origin = Origin.SetSnmpOrigin(new string[] { _pagesize1_device_oid });
                            }
                        }

                        // NormalMono and LargeMono are zeroed before accumulating, because every
                        // reading below is added with +=.
                        printerinfo.NormalMono.value = 0;
                        printerinfo.LargeMono.value = 0;
                        if (printerinfo.ColorSupport.value == "Yes")
                        {
                            printerinfo.NormalMono.value = 0;
                            printerinfo.LargeMono.value = 0;
                            // With large support, the entries of this column are split by their
                            // last index: 3, 4, 5, 6, 9, 10, 12 and 14 count as normal, and 1, 2,
                            // 7, 8, 11 and 13 count as large. Without large support, entries 1 to
                            // 9 all count as normal and LargeMono stays 0.
                            if (printerinfo.LargeSupport.value == "Yes")
                            {
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14");

                                // The origin lists exactly the OIDs summed into NormalMono, so
                                // each origin below has to be kept in step with the reads above
                                // it.
                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14" });

                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13");

                                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13" });
                            }
                            else
                            {
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9");

                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9" });
                            }

                            // Colour counts come from the next column with the same index split as
                            // the mono counts. NormalColor and LargeColor are zeroed first for the
                            // same reason.
                            printerinfo.NormalColor.value = 0;
                            printerinfo.LargeColor.value = 0;
                            if (printerinfo.LargeSupport.value == "Yes")
                            {
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14");

                                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14" });

                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1");
                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2");
                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7");
                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8");
                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11");
                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13");
                                printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13" });

                            }
                            else
                            {
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8");
                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9");

                                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9" });
                            }

                            // TotalNormal and TotalLarge come from a third column with the same
                            // split. They are read directly here rather than summed from the mono
                            // and colour counts.
                            printerinfo.TotalNormal.value = 0;
                            printerinfo.TotalLarge.value = 0;
                            if (printerinfo.LargeSupport.value == "Yes")
                            {
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14");

                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14" });

                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11");
                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13");

                                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13", });
                            }
                            else
                            {
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");

                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9" });
                            }

                            // The three model prefixes also report per-function counts from
                            // another table, using the same index split: print and copy, then mono
                            // print and copy, then colour print and copy. Each reading is added
                            // with += onto the field's current value.
                            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-Color MF2554".ToUpper()) ||
                              printerinfo.PrinterModel.value.ToUpper().StartsWith("d-Color MF2555".ToUpper()) ||
                              printerinfo.PrinterModel.value.ToUpper().StartsWith("d-Color MF3254".ToUpper()))
                            {
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.3");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.4");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.5");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.6");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.9");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.10");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.12");
                                printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.14");

                                printerinfo.NormalPrint.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.3", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.4", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.5", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.6", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.9", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.10", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.12", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.14" });

                                printerinfo.LargePrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.1");
                                printerinfo.LargePrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.2");
                                printerinfo.LargePrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.7");
                                printerinfo.LargePrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.8");
                                printerinfo.LargePrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.11");
                                printerinfo.LargePrint.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.1.13");

                                printerinfo.LargePrint.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.1", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.2", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.7", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.8", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.11", "1.3.6.1.4.1.1347.42.3.1.6.1.1.1.13" });

                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.3");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.4");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.5");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.6");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.9");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.10");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.12");
                                printerinfo.NormalCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.14");

                                printerinfo.NormalCopy.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.3", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.4", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.5", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.6", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.9", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.10", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.12", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.14" });

                                printerinfo.LargeCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.1");
                                printerinfo.LargeCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.2");
                                printerinfo.LargeCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.7");
                                printerinfo.LargeCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.8");
                                printerinfo.LargeCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.11");
                                printerinfo.LargeCopy.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.1.2.13");

                                printerinfo.LargeCopy.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.1", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.2", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.7", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.8", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.11", "1.3.6.1.4.1.1347.42.3.1.6.1.1.2.13" });

                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.3");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.4");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.5");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.6");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.9");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.10");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.12");
                                printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.14");

                                printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.3", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.4", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.5", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.6", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.9", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.10", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.12", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.14" });

                                printerinfo.PrintMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.1");
                                printerinfo.PrintMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.2");
                                printerinfo.PrintMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.7");
                                printerinfo.PrintMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.8");
                                printerinfo.PrintMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.11");
                                printerinfo.PrintMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.1.13");

                                printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.1", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.2", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.7", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.8", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.11", "1.3.6.1.4.1.1347.42.3.1.6.1.2.1.13" });

                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.3");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.4");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.5");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.6");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.9");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.10");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.12");
                                printerinfo.CopyMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.14");

                                printerinfo.CopyMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.3", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.4", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.5", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.6", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.9", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.10", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.12", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.14" });

                                printerinfo.CopyMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.1");
                                printerinfo.CopyMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.2");
                                printerinfo.CopyMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.7");
                                printerinfo.CopyMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.8");
                                printerinfo.CopyMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.11");
                                printerinfo.CopyMonoLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.2.13");

                                printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.1", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.2", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.7", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.8", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.11", "1.3.6.1.4.1.1347.42.3.1.6.1.2.2.13" });

                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.3");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.4");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.5");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.6");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.9");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.10");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.12");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.14");

                                // Colour print and copy counts add up two subtables.
                                // PrintColorNormal and CopyColorNormal each sum sixteen entries,
                                // PrintColorLarge and CopyColorLarge twelve, and each origin lists
                                // all of its entries.
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.3");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.4");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.5");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.6");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.9");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.10");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.12");
                                printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.14");

                                printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.3", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.4", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.5", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.6", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.9", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.10", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.12", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.14", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.3", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.4", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.5", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.6", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.9", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.10", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.12", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.14" });

                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.1");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.2");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.7");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.8");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.11");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.3.13");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.1");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.2");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.7");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.8");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.11");
                                printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.1.13");

                                printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.1", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.2", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.7", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.8", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.11", "1.3.6.1.4.1.1347.42.3.1.6.1.2.3.13", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.1", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.2", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.7", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.8", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.11", "1.3.6.1.4.1.1347.42.3.1.6.1.3.1.13" });

                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.3");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.4");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.5");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.6");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.9");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.10");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.12");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.14");

                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.3");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.4");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.5");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.6");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.9");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.10");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.12");
                                printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.14");

                                printerinfo.CopyColorNormal.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.3", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.4", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.5", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.6", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.9", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.10", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.12", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.14", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.3", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.4", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.5", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.6", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.9", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.10", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.12", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.14" });

                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.1");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.2");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.7");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.8");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.11");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.2.4.13");

                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.1");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.2");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.7");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.8");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.11");
                                printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.6.1.3.2.13");

                                printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.1", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.2", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.7", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.8", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.11", "1.3.6.1.4.1.1347.42.3.1.6.1.2.4.13", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.1", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.2", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.7", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.8", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.11", "1.3.6.1.4.1.1347.42.3.1.6.1.3.2.13" });

                                // Simplex and duplex counts are read directly for these models,
                                // each once and without a zero retry.
                                printerinfo.TotalSimplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.5.1.1.1.1" });

                                printerinfo.TotalDuplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.5.1.1.2.1" });
                            }
                        }
                        else
                        {
                            // Monochrome family 2 devices use the totals column for their mono
                            // counts with the same index split, and then copy those counts into
                            // TotalNormal and TotalLarge. Without large support only TotalNormal
                            // is set, and TotalLarge keeps its previous value.
                            if (printerinfo.LargeSupport.value == "Yes")
                            {
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14");

                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14" });

                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11");
                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13");

                                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13" });

                                printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                                printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");

                                printerinfo.TotalLarge.value = printerinfo.LargeMono.value;
                                printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");
                            }
                            else
                            {
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");

                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new string[] { "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8", "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9" });

                                printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                                printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                            }
                        }
                    }
                }
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size"}] - [{"End"}]");
            }

            if (task == Task.Meters || task == Task.Full)
            {   //DeviceType
                // DeviceType is probed only while nothing has set it. The hrDeviceEntry base and a
                // family 1 enterprise OID are passed together with printerinfo.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");

                    string _deviceType_generic_oid = "1.3.6.1.2.1.25.3.2.1";
                    string _deviceType_device_oid = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(_deviceType_generic_oid, _deviceType_device_oid, printerinfo);

                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
                }
            }

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {   //Color con Supply
                if (task == Task.Supply || task == Task.Full)
                {
                    // This runs after GetSupply and the meter reads, so ColorSupport can turn Yes
                    // here even though the colour-dependent steps above ran with the earlier
                    // value. Any positive cyan, magenta or yellow level marks the device as
                    // colour, with origin supply_color.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
            }

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {   //Color con TotalColor
                // A positive TotalColor likewise upgrades an empty or No ColorSupport to Yes, with
                // origin total_color. No step here ever turns a Yes back to No.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }

            if (task == Task.Meters || task == Task.Full)
            { //TotalPrint
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }
                //TotalCopy
                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                }
            }

            if (task == Task.Parts || task == Task.Full)
            {
                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");

                // Parts data comes from the supplies table of printer 1: the description, maximum
                // capacity and level columns.
                api.GetPartsInformation(printerinfo,
                      "1.3.6.1.2.1.43.11.1.1.6.1",
                      "1.3.6.1.2.1.43.11.1.1.8.1",
                      "1.3.6.1.2.1.43.11.1.1.9.1");

                // full trace
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
            }

            // Estos modelos usan un arreglo de contadores como les gusta en xerox
            if (task == Task.Meters || task == Task.Full)
            {
                // Models that start with these four prefixes set applyCalcArray. This class only
                // ever sets the flag to true and never clears it.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PG L2045"))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PG L2145"))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COPIA3503".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COPIA3504".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
            }

            if (task == Task.Supply || task == Task.Full)
            {
                // XmlSupplies is written only when has_supplies is set on jsonSupplyRoot;
                // otherwise any earlier XmlSupplies value stays. The trace prints the serialized
                // text only when it is non-empty.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
                }
            }

            // For every task that gets past the early returns, this call runs last, after all the
            // fields above have been filled.
            Quaberel.DataCollectionIntelligence.Manufacturers.Services.GenericInformationRestorer.RestoreGenericInformation(printerinfo);

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
        }

        /// <summary>
        /// Finds which supply index holds each toner by reading the text of entries 1 to 4. It then
        /// points each colour at the max capacity and level OIDs of that index and converts them to
        /// percentages with GetSupplyLevelOlivetti. Black is always read; cyan, magenta and yellow
        /// only when ColorSupport is Yes at call time. Afterwards a keyword-matching pass over the
        /// whole supplies table is mapped into jsonSupplyRoot.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");

            // whoops records that the colorant table had no entry 1. Only in that case are the
            // other empty answers retried from the supplies description column.
            bool whoops = false;

            // These eight OIDs are only read as text. The _toner OIDs are entries 1 to 4 of
            // prtMarkerSuppliesDescription, and the _cyan and _magenta OIDs are entries 1 to 4 of
            // prtMarkerColorantValue. The colours in their names do not limit which colour a
            // string can match.
            var _tonerMax = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            var _tonerCur = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            var _tonerMax2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            var _tonerCur2 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            var _cyanMax = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            var _cyanCur = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            var _magentaMax = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            var _magentaCur = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            string toner_max_oid = "";
            string cyan_max_oid = "";
            string magenta_max_oid = "";
            string yellow_max_oid = "";

            string toner_cur_oid = "";
            string cyan_cur_oid = "";
            string magenta_cur_oid = "";
            string yellow_cur_oid = "";

            // The mapping to indexes is: oidMax is entry 1, oidCur entry 2, oidMax2 entry 3 and
            // oidCur2 entry 4. Example: a match on oidMax2 points that colour at the .8.1.3
            // capacity OID and the .9.1.3 level OID.
            string oidMax = api.GetOid(_cyanMax);
            string oidCur = api.GetOid(_cyanCur);
            string oidMax2 = api.GetOid(_magentaMax);
            string oidCur2 = api.GetOid(_magentaCur);

            // When the colorant table has no entry 1, the description column is used instead and
            // whoops is set. If entry 1 exists but a later entry is empty, that later string stays
            // empty and matches no check.
            if (oidMax == "")
            {
                oidMax = api.GetOid(_tonerMax);
                whoops = true;
            }

            if (oidCur == "")
            {
                if (whoops)
                    oidCur = api.GetOid(_tonerCur);
            }

            if (oidMax2 == "")
            {
                if (whoops)
                    oidMax2 = api.GetOid(_tonerMax2);
            }

            if (oidCur2 == "")
            {
                if (whoops)
                    oidCur2 = api.GetOid(_tonerCur2);
            }

            // Each string is tested by all four colour checks, and later strings overwrite earlier
            // matches. Example: if entries 1 and 3 both pass BlackCheck, black uses index 3. The
            // four tests are independent, so one string can select more than one colour if several
            // checks accept it.
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.BlackCheck(oidMax))
            {
                toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.CyanCheck(oidMax))
            {
                cyan_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cyan_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.MagentaCheck(oidMax))
            {
                magenta_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                magenta_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.YellowCheck(oidMax))
            {
                yellow_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                yellow_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.BlackCheck(oidCur))
            {
                toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.CyanCheck(oidCur))
            {
                cyan_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cyan_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.MagentaCheck(oidCur))
            {
                magenta_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                magenta_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.YellowCheck(oidCur))
            {
                yellow_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                yellow_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.BlackCheck(oidMax2))
            {
                toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.CyanCheck(oidMax2))
            {
                cyan_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cyan_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.MagentaCheck(oidMax2))
            {
                magenta_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                magenta_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.YellowCheck(oidMax2))
            {
                yellow_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                yellow_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.BlackCheck(oidCur2))
            {
                toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.CyanCheck(oidCur2))
            {
                cyan_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cyan_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.MagentaCheck(oidCur2))
            {
                magenta_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                magenta_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (Quaberel.DataCollectionIntelligence.Functions.SupplyPart.YellowCheck(oidCur2))
            {
                yellow_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                yellow_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            // When no string passed BlackCheck, entry 1 is still taken as black if its text
            // contains TONER or T-PG in any case.
            if (toner_max_oid == "" && toner_cur_oid == "")
            {
                if (oidMax.ToUpper().Contains("TONER"))
                {
                    toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (oidMax.ToUpper().Contains("T-PG"))
                {
                    toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // Model overrides are applied after all the checks. Models containing 4200MF always
            // use index 1 for black, and the two d-COPIA prefixes do so only when the entry 1 text
            // starts with TNER.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("4200MF"))
            {
                toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COPIA3503".ToUpper()) ||
              printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COPIA3504".ToUpper()))
            {
                if (oidMax.ToUpper().StartsWith("TNER"))
                {
                    toner_max_oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    toner_cur_oid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // Black is converted for every model. Its origin is set only when the result is 0 or
            // more and is written as current OID, slash, capacity OID. When no index was found,
            // both OIDs are empty strings and the value comes from GetSupplyLevelOlivetti's
            // handling of those.
            printerinfo.Black.value = GetSupplyLevelOlivetti(api, toner_max_oid, toner_cur_oid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { toner_cur_oid + "/" + toner_max_oid });
            }

            // The colour levels use ColorSupport as it stands when GetSupply runs. Parse may later
            // switch ColorSupport to Yes from TotalColor, but these levels are not read again
            // after that.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelOlivetti(api, cyan_max_oid, cyan_cur_oid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { cyan_cur_oid + "/" + cyan_max_oid });
                }

                printerinfo.Magenta.value = GetSupplyLevelOlivetti(api, magenta_max_oid, magenta_cur_oid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { magenta_cur_oid + "/" + magenta_max_oid });
                }

                printerinfo.Yellow.value = GetSupplyLevelOlivetti(api, yellow_max_oid, yellow_cur_oid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { yellow_cur_oid + "/" + yellow_max_oid });
                }
            }

            // The keyword parser scans the description, max capacity and level columns, with the
            // remaining six arguments null. Its result is mapped into jsonSupplyRoot, which Parse
            // later serializes into XmlSupplies.
            var parser = new Quaberel.DataCollectionIntelligence.Manufacturers.Services.SuppliesParser(TTrace, api);

            var supplies = parser.GetSuppliesByKeywordMatching(printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6" ,
                "1.3.6.1.2.1.43.11.1.1.8" ,
                "1.3.6.1.2.1.43.11.1.1.9",
                null, null,
                null, null,
                null, null
            );

            var mapped = new Quaberel.DataCollectionIntelligence.Manufacturers.Services.SuppliesMapper();
            mapped.MapToJsonSupply(supplies, jsonSupplyRoot);

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
        }

        /// <summary>
        /// Converts a capacity and level OID pair into a whole percentage. It returns defaultValue
        /// whenever the device stops responding or the readings cannot be used. Raw values for
        /// capacities above 100 are recorded in jsonSupplyRoot under tonerType, which must be
        /// exactly black, cyan, magenta or yellow for anything to be stored.
        /// </summary>
        private int GetSupplyLevelOlivetti(
          IApi api,
          string maxOid,
          string curOid,
          string model,
          int defaultValue,
          string tonerType)
        {

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelOlivetti"}] - [{"Start"}]");

            // snmpStatus is cleared so that the NotResponding checks below only see statuses from
            // this call's own reads.
            snmpStatus = SnmpStatus.None;

            int supplyValue = defaultValue;  // The value of toner to return.
            int maxValue;
            int curValue;

            // A read that returns defaultValue is repeated once, and the status checked next comes
            // from the last of those reads. An unresponsive device returns defaultValue without
            // touching jsonSupplyRoot.
            maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (maxValue == defaultValue) maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);

            // full trace
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelOlivetti"}] - [{"End 1"}]");

                return supplyValue;
            }

            // The level is only requested once the capacity read got a response, and it is retried
            // the same way when it equals defaultValue.
            curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            if (curValue == defaultValue) curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

            // full trace
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelOlivetti"}] - [{"End 2"}]");

                return supplyValue;
            }

            if (maxValue > 0)
            {
                // The percentage is an integer and is truncated. Example: current 2451 and max
                // 7000 give 245100 / 7000 = 35. A negative level or result falls back to
                // defaultValue, so negative level codes never come out as percentages.
                supplyValue = 100 * curValue / maxValue;
                if (supplyValue < 0 || curValue < 0)
                    supplyValue = defaultValue;
                else
                {
                    // We used this technique to guarantee to log always a supply value of a toner > 100
                    if (maxValue > 100)
                    {
                        // Only capacities above 100 are recorded. Example: a device reporting max
                        // 100 and current 40 returns 40 but adds nothing to jsonSupplyRoot.
                        if (tonerType == "black")
                            jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                        if (tonerType == "cyan")
                            jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                        if (tonerType == "magenta")
                            jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                        if (tonerType == "yellow")
                            jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                    }
                }

                // A full reading is checked once more: both values are read again and the
                // percentage recomputed. Example: a second answer of current 6800 against max 7000
                // replaces 100 with 97. If the capacity read again is zero or less, defaultValue
                // is returned.
                if (supplyValue == 100)
                {
                    maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (maxValue == defaultValue) maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);

                    if (maxValue > 0)
                    {
                        curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (curValue == defaultValue) curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

                        supplyValue = 100 * curValue / maxValue;

                        if (supplyValue < 0 || curValue < 0)
                            supplyValue = defaultValue;
                        else
                        {
                            // We used this technique to guarantee to log always a supply value of a toner > 100
                            if (maxValue > 100)
                            {
                                if (tonerType == "black")
                                    jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                                if (tonerType == "cyan")
                                    jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                                if (tonerType == "magenta")
                                    jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                                if (tonerType == "yellow")
                                    jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), supplyValue.ToString());
                            }
                        }
                    }
                    else
                        supplyValue = defaultValue;
                }
            }
            else
            {
                // With no usable capacity, the level alone decides the result: -3 maps to 100, 1
                // maps to 5 and 0 maps to 0. Any other level, a failed read included, gives
                // defaultValue.
                supplyValue = defaultValue;

                if (curValue == -3)
                    supplyValue = 100;

                if (curValue == 1)
                    supplyValue = 5;

                if (curValue == 0)
                    supplyValue = 0;
            }

            // full trace
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelOlivetti"}] - [{"End"}]");

            return supplyValue;
        }



        /// <summary>
        /// Applies fixed settings per model through api.DefinePrinter, and only the first matching
        /// branch is used, because each branch returns right after its call. A model that matches
        /// nothing gets no call. The specific prefixes are tested before the broader d-Color
        /// substring test, so a model starting with 'd-Color MF3254' gets Mfp, Yes, Yes rather than
        /// the call with empty first arguments.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {

            // Both sides are upper-cased, so 'pg l2045dn' and 'PG L2045' both match this prefix.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PG L2045".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PG L2145".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COLOR MF2554".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }

            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COLOR MF2555".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }

            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COLOR MF3254".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }

            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COPIA3503".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }

            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("d-COPIA3504".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }

            else if (printerinfo.PrinterModel.value.ToUpper().Contains("d-Color".ToUpper()))
            {
                // Any remaining model whose name contains d-Color passes empty strings for the
                // first two arguments and Yes for the third.
                api.DefinePrinter(printerinfo, "", "", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper().Contains("404MF".ToUpper()))
            {
                // These substring branches pass empty first two arguments and No as the third. The
                // 4200MF test here matches the same models that Parse and GetSupply handle
                // separately for alerts and black toner.
                api.DefinePrinter(printerinfo, "", "", "No");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper().Contains("3001MF".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "", "", "No");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper().Contains("4200MF".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "", "", "No");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper().Contains("4500MF".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "", "", "No");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "C MF310P-1".ToUpper())
            {
                // From here on the tests compare exact names, ignoring case, unlike IsHandler's
                // prefix test for C MF310P. So 'C MF310P-2' is accepted by IsHandler but receives
                // no DefinePrinter call here.
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 20C-4".ToUpper())
            {
                // The Generic names mirror the list in IsHandler. All of them pass Mfp as the
                // first argument and Yes as the third, and only Generic 45C-6 passes No as the
                // second.
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 22C-1".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 22C-6e".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 22C-8".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 25C-0i".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 28C-1".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 28C-6".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 28C-8".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 30C-0i".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 35C-4".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 36C-0i".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 36C-6e".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-0i".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-5".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-6".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            else if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-6e".ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
        }
    }
}
