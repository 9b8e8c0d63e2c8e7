/*
 * Identifies one printer vendor from its vendor string and fills an AuditInfo record for that
 * device over SNMP through the IApi helpers. Parse is the entry point: it sets the manufacturer,
 * then reads identity, capability, alert, supply, meter and parts values, with the Task value
 * deciding which groups run. GetSupply matches consumable descriptions to colour slots and asks
 * GetSupplyLevelMonarch for each percentage. GetSupplyLevelMonarch also writes raw capacity and
 * level figures into the shared jsonSupplyRoot, which Parse turns into the XmlSupplies string at
 * the end. The snmpStatus field is shared too: each numeric read overwrites it, and the level
 * routine reads it to stop early.
 */
using System;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using System.Net.Sockets;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;


namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Every call on an instance shares its fields: the trace settings, the last SNMP status and
    /// the supply JSON root.
    /// </summary>
    public class Monarch
    {
        /// <summary>
        /// Used only as the first bracketed field of each trace line, so log lines from different
        /// devices can be told apart; it stays -1 unless the caller sets it.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Written through the out parameter of each GetOidNumber call, so it holds the status of
        /// the most recent read; GetSupplyLevelMonarch checks it for NotResponding to return the
        /// default level early.
        /// </summary>
        SnmpStatus snmpStatus = SnmpStatus.None;

        /// <summary>
        /// Every trace call sits behind withFullTrace, so TTrace must be non-null whenever that
        /// flag is true; with the flag false it is never dereferenced here, and GetSupply passes it
        /// to SuppliesParser.
        /// </summary>
        public AppTrace TTrace;
        public bool withFullTrace;

        /// <summary>
        /// Second bracketed field of every trace line written by this class.
        /// </summary>
        private string logManufacturer = "Monarch";
        /// <summary>
        /// Collects supply figures from two places: GetSupplyLevelMonarch for capacities above 100,
        /// and SuppliesMapper after keyword matching. Parse serialises it into XmlSupplies only
        /// when has_supplies is set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();


        /// <summary>
        /// Priority of this class
        /// </summary>
        /// <returns></returns>
        public int Priority
        {
            get
            {
                int retno = 1600;
                return retno;
            }
        }

        /// <summary>
        /// Name of Task
        /// </summary>
        /// <returns></returns>
        public string Name
        {
            get
            {
                // Upper-cased runtime type name, so a derived class reports its own name rather
                // than this one.
                return GetType().Name.ToUpper();
            }
        }

        /// <summary>
        /// Determine if handle this manufacturer
        /// </summary>
        /// <param name="Vendor"></param>
        /// <param name="obj"></param>
        /// <returns></returns>


        public bool IsHandler(string Vendor, string obj)
        {
            bool bretno = false;
            // Upper-casing the vendor first makes the prefix test case-insensitive. Vendor must be
            // non-null or ToUpper throws.
            if (Vendor.ToUpper().StartsWith("MONARCH"))
                bretno = true;
            return bretno;
        }

        /// <summary>
        /// Parse Vendor OID and fill Printer Information
        /// </summary>

        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // The steps run in a fixed order because later ones read fields that earlier ones
            // wrote: colour support is settled before the supply read, EngineCount before the mono
            // and colour split, and the per-colour supply levels before the colour-support
            // inference. Reordering them changes the results without any error.
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Parse Start"));
            }
            Task task = itask;
            string SerialVendorOid;
            string BasicMibVendorOid;

            // The upper-case form is passed to the api helpers. The mixed-case form below is the
            // value stored in the record.
            string Manufacturer = "MONARCH";
            printerinfo.PrinterManufacturer.value = "Monarch";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Monarch";

            // Discovery needs only the manufacturer identity set above, so it returns before any
            // SNMP read in this method.
            if (task == Task.Discovery)
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Discovery Parse End"));
                }
                return;
            }

            /// Model
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Model"));
            }
            string modelOid = "1.3.6.1.2.1.25.3.2.1.3.1";
            api.GetPrinterModel(modelOid, "", printerinfo, Manufacturer);

            // The manufacturer was filled in above, so this exit is taken only if GetPrinterModel
            // has emptied it as well as the model. The device then keeps whatever was set so far
            // and no further fields are read.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Parse End"));
                }
                return;
            }
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Model", printerinfo.PrinterModel.value));
            }


            /// Serial
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Serial"));
            }
            SerialVendorOid = "";
            BasicMibVendorOid = "";
            // Both vendor OIDs are blank here, so the serial comes from whatever lookup
            // GetSerialNumber does by default. An empty result is retried once with the same
            // arguments.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(SerialVendorOid, BasicMibVendorOid, Manufacturer);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(SerialVendorOid, BasicMibVendorOid, Manufacturer);
            }
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
            }

            /// Mac Address
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "MacAddress"));
            }
            // The MAC address is looked up for the record's IP and replaces any value already in
            // the record.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            }

            /// Printer Name
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "PrinterName"));
            }
            string namev2Oid = "1.3.6.1.2.1.1.5.0";
            printerinfo.PrinterName = api.GetPrinterName(namev2Oid, "", "", "");
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            }

            /// Install Date
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "InstallDate"));
            }
            string infodateOid = "";
            // GetInstallDate writes into printerinfo directly rather than returning a value,
            // unlike the neighbouring getters.
            api.GetInstallDate(infodateOid, printerinfo);
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            }

            /// Part Number
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Part number"));
            }
            string partNumberOid = ""; 
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(partNumberOid);
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            }

            /// Firmware Version
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Firmware"));
            }
            string fVerOid = ""; 
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(fVerOid, "", "", "");
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            }

            /// Location
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Location"));
            }
            string locationOid = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(locationOid, "");
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Location", printerinfo.PrinterLocation.value));
            }

            /// Contact
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Contact"));
                }
                string contactOid = "1.3.6.1.2.1.1.4.0";
                string contactOidAux = "";
                printerinfo.PrinterContact = api.GetPrinterContact(contactOid, contactOidAux);
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Contact", printerinfo.PrinterContact.value));
                }
            }

            // define printer alerts / front panel - all devices scanned are network devices.   old device sometime don't answer for dot1dBase Mib.
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Define printer"));
            }

            // Marked with a static origin to show the value is assumed rather than read from the
            // device.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            DefineDeviceParameters(api, printerinfo);
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, this.logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            }

            // As with contact, a laser value already in the record is kept and only logged with
            // the "static" tag. Otherwise it is derived from the marker-colorant entry and the
            // first two supply entries.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Laser"));
                }
                string componentsCanBeCheckedOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string black_cartridge = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string colors_cartridge = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(componentsCanBeCheckedOid, black_cartridge, colors_cartridge, printerinfo);
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Laser", printerinfo.LaserSupport.value));
                }
            }
            else
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
                }

            }

            /// Duplex
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Duplex"));
            }
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            }

            // supports OID need color info.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                /// Has Color Support
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (this.withFullTrace)
                    {
                        this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Color"));
                    }
                    string colorCanBeCheckOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string colorCartridgeOid = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(colorCanBeCheckOid, colorCartridgeOid, printerinfo);
                    if (this.withFullTrace)
                    {
                        this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Color", printerinfo.ColorSupport.value));
                    }
                }
                else
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
                    }
                }
            }

            /// Alert
            if (task == Task.Alert || task == Task.Full)
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Alert/FrontPanel"));
                }
                // Both OIDs name row 1 of their tables. Null is passed as the second argument to
                // both getters and to the JSON builder.
                string alertOid = "1.3.6.1.2.1.43.18.1.1.8.1";
                string fpOid = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(alertOid, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(fpOid, null);
                // The parser works from the same api instance. Its JSON string is stored in the
                // record whether or not tracing is on.
                PrintMibAlertParser printerAlertParser = new PrintMibAlertParser(api);
                string jsonAlerts = printerAlertParser.BuildJsonAlertString(api, null);
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Json alerts", jsonAlerts));
                }
                printerinfo.JsonAlerts = jsonAlerts;
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, this.logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                }
            }

            /// Supply
            if (task == Task.Supply || task == Task.Full)
            {
                // Reset so that the supply reads start from a clean status.
                snmpStatus = SnmpStatus.None;
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Supply"));
                }
                // Fills Black, and Cyan, Magenta and Yellow when colour is supported, and adds
                // entries to jsonSupplyRoot that are serialised near the end of Parse.
                GetSupply(api, printerinfo);
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, this.logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
                }
            }
            /// Engine Count
            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "EngineCount"));
            }
            string enginecountOidAux = "";
            string enginecountOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            // Engine count runs for every task that reaches this point. It tries the auxiliary
            // OID, rereads once if the result is zero, then falls back to the fixed
            // marker-life-count OID with its own single reread. The origin follows the OID that
            // was tried last.
            printerinfo.EngineCount.value = api.GetOidNumber(enginecountOidAux, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { enginecountOidAux });

            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(enginecountOidAux, 0, out snmpStatus);
            }
            if (printerinfo.EngineCount.value == 0)
            {
                // The origin is switched here so the record names the fixed OID whenever the
                // fallback was used, even if it also returned zero.
                printerinfo.EngineCount.value = api.GetOidNumber(enginecountOid, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { enginecountOid });
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(enginecountOid, 0, out snmpStatus);
                }
            }

            if (this.withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "EngineCount", printerinfo.EngineCount.value));
            }

            //total mono
            if (task == Task.Meters || task == Task.Full)
            {
                string totalmonoOid = "";
                // A zero result is read once more before the derivation below treats zero as "not
                // available".
                printerinfo.TotalMono.value = api.GetOidNumber(totalmonoOid, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { totalmonoOid });
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalmonoOid, 0, out snmpStatus);
                }
            }
            //total color
            if (task == Task.Meters || task == Task.Full)
            {
                string totalcolorOid = "";
                printerinfo.TotalColor.value = api.GetOidNumber(totalcolorOid, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { totalcolorOid });
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(totalcolorOid, 0, out snmpStatus);
                }

                // When mono is missing it is derived from EngineCount. Example: EngineCount 10000
                // and TotalColor 3000 give TotalMono 7000. If TotalColor equals EngineCount, for
                // example both 10000, the whole count is treated as mono and colour becomes 0.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                        printerinfo.TotalColor.value = 0;
                    }
                    else
                    {
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }
                // This runs after the mono branch above. Example: EngineCount 8000 with both reads
                // zero gives TotalMono 8000 - 0 = 8000, then TotalColor 8000 - 8000 = 0.
                // EngineCount 0 with both reads zero leaves both at 0.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                }
            }
            /// total print mono
            if (task == Task.Meters || task == Task.Full)
            {
                string totalprintmonoOidAux1 = "";
                string totalprintmonoOidAux2 = "";
                string totalprintcolorOidAux1 = "";
                // Print mono is the sum of two reads; their OIDs are recorded together as the
                // origin.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(totalprintmonoOidAux1);
                printerinfo.TotalPrintMono.value += api.GetOidNumber(totalprintmonoOidAux2);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[] { totalprintmonoOidAux1, totalprintmonoOidAux2 });
                // Reset to zero first so a monochrome device never keeps a stale colour print
                // count. The origin is only updated when colour is supported.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(totalprintcolorOidAux1);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new string[] { totalprintcolorOidAux1 });
                }
            }
            /// total copy mono
            if (task == Task.Meters || task == Task.Full)
            {
                string totalcopymonoOidAux1 = "";
                string totalcopymonoOidAux2 = "";
                string totalcopycolorOidAux1 = "";
                string totalcopycolorOidAux2 = "";
                printerinfo.TotalCopyMono.value = api.GetOidNumber(totalcopymonoOidAux1);
                printerinfo.TotalCopyMono.value += api.GetOidNumber(totalcopymonoOidAux2);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[] { totalcopymonoOidAux1, totalcopymonoOidAux2 });
                printerinfo.TotalCopyColor.value = 0;
                // Copy colour is summed from two reads whatever the colour support, unlike print
                // colour.
                printerinfo.TotalCopyColor.value = api.GetOidNumber(totalcopycolorOidAux1);
                printerinfo.TotalCopyColor.value += api.GetOidNumber(totalcopycolorOidAux2);
                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[] { totalcopycolorOidAux1, totalcopycolorOidAux2 });
            }
            //valida valores a calcular total color y total mono
            if (task == Task.Meters || task == Task.Full)
            {
                // Second pass. If colour is still zero but the print or copy colour counters have
                // values, colour becomes their sum and mono is recomputed from EngineCount.
                // Example: EngineCount 8000, print colour 500 and copy colour 200 give TotalColor
                // 700 and TotalMono 7300.
                if (printerinfo.TotalColor.value == 0)
                {
                    if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }
                // If mono is still zero, it falls back to the sum of the print and copy mono
                // counters, provided either is positive.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                    }
                }
            }
            /// total fax
            if (task == Task.Meters || task == Task.Full)
            {
                string totalfaxOidAux1 = "";
                printerinfo.TotalFax.value = api.GetOidNumber(totalfaxOidAux1);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new string[] { totalfaxOidAux1 });
            }
            /// total scan
            if (task == Task.Meters || task == Task.Full)
            {
                string totalscanOidAux1 = "";
                string totalscanOidAux2 = "";
                string totalscanOidAux3 = "";
                // The scan total sums three reads and records all three OIDs as its origin.
                printerinfo.TotalScan.value = api.GetOidNumber(totalscanOidAux1);
                printerinfo.TotalScan.value += api.GetOidNumber(totalscanOidAux2);
                printerinfo.TotalScan.value += api.GetOidNumber(totalscanOidAux3);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new string[] { totalscanOidAux1, totalscanOidAux2, totalscanOidAux3 });
            }
            if (task == Task.Meters || task == Task.Full)
            {
                /// Device Type
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (this.withFullTrace)
                    {
                        this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "DeviceType"));
                    }
                    string functionsOid = "1.3.6.1.2.1.25.3.2.1";
                    string deviceModelOid = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(functionsOid, deviceModelOid, printerinfo);

                    if (this.withFullTrace)
                    {
                        this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                    }
                }
            }
            // Colour support is only ever raised to "Yes" here, never lowered. Positive cyan,
            // magenta or yellow levels, or a positive colour total, override "No" or empty and
            // record what triggered the change.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                if (task == Task.Supply || task == Task.Full)
                {
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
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
            {
                // Print and copy totals are filled from their mono and colour parts only when the
                // record still holds zero, so a non-zero value set earlier is kept.
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }
                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                }
            }
            /// Parts
            if (task == Task.Parts || task == Task.Full)
            {
                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Parts", "Before"));
                }
                // The three column prefixes are passed without an entry index, so
                // GetPartsInformation works on the whole table column under each prefix.
                api.GetPartsInformation(
                    printerinfo,
                    "1.3.6.1.2.1.43.11.1.1.6.1", // descripción
                    "1.3.6.1.2.1.43.11.1.1.8.1", // max
                    "1.3.6.1.2.1.43.11.1.1.9.1"  // current level
                );


                if (this.withFullTrace)
                {
                    this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Parts", "After"));
                }
            }

            // yes only if supplies 
            if (task == Task.Supply || task == Task.Full)
            {
                // XmlSupplies is set only when GetSupply, which runs under the same task condition
                // above, flagged supplies in jsonSupplyRoot; otherwise the field is left as it
                // was.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (this.withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                    }
                }

            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
            }



        }
        /// <summary>
        /// Finds which of supply entries 1 to 4 holds each colour and reads each level as a
        /// percentage, then runs keyword-based matching over the whole supplies table and merges
        /// those results into jsonSupplyRoot. It depends on ColorSupport and PrinterModel being set
        /// first.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            // Set when the first description has to come from the marker-supplies description
            // column. Only then are entries 2 to 4 also allowed to fall back to that column.
            bool lower = false;
            string OidConsumable0 = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string OidConsumable1 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string OidConsumable2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string OidConsumable3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            string OidDescrConsumable0 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string OidDescrConsumable1 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string OidDescrConsumable2 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string OidDescrConsumable3 = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            string OidBlackMax = "";
            string OidCyanMax = "";
            string OidMagentaMax = "";
            string OidYellowMax = "";
            string OidBlackCurrent = "";
            string OidCyanCurrent = "";
            string OidMagentaCurrent = "";
            string OidYellowCurrent = "";

            // Descriptions are first read from the colorant-value column (prefix
            // 1.3.6.1.2.1.43.12.1.1.4.1), entries 1 to 4.
            string description0 = api.GetOid(OidDescrConsumable0);
            string description1 = api.GetOid(OidDescrConsumable1);
            string description2 = api.GetOid(OidDescrConsumable2);
            string description3 = api.GetOid(OidDescrConsumable3);

            // Example: if entry 1 returns "" but entry 2 returns text, entry 1 is re-read from the
            // supplies description column and entry 2 keeps its text. If entry 1 is non-empty and
            // entry 2 is empty, entry 2 stays empty.
            if (description0 == "")
            {
                description0 = api.GetOid(OidConsumable0);
                lower = true;
            }
            if (description1 == "")
            {
                if (lower)
                    description1 = api.GetOid(OidConsumable1);
            }
            if (description2 == "")
            {
                if (lower)
                    description2 = api.GetOid(OidConsumable2);
            }
            if (description3 == "")
            {
                if (lower)
                    description3 = api.GetOid(OidConsumable3);
            }

            // Each description is tested against each colour independently, and entries are tested
            // in order 1 to 4. A later match overwrites an earlier one, so if entries 2 and 4 both
            // pass the black check, entry 4's capacity and level OIDs are used.
            if (SupplyPart.BlackCheck(description0))
            {
                OidBlackMax = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidBlackCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.CyanCheck(description0))
            {
                OidCyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidCyanCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.MagentaCheck(description0))
            {
                OidMagentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidMagentaCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.YellowCheck(description0))
            {
                OidYellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidYellowCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.BlackCheck(description1))
            {
                OidBlackMax = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidBlackCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.CyanCheck(description1))
            {
                OidCyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidCyanCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.MagentaCheck(description1))
            {
                OidMagentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidMagentaCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.YellowCheck(description1))
            {
                OidYellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidYellowCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.BlackCheck(description2))
            {
                OidBlackMax = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidBlackCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.CyanCheck(description2))
            {
                OidCyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidCyanCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.MagentaCheck(description2))
            {
                OidMagentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidMagentaCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.YellowCheck(description2))
            {
                OidYellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidYellowCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.BlackCheck(description3))
            {
                OidBlackMax = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidBlackCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.CyanCheck(description3))
            {
                OidCyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidCyanCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.MagentaCheck(description3))
            {
                OidMagentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidMagentaCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.YellowCheck(description3))
            {
                OidYellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidYellowCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            //if nothing look like toner ex : toner, toner cartridge, black toner cartridge, ...
            if (OidBlackMax == "")
                if (OidBlackCurrent == "")
                {
                    // Fallback for black only: if no check assigned it and the first description
                    // contains "TONER" in any letter case, entry 1 is taken as black.
                    if (description0.ToUpper().Contains("TONER"))
                    {
                        OidBlackMax = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                        OidBlackCurrent = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                    }
                }
            // When no black OIDs were assigned, both strings stay empty and the read gets whatever
            // GetSupplyLevelMonarch returns. The origin is set only for a non-negative level, so a
            // negative default leaves the earlier origin in place.
            printerinfo.Black.value = GetSupplyLevelMonarch(api, OidBlackMax, OidBlackCurrent, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
                printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { OidBlackCurrent + "/" + OidBlackMax });

            // Colour levels are read only when colour support is already "Yes". Otherwise Cyan,
            // Magenta and Yellow keep their earlier values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelMonarch(api, OidCyanMax, OidCyanCurrent, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { OidCyanCurrent + "/" + OidCyanMax });
                printerinfo.Magenta.value = GetSupplyLevelMonarch(api, OidMagentaMax, OidMagentaCurrent, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { OidMagentaCurrent + "/" + OidMagentaMax });
                printerinfo.Yellow.value = GetSupplyLevelMonarch(api, OidYellowMax, OidYellowCurrent, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { OidYellowCurrent + "/" + OidYellowMax });
            }

            var parser = new SuppliesParser(TTrace, api);
            // The three prefixes are the supplies table columns, named by their labels. The parser
            // matches descriptions by keyword instead of by the fixed 1 to 4 entries used above.
            var results = parser.GetSuppliesByKeywordMatching(
                 printerinfo,
                 "1.3.6.1.2.1.43.11.1.1.6", // descripción
                 "1.3.6.1.2.1.43.11.1.1.8", // capacity
                 "1.3.6.1.2.1.43.11.1.1.9"  // current level
            );

            var mapper = new SuppliesMapper();
            // Adds the keyword results to the same root that GetSupplyLevelMonarch has already
            // written to for this device.
            mapper.MapToJsonSupply(results, jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }


        /// <summary>
        /// Returns cur as a percentage of max, or defaultValue when the device does not respond,
        /// max is not positive, or the result or cur is negative. When the capacity exceeds 100 it
        /// also stores max, cur and the percentage in jsonSupplyRoot under tonerType, which must be
        /// "black", "cyan", "magenta" or "yellow" for anything to be stored.
        /// </summary>
        private int GetSupplyLevelMonarch(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelMonarch", "Start"));
            }
            snmpStatus = SnmpStatus.None;
            int retno = defaultValue;
            int max = 0;
            int cur = 0;

            snmpStatus = SnmpStatus.None;
            // A result equal to defaultValue is treated as a possibly failed read and retried
            // once. The status from the last read decides the check below.
            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (max == defaultValue)
            {
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }

            // An unresponsive device stops the routine before cur is read and returns
            // defaultValue.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelMonarch", "End 1"));
                }
                return retno;
            }
            // A positive capacity is required both to divide and to treat the entry as measured.
            // Zero or negative gives defaultValue.
            if (max > 0)
            {
                cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (cur == defaultValue)
                {
                    cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelMonarch", "End 2"));
                    }
                    return retno;
                }

                // Integer arithmetic truncates. Example: max 2000 and cur 500 give 25; cur 1999
                // gives 99. Multiplying before dividing keeps precision that cur / max would lose.
                retno = 100 * cur / max;
                // A negative current level gives defaultValue even if the division produced zero.
                // Example: cur -3 with max 2000 gives 0, but cur < 0 still selects the default.
                if (retno < 0 || cur < 0)
                {
                    retno = defaultValue;
                }
                else
                {
                    // Raw figures go into the JSON root only when the capacity exceeds 100.
                    // Example: max 100, cur 40 gives 40 percent but stores no JSON entry.
                    if (max > 100)
                    {
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                        }
                    }
                }
                // A full reading of 100 triggers one fresh read of both values, which then
                // replaces the result and any JSON entry. Example: max 5000, cur 5000 first give
                // 100; a second read of cur 4900 gives 98. This second pass does not check
                // snmpStatus.
                if (retno == 100)
                {
                    max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (max == defaultValue)
                    {
                        max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }

                    // If the re-read capacity is no longer positive, the full reading is discarded
                    // and defaultValue is returned.
                    if (max > 0)
                    {
                        cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (cur == defaultValue)
                        {
                            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        retno = 100 * cur / max;
                        if (retno < 0 || cur < 0)
                        {
                            retno = defaultValue;
                        }
                        else
                        {
                            if (max > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), retno.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        retno = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when the capacity read gave zero or less, including when it returned a
                // non-positive defaultValue.
                retno = defaultValue;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelMonarch", "End"));
            }
            return retno;
        }

        void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {

        }

    }
}
