/*
 * Reads one printer's identity, capabilities, counters, alerts and supply levels over SNMP through
 * an IApi and writes them into an AuditInfo, tagging values with an Origin that marks them as read
 * from an OID, fixed, or calculated. IsHandler decides whether a device is routed here by its
 * vendor string or object id prefix. Parse then runs a fixed sequence whose sections depend on the
 * Task, with Discovery stopping right after the manufacturer is set. GetSupply and its helper
 * GetSupplyLevelElite turn toner readings into percentages and fill the instance's JsonSupplyRoot,
 * which Parse serializes near its end, so the supply step must run before that. The snmpStatus
 * field carries the status of the latest numeric read between these methods, and each trace line
 * in this class is gated by withFullTrace and needs TTrace assigned.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Linq;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Fields below carry state across the calls made during one Parse: trace settings, the most
    /// recent SNMP status and the supply JSON built by GetSupply.
    /// </summary>
    public class Elite
    {
        /// <summary>
        /// Trace sink. Every TTrace.Log call in this class sits behind a withFullTrace check, so it
        /// must be assigned whenever withFullTrace is true.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Device index printed as the first tag of every trace line. -1 is the default when the
        /// caller sets none, and no other logic here reads it.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Master switch for tracing. When it is false, this class makes no TTrace.Log call.
        /// </summary>
        public bool withFullTrace = false;
        /// <summary>
        /// Receives the out status of GetOidNumber calls. GetSupplyLevelElite tests it for
        /// NotResponding right after its reads, so it reflects only the most recent call.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Tag written as the second field of each trace line.
        /// </summary>
        private string logManufacturer = "Elite";
        /// <summary>
        /// Toner details written by GetSupplyLevelElite and by the SuppliesMapper in GetSupply.
        /// Parse turns them into printerinfo.XmlSupplies when has_supplies is set. It is created
        /// once per instance.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        public int Priority => 1700;

        /// <summary>
        /// Comes from the runtime type, so it reads ELITE for this class and follows the subclass
        /// name if a class derives from it.
        /// </summary>
        public string Name => this.GetType().Name.ToUpper();

        /// <summary>
        /// The vendor test is case-insensitive because the vendor is upper-cased before the prefix
        /// check. The object id test is case-sensitive and exact. A null Vendor throws before obj
        /// is looked at, and a null obj throws only when the vendor test fails.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            // The trailing dot after the SNMP private-enterprise number keeps an id such as
            // 1.3.6.1.4.1.49030.1 from matching.
            return Vendor.ToUpper().StartsWith("ELITE") ||
            obj.StartsWith("1.3.6.1.4.1.4903.");
        }
         
        /// <summary>
        /// Fills printerinfo in place, and the task picks the sections. Identity and capability
        /// reads run for every task except Discovery. Colour runs for Meters, Supply and Full;
        /// alerts for Alert and Full; supplies for Supply and Full; counters for Meters and Full;
        /// parts for Parts and Full.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
            }

            Task task = itask;
            // Name handed to the model and serial lookups below.
            string manufacturer = "GCC";

            // Set before the Discovery check, so even a Discovery run reports GCC as manufacturer
            // with a static origin.
            printerinfo.PrinterManufacturer.value = "GCC";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "GCC";

            // Discovery needs only the manufacturer, so it returns before this method issues any
            // SNMP read.
            if (task == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));
                }
                return;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model"));
            }

            // Host Resources device description of device 1. GetPrinterModel writes the model into
            // printerinfo instead of returning it, which is why the next check reads printerinfo.
            string oid = "1.3.6.1.2.1.25.3.2.1.3.1";
            api.GetPrinterModel(oid, "", printerinfo, manufacturer);

            // The manufacturer was set to GCC above, so this exit happens only if GetPrinterModel
            // leaves both manufacturer and model empty. The rest of the audit, including the
            // engine counter, is then skipped.
            if ((printerinfo.PrinterManufacturer.value.Length == 0) &&
                (printerinfo.PrinterModel.value.Length == 0))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                }
                return;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
            }

            // Printer MIB general serial number of device 1.
            string serialOid = "1.3.6.1.2.1.43.5.1.1.17.1";
            string serialAlt = "";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialOid, serialAlt, manufacturer);

            // One more identical read when the first returns an empty value. An empty result after
            // that is kept as is.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialOid, serialAlt, manufacturer);
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));
            }

            // Looks up the MAC for printerinfo.Ip, so the caller must have set Ip before Parse.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
            }

            // sysName from the standard system group.
            string nameOid = "1.3.6.1.2.1.1.5.0";
            printerinfo.PrinterName = api.GetPrinterName(nameOid, "", "", "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
            }

            // GetInstallDate writes into printerinfo. The trace below reads
            // printerinfo.InstallDate, not a return value.
            string installDate = "";
            api.GetInstallDate(installDate, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
            }

            string modelOid = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(modelOid);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
            }

            string fwOid = "";
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(fwOid, "", "", "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
            }

            // sysLocation from the standard system group.
            string locationOid = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(locationOid, "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
            }

            // Contact (sysContact) is read only when printerinfo arrives without one, so a value
            // already present is kept untouched.
            if (String.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
                }

                string contactOid = "1.3.6.1.2.1.1.4.0";
                string contactAlt = "";
                printerinfo.PrinterContact = api.GetPrinterContact(contactOid, contactAlt);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
            }

            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            DefineDeviceParameters(api, printerinfo);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            }

            // A laser value set before this point is kept and only logged as static. Otherwise
            // three OIDs are passed: the marker technology of marker 1 and the supply type of
            // supplies 1 and 2.
            if (String.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
                }

                string laserOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string laserAlt = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string laserAlt2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(laserOid, laserAlt, laserAlt2, printerinfo);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
                }
            }
            else
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));
            }

            // Duplex takes no OID here, so the result comes entirely from GetDuplexSupport.
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            }

            // Colour is resolved before GetSupply runs in the Supply block below. That order
            // matters because GetSupply reads cyan, magenta and yellow only when ColorSupport is
            // Yes. A value already present is kept and logged as static.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                if (String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
                    }

                    // Primary source is the process-colorant count of marker 1, with the supply
                    // type of supply 2 as the alternate.
                    string colorOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string colorAlt = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(colorOid, colorAlt, printerinfo);

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value));
                    }
                }
                else
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
                    }
                }
            }

            // Alert and front panel come from the Printer MIB alert description column and console
            // display text. A separate parser builds the JSON alert string, which is stored beside
            // them.
            if (task == Task.Alert || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
                }
                printerinfo.Alert = api.GetPrinterAlert("1.3.6.1.2.1.43.18.1.1.8.1", null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel("1.3.6.1.2.1.43.16.5.1.2.1.1", null);

                var JsonAlertParser = new PrintMibAlertParser(api);


                var JsonAlerts = JsonAlertParser.BuildJsonAlertString(api, null);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [Json alerts] - [{JsonAlerts}]");
                }

                printerinfo.JsonAlerts = JsonAlerts;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                }
            }

            if (task == Task.Supply || task == Task.Full)
            {
                // Cleared so the supply reads start without the status left by an earlier call.
                snmpStatus = SnmpStatus.None;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
                }
                GetSupply(api, printerinfo);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount"));
            }

            // This read is not gated by task, so Alert, Parts and Supply runs also perform it. The
            // meter blocks below use it as the whole-device total.
            string engineOid = "";
            string altOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            // Each read gets one identical retry when it returns 0. If both stay 0, the alternate
            // (marker 1 life count) gets the same treatment and takes over the origin. A 0 after
            // all four reads is kept.
            printerinfo.EngineCount.value = api.GetOidNumber(engineOid, 0, out snmpStatus);
            // Origin names the primary OID first and is replaced only when the alternate is tried.
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin([engineOid]);
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineOid, 0, out snmpStatus);
            }

            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(altOid, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin([altOid]);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(altOid, 0, out snmpStatus);
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string totalMonoOid = "";

                // Mono total, with one identical retry on 0.
                printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin([totalMonoOid]);
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
                }

            }

            if (task == Task.Meters || task == Task.Full)
            {
                string totalColorOid = "";

                printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin([totalColorOid]);
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
                }

                // When mono is still 0, it is derived from the engine total. If the colour reading
                // equals the engine count, the whole count is treated as mono: engine 5000 and
                // colour 5000 give mono 5000 and colour 0. Otherwise mono is engine minus colour:
                // 5000 − 1200 = 3800.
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

                // Runs after the mono step. In the equal case above, colour becomes 5000 − 5000 =
                // 0 again. With engine 5000, mono read directly as 3800 and colour 0, colour
                // becomes 1200.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string totalPrintMonoOid = "";
                string totalPrintMonoAlt = "";

                string totalPrintColorOid = "";

                // Primary and alternate readings are added rather than chosen between, and the
                // origin lists both.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(totalPrintMonoOid);
                printerinfo.TotalPrintMono.value += api.GetOidNumber(totalPrintMonoAlt);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin([totalPrintMonoOid, totalPrintMonoAlt]);

                // Print colour stays 0 unless ColorSupport is Yes at this point, as set by the
                // colour block above or by the caller.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(totalPrintColorOid);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin([totalPrintColorOid]);
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string totalCopyMonoOid = "";
                string totalCopyMonoAlt = "";

                string totalCopyColorOid = "";
                string totalCopyColorAlt = "";

                // Copy counters add primary and alternate for both mono and colour. The colour
                // copy reading does not depend on ColorSupport.
                printerinfo.TotalCopyMono.value = api.GetOidNumber(totalCopyMonoOid);
                printerinfo.TotalCopyMono.value += api.GetOidNumber(totalCopyMonoAlt);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin([totalCopyMonoOid, totalCopyMonoAlt]);

                printerinfo.TotalCopyColor.value = 0;
                printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColorOid);
                printerinfo.TotalCopyColor.value += api.GetOidNumber(totalCopyColorAlt);
                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin([totalCopyColorOid, totalCopyColorAlt]);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // Second derivation pass, used only while colour is still 0. Colour becomes print
                // colour + copy colour and mono is recomputed from the engine total, e.g. 300 +
                // 200 = 500 colour and 4000 − 500 = 3500 mono. This overwrites any mono value set
                // earlier.
                if (printerinfo.TotalColor.value == 0)
                {
                    if ((printerinfo.TotalPrintColor.value > 0) ||
                        (printerinfo.TotalCopyColor.value > 0))
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");

                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");

                    }
                }

                // If mono is still 0 after that, it becomes print mono + copy mono.
                if (printerinfo.TotalMono.value == 0)
                {
                    if ((printerinfo.TotalPrintMono.value > 0) ||
                        (printerinfo.TotalCopyMono.value > 0))
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                    }
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string totalFaxOid = "";
                // The fax total also feeds the last mono fallback below.
                printerinfo.TotalFax.value = api.GetOidNumber(totalFaxOid);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin([totalFaxOid]);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string totalScanOid = "";
                string totalScanOidAlt = "";
                string totalScanOidAlt2 = "";

                // Scan total is the sum of three readings, and the origin lists all three OIDs.
                printerinfo.TotalScan.value = api.GetOidNumber(totalScanOid);
                printerinfo.TotalScan.value += api.GetOidNumber(totalScanOidAlt);
                printerinfo.TotalScan.value += api.GetOidNumber(totalScanOidAlt2);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin([totalScanOid, totalScanOidAlt, totalScanOidAlt2]);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // Device type is read only when still empty. The Host Resources device entry is
                // the primary and an enterprise OID the alternate.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
                    }

                    string deviceTypeOid = "1.3.6.1.2.1.25.3.2.1";
                    string deviceTypeAlt = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(deviceTypeOid, deviceTypeAlt, printerinfo);

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                    }
                }
            }

            // ColorSupport can only be raised to Yes here, never lowered. In Supply or Full runs,
            // any positive cyan, magenta or yellow level turns No or empty into Yes. A positive
            // colour total does the same, each with its own calculated origin.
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

                // In a Supply-only run the colour total is not computed in this method, so this
                // test sees whatever value printerinfo already carried.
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
                // TotalPrint and TotalCopy are not read from SNMP in this method. They are filled
                // from their mono and colour parts only when they arrive as 0.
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

                // Last fallbacks: colour from print + copy colour, and mono from print + copy mono
                // plus fax, e.g. 2000 + 500 + 30 = 2530.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                }

                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                }
            }

            if (task == Task.Parts || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
                }

                // Parts come from the supplies description, max capacity and level columns of
                // device 1.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
                }
            }

            if (task == Task.Supply || task == Task.Full)
            {
                // Serialization happens after GetSupply has filled jsonSupplyRoot. When
                // has_supplies is false, XmlSupplies keeps whatever value it had.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                    }
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
            }
        }

        /// <summary>
        /// Maps the four colorant rows to toner level OIDs. It reads black always and the three
        /// colours only when ColorSupport is Yes, then lets the keyword parser add the supply rows
        /// to jsonSupplyRoot. Colour levels that are not read keep their previous values in
        /// printerinfo.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            // legacy turns on only when the colorant name at index 1 is empty. Only then are empty
            // indexes 2 to 4 read from the supplies description column instead.
            bool legacy = false;
            string legacyNomBk = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string legacyNomCy = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string legacyNomMg = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string legacyNomYe = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            string supplyDescOid1 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string supplyDescOid2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string supplyDescOid3 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string supplyDescOid4 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            string supplyOid1 = "";
            string supplyOid2 = "";
            string supplyOid3 = "";
            string supplyOid4 = "";
            string supplyMax1 = "";
            string supplyMax2 = "";
            string supplyMax3 = "";
            string supplyMax4 = "";

            // Colorant value column of the Printer MIB, indexes 1 to 4. Each returned name is
            // later tested against all four colours.
            string oidBk = api.GetOid(supplyDescOid1);
            string oidCy = api.GetOid(supplyDescOid2);
            string oidMg = api.GetOid(supplyDescOid3);
            string oidYe = api.GetOid(supplyDescOid4);

            if (oidBk == "")
            {
                oidBk = api.GetOid(legacyNomBk);
                legacy = true;
            }
            // If index 1 answered, an empty index 2, 3 or 4 stays empty and has no legacy lookup.
            if (oidCy == "")
            {
                if (legacy)
                {
                    oidCy = api.GetOid(legacyNomCy);
                }
            }
            if (oidMg == "")
            {
                if (legacy)
                {
                    oidMg = api.GetOid(legacyNomMg);
                }
            }
            if (oidYe == "")
            {
                if (legacy)
                {
                    oidYe = api.GetOid(legacyNomYe);
                }
            }

            // Each colorant index is tested against every colour, and a later index overwrites an
            // earlier one. If indexes 1 and 4 both pass BlackCheck, black uses max .8.1.4 and
            // level .9.1.4. The supply row chosen always has the same index as the colorant row
            // that matched.
            if (SupplyPart.BlackCheck(oidBk))
            {
                supplyMax1 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                supplyOid1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.CyanCheck(oidBk))
            {
                supplyMax2 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                supplyOid2 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.MagentaCheck(oidBk))
            {
                supplyMax3 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                supplyOid3 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.YellowCheck(oidBk))
            {
                supplyMax4 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                supplyOid4 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.BlackCheck(oidCy))
            {
                supplyMax1 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                supplyOid1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.CyanCheck(oidCy))
            {
                supplyMax2 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                supplyOid2 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.MagentaCheck(oidCy))
            {
                supplyMax3 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                supplyOid3 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.YellowCheck(oidCy))
            {
                supplyMax4 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                supplyOid4 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.BlackCheck(oidMg))
            {
                supplyMax1 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                supplyOid1 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.CyanCheck(oidMg))
            {
                supplyMax2 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                supplyOid2 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.MagentaCheck(oidMg))
            {
                supplyMax3 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                supplyOid3 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.YellowCheck(oidMg))
            {
                supplyMax4 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                supplyOid4 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.BlackCheck(oidYe))
            {
                supplyMax1 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                supplyOid1 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.CyanCheck(oidYe))
            {
                supplyMax2 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                supplyOid2 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.MagentaCheck(oidYe))
            {
                supplyMax3 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                supplyOid3 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.YellowCheck(oidYe))
            {
                supplyMax4 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                supplyOid4 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            // Fallback for black only: if no index matched it and the index 1 name contains TONER
            // in any letter case, index 1 is used.
            if (supplyMax1 == "" && supplyOid1 == "" && oidBk.ToUpper().Contains("TONER"))
            {
                supplyMax1 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                supplyOid1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            // The origin records the level and max OIDs as level/max, and it is set only when the
            // returned value is not negative.
            printerinfo.Black.value = GetSupplyLevelElite(api, supplyMax1, supplyOid1, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin([supplyOid1 + "/" + supplyMax1]);
            }

            // Colour slots are read only on colour devices, so a mono device leaves Cyan, Magenta
            // and Yellow as they were.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelElite(api, supplyMax2, supplyOid2, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin([supplyOid2 + "/" + supplyMax2]);
                }

                printerinfo.Magenta.value = GetSupplyLevelElite(api, supplyMax3, supplyOid3, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin([supplyOid3 + "/" + supplyMax3]);
                }

                printerinfo.Yellow.value = GetSupplyLevelElite(api, supplyMax4, supplyOid4, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin([supplyOid4 + "/" + supplyMax4]);
                }
            }

            // The keyword parser receives only the three column prefixes, not the OIDs chosen
            // above. Its results go through the mapper into the same jsonSupplyRoot that the level
            // helper wrote to.
            var suppliesParser = new SuppliesParser(TTrace, api);
            var items = suppliesParser.GetSuppliesByKeywordMatching(printerinfo,
            "1.3.6.1.2.1.43.11.1.1.6",  // Description OIDs
            "1.3.6.1.2.1.43.11.1.1.8",  // Max capacity
            "1.3.6.1.2.1.43.11.1.1.9",  // Current level
            null, null, null, null, null, null, null, null
            );
            var suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(items, this.jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }

        /// <summary>
        /// Returns 100 * cur / max in integer division. It returns defaultValue instead when the
        /// device does not respond, when max is not positive, or when cur or the result is
        /// negative. When max is above 100, the raw max, cur and percentage are also stored in
        /// jsonSupplyRoot. That happens only when tonerType is exactly black, cyan, magenta or
        /// yellow.
        /// </summary>
        private int GetSupplyLevelElite(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelElite", "Start"));
            }

            snmpStatus = SnmpStatus.None;
            int level = defaultValue;
            int max = 0;
            int cur = 0;

            snmpStatus = SnmpStatus.None;
            // One identical retry when the read returns the default value itself.
            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (max == defaultValue)
            {
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Checked after the retry, so when a retry happened only the status of the second read
            // counts.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelElite", "End 1"));
                }
                return (level);
            }

            // A max of 0 or less skips the level read and returns defaultValue.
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
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelElite", "End 2"));
                    }
                    return (level);
                }

                // Integer division truncates: cur 3000 and max 12000 give 25, and cur 1 and max 3
                // give 33. A negative cur can still truncate to 0, e.g. −1 with max 200 gives −100
                // / 200 = 0, which is why cur is tested as well as level.
                level = (100 * cur) / max;
                if (level < 0 || cur < 0)
                {
                    level = defaultValue;
                }
                else
                {
                    // Rows with max 100 or less add no JSON entry: max 100 and cur 40 return 40
                    // but store nothing.
                    if (max > 100)
                    {
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                        }
                    }
                }

                // A result of exactly 100 is fetched once more and recomputed. NotResponding is
                // not rechecked in this pass, and a non-positive max on the re-read yields
                // defaultValue.
                if (level == 100)
                {
                    max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (max == defaultValue)
                    {
                        max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (max > 0)
                    {
                        cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (cur == defaultValue)
                        {
                            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        level = (100 * cur) / max;
                        if (level < 0 || cur < 0)
                        {
                            level = defaultValue;
                        }
                        else
                        {
                            if (max > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        level = defaultValue;
                    }
                }
            }
            else
            {
                level = defaultValue;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelElite", "End"));
            }
            return (level);
        }

        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
        }
    }
}
