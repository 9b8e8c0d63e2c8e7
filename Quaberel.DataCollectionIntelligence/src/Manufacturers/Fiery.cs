/*
 * Reads identification, meters, supply levels, alerts and parts for one device over SNMP and
 * writes them into the given AuditInfo, so Parse fills the caller's object rather than returning a
 * result. Parse sets the manufacturer, returns early for Discovery, then picks one of two OID
 * families by the prefix of obj and runs each section gated by the Task value. GetSupply and
 * GetSupplyLevelFiery work out toner percentages and record level details into jsonSupplyRoot,
 * which Parse later serialises into XmlSupplies. The snmpStatus field is overwritten by most
 * numeric reads, so it holds the status of the latest one.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Collections.Generic;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public class Fiery
    {
        /// <summary>
        /// Used only as the first bracketed value in trace lines, to tell apart log output for
        /// different devices; -1 until a caller assigns it.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// Shared by Parse and GetSupplyLevelFiery as the out target of GetOidNumber, so after any
        /// read it holds that read's status; GetSupplyLevelFiery checks it for NotResponding to
        /// stop early.
        /// </summary>
        SnmpStatus snmpStatus = SnmpStatus.None;

        // Log parameters
        string logManufacturer = "Fiery";
        /// <summary>
        /// Dereferenced only inside "if (withFullTrace)" guards, so it may stay null while
        /// withFullTrace is false but must be set before withFullTrace is turned on.
        /// </summary>
        public AppTrace? TTrace;
        /// <summary>
        /// Gates every trace call in the class; when false, no logging is attempted and TTrace is
        /// never touched.
        /// </summary>
        public bool withFullTrace;

        // Json information
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Returns the constant 1800 on every call; the value does not depend on the device or on
        /// any field.
        /// </summary>
        public int Priority
        {
            get { return 1800; }
        }

        /// <summary>
        /// Derived from the runtime type name, so for this class it yields "FIERY"; a subclass
        /// would report its own name in upper case.
        /// </summary>
        public string Name
        {
            get { return this.GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// Matches when the vendor string starts with "FIERY" in any letter case, e.g. "Fiery XF"
        /// or "fiery" both match; obj is not consulted, and a null Vendor would throw on ToUpper.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            return Vendor.ToUpper().StartsWith("FIERY");
        }

        /// <summary>
        /// Parse
        /// </summary>
        /// <param name="api">SNMP object</param>
        /// <param name="itask">Type of task</param>
        /// <param name="vendor">Vendor string</param>
        /// <param name="obj">Object string</param>
        /// <param name="printerinfo">Printer information (return values)</param>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // Set to 1 when obj lies under the enterprise subtree tested below; it then switches
            // engine, print, copy and size counters to that subtree's OIDs and changes how
            // TotalMono and TotalColor are derived.
            int flag = 0;
            // Scratch holder for each counter read before it is added; reused across the print,
            // copy and size sections, and reset to 0 at the start of some of them.
            int size = 0;
            string fabricante = "FIERY";

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start")); }
            Task task = itask;

            // Written before the Discovery check, so even a discovery run leaves the manufacturer
            // as a static "Fiery" value.
            printerinfo.PrinterManufacturer.value = "Fiery";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

            // Set unconditionally as well, so callers can see which handler produced this
            // AuditInfo regardless of task.
            printerinfo.IdentificationFunction = "Fiery";

            // Discovery needs only manufacturer and identification function, so it returns before
            // any SNMP query is made.
            if (task == Task.Discovery)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End")); }

                return;
            }

            // Only this prefix test selects the alternate OID family; any other obj leaves flag at
            // 0 and the standard MIB and other enterprise OIDs are used.
            if (obj.StartsWith("1.3.6.1.4.1.18334.1.2.1.2.1."))
            {
                flag = 1;
            }

            // Model
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model")); }
            string modelOID = "1.3.6.1.2.1.25.3.2.1.3.1";
            // GetPrinterModel receives printerinfo and writes the model into it directly, so its
            // result is read from printerinfo afterwards rather than from a return value.
            api.GetPrinterModel(modelOID, "", printerinfo, fabricante);

            // Since the manufacturer was set to "Fiery" above, this early exit is taken only if
            // GetPrinterModel, which receives printerinfo, leaves both manufacturer and model
            // empty; everything after it is then skipped.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End")); }
                return;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value)); }

            // Serial
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial")); }
            string serialOID = "1.3.6.1.2.1.43.5.1.1.17.1";
            string serial2OID = "";
            // Queries the HR/Printer MIB serial column; when the first call yields an empty value
            // the identical call is made once more before the result is accepted.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialOID, serial2OID, fabricante);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialOID, serial2OID, fabricante);
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value)); }

            // MacAddress
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress")); }
            // The true flag and the device IP are passed straight to GetMacAddress; the returned
            // item replaces whatever MacAddress held.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value)); }

            // Printer Name
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName")); }
            string nameOID = "1.3.6.1.2.1.1.5.0";
            // Reads the standard sysName object; the three empty strings mean no alternate OIDs
            // are supplied.
            printerinfo.PrinterName = api.GetPrinterName(nameOID, "", "", "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value)); }

            // Install Date
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate")); }
            string installdateOID = "";
            // Like GetPrinterModel, GetInstallDate writes into printerinfo, so the traced
            // InstallDate is read back from it.
            api.GetInstallDate(installdateOID, printerinfo);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value)); }

            // Part number
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number")); }
            string modelnumberOID = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(modelnumberOID);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value)); }

            // Firmware
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware")); }
            string firmwareOID = "";
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmwareOID, "", "", "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value)); }

            // Location
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location")); }
            string locationOID = "1.3.6.1.2.1.1.6.0";
            // Reads the standard sysLocation object, with no alternate OID.
            printerinfo.PrinterLocation = api.GetPrinterLocation(locationOID, "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value)); }

            // Contact
            if (String.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact")); }
                // Only reached when PrinterContact was empty on entry, so a contact already
                // present in printerinfo is kept and no sysContact query is made.
                string contactOID = "1.3.6.1.2.1.1.4.0";
                string contact2OID = "";
                printerinfo.PrinterContact = api.GetPrinterContact(contactOID, contact2OID);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value)); }
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer")); }
            // Network support is fixed to "Yes" with a static origin for every non-discovery run,
            // before DefineDeviceParameters is called.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            // Called before the laser, duplex and color steps, which each skip their own SNMP
            // query when the relevant field is already non-empty.
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value)); }

            // Laser
            if (String.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                // Reached only when LaserSupport was empty; GetLaserSupport looks at the
                // change-warning object and the first two supply rows and also receives
                // printerinfo.
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser")); }
                string toneronchangewarningOID = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string tonerOID = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string toner2OID = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(toneronchangewarningOID, tonerOID, toner2OID, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value)); }
            }
            else
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value)); }
            }

            // Duplex
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex")); }
            // Duplex support is queried with no OIDs and replaces the previous value on every
            // non-discovery run.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value)); }

            // Color detection happens only for tasks that need counters or supplies; Alert and
            // Parts runs leave ColorSupport as it was.
            if (task == Task.Meters ||
                task == Task.Supply ||
                task == Task.Full)
            {

                // Color
                if (String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    // Reached only when ColorSupport is empty; the color-technology object and the
                    // second supply row are handed to GetColorSupport together with printerinfo.
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color")); }
                    string colortechnologyOID = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string toner2OID = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(colortechnologyOID, toner2OID, printerinfo);
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value)); }
                }
                else
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value)); }
                }
            }

            // Alert and front-panel text plus the JSON alert list are collected only for Alert and
            // Full tasks.
            if (task == Task.Alert || task == Task.Full)
            {
                // Get Alert
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel")); }
                string alertOID = "1.3.6.1.2.1.43.18.1.1.8.1";
                string frontPanelOID = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(alertOID, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(frontPanelOID, null);

                // Get Alert Json structure
                var parser = new PrintMibAlertParser(api);
                // The alert parser is built on the same api and its JSON string is stored as-is
                // into JsonAlerts, after Alert and FrontPanel were read through their own calls.
                var json = parser.BuildJsonAlertString(api, null);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", json)); }
                printerinfo.JsonAlerts = json;

                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value)); }
            }

            if (task == Task.Supply ||
                task == Task.Full)
            {
                // Reset before the supply step so a status left over from earlier reads is not
                // mistaken for the result of the supply queries.
                snmpStatus = SnmpStatus.None;


                // Supply
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply")); }
                // Runs after color detection, so GetSupply sees the ColorSupport value set above
                // and reads cyan, magenta and yellow only when it is "Yes".
                GetSupply(api, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value)); }
            }

            // Engine Count
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount")); }
            // With flag 0 the primary engine OID stays empty and the standard marker life-count
            // object acts as the second source; with flag 1 the enterprise engine counter is tried
            // first.
            string countOid = "";
            string countOid2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";

            if (flag == 1)
            {
                countOid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0";
            }

            // Origin is set to the primary OID right away and is replaced only if the value later
            // comes from the second OID.
            printerinfo.EngineCount.value = api.GetOidNumber(countOid, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(countOid);
            // A result of 0 is treated as a failed read and the same OID is queried once more.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(countOid, 0, out snmpStatus);
            }

            // Still 0 after two tries on the primary OID, so the second OID is read, again with
            // one repeat if it also gives 0; if all four reads give 0, EngineCount stays 0.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(countOid2, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(countOid2);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(countOid2, 0, out snmpStatus);
                }
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value)); }

            // Counter sections below run only for Meters and Full tasks; other tasks leave these
            // totals untouched.
            if (task == Task.Meters ||
                task == Task.Full)
            {

                // Total Mono
                string totalmonoOID = "";
                // Reads a direct mono total and records its OID as origin; a 0 result triggers one
                // more identical read.
                printerinfo.TotalMono.value = api.GetOidNumber(totalmonoOID, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(totalmonoOID);
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalmonoOID, 0, out snmpStatus);
                }

            }

            // Total Color
            if (task == Task.Meters ||
                task == Task.Full)
            {

                // Total Color
                string totalcolorOID = "";
                // Same pattern as the mono total: one read, origin set, and a second read if the
                // first gives 0.
                printerinfo.TotalColor.value = api.GetOidNumber(totalcolorOID, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(totalcolorOID);
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(totalcolorOID, 0, out snmpStatus);
                }

                // With the standard OID family, missing totals are derived from EngineCount, e.g.
                // EngineCount 1000, TotalColor 300, TotalMono 0 gives TotalMono 700.
                if (flag == 0)
                {
                    // TotalMono and TotalColor
                    if (printerinfo.TotalMono.value == 0)
                    {
                        // When the color reading equals the engine count, e.g. both 1000, the
                        // whole count is moved to mono (TotalMono 1000, TotalColor 0); the step
                        // below then computes TotalColor as 1000 - 1000 = 0.
                        if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                        {
                            printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                            printerinfo.TotalColor.value = 0;
                        }
                        else
                        {
                            // Can go negative if TotalColor exceeds EngineCount; no bound is
                            // applied here.
                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }

                    // Runs after the mono step, so TotalMono is already filled; e.g. EngineCount
                    // 1000 and TotalMono 650 gives TotalColor 350.
                    if (printerinfo.TotalColor.value == 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                    }
                }


            }

            // Print Mono/Color
            if (task == Task.Meters ||
                task == Task.Full)
            {

                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintMono/PrintColor")); }
                // Default OIDs come from one enterprise subtree; with flag 1 all three are
                // replaced, including a second mono OID that is otherwise empty.
                string totalPrintMonoOID = "1.3.6.1.4.1.2136.1.100.2.2.1.19.12";
                string totalPrintMono2OID = "";
                string totalPrintColorOID = "1.3.6.1.4.1.2136.1.100.2.2.1.19.11";
                size = 0;

                // In the alternate family mono prints are spread over two rows, so both are read
                // and summed into TotalPrintMono.
                if (flag == 1)
                {
                    totalPrintMonoOID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                    totalPrintMono2OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                    totalPrintColorOID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                }

                // Reset to 0 so the sum below starts fresh; only positive reads are added, so a
                // failed or negative read contributes nothing, e.g. 1200 and 300 give 1500 with
                // both OIDs appended to the origin.
                printerinfo.TotalPrintMono.value = 0;
                size = api.GetOidNumber(totalPrintMonoOID);
                if (size > 0)
                {
                    printerinfo.TotalPrintMono.value = printerinfo.TotalPrintMono.value + size;
                    printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, totalPrintMonoOID);
                }
                size = api.GetOidNumber(totalPrintMono2OID);
                if (size > 0)
                {
                    printerinfo.TotalPrintMono.value = printerinfo.TotalPrintMono.value + size;
                    printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, totalPrintMono2OID);
                }

                // If neither mono OID yielded a positive value, both are read once more and any
                // positive result is added.
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    // Tenta 1 vez mais
                    size = api.GetOidNumber(totalPrintMonoOID);
                    if (size > 0)
                    {
                        printerinfo.TotalPrintMono.value = printerinfo.TotalPrintMono.value + size;
                        printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, totalPrintMonoOID);
                    }
                    size = api.GetOidNumber(totalPrintMono2OID);
                    if (size > 0)
                    {
                        printerinfo.TotalPrintMono.value = printerinfo.TotalPrintMono.value + size;
                        printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, totalPrintMono2OID);
                    }
                }

                // Reset before the color read; when ColorSupport is not exactly "Yes",
                // TotalPrintColor stays 0 and no color print OID is queried.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    size = api.GetOidNumber(totalPrintColorOID);
                    if (size > 0)
                    {
                        printerinfo.TotalPrintColor.value = printerinfo.TotalPrintColor.value + size;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalPrintColorOID);
                    }
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        // Tenta 1 vez mais
                        size = api.GetOidNumber(totalPrintColorOID);
                        if (size > 0)
                        {
                            printerinfo.TotalPrintColor.value = printerinfo.TotalPrintColor.value + size;
                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalPrintColorOID);
                        }
                    }
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "PrintMono/PrintColor", printerinfo.TotalPrintMono.value, printerinfo.TotalPrintColor.value)); }
            }

            // Copy Mono/Color
            if (task == Task.Meters ||
                task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyMono/CopyColor")); }
                // Copy totals combine two mono OIDs and two color OIDs; with flag 1 the alternate
                // family gives two mono rows and a single color row, so the area color OID is
                // cleared.
                string totalCopy1MonoOID = "1.3.6.1.4.1.2136.1.100.2.2.1.19.5";
                string totalCopy2MonoOID = "";
                string totalCopyColorOID = "1.3.6.1.4.1.2136.1.100.2.2.1.19.3";
                string totalCopyAReaColorOID = "1.3.6.1.4.1.2136.1.100.2.2.1.19.4";
                size = 0;

                if (flag == 1)
                {
                    totalCopy1MonoOID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                    totalCopy2MonoOID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                    totalCopyColorOID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
                    totalCopyAReaColorOID = "";
                }

                // Positive readings are added onto TotalCopyMono and each contributing OID is
                // appended to its origin through AddSnmpOrigin.
                size = api.GetOidNumber(totalCopy1MonoOID);
                if (size > 0)
                {
                    printerinfo.TotalCopyMono.value = printerinfo.TotalCopyMono.value + size;
                    printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, totalCopy1MonoOID);
                }
                size = api.GetOidNumber(totalCopy2MonoOID);
                if (size > 0)
                {
                    printerinfo.TotalCopyMono.value = printerinfo.TotalCopyMono.value + size;
                    printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, totalCopy2MonoOID);
                }

                // When the first pass gave nothing, both mono copy OIDs are read one more time and
                // positive results added.
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    // Tenta 1 vez mais
                    size = api.GetOidNumber(totalCopy1MonoOID);
                    if (size > 0)
                    {
                        printerinfo.TotalCopyMono.value = printerinfo.TotalCopyMono.value + size;
                        printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, totalCopy1MonoOID);
                    }
                    size = api.GetOidNumber(totalCopy2MonoOID);
                    if (size > 0)
                    {
                        printerinfo.TotalCopyMono.value = printerinfo.TotalCopyMono.value + size;
                        printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, totalCopy2MonoOID);
                    }
                }

                // Color copy total is reset and then summed from the color OID and the area color
                // OID, with the same single repeat when the sum is still 0.
                printerinfo.TotalCopyColor.value = 0;
                size = api.GetOidNumber(totalCopyColorOID);
                if (size > 0)
                {
                    printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + size;
                    printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalCopyColorOID);
                }
                size = api.GetOidNumber(totalCopyAReaColorOID);
                if (size > 0)
                {
                    printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + size;
                    printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalCopyAReaColorOID);
                }

                if (printerinfo.TotalCopyColor.value == 0)
                {
                    // Tenta 1 vez mais
                    size = api.GetOidNumber(totalCopyColorOID);
                    if (size > 0)
                    {
                        printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + size;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalCopyColorOID);
                    }
                    size = api.GetOidNumber(totalCopyAReaColorOID);
                    if (size > 0)
                    {
                        printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + size;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalCopyAReaColorOID);
                    }
                }

                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "CopyMono/CopyColor", printerinfo.TotalCopyMono.value, printerinfo.TotalCopyColor.value)); }
            }

            // Reconciles TotalMono and TotalColor with the print and copy split once all the
            // separate counters are known.
            if (task == Task.Meters ||
                task == Task.Full)
            {
                // In the alternate family the totals are always rebuilt from print plus copy,
                // overwriting any value from the earlier steps, e.g. print color 400 and copy
                // color 100 give TotalColor 500.
                if (flag == 1)
                {
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");

                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                }
                else
                {
                    if (printerinfo.TotalColor.value == 0)
                    {
                        // With the standard family, the split is used only when TotalColor is
                        // still 0; TotalMono is then recomputed as EngineCount minus the new
                        // TotalColor, e.g. 1000 - 500 = 500.
                        if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0)
                        {
                            printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");

                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }

                    // Fallback for a still-zero mono total: print mono plus copy mono, used only
                    // when at least one of them is positive.
                    if (printerinfo.TotalMono.value == 0)
                    {
                        if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                        {
                            printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                        }
                    }
                }
            }

            if (task == Task.Meters ||
                task == Task.Full)
            {

                // Total Fax
                string totalfaxOID = "";
                // Fax total comes from a single read with no repeat on 0; the OID is recorded as
                // origin.
                printerinfo.TotalFax.value = api.GetOidNumber(totalfaxOID);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(totalfaxOID);

            }

            if (task == Task.Meters ||
                task == Task.Full)
            {
                // Total Scan
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Scan")); }
                string totalscanOID = "1.3.6.1.4.1.2136.1.100.3.2.1.14.1";
                string totalscanOID2 = "";
                string totalscanOID3 = "";
                printerinfo.TotalScan.value = api.GetOidNumber(totalscanOID);
                // TotalScan is the sum of three reads, and the origin lists all three OIDs
                // together whether or not each one returned data.
                printerinfo.TotalScan.value = printerinfo.TotalScan.value + api.GetOidNumber(totalscanOID2);
                printerinfo.TotalScan.value = printerinfo.TotalScan.value + api.GetOidNumber(totalscanOID3);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(totalscanOID, totalscanOID2, totalscanOID3);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Scan", printerinfo.TotalScan.value)); }
            }

            if (task == Task.Meters ||
                task == Task.Full)
            {
                // Get Page per size
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size", "Start")); }

                // The size breakdown exists only for the alternate family; with flag 0 none of the
                // normal and large fields are touched here.
                if (flag == 1)
                {
                    // TotalPrint and TotalCopy are read directly in this branch, so the later
                    // fallback that sums mono and color is skipped for them when these reads are
                    // non-zero.
                    printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.9.0");
                    printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.9.0");
                    printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.8.0");
                    printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.8.0");

                    // Large-size copy mono is accumulated from two rows; only positive values are
                    // added, and the sum adds onto what CopyMonoLarge already held.
                    size = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1");
                    if (size > 0)
                    {
                        printerinfo.CopyMonoLarge.value = printerinfo.CopyMonoLarge.value + size;
                        printerinfo.CopyMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyMonoLarge.origin, "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1");
                    }
                    size = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1");
                    if (size > 0)
                    {
                        printerinfo.CopyMonoLarge.value = printerinfo.CopyMonoLarge.value + size;
                        printerinfo.CopyMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyMonoLarge.origin, "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1");
                    }

                    size = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2");
                    if (size > 0)
                    {
                        printerinfo.PrintMonoLarge.value = printerinfo.PrintMonoLarge.value + size;
                        printerinfo.PrintMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintMonoLarge.origin, "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2");
                    }
                    size = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2");
                    if (size > 0)
                    {
                        printerinfo.PrintMonoLarge.value = printerinfo.PrintMonoLarge.value + size;
                        printerinfo.PrintMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintMonoLarge.origin, "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2");
                    }

                    size = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1");
                    if (size > 0)
                    {
                        printerinfo.CopyColorLarge.value = printerinfo.CopyColorLarge.value + size;
                        printerinfo.CopyColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyColorLarge.origin, "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1");
                    }

                    size = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2");
                    if (size > 0)
                    {
                        printerinfo.PrintColorLarge.value = printerinfo.PrintColorLarge.value + size;
                        printerinfo.PrintColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintColorLarge.origin, "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2");
                    }

                    // Normal-size counts are the total minus the large count, e.g. TotalPrintMono
                    // 800 and PrintMonoLarge 50 give PrintMonoNormal 750.
                    size = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;

                    // A negative difference, meaning more large pages than total, leaves
                    // PrintMonoNormal and its origin unchanged instead of storing a negative
                    // count.
                    if(size >= 0)
                    {
                        printerinfo.PrintMonoNormal.value = size;
                        printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                    }

                    size = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;

                    if(size>= 0)
                    {
                        printerinfo.PrintColorNormal.value = size;
                        printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");
                    }

                    // Combined normal and large print figures are sums of the mono and color parts
                    // computed above, so they rely on those parts being set first.
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

                    // Copy figures follow the same rule: normal equals total minus large, kept
                    // only when the difference is zero or more.
                    size = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;

                    if (size >= 0)
                    {
                        printerinfo.CopyMonoNormal.value = size;
                        printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                    }

                    size = printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value;

                    if(size >= 0)
                    {
                        printerinfo.CopyColorNormal.value = size;
                        printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyColorLarge");
                    }

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    // Cross sums by color: normal mono is normal print mono plus normal copy mono,
                    // and likewise for large and for color.
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal");

                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");

                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");

                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");

                    // Grand totals by size add the print and copy sums, e.g. NormalPrint 900 and
                    // NormalCopy 200 give TotalNormal 1100.
                    printerinfo.TotalNormal.value = printerinfo.NormalPrint.value + printerinfo.NormalCopy.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalPrint+NormalCopy");

                    printerinfo.TotalLarge.value = printerinfo.LargePrint.value + printerinfo.LargeCopy.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargePrint+LargeCopy");
                }

                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size", "End")); }
            }

            // Device Type

            if (task == Task.Meters ||
                task == Task.Full)
            {
                // Device Type
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType")); }
                    // Reached only when DeviceType was empty; passes the device table and an
                    // enterprise collection-size OID together with printerinfo.
                    string devicetypeOID = "1.3.6.1.2.1.25.3.2.1";
                    string collectionsizeOID = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(devicetypeOID, collectionsizeOID, printerinfo);
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value)); }
                }

            }

            // Infers color support from collected data after the counters are read; because it
            // runs late, it does not affect the color reads earlier in this same run.
            if (task == Task.Meters ||
                task == Task.Supply ||
                task == Task.Full)
            {
                if ((task == Task.Supply || task == Task.Full))
                {
                    // For Supply and Full tasks, any positive cyan, magenta or yellow level turns
                    // a "No" or empty ColorSupport into "Yes" with a calculated origin.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }

                // A positive TotalColor also forces ColorSupport to "Yes"; an existing "Yes" keeps
                // its origin because only "No" or empty values are replaced.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }

            if (task == Task.Meters ||
                task == Task.Full)
            {
                // When no direct TotalPrint was read, it becomes print mono plus print color, e.g.
                // 750 + 250 = 1000.
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

                }

                // Same fallback for copies: mono plus color copy totals, applied only while
                // TotalCopy is 0.
                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                }
            }

            // Parts information
            if (task == Task.Parts ||
                task == Task.Full)
            {
                // Parts
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before")); }
                // Parts are built from the supplies description, max capacity and level columns,
                // all under row group 1.
                api.GetPartsInformation(printerinfo,
                    "1.3.6.1.2.1.43.11.1.1.6.1",
                    "1.3.6.1.2.1.43.11.1.1.8.1",
                    "1.3.6.1.2.1.43.11.1.1.9.1");
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After")); }
            }

            if (task == Task.Supply ||
                task == Task.Full)
            {
                // jsonSupplyRoot is an instance field that is not reset inside Parse, so this
                // serialises whatever GetSupply and GetSupplyLevelFiery have stored in it on this
                // instance.
                if (jsonSupplyRoot.has_supplies)
                {
                    // The JSON text goes into XmlSupplies despite the field's name; nothing is
                    // written when has_supplies is false, so XmlSupplies keeps its previous value.
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace) { if (!String.IsNullOrEmpty(printerinfo.XmlSupplies)) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies)); } }
                }
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End")); }
        }


        /// <summary>
        /// Get Supplies information (toners, drumUnits and transferBelt)
        /// </summary>
        /// <param name="api">SNMP object</param>
        /// <param name="printerinfo"></param>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start")); }

            // Set only when row 1 of the first description column is empty; rows 2 to 4 fall back
            // to the second column only in that case.
            bool isOld = false;

            // First four OIDs are rows 1 to 4 of the description column also given to the keyword
            // parser below; the next four are rows 1 to 4 of another column read first.
            string toneronchangewarningOID = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string tonerstatusOID = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string drumunitwarningOID = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string drumunitstatusOID = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            string tonerstringOID = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string tonerstatus2OID = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string drumunitstring2OID = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string drumunitstatus2OID = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            string blackMaxLevelOID = "";
            string cyanMaxLevelOID = "";
            string magentaMaxLevelOID = "";
            string yellowMaxLevelOID = "";
            string blackCurLevelOID = "";
            string cyanCurLevelOID = "";
            string magentaCurLevelOID = "";
            string yellowCurLevelOID = "";

            // The variable names do not match content: these four strings are simply the texts at
            // rows 1, 2, 3 and 4, and each row is tested for every color below.
            string tonerdescriptions = api.GetOid(tonerstringOID);
            string tonermaxdescriptions = api.GetOid(tonerstatus2OID);
            string tonercurrentdescriptions = api.GetOid(drumunitstring2OID);
            string tonerpercentagedescriptions = api.GetOid(drumunitstatus2OID);

            // An empty row-1 text marks the device as using only the other column, so row 1 is
            // re-read there and the rows 2 to 4 fallbacks are enabled.
            if (tonerdescriptions == "")
            {
                tonerdescriptions = api.GetOid(toneronchangewarningOID);

                isOld = true;
            }
            // Rows 2 to 4 are refilled from the fallback column only in that case; if row 1 was
            // found but row 2 is empty, row 2 stays empty.
            if (tonermaxdescriptions == "")
            {
                if (isOld == true)
                {
                    tonermaxdescriptions = api.GetOid(tonerstatusOID);
                }
            }
            if (tonercurrentdescriptions == "")
            {
                if (isOld == true)
                {
                    tonercurrentdescriptions = api.GetOid(drumunitwarningOID);
                }

            }
            if (tonerpercentagedescriptions == "")
            {
                if (isOld == true)
                    tonerpercentagedescriptions = api.GetOid(drumunitstatusOID);
            }

            // Black
            if (SupplyPart.BlackCheck(tonerdescriptions))
            {
                // A description at row n that passes a color check sets that color's max and level
                // OIDs to row n; the checks run for rows 1 to 4 in order.
                blackMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                blackCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.CyanCheck(tonerdescriptions))
            {
                cyanMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cyanCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.MagentaCheck(tonerdescriptions))
            {
                magentaMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                magentaCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.YellowCheck(tonerdescriptions))
            {
                yellowMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                yellowCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            // Later rows overwrite earlier matches, so if both row 1 and row 2 pass BlackCheck,
            // black uses the row 2 OIDs.
            if (SupplyPart.BlackCheck(tonermaxdescriptions))
            {
                blackMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                blackCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.CyanCheck(tonermaxdescriptions))
            {
                cyanMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cyanCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.MagentaCheck(tonermaxdescriptions))
            {
                magentaMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                magentaCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.YellowCheck(tonermaxdescriptions))
            {
                yellowMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                yellowCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            // Row 3 checks; same overwrite rule, so only a row 4 match can replace what is set
            // here.
            if (SupplyPart.BlackCheck(tonercurrentdescriptions))
            {
                blackMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                blackCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.CyanCheck(tonercurrentdescriptions))
            {
                cyanMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cyanCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.MagentaCheck(tonercurrentdescriptions))
            {
                magentaMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                magentaCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.YellowCheck(tonercurrentdescriptions))
            {
                yellowMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                yellowCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            // Row 4 checks run last and win over any earlier row that matched the same color.
            if (SupplyPart.BlackCheck(tonerpercentagedescriptions))
            {
                blackMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                blackCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.CyanCheck(tonerpercentagedescriptions))
            {
                cyanMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cyanCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.MagentaCheck(tonerpercentagedescriptions))
            {
                magentaMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                magentaCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.YellowCheck(tonerpercentagedescriptions))
            {
                yellowMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                yellowCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            // If no row matched black, a row-1 description containing "TONER" in any case is taken
            // as black at row 1.
            if (blackMaxLevelOID == "" && blackCurLevelOID == "")
            {
                // ToUpper makes the match case-insensitive, e.g. "Toner Cartridge" matches.
                if (tonerdescriptions.ToUpper().Contains("TONER"))
                {
                    blackMaxLevelOID = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    blackCurLevelOID = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // Black
            printerinfo.Black.value = GetSupplyLevelFiery(api, blackMaxLevelOID, blackCurLevelOID, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            // Origin is recorded as "current/max" only when the level is zero or more, so a
            // negative default leaves the old origin in place.
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(blackCurLevelOID + "/" + blackMaxLevelOID);
            }

            // Color (CMY)
            if (printerinfo.ColorSupport.value == "Yes")
            {
                // Cyan                
                printerinfo.Cyan.value = GetSupplyLevelFiery(api, cyanMaxLevelOID, cyanCurLevelOID, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                // Cyan, magenta and yellow are read only when ColorSupport is exactly "Yes",
                // otherwise their values and origins stay as they were.
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(cyanCurLevelOID + "/" + cyanMaxLevelOID);
                }

                // Magenta
                printerinfo.Magenta.value = GetSupplyLevelFiery(api, magentaMaxLevelOID, magentaCurLevelOID, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(magentaCurLevelOID + "/" + magentaMaxLevelOID);

                }

                // Yellow
                printerinfo.Yellow.value = GetSupplyLevelFiery(api, yellowMaxLevelOID, yellowCurLevelOID, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(yellowCurLevelOID + "/" + yellowMaxLevelOID);
                }
            }

            // New
            SuppliesParser parserSuppliesNew = new SuppliesParser(TTrace, api);
            // A second, keyword-based reading of the supplies table runs whatever the color
            // result, over the description, max capacity and level columns.
            List<SupplyItem> supplyItemsNew = parserSuppliesNew.GetSuppliesByKeywordMatching(printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8",
                "1.3.6.1.2.1.43.11.1.1.9");
            // The mapper writes the parsed items into the same jsonSupplyRoot that
            // GetSupplyLevelFiery may already have filled for toner levels.
            SuppliesMapper mapper = new SuppliesMapper();
            mapper.MapToJsonSupply(supplyItemsNew, jsonSupplyRoot);

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End")); }
        }

        /// <summary>
        /// Returns a percentage computed from max and current readings, or defaultValue when the
        /// device stops responding, the max is not positive, or the result is negative; may also
        /// store raw figures in jsonSupplyRoot.
        /// </summary>
        private int GetSupplyLevelFiery(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelFiery", "Start")); }

            // Cleared so the NotResponding checks below see only statuses from this method's
            // reads.
            snmpStatus = SnmpStatus.None;
            // Starting value is the default, so early returns hand back defaultValue unchanged.
            int supply = defaultValue;
            int size = 0;
            int size2 = 0;

            snmpStatus = SnmpStatus.None;
            // A result equal to defaultValue is treated as a missed read and repeated once;
            // snmpStatus then reflects the second attempt.
            size = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (size == defaultValue) { size = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); }

            // No further queries for this color once the device is reported not responding;
            // defaultValue is returned.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelFiery", "End 1")); }
                return supply;
            }

            // A max of zero or less means no usable capacity, so the else branch returns
            // defaultValue without reading the current level.
            if (size > 0)
            {
                // Current level uses the same single-repeat rule as the max capacity, followed by
                // its own NotResponding check.
                size2 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (size2 == defaultValue) { size2 = api.GetOidNumber(curOid, defaultValue, out snmpStatus); }

                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelFiery", "End 2")); }
                    return supply;
                }

                // Integer division truncates, e.g. max 500 and current 123 give 100 * 123 / 500 =
                // 24.
                supply = 100 * size2 / size;

                // A negative current level or result, as some devices report for unknown levels,
                // falls back to defaultValue.
                if (supply < 0 || size2 < 0)
                {
                    supply = defaultValue;
                }
                else if (size > 100)
                {
                    // Only capacities above 100 are stored in jsonSupplyRoot, as max, current and
                    // percent strings under the color named by tonerType, e.g. 500, 125, 25.
                    if (tonerType == "black")
                    {
                        jsonSupplyRoot.SetBlackTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                    }
                    if (tonerType == "cyan")
                    {
                        jsonSupplyRoot.SetCyanTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                    }

                    if (tonerType == "magenta")
                    {
                        jsonSupplyRoot.SetMagentaTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                    }

                    if (tonerType == "yellow")
                    {
                        jsonSupplyRoot.SetYellowTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                    }
                }
                // A full 100 percent reading triggers a second read of both max and current; the
                // new figures replace the first ones and are stored again when the max exceeds
                // 100.
                if (supply == 100)
                {
                    // Same single-repeat rule on the max capacity as in the first pass.
                    size = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (size == defaultValue) { size = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); }

                    if (size > 0)
                    {
                        size2 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (size2 == defaultValue) { size2 = api.GetOidNumber(curOid, defaultValue, out snmpStatus); }

                        // Recomputed the same way as the first pass, e.g. max 200 and current 200
                        // give 100 again.
                        supply = 100 * size2 / size;

                        if (supply < 0 || size2 < 0)
                        {
                            supply = defaultValue;
                        }
                        else if (size > 100)
                        {
                            if (tonerType == "black")
                            {
                                jsonSupplyRoot.SetBlackTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                            }
                            if (tonerType == "cyan")
                            {
                                jsonSupplyRoot.SetCyanTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                            }

                            if (tonerType == "magenta")
                            {
                                jsonSupplyRoot.SetMagentaTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                            }

                            if (tonerType == "yellow")
                            {
                                jsonSupplyRoot.SetYellowTonelLevel(size.ToString(), size2.ToString(), supply.ToString());
                            }
                        }
                    }
                    else
                    {
                        // A max that is no longer positive on the second pass returns
                        // defaultValue, discarding the earlier 100.
                        supply = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when the max capacity read was zero or negative, e.g. an unused supply
                // row or an empty OID string.
                supply = defaultValue;
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelFiery", "End")); }
            return supply;
        }

        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
        }
    }
}
