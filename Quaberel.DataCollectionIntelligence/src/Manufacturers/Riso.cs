/*
 * Collects identity, capability, meter and supply data over SNMP for devices this handler accepts,
 * and writes it into an AuditInfo record in place. IsHandler decides whether the class applies,
 * and Parse then runs a fixed sequence of reads whose extent depends on the task value, returning
 * early for Discovery. Parse calls SetRisoType before the meter reads because type B doubles the
 * large-format counters. It calls GetSupply, which uses GetSupplyLevelRiso, to turn supply rows
 * into toner percentages. Two instance fields carry state between these calls: snmpStatus holds
 * the status of the latest numeric read, and jsonSupplyRoot gathers supply details that Parse
 * serialises at its end.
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
using System.Linq;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Instances hold mutable state in snmpStatus and jsonSupplyRoot, so parallel use of one
    /// instance shares that state. jsonSupplyRoot is never reassigned in this class, so entries
    /// added during one Parse call are still present in later calls on the same instance.
    /// </summary>
    public class Riso
    {
        #region CONSTANTS 
        /// <summary>
        /// Trace sink. Parse and the helpers dereference it only inside withFullTrace checks, but
        /// GetSupply also hands it to SuppliesParser whether or not tracing is on.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// When false, every trace line in this class is skipped and TTrace is not touched by the
        /// logging code.
        /// </summary>
        public bool withFullTrace;
        /// <summary>
        /// Printed in the first square bracket of every trace line so that output from several
        /// devices can be told apart; it stays -1 until the caller assigns it.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Overwritten by each GetOidNumber call that takes an out status. Only GetSupplyLevelRiso
        /// inspects it, to stop early when the device reports NotResponding.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Tag placed in the second bracket of every trace line.
        /// </summary>
        private String logManufacturer = "Riso";
        /// <summary>
        /// Filled in two ways: GetSupplyLevelRiso records raw max, level and percentage per toner
        /// when the max exceeds 100, and SuppliesMapper adds keyword-matched supplies in GetSupply.
        /// Parse serialises it into XmlSupplies only when has_supplies is set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
        /// <summary>
        /// Fixed ordering value exposed to the caller; nothing in this class reads it.
        /// </summary>
        public int Priority
        {
            get { return 2300; }
        }

        public string Name
        {
            // Built from the runtime type name in upper case, so this class yields "RISO" while a
            // subclass would report its own type name.
            get { return GetType().Name.ToUpper(); }
        }
        #endregion

        #region HANDLER
        /// <summary>
        /// Accepts a device only when both conditions hold: the vendor string begins with LINUX in
        /// any letter case, and the object identifier begins with the fixed enterprise prefix,
        /// compared as written. A vendor such as "linux-based controller" passes the first test,
        /// but with an obj outside that prefix the method still returns false. A null Vendor throws
        /// when ToUpper is called, and a null obj throws on StartsWith.
        /// </summary>
        public bool IsHandler(String Vendor, String obj)
        {
            return Vendor.ToUpper().StartsWith("LINUX") && obj.StartsWith("1.3.6.1.4.1.8072.");
        }
        #endregion

        /// <summary>
        /// Fills printerinfo in place and returns nothing, and the task value selects which blocks
        /// run. Discovery stops right after the manufacturer fields are set. Every other task also
        /// reads identity, laser and duplex flags and the engine counter. Meters and Full add page
        /// counters, Supply and Full add toner levels, Alert and Full add alerts, and Parts and
        /// Full add parts data. Order matters: ColorSupport must be settled before GetSupply, and
        /// RisoType before the large-format counters.
        /// </summary>
        public void Parse(IApi api, Task itask, String vendor, String obj, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
            }
            Task task = itask;
            // Upper-case manufacturer text handed to the model and serial lookups. It is separate
            // from the mixed-case value stored in PrinterManufacturer.
            String strPrinterManufacturer = "RISO";
            // Set before the Discovery exit, so even a discovery pass records the manufacturer
            // with a static origin.
            printerinfo.PrinterManufacturer.value = "Riso";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

            printerinfo.IdentificationFunction = "Riso";
            // For Discovery, the manufacturer and IdentificationFunction are the only fields this
            // method changes.
            if (task == Task.Discovery)
            {
                // Discovery V3
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                }
                return;
            }

            // Model 
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
            }
            // Read first because later steps, the large-format model lists and every
            // GetSupplyLevelRiso call, use PrinterModel.value.
            String modelOidStr = "1.3.6.1.2.1.25.3.2.1.3.1";
            api.GetPrinterModel(modelOidStr, "", printerinfo, strPrinterManufacturer);
            // PrinterManufacturer.value was set to "Riso" above, so this early exit happens only
            // if GetPrinterModel emptied the manufacturer as well as finding no model. In that
            // case no further field is read.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                // Discovery V2 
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
            // Serial Number
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
            }
            String serialNumberOidStr = "1.3.6.1.4.1.24807.1.2.2.1.1.2.1.2.1";
            String panelEmulationSerialNumberOidStr = "";
            // The alternate serial OID is empty, so GetSerialNumber has only the primary OID to
            // work with.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialNumberOidStr, panelEmulationSerialNumberOidStr, strPrinterManufacturer);
            // One repeat of the identical lookup when the first reply is empty; the second result
            // is kept even if it is also empty.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialNumberOidStr, panelEmulationSerialNumberOidStr, strPrinterManufacturer);
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");
            }
            // MAC Address
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
            }
            // Passes true with the device IP; the MAC address replaces any earlier value in
            // printerinfo.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip); //Read from SNMP. 
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
            }
            String printerNameOidStr = "1.3.6.1.2.1.1.5.0";
            // Second name source. It is passed along with the first and is also used alone when
            // the first lookup returns exactly "PMS".
            String printerNameOidStrxerox = "1.3.6.1.4.1.2699.1.1.1.1.1.1.7.1";
            // GET PRINTER NAME
            printerinfo.PrinterName = api.GetPrinterName(printerNameOidStr, printerNameOidStrxerox, "", "");
            // Exact, case-sensitive comparison. A name of "PMS" triggers a second lookup that uses
            // only the alternative OID, and that result replaces the first even when it is empty.
            if (printerinfo.PrinterName.value == "PMS")
            {
                printerinfo.PrinterName = api.GetPrinterName(printerNameOidStrxerox, "", "", "");
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
            }
            // The empty version string is passed as is, and InstallDate is written into
            // printerinfo by the callee rather than returned.
            String version = "";
            api.GetInstallDate(version, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");
            }
            // Part Number


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
            }
            // The argument is empty, so PrinterModelNumber comes entirely from what
            // GetPrinterModelNumber does without an OID.
            String productNumberStrNotUsed = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(productNumberStrNotUsed);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");
            }
            // FirmWare Version
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
            }
            String firmwareVersionOidStr = "1.3.6.1.4.1.24807.1.2.2.2.2.1.4.1";
            String panelEmulationFirmwareVersionOidStr = "1.3.6.1.4.1.24807.1.2.2.2.2.1.3.1";
            // Both firmware OIDs go to the callee together, and it decides how to choose between
            // them.
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmwareVersionOidStr, panelEmulationFirmwareVersionOidStr, "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");
            }
            // Printer Location
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
            }
            String printerLocationOidStr = "1.3.6.1.2.1.1.6.0";
            String panelEmulationPrinterLocationaOidStr = "";
            // Location is read on every non-discovery pass and replaces any earlier value, unlike
            // the contact below.
            printerinfo.PrinterLocation = api.GetPrinterLocation(printerLocationOidStr, panelEmulationPrinterLocationaOidStr);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
            }
            // Contact is read only while it is still empty, so a value already set by the caller
            // is preserved and no SNMP read happens.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                // Printer Contact
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
                }
                String printerContactOidStr = "1.3.6.1.2.1.1.4.0";
                String panelEmulationPrinterContactOidStr = "";
                printerinfo.PrinterContact = api.GetPrinterContact(printerContactOidStr, panelEmulationPrinterContactOidStr);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
                }
            }
            // Printer device's parameters
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
            }
            // Every non-discovery pass marks network support as Yes with a static origin,
            // regardless of any reply.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");
            }
            // Must run before the meter block, because LargeMono and LargeColor are doubled when
            // RisoType is "B".
            SetRisoType(api, printerinfo);
            // Printer LsSupport  
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
                }
                // Reached only when LaserSupport has no value yet. GetLaserSupport receives three
                // OIDs plus printerinfo, and an existing value is instead logged as static and
                // kept.
                String printerLaserStrOidStr = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                String prtMarkerSuppliesBlackOidXeroxStr = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                String prtMarkerSuppliesCyanMagentaOidStr = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(printerLaserStrOidStr, prtMarkerSuppliesBlackOidXeroxStr, prtMarkerSuppliesCyanMagentaOidStr, printerinfo);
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
            // No OIDs are supplied. DuplexSupport becomes whatever GetDuplexSupport returns and
            // replaces any previous value.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");
            }
            // ColorSupport
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Runs only for Meters, Supply and Full, and only while ColorSupport is empty.
                // GetSupply later reads cyan, magenta and yellow only when this value is "Yes", so
                // it must be settled before the supply block.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");
                    }
                    String printerColorLevelMaxOidStr = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    String prtMarkerSuppliesCyanMagentaOidStr = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(printerColorLevelMaxOidStr, prtMarkerSuppliesCyanMagentaOidStr, printerinfo);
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
            // LargeSupport
            if (task == Task.Meters || task == Task.Full)
            {
                // Uses == string.Empty, so a null LargeSupport value skips both model lists
                // entirely.
                if (printerinfo.LargeSupport.value == string.Empty)
                {
                    // Large support
                    string[] vLargeModels = new string[]
                    {
                        "ComColor 7150","ComColor 3110","ComColor FW5230","ComColor FT5430","ComColor GL9730",
                        "ComColor 9150","ComColor FW5230","ComColor FW1230","ComColor GD9630","ComColor GD7330",
                        "ComColor FT5430","ComColor FT5230","ComColor FT1430","ComColor GL9730","ComColor GL7430",
                    };
                    // Sets Yes when the model matches any entry. Some names appear twice in the
                    // list, which does not change the outcome.
                    if (ModelMatcher.ModelStartsWith(printerinfo, vLargeModels))
                    {
                        printerinfo.LargeSupport.value = "Yes";
                        printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                    }
                    string[] vSmallModels = new string[]
                   {
                        "ComColor 3110 X-Jet", "ComColor FW5000", "ComColor FT5000"
                    };
                    // Checked after the large list, so a model matched by entries in both lists
                    // ends as No. A model matched by neither list leaves LargeSupport empty.
                    if (ModelMatcher.ModelStartsWith(printerinfo, vSmallModels))
                    {
                        printerinfo.LargeSupport.value = "No";
                        printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                    }
                }
            }
            if (task == Task.Alert || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
                }
                // Alert
                String printerAlertStrOidXeroxStr = "1.3.6.1.2.1.43.18.1.1.8.1";
                // Alert and FrontPanel are single-OID reads with null as the second argument. Both
                // replace earlier values for Alert and Full tasks.
                printerinfo.Alert = api.GetPrinterAlert(printerAlertStrOidXeroxStr, null);
                // FrontPanel
                String printerFrontPanelStrOidXeroxStr = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(printerFrontPanelStrOidXeroxStr, null);
                // The parser is constructed with api and given api again for BuildJsonAlertString.
                // Its JSON text is stored unchanged in JsonAlerts.
                PrintMibAlertParser printMibAlertParser = new PrintMibAlertParser(api);
                String jsonAlerts = printMibAlertParser.BuildJsonAlertString(api, null);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{jsonAlerts}]");
                }
                printerinfo.JsonAlerts = jsonAlerts;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
                }
            }
            if (task == Task.Supply || task == Task.Full)
            {
                // Cleared before the supply reads; GetSupplyLevelRiso also clears it itself on
                // each call.
                snmpStatus = Quaberel.DataCollectionIntelligence.Snmp.SnmpStatus.None;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");
                }
                // Fills Black and, only when ColorSupport is Yes, Cyan, Magenta and Yellow. It
                // also adds entries to jsonSupplyRoot, which the end of Parse serialises.
                GetSupply(api, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
                }
            }
            // EngineCount
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");
            }
            // The engine counter is read for every non-discovery task, not only for meter tasks.
            String printerEngineCountOidStr = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            String panelEmulationPrinterEngineCountOidStr = "1.3.6.1.4.1.24807.1.2.2.3.1.0";

            snmpStatus = SnmpStatus.None;
            // Zero is the default returned on failure, so a true zero count and a failed read look
            // the same and both trigger the retries below. The origin names the first OID before
            // any fallback.
            printerinfo.EngineCount.value = api.GetOidNumber(printerEngineCountOidStr, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(printerEngineCountOidStr);

            // One repeat of the same OID; the origin stays as set above.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(printerEngineCountOidStr, 0, out snmpStatus);
            }

            // Still zero after two reads, so the alternate OID is tried up to twice, and the
            // origin switches to it even if it also yields zero. Example: readings of 0, 0 and
            // 4521 leave EngineCount at 4521 with the alternate OID as origin.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(panelEmulationPrinterEngineCountOidStr, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(panelEmulationPrinterEngineCountOidStr);

                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(panelEmulationPrinterEngineCountOidStr, 0, out snmpStatus);
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");
            }

            if (task == Task.Meters || task == Task.Full)
            {

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}]");
                }
                // Each vendor-tree counter in this block is read with default 0 and read once more
                // when the result is zero. The SNMP origin is kept even when both reads return
                // zero.
                String TotalMonoOidStr = "1.3.6.1.4.1.24807.1.2.2.3.4.1.4.2";
                printerinfo.TotalMono.value = api.GetOidNumber(TotalMonoOidStr, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(TotalMonoOidStr);

                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(TotalMonoOidStr, 0, out snmpStatus);
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}] - [{printerinfo.TotalMono.value}]");
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}]");
                }
                String TotalColorOidStr = "1.3.6.1.4.1.24807.1.2.2.3.4.1.4.1";
                printerinfo.TotalColor.value = api.GetOidNumber(TotalColorOidStr, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(TotalColorOidStr);

                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(TotalColorOidStr, 0, out snmpStatus);
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}] - [{printerinfo.TotalColor.value}]");
                }
            }
            if (task == Task.Meters || task == Task.Full)
            {

                var TotalPrintMonoOidStr = "1.3.6.1.4.1.2699.1.3.1.2.1.1.5.2";
                // Read with the one-argument overload, with no status and no retry. These four
                // print and copy counters feed the TotalMono and TotalColor fallbacks and the
                // TotalPrint and TotalCopy sums further down.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(TotalPrintMonoOidStr);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(TotalPrintMonoOidStr);
            }
            if (task == Task.Meters || task == Task.Full)
            {

                var TotalPrintColorOidStr = "1.3.6.1.4.1.2699.1.3.1.2.1.1.5.1";
                printerinfo.TotalPrintColor.value = api.GetOidNumber(TotalPrintColorOidStr);
                printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(TotalPrintColorOidStr);
            }
            if (task == Task.Meters || task == Task.Full)
            {

                var TotalCopyMonoOidStr = "1.3.6.1.4.1.2699.1.3.1.2.1.1.5.4";
                printerinfo.TotalCopyMono.value = api.GetOidNumber(TotalCopyMonoOidStr);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(TotalCopyMonoOidStr);
            }
            if (task == Task.Meters || task == Task.Full)
            {

                var TotalCopyColorOidStr = "1.3.6.1.4.1.2699.1.3.1.2.1.1.5.3";
                printerinfo.TotalCopyColor.value = api.GetOidNumber(TotalCopyColorOidStr);
                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(TotalCopyColorOidStr);
            }
            if (task == Task.Meters || task == Task.Full)
            {

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"NormalMono"}]");
                }
                // Normal-size mono and colour follow the same two-read pattern. A zero that
                // survives both reads is later replaced by the breakdown sums in the
                // advanced-meters block.
                String NormalMonoOidStr = "1.3.6.1.4.1.24807.1.2.2.3.4.1.2.2";
                printerinfo.NormalMono.value = api.GetOidNumber(NormalMonoOidStr, 0, out snmpStatus);
                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(NormalMonoOidStr);
                if (printerinfo.NormalMono.value == 0)
                {
                    printerinfo.NormalMono.value = api.GetOidNumber(NormalMonoOidStr, 0, out snmpStatus);
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"NormalMono"}] - [{printerinfo.NormalMono.value}]");
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"NormalColor"}]");
                }
                String NormalColorOidStr = "1.3.6.1.4.1.24807.1.2.2.3.4.1.2.1";
                printerinfo.NormalColor.value = api.GetOidNumber(NormalColorOidStr, 0, out snmpStatus);
                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(NormalColorOidStr);
                if (printerinfo.NormalColor.value == 0)
                {
                    printerinfo.NormalColor.value = api.GetOidNumber(NormalColorOidStr, 0, out snmpStatus);
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"NormalColor"}] - [{printerinfo.NormalColor.value}]");
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"LargeMono"}]");
                }
                String LargeMonoOidStr = "1.3.6.1.4.1.24807.1.2.2.3.4.1.3.2";
                printerinfo.LargeMono.value = api.GetOidNumber(LargeMonoOidStr, 0, out snmpStatus);
                // For RisoType B a positive reading is doubled, so a raw 150 is stored as 300.
                // Type A readings and zero readings are stored as read.
                if (printerinfo.LargeMono.value > 0 && (printerinfo.RisoType.value == "B"))
                {
                    printerinfo.LargeMono.value *= 2;
                }
                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(LargeMonoOidStr);
                // This retry runs only when the first read was zero, and its result is stored
                // without doubling, even for type B.
                if (printerinfo.LargeMono.value == 0)
                {
                    printerinfo.LargeMono.value = api.GetOidNumber(LargeMonoOidStr, 0, out snmpStatus);
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"LargeMono"}] - [{printerinfo.LargeMono.value}]");
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"LargeColor"}]");
                }
                String LargeColorOidStr = "1.3.6.1.4.1.24807.1.2.2.3.4.1.3.1";

                printerinfo.LargeColor.value = api.GetOidNumber(LargeColorOidStr, 0, out snmpStatus);
                // Same doubling rule as LargeMono. A raw 40 on a type B device is stored as 80,
                // while a retried value is kept undoubled.
                if (printerinfo.LargeColor.value > 0 && (printerinfo.RisoType.value == "B"))
                {
                    printerinfo.LargeColor.value *= 2;
                }
                printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(LargeColorOidStr);
                if (printerinfo.LargeColor.value == 0)
                {
                    printerinfo.LargeColor.value = api.GetOidNumber(LargeColorOidStr, 0, out snmpStatus);
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"LargeColor"}] - [{printerinfo.LargeColor.value}]");
                }
            }

            // Copied before the advanced-meters block overwrites EngineCount for Meters and Full.
            // RisoServiceCount therefore keeps the engine counter as read over SNMP or from the
            // alternate OID.
            printerinfo.RisoServiceCount.value = printerinfo.EngineCount.value;
            printerinfo.RisoServiceCount.origin = Origin.SetCalcOrigin("EngineCount MIB");
            // ADVANCED METERS
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Advanced meters"}] - [{"Start"}]");
                }
                // Runs only when the direct counter produced zero. The value is rebuilt as the sum
                // of four vendor breakdown entries, each read once without retry, and the origin
                // lists all four. Example: 10, 0, 25 and 5 give 40.
                if (printerinfo.LargeMono.value == 0)
                {
                    printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.8");
                    printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.10");
                    printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.15");
                    printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.17");

                    printerinfo.LargeMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.8",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.10",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.15",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.17");
                }

                // Same approach for normal-size mono across ten entries. Because the value is zero
                // on entry, the += chain yields the plain sum of the ten readings.
                if (printerinfo.NormalMono.value == 0)
                {
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.9");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.11");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.12");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.13");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.14");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.16");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.18");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.19");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.20");
                    printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.21");

                    printerinfo.NormalMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.9",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.11",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.12",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.13",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.14",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.16",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.18",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.19",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.20",
                        "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.21");
                }
                // Colour breakdowns are summed only for devices already marked Yes. Other devices
                // keep zero here, and the later fallbacks carry that zero into TotalColor.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    if (printerinfo.LargeColor.value == 0)
                    {
                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.1");
                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.3");
                        printerinfo.LargeColor.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.1",
                            "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.3");
                    }

                    if (printerinfo.NormalColor.value == 0)
                    {
                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.2");
                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.4");
                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.5");
                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.6");
                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.7");

                        printerinfo.NormalColor.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.24807.1.2.2.3.2.1.2.2",
                            "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.4",
                            "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.5",
                            "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.6",
                            "1.3.6.1.4.1.24807.1.2.2.3.2.1.2.7");
                    }
                }

                // EngineCount becomes TotalMono plus TotalColor as they stand now, before the
                // derivations below adjust those totals. Example: 1200 mono and 800 colour give
                // 2000. If both are zero, EngineCount becomes 0 whatever the earlier engine read
                // returned.
                printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Advanced meters"}] - [{"End"}]");
                }
            }
            // Total copy
            if (task == Task.Meters || task == Task.Full)
            {

                // Three candidate OIDs for TotalFax are tried in order, and each positive reading
                // replaces the previous one, so the last positive one wins. Example: readings of
                // 5, 0 and 9 give 9 with advP as origin.
                String advC = "1.3.6.1.4.1.24807.2.6.116.1.2.1.2.2.2.2.1";
                String advO = "1.3.6.1.4.1.24807.2.6.116.1.2.1.2.2.2.2.2";
                String advP = "1.3.6.1.4.1.24807.2.6.116.1.2.1.2.2.2.2.3";
                String advS = "1.3.6.1.4.1.24807.2.6.116.1.2.1.2.2.2.2.4";
                String advESS = "1.3.6.1.4.1.24807.2.6.116.1.2.1.2.2.2.2.5";
                int iAdv = api.GetOidNumber(advC);
                if (iAdv > 0)
                {
                    printerinfo.TotalFax.value = iAdv;
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(advC);
                }
                iAdv = api.GetOidNumber(advO);
                if (iAdv > 0)
                {
                    printerinfo.TotalFax.value = iAdv;
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(advO);
                }
                iAdv = api.GetOidNumber(advP);
                if (iAdv > 0)
                {
                    printerinfo.TotalFax.value = iAdv;
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(advP);
                }
                // When none of the three gave a positive value, advC is read again and recorded as
                // origin, whatever it returns.
                if (printerinfo.TotalFax.value == 0)
                {
                    printerinfo.TotalFax.value = api.GetOidNumber(advC);
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(advC);
                }

                // TotalScan is the sum of advS and advESS, each read once. It is overwritten on
                // every meter pass rather than filled only when empty.
                printerinfo.TotalScan.value = api.GetOidNumber(advS);

                printerinfo.TotalScan.value += api.GetOidNumber(advESS);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(advS, advESS);
            }
            if (task == Task.Meters || task == Task.Full)
            {
                // The colour total is derived from print and copy colour only when the direct
                // total is zero. At that point EngineCount holds the sum computed above, which
                // equals TotalMono because TotalColor was zero, so TotalMono is reduced by the new
                // colour total. Example: TotalMono 1000 with print colour 100 and copy colour 50
                // gives TotalColor 150 and TotalMono 850.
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
                // Fallback chain for mono, tried in order while the value stays zero: first print
                // plus copy mono, then normal plus large mono.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                    }
                }
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
                }

                // Last fallback for colour. Both addends may be zero, in which case TotalColor
                // stays at zero.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.NormalColor.value + printerinfo.LargeColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor+LargeColor");
                }

                // TotalNormal and TotalLarge are filled only when they are still zero, so values
                // already present in printerinfo are kept.
                if (printerinfo.TotalNormal.value == 0)
                {
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                }

                if (printerinfo.TotalLarge.value == 0)
                {
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                }
            }
            if (task == Task.Meters || task == Task.Full)
            {
                // DeviceType is looked up only for meter tasks and only when it is empty.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");
                    }
                    String printerDeviceTypeLevelMaxOidStr = "1.3.6.1.2.1.25.3.2.1";
                    String prtMarkerSuppliesBlackOidStr = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(printerDeviceTypeLevelMaxOidStr, prtMarkerSuppliesBlackOidStr, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
                    }
                }
            }
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Cyan, magenta and yellow levels are filled only by the supply block, so this
                // check is limited to Supply and Full. Any positive colour level turns an empty or
                // No ColorSupport into Yes with a calculated origin.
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

                // A positive colour page total has the same effect under the label total_color. A
                // value that is already Yes keeps its original origin.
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
                // Print and copy totals become the mono plus colour sums only when they are not
                // already set. Example: 300 mono and 120 colour prints give TotalPrint 420.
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
            // PARTS INFORMATION
            if (task == Task.Parts || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");
                }
                // Passes the description, maximum and level column prefixes, the same three that
                // GetSupply labels desc, max and cur. GetPartsInformation writes its results into
                // printerinfo.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
                }
            }

            // SUPPLIES
            if (task == Task.Supply || task == Task.Full)
            {
                // Serialised only when the supply JSON reports has_supplies; otherwise XmlSupplies
                // keeps whatever value it had before.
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
        /// For each of the four colours, chooses which supply row to read by testing up to four
        /// text values with the SupplyPart colour checks. It then computes percentages through
        /// GetSupplyLevelRiso and finally maps all keyword-matched supplies into jsonSupplyRoot.
        /// Black is always computed; cyan, magenta and yellow are computed only when ColorSupport
        /// is already Yes.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");
            }
            // Set when the first text value is empty. Only in that mode do the other three empty
            // values fall back to the description rows.
            var XJet = false;
            String tonerLocationOid0 = "1.3.6.1.2.1.43.11.1.1.6.1.1", tonerLocationOid1 = "1.3.6.1.2.1.43.11.1.1.6.1.2", tonerLocationOid2 = "1.3.6.1.2.1.43.11.1.1.6.1.3", tonerLocationOid3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            String maxTonerPext = "1.3.6.1.2.1.43.12.1.1.4.1.1", maxTonerExp = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            String curTonerPext = "1.3.6.1.2.1.43.12.1.1.4.1.3", curTonerExp = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            // Toner level oids Black
            String blackCurOid = "";
            String blackMaxOid = "";
            // Toner level oids Cyan
            String cyanCurOid = "";
            String cyanMaxOid = "";
            // Toner level oids Magenta
            String magentaCurOid = "";
            String magentaMaxOid = "";
            // Toner level oids Yellow
            String yellowCurOid = "";
            String yellowMaxOid = "";
            // Four text values indexed 1 to 4. Whatever their names suggest, each one only decides
            // which supply row a colour maps to.
            String maxString = api.GetOid(maxTonerPext);
            String maxExpString = api.GetOid(maxTonerExp);
            String curString = api.GetOid(curTonerPext);
            String curExpString = api.GetOid(curTonerExp);
            // The fallback for the first value is unconditional, and it enables the fallbacks for
            // the other three. If maxString has text but maxExpString is empty, maxExpString stays
            // empty.
            if (maxString == "")
            {
                maxString = api.GetOid(tonerLocationOid0);
                XJet = true;
            }
            if (maxExpString == "")
            {
                if (XJet)
                {
                    maxExpString = api.GetOid(tonerLocationOid1);
                }
            }
            if (curString == "")
            {
                if (XJet)
                {
                    curString = api.GetOid(tonerLocationOid2);
                }
            }
            if (curExpString == "")
            {
                if (XJet)
                {
                    curExpString = api.GetOid(tonerLocationOid3);
                }
            }

            // BLACK TONER CHECK    
            if (SupplyPart.BlackCheck(maxString))
            {
                // Text 1 maps each matching colour to row 1 of the max (.8) and level (.9)
                // columns. The four texts are tested in order 1 to 4, and a later match overwrites
                // an earlier one: if texts 1 and 3 both pass CyanCheck, cyan uses row 3. One text
                // may pass several colour checks, which gives those colours the same row.
                blackCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                blackMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // CYAN TONER CHECK
            if (SupplyPart.CyanCheck(maxString))
            {
                cyanCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cyanMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // MAGENTA TONER CHECK
            if (SupplyPart.MagentaCheck(maxString))
            {
                magentaCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                magentaMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // YELLOW TONER CHECK
            if (SupplyPart.YellowCheck(maxString))
            {
                yellowCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                yellowMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // BLACK TONER CHECK    
            if (SupplyPart.BlackCheck(maxExpString))
            {
                // Text 2 maps matching colours to row 2 and overrides any row-1 choice made above.
                blackCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                blackMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            // CYAN TONER CHECK
            if (SupplyPart.CyanCheck(maxExpString))
            {
                cyanCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cyanMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            // MAGENTA TONER CHECK
            if (SupplyPart.MagentaCheck(maxExpString))
            {
                magentaCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                magentaMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            // YELLOW TONER CHECK
            if (SupplyPart.YellowCheck(maxExpString))
            {
                yellowCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                yellowMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            // BLACK TONER CHECK    
            if (SupplyPart.BlackCheck(curString))
            {
                // Text 3 maps matching colours to row 3.
                blackCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                blackMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            // CYAN TONER CHECK
            if (SupplyPart.CyanCheck(curString))
            {
                cyanCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cyanMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            // MAGENTA TONER CHECK
            if (SupplyPart.MagentaCheck(curString))
            {
                magentaCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                magentaMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            // YELLOW TONER CHECK
            if (SupplyPart.YellowCheck(curString))
            {
                yellowCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                yellowMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            // BLACK TONER CHECK    
            if (SupplyPart.BlackCheck(curExpString))
            {
                // Text 4 maps matching colours to row 4, and this is the final override.
                blackCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                blackMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            // CYAN TONER CHECK
            if (SupplyPart.CyanCheck(curExpString))
            {
                cyanCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cyanMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            // MAGENTA TONER CHECK
            if (SupplyPart.MagentaCheck(curExpString))
            {
                magentaCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                magentaMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            // YELLOW TONER CHECK
            if (SupplyPart.YellowCheck(curExpString))
            {
                yellowCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                yellowMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            // Black fallback: when no text passed BlackCheck and text 1 contains TONER in any
            // letter case, black uses row 1. In XJet mode, text 1 is the row-1 description.
            if (blackCurOid == "" && blackMaxOid == "" && maxString.ToUpper().Contains("TONER"))
            {
                blackCurOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                blackMaxOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // Get Toner Level percentages
            printerinfo.Black.value = GetSupplyLevelRiso(api, blackCurOid, blackMaxOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            // The Cur variable is passed in the maxOid position and the Max variable in the curOid
            // position, so the row's .8 value becomes the divisor and its .9 value the numerator.
            // The origin, recorded as level OID then max OID, is set only when the result is zero
            // or more.
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(blackMaxOid + "/" + blackCurOid);
            }
            // Colour rows are read only when ColorSupport is exactly "Yes"; otherwise Cyan,
            // Magenta and Yellow keep their previous values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelRiso(api, cyanCurOid, cyanMaxOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(cyanMaxOid + "/" + cyanCurOid);
                }
                printerinfo.Magenta.value = GetSupplyLevelRiso(api, magentaCurOid, magentaMaxOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(magentaMaxOid + "/" + magentaCurOid);
                }
                printerinfo.Yellow.value = GetSupplyLevelRiso(api, yellowCurOid, yellowMaxOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(yellowMaxOid + "/" + yellowCurOid);
                }
            }

            // Independently of the row choice above, the parser scans the whole description, max
            // and level columns by keyword, and the eight trailing arguments are null.
            var supplyParser = new SuppliesParser(TTrace, api);
            List<SupplyItem> supplies = supplyParser.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6",// desc
                "1.3.6.1.2.1.43.11.1.1.8", // max
                "1.3.6.1.2.1.43.11.1.1.9", // cur
                null, null, null, null, null, null, null, null);
            var supModel = new SuppliesMapper();
            // Adds the mapped supplies to the same jsonSupplyRoot that GetSupplyLevelRiso has
            // already filled with toner levels.
            supModel.MapToJsonSupply(supplies, jsonSupplyRoot);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
            }
        }
        /// <summary>
        /// Returns a toner percentage from two numeric reads, with maxOid as the divisor and curOid
        /// as the numerator. It returns defaultValue when the device stops responding, when the max
        /// is zero or less, or when the level or result is negative. When the max exceeds 100 it
        /// also records the raw figures in jsonSupplyRoot, but only for the four lowercase
        /// tonerType names.
        /// </summary>
        private int GetSupplyLevelRiso(IApi api, String maxOid, String curOid, String model, int defaultValue, String tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelRiso"}] - [{"Start"}]");
            }
            // Reset so that a status left over from an earlier call cannot trigger the
            // NotResponding exits.
            snmpStatus = SnmpStatus.None;
            int ev = defaultValue;
            int maxLevel = 0, curLevel = 0;
            // A result equal to defaultValue is treated as a possible failed read and fetched once
            // more, so a device whose real value equals the default is read twice.
            maxLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (maxLevel == defaultValue)
            {
                maxLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Only the status of the last read is checked. A non-responding device returns
            // defaultValue without the level ever being read.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelRiso"}] - [{"End 1"}]");
                }
                return ev;
            }
            if (maxLevel > 0)          // if max is <= 0 it cannot be calculated
            {
                // The level uses the same retry rule: one more read when the value equals
                // defaultValue.
                curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (curLevel == defaultValue)
                {
                    curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelRiso"}] - [{"End 2"}]");
                    }
                    // The max was valid but the level read ended with NotResponding, so the
                    // default is returned and no JSON record is made.
                    return ev;
                }
                // Integer percentage, truncated: max 1000 and level 375 give 37. No upper clamp is
                // applied, so level 300 over max 200 gives 150. The product 100 * curLevel is
                // computed in int and stays exact only for levels up to 21,474,836.
                ev = 100 * curLevel / maxLevel;
                // A negative level or result falls back to defaultValue and skips the JSON record.
                if (ev < 0 || curLevel < 0)
                {
                    ev = defaultValue;
                }
                else
                {
                    // Raw figures are recorded only when the max exceeds 100. Max 100 with level
                    // 40 returns 40 but adds no entry. The values are passed as strings.
                    if (maxLevel > 100)
                    {
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(maxLevel + "", curLevel + "", ev + "");
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(maxLevel + "", curLevel + "", ev + "");
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(maxLevel + "", curLevel + "", ev + "");
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(maxLevel + "", curLevel + "", ev + "");
                        }
                    }
                }

                // A result of exactly 100 triggers a full second measurement whose result replaces
                // the first. Unlike the first pass, no NotResponding check is made here, and a max
                // of zero or less now yields defaultValue.
                if (ev == 100)
                {
                    // twice because first snmp get might fail due to snmp issue
                    maxLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (maxLevel == defaultValue)
                    {
                        maxLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (maxLevel > 0)          // if max is <= 0 it cannot be calculated
                    {
                        curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (curLevel == defaultValue)
                        {
                            curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        // Same arithmetic as the first pass. A repeated result of exactly 100 is
                        // returned without a third attempt.
                        ev = 100 * curLevel / maxLevel;
                        if (ev < 0 || curLevel < 0)
                        {
                            ev = defaultValue;
                        }
                        else
                        {
                            // A valid second measurement is recorded in jsonSupplyRoot again for
                            // the same toner type when its max exceeds 100.
                            if (maxLevel > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(maxLevel + "", curLevel + "", ev + "");
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(maxLevel + "", curLevel + "", ev + "");
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(maxLevel + "", curLevel + "", ev + "");
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(maxLevel + "", curLevel + "", ev + "");
                                }
                            }
                        }
                    }
                    else
                    {
                        // A second max of zero or less discards the first result and returns the
                        // default.
                        ev = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when the first max read, after its retry, is zero or less; nothing is
                // recorded in jsonSupplyRoot.
                ev = defaultValue; // Missing part
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelRiso"}] - [{"End"}]");
            }
            return ev;
        }
        private void DefineDeviceParameters(IApi api, AuditInfo printerInfo)
        {
        }
        /// <summary>
        /// Reads a single vendor counter with default 0, maps 1 to "A" and 2 to "B", and records
        /// the SNMP origin for those two values. Any other value, including the 0 returned by a
        /// failed read, gives "A" with a static origin and returns early, so the SNMP origin is not
        /// set. Parse relies on "B" to double the large-format counts.
        /// </summary>
        private void SetRisoType(IApi api, AuditInfo printerInfo)
        {
            String risoTypeStr = "1.3.6.1.4.1.24807.1.2.2.3.3.0";
            Int32 risoType = api.GetOidNumber(risoTypeStr, 0);
            switch (risoType)
            {
                case 1:
                    printerInfo.RisoType.value = "A";
                    break;
                case 2:
                    printerInfo.RisoType.value = "B";
                    break;
                default:
                    printerInfo.RisoType.value = "A"; // Default in this case
                    printerInfo.RisoType.origin = Origin.SetStaticOrigin();
                    return;
            }
            // Reached only when the counter was 1 or 2.
            printerInfo.RisoType.origin = Origin.SetSnmpOrigin(risoTypeStr);
        }
    }
}
