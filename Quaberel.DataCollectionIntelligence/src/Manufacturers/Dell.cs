/*
 * Collects identity, counters, supply levels and alerts for one printer over SNMP and writes the
 * results into a shared AuditInfo record. Parse is the entry point: it always sets the
 * manufacturer, stops there for discovery, and otherwise reads model, serial, network and
 * capability fields before running the task-specific blocks for meters, alerts, supplies and
 * parts. Each value goes through the IApi reads, and most fields also get an origin recording
 * whether the value is static, read from an OID, or calculated from other fields. GetSupply and
 * GetSupplyLevelDell fill both the colour levels and the jsonSupplyRoot field, which Parse turns
 * into the supplies string at the end.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// One instance keeps state between calls: snmpStatus is overwritten by every GetOidNumber call
    /// that takes it as an out argument, and jsonSupplyRoot is created once with the instance and
    /// never replaced here, so supply entries added by GetSupplyLevelDell and SuppliesMapper
    /// persist across repeated Parse calls on the same object. Name comes from the runtime type, so
    /// for this class it is "DELL". Every trace line is written only when withFullTrace is true,
    /// and it is tagged with ipIndex and logManufacturer.
    /// </summary>
    public class Dell
    {
        /// <summary>
        /// AppTrace instance for tracing operations.
        /// </summary>
        public AppTrace TTrace;

        /// <summary>
        /// Manifest trace flag.
        /// </summary>
        public bool withFullTrace;

        /// <summary>
        /// Index of the IP address being processed.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// To identify SNMP timeouts or not response.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;

        /// <summary>
        /// Identifies log.
        /// </summary>
        private string logManufacturer = "Dell";

        /// <summary>
        /// Supplies
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Determines the priority of the handler. Higher priority handlers are used first.
        /// </summary>
        public int Priority => 500;

        /// <summary>
        /// Gets the name of the handler.
        /// </summary>
        public string Name => this.GetType().Name.ToUpper();

        /// <summary>
        /// Determines if the handler can process a specific vendor and object.
        /// </summary>
        /// <param name="Vendor">The vendor to check.</param>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the handler can process the vendor and object, otherwise false.</returns>
        public bool IsHandler(string Vendor, string obj)
        {
            // Only the vendor string decides the match; obj is ignored. The comparison upper-cases
            // first, so any vendor beginning with "dell" in any letter case is accepted, while a
            // null Vendor would throw on ToUpper.
            return Vendor.ToUpper().StartsWith("DELL");
        }

        /// <summary>
        /// Parses printer information via SNMP using a specified API.
        /// Supports a variety of tasks such as discovery, metadata gathering, and supply level checks.
        /// </summary>
        /// <param name="api">Underlying SNMP API service.</param>
        /// <param name="itask">The task to perform.</param>
        /// <param name="vendor">Printer vendor name.</param>
        /// <param name="obj">System object ID.</param>
        /// <param name="printerinfo">The printer information object to be populated.</param>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // Parse runs its steps in a fixed order because later steps read fields set by earlier
            // ones: ColorSupport must be known before GetSupply and the colour counters, and
            // EngineCount before the mono/colour split.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
            }

            string oid, oid2, oid3, oid4, oid5, oid6, oid7, oid8;

            // mtask is the only task value tested below; every block checks it against the set of
            // tasks that need that data, and Full matches each block.
            Task mtask = itask;
            // vendorName is passed to the model and serial reads. The manufacturer field itself is
            // fixed to "Dell" with a static origin, whatever the device reports.
            string vendorName = "DELL";
            printerinfo.PrinterManufacturer.value = "Dell";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Dell";

            // A discovery pass needs only the manufacturer and identification function, so it
            // returns before any SNMP read is made.
            if (mtask == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                }

                return;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
            }

            // The model read takes a primary OID and a fallback. The fallback is switched to a
            // different enterprise subtree when the system object ID contains ".674.", so the
            // sysObjectID passed in obj decides which vendor table is asked.
            oid = "1.3.6.1.2.1.25.3.2.1.3.1";
            oid2 = "1.3.6.1.4.1.641.2.1.2.1.3.1";
            if (obj.Contains(".674."))
            {
                oid2 = "1.3.6.1.4.1.674.10898.100.2.1.2.1.3.1";
            }
            api.GetPrinterModel(oid, oid2, printerinfo, vendorName);

            // Parse stops with no further reads when GetPrinterModel leaves both manufacturer and
            // model empty, so none of the later fields are filled for that device.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
                }

                return;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
            }

            oid3 = "1.3.6.1.4.1.236.11.5.1.1.1.4.0";
            oid4 = "1.3.6.1.2.1.43.5.1.1.17.1";
            // Two candidate OIDs are given; which one yields the value is decided inside
            // GetSerialNumber.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid3, oid4, vendorName);
            try
            {
                // Keeps only the part before the first hyphen, so "AB12345-01" becomes "AB12345".
                // A value with no hyphen is left as it is. Any exception, for example from a null
                // value, is swallowed and the serial stays as read.
                if (printerinfo.PrinterSerialNumber.value.Contains("-"))
                {
                    printerinfo.PrinterSerialNumber.value = printerinfo.PrinterSerialNumber.value.Substring(0, printerinfo.PrinterSerialNumber.value.IndexOf('-'));
                }
            }
            catch { }

            // An empty serial gets one more identical read; only this second attempt logs a
            // failure of the hyphen trim, and only when tracing is on.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid3, oid4, vendorName);
                try
                {
                    if (printerinfo.PrinterSerialNumber.value.Contains("-"))
                    {
                        printerinfo.PrinterSerialNumber.value = printerinfo.PrinterSerialNumber.value.Substring(0, printerinfo.PrinterSerialNumber.value.IndexOf('-'));
                    }
                }
                catch (Exception ec)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{ec.Message}]");
                    }
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
            }

            // The MAC address is looked up for the printer's own Ip; the meaning of the true flag
            // is set by GetMacAddress.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
            }

            oid = "1.3.6.1.2.1.1.5.0";
            // Only one OID is passed for the printer name; the three empty strings leave the other
            // candidate sources unset.
            printerinfo.PrinterName = api.GetPrinterName(oid, "", "", "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
            }

            // No OID is supplied for the install date. GetInstallDate writes into printerinfo
            // directly, and whatever it fills in for an empty OID is what gets traced below.
            oid = "";

            api.GetInstallDate(oid, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
            }

            // The part number is requested with an empty OID, so its value depends entirely on how
            // GetPrinterModelNumber handles that.
            oid = "";

            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oid);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
            }

            // The firmware OID starts as a default and is replaced by model-based checks in order,
            // so when more than one matches the last one wins. For example, a model "3330dn" gets
            // the last OID, and a model containing "1720" gets its own OID rather than the "1700"
            // one, because "1720" does not contain "1700".
            oid6 = "1.3.6.1.2.1.25.3.2.1.3.2";

            if (printerinfo.PrinterModel.value.StartsWith("1600"))
            {
                oid6 = "1.3.6.1.2.1.43.15.1.1.3.1.1";
            }

            if (printerinfo.PrinterModel.value.Contains("5200") || printerinfo.PrinterModel.value.Contains("1700"))
            {
                oid6 = "1.3.6.1.4.1.641.1.1.1.0";
            }

            if (printerinfo.PrinterModel.value.Contains("1720"))
            {
                oid6 = "1.3.6.1.4.1.674.10898.100.2.1.2.1.4.1";
            }

            if (printerinfo.PrinterModel.value.StartsWith("3330"))
            {
                oid6 = "1.3.6.1.4.1.674.10898.100.1.1.1.0";
            }

            printerinfo.FirmwareVersion = api.GetFirmwareVersion(oid6, "", "", "");
            // Removes the "Processor v" prefix wherever it occurs, so "Processor v2.10" is stored
            // as "2.10"; other firmware strings pass through unchanged.
            printerinfo.FirmwareVersion.value = printerinfo.FirmwareVersion.value.Replace("Processor v", "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
            }

            oid7 = "1.3.6.1.2.1.1.6.0";

            printerinfo.PrinterLocation = api.GetPrinterLocation(oid7, "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
            }

            // A contact already set by earlier code is kept; SNMP is asked only when the field is
            // null or empty, and the empty second argument means no fallback OID is used.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
                }

                oid8 = "1.3.6.1.2.1.1.4.0";

                oid = "";
                printerinfo.PrinterContact = api.GetPrinterContact(oid8, oid);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
                }
            }

            //define printer
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
            }

            // Network support is recorded as "Yes" with a static origin, because the device is
            // being read over the network at this point.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            // Runs before the laser, colour and device-type checks, which each query SNMP only if
            // their field is still empty afterwards.
            this.DefineDeviceParameters(api, printerinfo);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");
            }

            // Laser support is queried only when nothing has set it yet; otherwise the existing
            // value is kept and traced as static. The three OIDs are handed to GetLaserSupport
            // together with the record.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
                }

                oid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                oid2 = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                oid3 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(oid, oid2, oid3, printerinfo);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
                }
            }
            else
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser (static)"}] - [{printerinfo.LaserSupport.value}]");
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
            }

            // Duplex is asked without any OID, so the lookup is entirely up to GetDuplexSupport,
            // and it runs for every non-discovery task.
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");
            }

            //Tasks
            if (mtask == Task.Meters || mtask == Task.Supply || mtask == Task.Full)
            {
                // Colour support is resolved here, before the supply and meter blocks, because
                // GetSupply reads CMY levels and the colour print and copy counters are read only
                // when this value is exactly "Yes". A value already present is kept.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");
                    }

                    oid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    oid2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(oid, oid2, printerinfo);

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}] - [{printerinfo.ColorSupport.value}]");
                    }
                }
                else
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color (static)"}] - [{printerinfo.ColorSupport.value}]");
                    }
                }
            }

            // Alerts and the front panel are read only for Alert or Full tasks; the null second
            // argument means no fallback OID is given.
            if (mtask == Task.Alert || mtask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
                }

                oid = "1.3.6.1.2.1.43.18.1.1.8.1";
                oid2 = "1.3.6.1.2.1.43.16.5.1.2.1.1";

                printerinfo.Alert = api.GetPrinterAlert(oid, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(oid2, null);

                // A separate parser builds the JSON alert text from the same API and stores it
                // unchanged in JsonAlerts.
                PrintMibAlertParser alertservice = new PrintMibAlertParser(api);
                string jsonalert = alertservice.BuildJsonAlertString(api);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{jsonalert}]");
                }

                printerinfo.JsonAlerts = jsonalert;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
                }
            }

            // snmpStatus is cleared before the supply reads so that a status left by an earlier
            // call is not taken as this device's state.
            if (mtask == Task.Supply || mtask == Task.Full)
            {
                snmpStatus = SnmpStatus.None;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");
                }

                // GetSupply fills Black and, when colour is "Yes", Cyan, Magenta and Yellow, and
                // also adds entries to jsonSupplyRoot, which is turned into XmlSupplies near the
                // end of Parse.
                GetSupply(api, printerinfo);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");
            }

            // The engine count is read for every non-discovery task because the meter block below
            // derives mono and colour totals from it.
            oid5 = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1";
            oid6 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            snmpStatus = SnmpStatus.None;
            printerinfo.EngineCount.value = api.GetOidNumber(oid5, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid5);

            // A result of 0 triggers one more read of the same OID before falling back.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(oid5, 0, out snmpStatus);
            }

            // If the first OID still gives 0, the second OID is tried twice in the same way, and
            // the origin is switched to it before the read so that it names the OID that supplied
            // the value.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(oid6, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid6);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(oid6, 0, out snmpStatus);
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");
            }

            // Meter counters are read only for Meters or Full tasks. The io variables start empty
            // and are filled only on the branches that use them.
            if (mtask == Task.Meters || mtask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono/TotalColor"}]");
                }
                oid7 = "";
                oid8 = "";
                string io1 = "";
                string io2 = "";
                string io3 = "";
                string io4 = "";
                string io5 = "";
                string io6 = "";

                // Whether this OID returns any text decides which counter set is used: a non-empty
                // answer selects the set used for the print, copy and scan counters below, and an
                // empty one selects the other total counters.
                oid7 = api.GetOid("1.3.6.1.4.1.236.11.5.1.1.1.1.0");

                if (oid7 == "")
                {
                    oid8 = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34";
                }

                // oid8 is set only when the probe above was empty; the value is read once more if
                // it comes back as 0.
                printerinfo.TotalMono.value = api.GetOidNumber(oid8, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(oid8);

                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(oid8, 0, out snmpStatus);
                }

                // The total-colour OID follows the same probe: one subtree when the probe is empty
                // and the other when it answered.
                if (oid7 == "")
                {
                    io1 = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33";
                }
                else
                {
                    io1 = "1.3.6.1.4.1.236.11.5.1.1.9.2.0";
                }

                printerinfo.TotalColor.value = api.GetOidNumber(io1, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(io1);
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(io1, 0, out snmpStatus);
                }

                // A zero mono total is derived from EngineCount. If TotalColor equals EngineCount,
                // the whole count is moved to mono and colour becomes 0; otherwise mono is the
                // difference, so EngineCount 1000 with TotalColor 300 gives TotalMono 700. When
                // all three are 0, the equal branch runs and mono stays 0 with a calculated
                // origin.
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

                // A zero colour total is derived as EngineCount minus TotalMono. After the equal
                // case above, for example 500 and 500, this gives 500 − 500 = 0, and the origin is
                // still marked as calculated.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono/TotalColor"}] - [{printerinfo.TotalMono.value}] - [{printerinfo.TotalColor.value}]");
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrintMono/PrintColor"}]");
                }

                // io2 gets an OID only when the probe answered; GetOidNumber is called here
                // without a default or status, and a 0 result is read once more.
                if (oid7 != "")
                {
                    io2 = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.1";
                }

                printerinfo.TotalPrintMono.value = api.GetOidNumber(io2);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(io2);

                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(io2);
                }

                // Colour print is reset to 0 first, so a mono device or a device where the probe
                // was empty reports 0 rather than any earlier value.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes" && oid7 != "")
                {
                    io3 = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.33";

                    printerinfo.TotalPrintColor.value = api.GetOidNumber(io3);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(io3);

                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(io3);
                    }
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrintMono/PrintColor"}] - [{printerinfo.TotalPrintMono.value}] - [{printerinfo.TotalPrintColor.value}]");
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"CopyMono/CopyColor"}]");
                }

                // Copy counters exist only on the branch where the probe answered; otherwise
                // TotalCopyMono keeps whatever value the record already held.
                if (oid7 != "")
                {
                    io4 = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.11";

                    printerinfo.TotalCopyMono.value = api.GetOidNumber(io4);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(io4);
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(io4);
                    }
                }

                printerinfo.TotalCopyColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes" && oid7 != "")
                {
                    io5 = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.43";

                    printerinfo.TotalCopyColor.value = api.GetOidNumber(io5);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(io5);

                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(io5);
                    }
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"CopyMono/CopyColor"}] - [{printerinfo.TotalCopyMono.value}] - [{printerinfo.TotalCopyColor.value}]");
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Fax/Scan"}]");
                }

                // Fax is always 0 with a static origin, and scan is 0 unless the probe answered,
                // in which case one read of io6 replaces it.
                printerinfo.TotalFax.value = 0;
                printerinfo.TotalFax.origin = Origin.SetStaticOrigin();
                printerinfo.TotalScan.value = 0;
                printerinfo.TotalScan.origin = Origin.SetStaticOrigin();

                if (oid7 != "")
                {
                    io6 = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1.65";
                    printerinfo.TotalScan.value = api.GetOidNumber(io6);
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(io6);
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Fax/Scan"}] - [{printerinfo.TotalFax.value}] - [{printerinfo.TotalScan.value}]");
                }
            }

            if (mtask == Task.Meters || mtask == Task.Full)
            {
                // Device type is asked only for meter tasks and only when DefineDeviceParameters
                // and earlier code left it empty.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");
                    }

                    oid = "1.3.6.1.2.1.25.3.2.1";
                    oid2 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(oid, oid2, printerinfo);

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
                    }
                }
            }

            if (mtask == Task.Meters || mtask == Task.Supply || mtask == Task.Full)
            {
                if (mtask == Task.Supply || mtask == Task.Full)
                {
                    // Colour support is upgraded to "Yes" when any cyan, magenta or yellow level
                    // above 0 was read. Because those levels are read only when colour is already
                    // "Yes", this mainly affects records whose levels came from elsewhere.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }

                // A positive colour total also proves colour support, and the origin records which
                // evidence was used.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }

            if (mtask == Task.Meters || mtask == Task.Full)
            {
                // Aggregate totals are filled only when still 0, so values set earlier are not
                // overwritten. For example, TotalPrintMono 800 and TotalPrintColor 200 give
                // TotalPrint 1000.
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

                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                }

                if (printerinfo.TotalMono.value == 0)
                {
                    // TotalFax is always 0 in this class, so the mono fallback is print mono plus
                    // copy mono.
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                }
            }

            if (mtask == Task.Parts || mtask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");
                }

                // The three arguments are the description, max and current column prefixes of the
                // supplies table, the same columns GetSupply uses for toner levels.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
                }
            }

            if (mtask == Task.Supply || mtask == Task.Full)
            {
                // The supplies string is built only if jsonSupplyRoot reports entries, which
                // GetSupplyLevelDell and SuppliesMapper add during GetSupply.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
                    }
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
            }
        }

        /// <summary>
        /// Retrieves the supply levels of a printer via SNMP using a specified API.
        /// </summary>
        /// <param name="api">Underlying SNMP API service.</param>
        /// <param name="printerinfo">The printer information object to be populated.</param>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            // GetSupply finds which of the first four supply slots holds each toner colour by its
            // description, reads the levels of those slots through GetSupplyLevelDell, then runs a
            // keyword-based parse of the whole supplies table into jsonSupplyRoot.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");
            }

            // ricoh_format becomes true only when the first slot's description must be taken from
            // the second description table; only then do empty slots 2 to 4 also fall back to that
            // table.
            var ricoh_format = false;
            var OID_1_3_6_1_2_1_43_11_1_1_6_1_1 = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            var OID_1_3_6_1_2_1_43_11_1_1_6_1_2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            var OID_1_3_6_1_2_1_43_11_1_1_6_1_3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            var OID_1_3_6_1_2_1_43_11_1_1_6_1_4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            var OID_1_3_6_1_2_1_43_12_1_1_4_1_1 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            var OID_1_3_6_1_2_1_43_12_1_1_4_1_2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            var OID_1_3_6_1_2_1_43_12_1_1_4_1_3 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            var OID_1_3_6_1_2_1_43_12_1_1_4_1_4 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            var oid_maxk = "";
            var oid_maxc = "";
            var oid_maxm = "";
            var oid_maxy = "";
            var oid_curk = "";
            var oid_curc = "";
            var oid_curm = "";
            var oid_cury = "";
            // Slot descriptions for indexes 1 to 4 are read first from one table; an empty string
            // means no description was returned for that slot.
            string z35 = api.GetOid(OID_1_3_6_1_2_1_43_12_1_1_4_1_1);
            string z36 = api.GetOid(OID_1_3_6_1_2_1_43_12_1_1_4_1_2);
            string z37 = api.GetOid(OID_1_3_6_1_2_1_43_12_1_1_4_1_3);
            string z38 = api.GetOid(OID_1_3_6_1_2_1_43_12_1_1_4_1_4);
            if (z35 == "")
            {
                z35 = api.GetOid(OID_1_3_6_1_2_1_43_11_1_1_6_1_1);
                ricoh_format = true;
            }
            if (z36 == "")
            {
                if (ricoh_format == true)
                {
                    z36 = api.GetOid(OID_1_3_6_1_2_1_43_11_1_1_6_1_2);
                }
            }
            if (z37 == "")
            {
                if (ricoh_format == true)
                {
                    z37 = api.GetOid(OID_1_3_6_1_2_1_43_11_1_1_6_1_3);
                }
            }
            if (z38 == "")
            {
                if (ricoh_format == true)
                {
                    z38 = api.GetOid(OID_1_3_6_1_2_1_43_11_1_1_6_1_4);
                }
            }

            // Each slot is tested against all four colour checks. Later slots overwrite earlier
            // matches, so if slots 1 and 3 both pass BlackCheck, the black OIDs point to slot 3. A
            // colour that no slot matches keeps empty OIDs.
            if (Functions.SupplyPart.BlackCheck(z35))
            {
                oid_maxk = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oid_curk = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (Functions.SupplyPart.CyanCheck(z35))
            {
                oid_maxc = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oid_curc = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (Functions.SupplyPart.MagentaCheck(z35))
            {
                oid_maxm = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oid_curm = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (Functions.SupplyPart.YellowCheck(z35))
            {
                oid_maxy = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oid_cury = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Functions.SupplyPart.BlackCheck(z36))
            {
                oid_maxk = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oid_curk = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (Functions.SupplyPart.CyanCheck(z36))
            {
                oid_maxc = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oid_curc = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (Functions.SupplyPart.MagentaCheck(z36))
            {
                oid_maxm = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oid_curm = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (Functions.SupplyPart.YellowCheck(z36))
            {
                oid_maxy = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oid_cury = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Functions.SupplyPart.BlackCheck(z37))
            {
                oid_maxk = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oid_curk = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (Functions.SupplyPart.CyanCheck(z37))
            {
                oid_maxc = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oid_curc = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (Functions.SupplyPart.MagentaCheck(z37))
            {
                oid_maxm = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oid_curm = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (Functions.SupplyPart.YellowCheck(z37))
            {
                oid_maxy = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oid_cury = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Functions.SupplyPart.BlackCheck(z38))
            {
                oid_maxk = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oid_curk = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (Functions.SupplyPart.CyanCheck(z38))
            {
                oid_maxc = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oid_curc = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (Functions.SupplyPart.MagentaCheck(z38))
            {
                oid_maxm = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oid_curm = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (Functions.SupplyPart.YellowCheck(z38))
            {
                oid_maxy = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oid_cury = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            // When no slot matched black but the first description contains "TONER" in any case,
            // slot 1 is assumed to be the black toner.
            if ((oid_maxk == "") && (oid_curk == ""))
            {
                if (z35.ToUpper().Contains("TONER"))
                {
                    oid_maxk = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    oid_curk = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // Black is always read; its origin is recorded as "current/max" OIDs only when the
            // returned level is zero or above.
            printerinfo.Black.value = GetSupplyLevelDell(api, oid_maxk, oid_curk, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(oid_curk + "/" + oid_maxk);
            }

            // Cyan, magenta and yellow are read only when colour support is exactly "Yes";
            // otherwise those fields keep their earlier values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelDell(api, oid_maxc, oid_curc, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(oid_curc + "/" + oid_maxc);
                }

                printerinfo.Magenta.value = GetSupplyLevelDell(api, oid_maxm, oid_curm, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(oid_curm + "/" + oid_maxm);
                }

                printerinfo.Yellow.value = GetSupplyLevelDell(api, oid_maxy, oid_cury, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(oid_cury + "/" + oid_maxy);
                }
            }

            // Independently of the slot matching above, the parser scans the description, max and
            // current column prefixes and matches supplies by keyword. The mapper then adds the
            // resulting items into the same jsonSupplyRoot.
            SuppliesParser parser = new SuppliesParser(TTrace, api);

            List<SupplyItem> list = parser.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6", // descriptions
                "1.3.6.1.2.1.43.11.1.1.8", // max
                "1.3.6.1.2.1.43.11.1.1.9");  // current

            SuppliesMapper mapper = new SuppliesMapper();
            mapper.MapToJsonSupply(list, jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
            }
        }

        /// <summary>
        /// Retrieves the supply level of a printer via SNMP using a specified API.
        /// </summary>
        /// <param name="api">Underlying SNMP API service.</param>
        /// <param name="maxOid">OID of the max level of the specific toner.</param>
        /// <param name="curOid">OID of the current level of the specific toner.</param>
        /// <param name="model">Printer model name.</param>
        /// <param name="defaultValue">The default value, uses this value in case of error.</param>
        /// <param name="tonerType">Type name of the specific toner.</param>
        /// <returns></returns>
        private int GetSupplyLevelDell(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            // GetSupplyLevelDell returns a percentage computed as 100 × current ÷ max with integer
            // division, or defaultValue when the device does not respond, max is not positive, or
            // the result or current level is negative.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDell"}] - [{"Start"}]");
            }
            snmpStatus = SnmpStatus.None;
            // percentLevel starts at defaultValue so that each early return yields the default.
            int percentLevel = defaultValue;
            int maxValue = 0;
            int curValue = 0;

            snmpStatus = SnmpStatus.None;

            // A read equal to defaultValue is treated as possibly failed and repeated once; the
            // status from that last read decides whether to stop.
            maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (maxValue == defaultValue)
            {
                maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDell"}] - [{"End 1"}]");
                }
                return percentLevel;
            }

            // Current is read only when max is positive, which also guards the division below; a
            // max of 0 or below yields defaultValue.
            if (maxValue > 0)
            {
                curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (curValue == defaultValue)
                {
                    curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDell"}] - [{"End 2"}]");
                    }
                    return percentLevel;
                }

                // Integer division truncates, so current 2999 with max 6000 gives 299900 ÷ 6000 =
                // 49, not 50.
                percentLevel = 100 * curValue / maxValue;
                // A negative current or result yields defaultValue. Otherwise the raw values are
                // stored in jsonSupplyRoot only when max exceeds 100, so max 8000 and current 2000
                // gives 25 and is stored, while max 100 and current 40 gives 40 and is not stored.
                if (percentLevel < 0 || curValue < 0)
                {
                    percentLevel = defaultValue;
                }
                else
                {
                    if (maxValue > 100)
                    {
                        // tonerType must be one of the exact lowercase names; any other string
                        // stores nothing in jsonSupplyRoot.
                        if (tonerType == "black") jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                        if (tonerType == "cyan") jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                        if (tonerType == "magenta") jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                        if (tonerType == "yellow") jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                    }
                }
                // A full reading of 100 is confirmed by reading max and current again with the
                // same retry rules and recomputing. If the second max is not positive, the default
                // is returned instead.
                if (percentLevel == 100)
                {
                    maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (maxValue == defaultValue)
                    {
                        maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (maxValue > 0)
                    {
                        curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (curValue == defaultValue)
                        {
                            curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        percentLevel = 100 * curValue / maxValue;
                        if (percentLevel < 0 || curValue < 0)
                        {
                            percentLevel = defaultValue;
                        }
                        else
                        {
                            if (maxValue > 100)
                            {
                                if (tonerType == "black") jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                                if (tonerType == "cyan") jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                                if (tonerType == "magenta") jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                                if (tonerType == "yellow") jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), percentLevel.ToString());
                            }
                        }
                    }
                    else
                    {
                        percentLevel = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when max is zero or negative, including when the read returned a
                // non-positive defaultValue.
                percentLevel = defaultValue;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDell"}] - [{"End"}]");
            }
            return percentLevel;
        }

        /// <summary>
        /// Its body is empty, so the call in Parse leaves printerinfo unchanged, and the later
        /// IsNullOrEmpty checks of laser, colour and device type decide by themselves whether to
        /// query SNMP.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {

        }
    }
}
