/*
 * Gathers identity, status, counter and supply data for devices accepted by IsHandler into an
 * AuditInfo record. Most of it is read over SNMP through IApi, and a few models are read from
 * device web pages. Parse runs one fixed sequence in which the Task decides which blocks execute:
 * Discovery stops once the manufacturer is set, and Meters, Supply, Alert, Parts and Full each
 * turn on their own blocks. For most models the counter OIDs are found at run time by walking a
 * vendor label column and mapping each recognised label onto a sibling value column; other models
 * use fixed OID sets, and per-model rules adjust the derived totals afterwards. Supply levels pass
 * through GetSupply, GetSupplyMethod1 and GetSupplyLevelSharp into printerinfo and into the
 * jsonSupplyRoot field, which Parse serialises near its end, so GetSupply has to run before that.
 * The snmpStatus field is shared scratch state for the reads that report a status.
 */
using CSnmp;
using System;
using System.Collections.Generic;
using System.IO;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Handler with a constant Priority and a Name taken from the runtime type. An instance keeps
    /// the trace settings, the index printed in log lines, the last SNMP status and the supply JSON
    /// built during Parse, so concurrent Parse calls on one instance would share all of that state.
    /// </summary>
    public class Sharp
    {
        /// <summary>
        /// Sink for every trace line. Each log call checks withFullTrace first, so TTrace is only
        /// dereferenced when that flag is true. The exception is GetSupply, which always hands
        /// TTrace to the SuppliesParser constructor.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Turns on the INFO and ERROR trace lines. In Parse and GetSharp it also turns on dumps of
        /// each fetched HTML page to a file under pathLogFiles.
        /// </summary>
        public bool withFullTrace;

        /// <summary>
        /// Constant 700 for every instance; this class never reads it, so how it ranks against
        /// other handlers is decided by whoever compares the values.
        /// </summary>
        public int Priority
        {
            get { return 700; }
        }

        /// <summary>
        /// Upper-cased runtime type name: SHARP for this class, or the upper-cased subclass name
        /// when called on a derived type.
        /// </summary>
        public string Name
        {
            get { return GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// Folder for the HTML dumps: the executing assembly's directory with any trailing
        /// backslash trimmed, plus \Traces. An assembly in C:\ gives C:\Traces, and one in C:\App
        /// gives C:\App\Traces. Nothing in this class creates the folder, and File.WriteAllText
        /// throws DirectoryNotFoundException when the folder is missing.
        /// </summary>
        private string pathLogFiles = string.Concat(
            Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\'),
            "\\Traces");

        /// <summary>
        /// Printed as the first bracketed field of every trace line; it stays -1 until the caller
        /// assigns it, and no code here reads it for anything else.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// Target of the GetOidNumber overloads that have an out parameter. GetSupplyLevelSharp
        /// inspects it for NotResponding, and Parse resets it to None before the supply step and
        /// the engine-count reads.
        /// </summary>
        private Snmp.SnmpStatus snmpStatus = Snmp.SnmpStatus.None;
        /// <summary>
        /// Second bracketed field of every trace line. Devices detected as SAGEM are still logged
        /// under this same tag, because Parse changes only printerinfo and the brand token.
        /// </summary>
        private string logManufacturer = "Sharp";
        /// <summary>
        /// Supply JSON for the device. GetSupplyLevelSharp writes into it when a capacity exceeds
        /// 100, GetSharpCartridgeInfo may replace the whole object, and SuppliesMapper adds items
        /// to it. Parse turns it into XmlSupplies near its end. It is created with the instance,
        /// and Parse does not recreate it.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Accepts a device when the vendor text starts with SHARP in any letter case, or when obj
        /// starts with the 1.3.6.1.4.1.2385. subtree. A vendor of the form MFG:Sharp;... (any case)
        /// is first rewritten to Sharp so that it passes the same test; for example
        /// MFG:SHARP;CMD:PCL becomes Sharp and returns true. Both arguments must be non-null,
        /// because ToUpper and StartsWith are called on them directly.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            // Without this rewrite, a vendor string beginning with MFG would fail the SHARP prefix
            // test below. The rewrite affects only the local parameter, not the caller's string.
            if (Vendor.ToUpper().StartsWith("MFG:Sharp;".ToUpper()))
            {
                Vendor = "Sharp";
            }
            return (
                Vendor.ToUpper().StartsWith("SHARP".ToUpper()) ||
                obj.StartsWith("1.3.6.1.4.1.2385."));
        }

        /// <summary>
        /// Fills printerinfo for one device. Identity fields are read for every task except
        /// Discovery. The later blocks are gated by task: colour support for Meters, Supply and
        /// Full; alerts for Alert and Full; supplies for Supply and Full; counters and derived
        /// totals for Meters and Full; parts for Parts and Full. The engine count is read for every
        /// non-Discovery task because later meter rules depend on it. Several blocks overwrite
        /// totals that earlier blocks set, so moving a block changes the results.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                // Trace lines share the layout [ipIndex] - [logManufacturer] - [step], followed by
                // any values. Most steps log once before their read and once after it, the second
                // time with the value obtained.
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
            }

            Task task = itask;
            // Becomes true only when sysDescr starts with SAGEM; the alert block later uses it to
            // try a second front-panel OID.
            bool blnSagem = false;
            // Evaluated once here and reused to pick alternate OIDs for the printer name, install
            // date, engine count and duplex count. GetSharpCartridgeInfo calls the same detector
            // again on its own.
            bool asLexmark = ManufacturerDetector.HasLexmarkFirmware(api);
            // Brand token passed to the model and serial helpers. The serial-number step also
            // searches for it inside the returned serial.
            string sharpOrSagem = "SHARP";
            // The manufacturer is set before any model read. The empty-manufacturer test after
            // GetPrinterModel can therefore only succeed if that helper clears the field.
            printerinfo.PrinterManufacturer.value = "Sharp";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Sharp";
            // sysDescr from MIB-II (1.3.6.1.2.1.1.1.0) with newlines flattened to spaces. GetOid
            // must return a string here, since Replace is called without a null check.
            string sysDescr = api.GetOid("1.3.6.1.2.1.1.1.0").Replace("\n", " ");
            // Case-insensitive prefix test. A sysDescr beginning with sagem switches the
            // manufacturer, the identification function and the brand token to the SAGEM values,
            // while logManufacturer stays unchanged.
            if (sysDescr.ToUpper().StartsWith("SAGEM"))
            {
                sharpOrSagem = "SAGEM";
                printerinfo.PrinterManufacturer.value = "Sagem";
                printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
                printerinfo.IdentificationFunction = "Sagem";
                blnSagem = true;
            }
            // Discovery needs only the manufacturer, so it returns here before any further SNMP
            // reads.
            if (task == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));
                }
                return;
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model"));
            }
            // hrDeviceDescr for row 1 of the Host Resources device table. GetPrinterModel writes
            // the model into printerinfo rather than returning it.
            string model = "1.3.6.1.2.1.25.3.2.1.3.1";
            api.GetPrinterModel(model, "", printerinfo, Convert.ToString(sharpOrSagem));

            // Parse stops with identity data only when both the manufacturer and the model are
            // empty; if either one is present, the full sequence continues.
            if ((printerinfo.PrinterManufacturer.value.Length == 0) && (printerinfo.PrinterModel.value.Length == 0))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                }
                return;
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
            }
            // prtGeneralSerialNumber from the Printer MIB, row 1. The same arguments are used for
            // every serial read below.
            string snAddress = "1.3.6.1.2.1.43.5.1.1.17.1";
            string blank = "";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(snAddress, blank, Convert.ToString(sharpOrSagem));
            // An empty serial is read a second time before it is accepted.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(snAddress, blank, Convert.ToString(sharpOrSagem));

            }
            // When the serial contains the brand token (SHARP or SAGEM, any case), it is fetched
            // again, and once more if that refetch comes back empty. The value from the last call
            // is the one kept.
            if (printerinfo.PrinterSerialNumber.value.Length > 0)
            {
                if (printerinfo.PrinterSerialNumber.value.ToUpper().Contains(sharpOrSagem))
                {
                    printerinfo.PrinterSerialNumber = api.GetSerialNumber(snAddress, blank, Convert.ToString(sharpOrSagem));

                    if (printerinfo.PrinterSerialNumber.value.Length == 0)
                    {

                        printerinfo.PrinterSerialNumber = api.GetSerialNumber(snAddress, blank, Convert.ToString(sharpOrSagem));

                    }
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));
            }
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
            }
            // Default name OID under the vendor subtree. Two model families replace it below; if
            // both overrides matched, the DX-B check runs second and would win.
            string nameAddress = "1.3.6.1.4.1.2385.2.1.3.2.1.4.13501.1301.1";
            // MX-B467F and MX-B467P units for which HasLexmarkFirmware is true read sysName
            // (1.3.6.1.2.1.1.5.0) instead.
            if (asLexmark && ModelMatcher.ModelStartsWith(printerinfo, "MX-B467F", "MX-B467P"))
            {
                nameAddress = "1.3.6.1.2.1.1.5.0";

            }
            // DX-B351 and DX-B352 read the name from their own OID. This test uses StartsWith on
            // the upper-cased model, not ModelMatcher.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B351".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B352".ToUpper()))
            {
                nameAddress = "1.3.6.1.4.1.40093.1.1.1.5";
            }
            printerinfo.PrinterName = api.GetPrinterName(nameAddress, "", "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            }
            // install date
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
            }
            // Left empty unless the device has HasLexmarkFirmware and also answers the exact OID
            // below. ExistExactOid is checked before that OID is used.
            string installDateAddress = "";

            if (asLexmark && api.ExistExactOid("1.3.6.1.4.1.641.6.2.3.1.7.1"))
            {
                installDateAddress = "1.3.6.1.4.1.641.6.2.3.1.7.1";
            }
            // GetInstallDate writes into printerinfo itself, so its result is not assigned here.
            api.GetInstallDate(installDateAddress, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
            }
            string modelnumberAddress = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(modelnumberAddress);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
            }
            // Default firmware source in the Printer MIB, row 1.1; DX-B351 and DX-B352 read a
            // vendor OID instead.
            string ffAddress = "1.3.6.1.2.1.43.15.1.1.6.1.1";
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B351") ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B352"))
            {
                ffAddress = "1.3.6.1.4.1.40093.6.1.7";
            }
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(ffAddress, "", "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
            }
            // sysLocation from MIB-II.
            string locationAddress = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(locationAddress, "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
            }
            // The contact is queried from sysContact only when an earlier step has not already
            // filled it.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
                }
                string contactAddress = "1.3.6.1.2.1.1.4.0";
                string blank3 = "";
                printerinfo.PrinterContact = api.GetPrinterContact(contactAddress, blank3);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
            }
            // Network support is set as a static Yes.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            // Runs before the laser and colour blocks, which query SNMP only when their field is
            // still empty, so a value set here wins over a device read.
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]",
                ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            }
            // When laser support is not yet known, it is derived by GetLaserSupport from the
            // Printer MIB marker technology of marker 1 (43.10.2.1.2) and the types of supplies 1
            // and 2 (43.11.1.1.5.1.1 and .2).
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
                }
                string device = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string marker = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string supply = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(device, marker, supply, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
                }
            }
            else
            {
                if (withFullTrace)
                {
                    // Only logs a value that was already set, here or by an earlier stage.
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));
            }
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            }
            // Colour support is resolved before supplies and counters. GetSupply reads the cyan,
            // magenta and yellow levels only when ColorSupport is Yes, and so does the fixed-OID
            // meters branch for colour print and copy counts.
            if ((task == Task.Meters) || (task == Task.Supply) || (task == Task.Full))
            {
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
                    }
                    // Uses the marker process colorants of marker 1 (43.10.2.1.6) and the type of
                    // supply 2.
                    string device = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string supply = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(device, supply, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value));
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
            // Alert text comes from the Printer MIB alert description row, and front-panel text
            // from the console display buffer row. The JSON alert string is built separately by
            // PrintMibAlertParser.
            if ((task == Task.Alert) || (task == Task.Full))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
                }
                string alertAddress = "1.3.6.1.2.1.43.18.1.1.8.1";
                string frontPanelAddress = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(alertAddress, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(frontPanelAddress, null);
                // Devices detected as SAGEM whose display buffer read is empty get a second
                // front-panel read from another Printer MIB OID.
                if (blnSagem && string.IsNullOrEmpty(printerinfo.FrontPanel.value))
                {
                    frontPanelAddress = "1.3.6.1.2.1.43.17.6.1.5.1.1";
                    printerinfo.FrontPanel = api.GetPrinterFrontPanel(frontPanelAddress, null);
                }
                // JsonAlerts is filled from the parser whether or not Alert or FrontPanel text was
                // found.
                PrintMibAlertParser alertParser = new PrintMibAlertParser(api);
                string jsonString = alertParser.BuildJsonAlertString(api, null);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts",jsonString));
                }
                printerinfo.JsonAlerts = jsonString;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                }
            }
            if ((task == Task.Supply) || (task == Task.Full))
            {
                // Reset so that a NotResponding left by an earlier read does not carry into the
                // supply step.
                snmpStatus = Snmp.SnmpStatus.None;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
                }
                GetSupply(api, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]",
                    ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount"));
            }
            // Engine count fallback chain: engineCountAddress first, then engineToneck. By default
            // engineToneck is the Printer MIB marker life count for marker 1, unless a model
            // override below replaces it.
            string engineCountAddress = "";
            string engineToneck = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            // DX-B351 and DX-B352 read the engine count from a vendor OID.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B351") ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B352"))
            {
                engineToneck = "1.3.6.1.4.1.40093.1.1.3.12";
            }
            // The inner list is reached either through HasLexmarkFirmware or through an MX-B467P
            // match. As a result, MX-B467P switches OID either way, while MX-C357 and MX-C407
            // switch only when the device has HasLexmarkFirmware.
            if (asLexmark || ModelMatcher.ModelStartsWith(printerinfo, "MX-B467P"))
            {
                string[] modelListForEngineCounter = { "MX-C357", "MX-C407", "MX-B467P" };
                if (ModelMatcher.ModelStartsWith(printerinfo, modelListForEngineCounter))
                {
                    engineToneck = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";

                }

            }
            snmpStatus = Snmp.SnmpStatus.None;
            printerinfo.EngineCount.value = api.GetOidNumber(engineCountAddress, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engineCountAddress);
            // A zero is treated as a failed read and repeated once. The origin stays on
            // engineCountAddress unless the fallback below is taken.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineCountAddress, 0, out snmpStatus);
            }
            // The engineToneck OID takes over, origin included, only when both reads of the first
            // address gave 0; it too is read twice on zero.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineToneck, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engineToneck);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(engineToneck, 0, out snmpStatus);
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
            }
            // Model prefixes whose counters are located by walking the label column. The same list
            // later keeps GetSharp from running for these models.
            string[] sharpModelWithScan = {
                "MX-B350P", "MX-B351P", "MX-B450P", "MX-B451P" , "MX-B355", "MX-B356" , "MX-B382","MX-B401" ,"MX-B427", "MX-B455" , "MX-B456" , "MX-C250",
                "MX-C300", "MX-C301" , "MX-C302" , "MX-C303" , "MX-C304" , "MX-C310", "MX-C311" , "MX-C312" , "MX-C357" , "MX-C380", "MX-C381" ,
                "MX-C380P" , "MX-C400P" , "MX-C407" , "MX-M264" , "MX-M266", "MX-M282" , "MX-M283" , "MX-M314" , "MX-M316", "MX-M350" , "MX-M354" ,
                "MX-M362" , "MX-M363" , "MX-M364", "MX-M453" , "MX-M464" , "MX-M503" , "MX-M623" , "MX-M654", "MX-M754" , "MX-M1054" , "MX-M2630" , "MX-M2651" , "MX-M3050", "MX-M3051" ,
                "MX-M3070" , "MX-M3071" , "MX-M3550", "MX-M3551" , "MX-M3570", "MX-M3571" , "MX-M4050", "MX-M4051" , "MX-M4070", "MX-M4071" , "MX-M5070", "MX-M5071" , "MX-M6070",
                "MX-M6071" , "MX-2010" , "MX-2300" , "MX-2301", "MX-2310" , "MX-2314" , "MX-2600", "MX-2610" , "MX-2614" , "MX-2630", "MX-2640" , "MX-2650" , "MX-2651" , "MX-3050",
                "MX-3051" , "MX-3060" , "MX-3061" , "MX-3070", "MX-3071" , "MX-3100" , "MX-3110" , "MX-3111", "MX-3140" , "MX-3114" , "MX-3500" , "MX-3550" ,
                "MX-3551" , "MX-3560", "MX-3561" , "MX-3570", "MX-3571" , "MX-3610" , "MX-3640" , "MX-4050", "MX-4051" , "MX-4060" , "MX-4061" , "MX-4070",
                "MX-4071" , "MX-4100" , "MX-4101" , "MX-4110", "MX-4111" , "MX-4112" , "MX-4140" , "MX-4141", "MX-4501" , "MX-5000" , "MX-5050" , "MX-5051",
                "MX-507" , "MX-5110" , "MX-5111" , "MX-5112", "MX-5140" , "MX-5141" , "MX-6050" , "MX-6070", "MX-6240" , "MX-6500" , "MX-6580" , "MX-7040",
                "MX-7090" , "MX-7500" , "MX-7580", "MF 9626", "MF 9631", "MX-B707","MX-B467F","MX-B467P"
                ,"BP-55C26", "BP-70"};
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Both start at 0 so that the walked branch below can tell whether the MF 9626 web
                // page has already supplied them; it reads SNMP only while they are still 0.
                printerinfo.TotalOtherMono.value = 0;
                printerinfo.TotalOtherColor.value = 0;


                // MF 9626 units read their other-page counters from /sys_count.html before the
                // SNMP branches. Both values stay 0 unless the table parse below succeeds.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MF 9626"))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Sagem MF 9626", "Start"));
                    }
                    string uri = "/sys_count.html";

                    // Code page 65001 selects UTF-8 decoding of the response.
                    string html = api.GetHTTPURI("", uri, 65001); // Unicode (UTF-8) 
                    if (withFullTrace)
                    {
                        // Dumps the fetched page, or empty text when the response is null, to a
                        // file named with the IP and a timestamp. This runs outside the try
                        // blocks, so a missing Traces folder throws out of Parse.
                        System.IO.File.WriteAllText(pathLogFiles + "\\Sagem-" + printerinfo.Ip.ToString() + "-HTTP-Parse-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", html == null ? "" : html);
                    }
                    // A null or empty page skips parsing and leaves both counters at 0.
                    if (!string.IsNullOrEmpty(html))
                    {
                        if (withFullTrace)
                        {
                            TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Sagem MF 9626", Environment.NewLine + html));
                        }
                        try
                        {
                            try
                            {
                                // The counters sit in the second table with class matrix. The
                                // first match must be past index 0. Cutting at pos + 1 drops that
                                // match's first character, so the next IndexOf finds the second
                                // table instead of the same one.
                                int pos = html.IndexOf("<table class=\"matrix\">");
                                if (pos > 0)
                                {
                                    html = html.Substring(pos + 1);
                                    pos = html.IndexOf("<table class=\"matrix\">");
                                    if (pos > 0)
                                    {
                                        html = html.Substring(pos);
                                        pos = html.IndexOf("</table>");
                                        if (pos > 0)
                                        {
                                            // Keeps the second table up to and including its
                                            // closing tag, then splits it on <tr>. The text before
                                            // the first row tag also counts as a piece, so 20
                                            // pieces means 19 rows.
                                            html = html.Substring(0, pos + "</table>".Length);
                                            string[] htmlLines = html.Split(new string[] { "<tr>" }, StringSplitOptions.None);
                                            int indexMono = -1;
                                            int indexColor = -1;
                                            // Only two layouts are recognised: 20 pieces read rows
                                            // 12 and 13, and 18 pieces read rows 11 and 12. Any
                                            // other count leaves both counters at 0.
                                            if (htmlLines.Length == 20)
                                            {
                                                indexMono = 12;
                                                indexColor = 13;
                                            }
                                            if (htmlLines.Length == 18)
                                            {
                                                indexMono = 11;
                                                indexColor = 12;
                                            }

                                            if (indexMono > -1 && indexColor > -1)
                                            {
                                                // Within each row, the value follows the first plain
                                                // <td> tag. The label cell is written as <td
                                                // class=...>, so it does not match the split string.
                                                string[] htmlLinesMono = htmlLines[indexMono].Split(new string[] { "<td>" }, StringSplitOptions.None);
                                                string[] htmlLinesColor = htmlLines[indexColor].Split(new string[] { "<td>" }, StringSplitOptions.None);
                                                // In the row shown below, piece [1] holds the value
                                                // followed by markup, and the text up to the first <
                                                // parses to 0. If piece [1] has no <, IndexOf
                                                // returns -1 and Substring throws. That, like any
                                                // Int32.Parse failure, falls to the catch, which
                                                // zeroes both counters.
                                                if (htmlLinesMono.Length > 1)
                                                {
                                                    // <tr><th>Total Page Counter 6</th><td class="tool_td">Black/Single Color<td>0<tr>
                                                    printerinfo.TotalOtherMono.value = Int32.Parse(htmlLinesMono[1].Substring(0, htmlLinesMono[1].IndexOf('<')));
                                                    printerinfo.TotalOtherMono.origin = Origin.SetHtmlOrigin(uri);
                                                }
                                                // The colour counter is parsed separately, but an
                                                // exception in the mono parse skips it as well.
                                                if (htmlLinesColor.Length > 1)
                                                {
                                                    printerinfo.TotalOtherColor.value = Int32.Parse(htmlLinesColor[1].Substring(0, htmlLinesColor[1].IndexOf('<')));
                                                    printerinfo.TotalOtherColor.origin = Origin.SetHtmlOrigin(uri);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any parse failure resets both counters, including one that had
                                // already been filled.
                                string message = ex.Message;
                                printerinfo.TotalOtherMono.value = 0;
                                printerinfo.TotalOtherColor.value = 0;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The outer handler applies the same reset.
                            string message = ex.Message;
                            printerinfo.TotalOtherMono.value = 0;
                            printerinfo.TotalOtherColor.value = 0;
                        }
                    }
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Sagem MF 9626", "End"));
                    }
                }
                // Default OID set for models outside sharpModelWithScan. The walked branch clears
                // it, and the model branches in the fixed-OID path overwrite parts of it. An empty
                // string means there is no source for that counter.
                string blackAndWhiteTotalCount = "";
                string singleColorTotalCount = "";
                string fullColorTotalCount = "";
                string twoColorTotalCount = "";
                // The fixed addresses share the prefix 1.3.6.1.4.1.2385.1.1.19.2.1.3, which is the
                // same prefix the label walk maps onto; the suffix selects the counter row.
                string blackAndWhitePrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61";
                string blackAndWhitePlusGrayPrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60";
                string blackAndWhiteFilingPrintCount = "";
                string fullColorPrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.63";
                string fullColorFilingPrintCount = "";
                string blackAndWhiteCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.61";
                string singleColorCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60";
                string blackAndWhitePlusGrayTotalCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.60";
                string fullColorCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.63";
                string twoPlusColorCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.64";
                string onePlusColorCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.80";
                string faxDeviceCoutCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.50";
                string faxDeviceCoutCountBlackAndWhite = "1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51";
                string faxDeviceCoutCountBlackAndWhitePlusGray = "1.3.6.1.4.1.2385.1.1.19.2.1.3.11.4.51";
                string faxDeviceCoutCountPriceed = "1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51";
                string scanBlackAndWhiteCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50";
                string scanColorCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50";
                string scanOnePlusColorCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50";
                string faxSendCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.14.4.51";
                string scanBlackAndWhitePlusGrayCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.11.4.51";
                string scanBlackAndWhitePlusGrayCountError = "1.3.6.1.4.1.2385.1.1.19.2.1.3.11.4.53";
                string scanFullColorCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.51";
                string scanFullColorCountError = "1.3.6.1.4.1.2385.1.1.19.2.1.3.10.4.53";
                string blackAndWhitePriceedPageCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.51";
                string blackAndWhitePriceedPageCountError = "1.3.6.1.4.1.2385.1.1.19.2.1.3.9.4.53";
                // Duplex, other and A3-size counters have no default address; only the label walk
                // or a model branch fills them.
                string duplexCount = "";
                string blackAndWhiteOtherCount = "";
                string fullColorOtherCount = "";
                string largeBlackAndWhitePrintCount = "";
                string largeColorPrintCount = "";
                string largeBlackAndWhiteOtherCount = "";
                string largeColorOtherCount = "";
                string largeBlackAndWhiteCopyCount = "";
                string largeBlackAndWhitePriceedCopyCount = "";
                string largeColorCopyCount = "";
                string largeTwoPlusColorCopyhCount = "";
                string largeBlackAndWhitePlusGrayPriceedPageCount = "";
                string largeBlackAndWhitePlusGrayPrintCount = "";
                string largeColorPriceedCopyCount = "";
                string largeTwoPlusColorPriceedCopyCount = "";
                // Becomes true once any A3-or-above label is found in the walk, and enables the
                // large/normal split after the reads.
                bool bLarge = false;
                // Models in sharpModelWithScan discard the default set and rebuild every address
                // from the labels the device reports.
                if (ModelMatcher.ModelStartsWith(printerinfo, sharpModelWithScan))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", "Start"));
                    }

                    // Clearing the defaults means only labels actually found in the walk supply
                    // addresses; a counter with no matching label is read from an empty address.
                    blackAndWhiteTotalCount = "";
                    singleColorTotalCount = "";
                    fullColorTotalCount = "";
                    twoColorTotalCount = "";
                    blackAndWhitePrintCount = "";
                    blackAndWhitePlusGrayPrintCount = "";
                    blackAndWhiteFilingPrintCount = "";
                    fullColorPrintCount = "";
                    fullColorFilingPrintCount = "";
                    blackAndWhiteCopyCount = "";
                    singleColorCopyCount = "";
                    blackAndWhitePlusGrayTotalCount = "";
                    fullColorCopyCount = "";
                    twoPlusColorCopyCount = "";
                    onePlusColorCopyCount = "";
                    faxDeviceCoutCount = "";
                    faxDeviceCoutCountBlackAndWhite = "";
                    faxDeviceCoutCountBlackAndWhitePlusGray = "";
                    faxDeviceCoutCountPriceed = "";
                    scanBlackAndWhiteCount = "";
                    scanColorCount = "";
                    scanOnePlusColorCount = "";
                    faxSendCount = "";
                    scanBlackAndWhitePlusGrayCount = "";
                    scanBlackAndWhitePlusGrayCountError = "";
                    scanFullColorCount = "";
                    scanFullColorCountError = "";
                    blackAndWhitePriceedPageCount = "";
                    blackAndWhitePriceedPageCountError = "";

                    try
                    {
                        // The walk reads the label column with GetNext, and each label OID becomes
                        // its value OID by replacing this root with prefix. For example, a label
                        // at 1.3.6.1.4.1.2385.1.1.19.2.1.4.1.4.61 gives the value OID
                        // 1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61.
                        string walkAddress = "1.3.6.1.4.1.2385.1.1.19.2.1.4";
                        string prefix = "1.3.6.1.4.1.2385.1.1.19.2.1.3";
                        // The walk builds its own UdpTarget from the printer IP and the api's
                        // port, timeout and retries, and sends each request through api.Request.
                        IpAddress ipaddress = new IpAddress(printerinfo.Ip);
                        UdpTarget target = new UdpTarget((System.Net.IPAddress)ipaddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());



                        Oid rootOid = new Oid(walkAddress);
                        // lastOid starts at the root itself, so the first GetNext returns the
                        // first row under it.
                        Oid lastOid = (Oid)rootOid.Clone();
                        Pdu pdu = new Pdu(PduType.GetNext);
                        while (lastOid != null)
                        {
                            // RequestId is advanced only when it is already nonzero.
                            if (pdu.RequestId != 0)
                            {
                                pdu.RequestId += 1;
                            }
                            pdu.VbList.Clear();
                            pdu.VbList.Add(lastOid);
                            if (withFullTrace)
                            {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", lastOid.ToString()));
                            }
                            // Each GetNext carries exactly one varbind, the last OID seen.
                            SnmpPacket result = api.Request(target, pdu);
                            // The walk ends on no reply, a nonzero error status, a reply without
                            // exactly one varbind, or an end-of-view or no-such value. The
                            // addresses found up to that point are kept.
                            if (result == null)
                            {
                                lastOid = null;
                                break;
                            }
                            if (result.Pdu.ErrorStatus != 0)
                            {
                                lastOid = null;
                                break;
                            }
                            if (result.Pdu.VbList.Count != 1)
                            {
                                lastOid = null;
                                break;
                            }
                            if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                            {
                                lastOid = null;
                                break;
                            }
                            foreach (Vb v in result.Pdu.VbList)
                            {
                                // A returned OID outside the root also ends the walk, since
                                // GetNext has moved past the label column.
                                if (rootOid.IsRootOf(v.Oid))
                                {
                                    string asObj = v.Value.ToString();
                                    // asObj is the label text reported by the device, and asOid is
                                    // the full OID of that label.
                                    string asOid = v.Oid.ToString();

                                    // Each address is taken from the first matching label and
                                    // never replaced, so duplicate labels keep the lowest OID.
                                    // Labels are compared in lower case, and several tests accept
                                    // both the color and colour spellings.
                                    if (blackAndWhitePrintCount == "")
                                    {
                                        if (asObj.ToLower() == "black & white print count".ToLower())
                                        {
                                            blackAndWhitePrintCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (fullColorPrintCount == "")
                                    {
                                        if (asObj.ToLower() == "full color print count".ToLower() ||
                                            asObj.ToLower() == "full colour print count".ToLower())
                                        {
                                            fullColorPrintCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (blackAndWhiteCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "black & white copy count".ToLower())
                                        {
                                            blackAndWhiteCopyCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (fullColorCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "full color copy count".ToLower() ||
                                            asObj.ToLower() == "full colour copy count".ToLower())
                                        {
                                            fullColorCopyCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (twoPlusColorCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "two color copy count".ToLower() ||
                                            asObj.ToLower() == "two colour copy count".ToLower())
                                        {
                                            twoPlusColorCopyCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (singleColorCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "single color copy count".ToLower() ||
                                            asObj.ToLower() == "single colour copy count".ToLower())
                                        {
                                            singleColorCopyCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (blackAndWhiteTotalCount == "")
                                    {
                                        if (asObj.ToLower() == "black & white total count".ToLower())
                                        {
                                            blackAndWhiteTotalCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (fullColorTotalCount == "")
                                    {
                                        if (asObj.ToLower() == "full color total count".ToLower())
                                        {
                                            fullColorTotalCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (twoColorTotalCount == "")
                                    {
                                        if (asObj.ToLower() == "two color total count".ToLower())
                                        {
                                            twoColorTotalCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (singleColorTotalCount == "")
                                    {
                                        if (asObj.ToLower() == "single color total count".ToLower())
                                        {
                                            singleColorTotalCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    // Other counts, document-filing counts and duplex have no
                                    // fixed address in this branch and are found only through
                                    // these labels.
                                    if (blackAndWhiteOtherCount == "")
                                    {
                                        if (asObj.ToLower() == "black & white other count".ToLower())
                                        {
                                            blackAndWhiteOtherCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (fullColorOtherCount == "")
                                    {
                                        if (asObj.ToLower() == "full color other count".ToLower())
                                        {
                                            fullColorOtherCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (blackAndWhiteFilingPrintCount == "")
                                    {
                                        if (asObj.ToLower() == "Black & White Document Filing Print Count".ToLower())
                                        {
                                            blackAndWhiteFilingPrintCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (fullColorFilingPrintCount == "")
                                    {
                                        if (asObj.ToLower() == "Full Color Document Filing Print Count".ToLower() ||
                                            asObj.ToLower() == "Full Colour Document Filing Print Count".ToLower())
                                        {
                                            fullColorFilingPrintCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    // Fax receive is the only label that fills faxDeviceCoutCount
                                    // in the walk; the other fax fallbacks apply only in the
                                    // fixed-OID branch.
                                    if (faxDeviceCoutCount == "")
                                    {
                                        if (asObj.ToLower() == "fax receive".ToLower())
                                        {
                                            faxDeviceCoutCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (scanBlackAndWhiteCount == "")
                                    {
                                        if (asObj.ToLower() == "black & white scanner count".ToLower())
                                        {
                                            scanBlackAndWhiteCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (scanColorCount == "")
                                    {
                                        if (asObj.ToLower() == "full color scanner count".ToLower() ||
                                            asObj.ToLower() == "full colour scanner count".ToLower())
                                        {
                                            scanColorCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (scanOnePlusColorCount == "")
                                    {
                                        if (asObj.ToLower() == "scan to hdd".ToLower())
                                        {
                                            scanOnePlusColorCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    // Both the duplex and the duplexor label map to duplexCount.
                                    if (duplexCount == "")
                                    {
                                        if (asObj.ToLower() == "duplex".ToLower() ||
                                            asObj.ToLower() == "duplexor".ToLower())
                                        {
                                            duplexCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    if (faxSendCount == "")
                                    {
                                        if (asObj.ToLower() == "Fax Send".ToLower())
                                        {
                                            faxSendCount = asOid.Replace(walkAddress, prefix);
                                        }
                                    }
                                    // Each A3-or-above label also sets bLarge, which turns on the
                                    // large/normal split after the reads.
                                    if (largeBlackAndWhitePrintCount == "")
                                    {
                                        if (asObj.ToLower() == "Black & White Print Count (A3 or above)".ToLower())
                                        {
                                            largeBlackAndWhitePrintCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeColorPrintCount == "")
                                    {
                                        if (asObj.ToLower() == "Full Color Print Count (A3 or above)".ToLower())
                                        {
                                            largeColorPrintCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeBlackAndWhiteOtherCount == "")
                                    {
                                        if (asObj.ToLower() == "Black & White Other Count (A3 or above)".ToLower())
                                        {
                                            largeBlackAndWhiteOtherCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeColorOtherCount == "")
                                    {
                                        if (asObj.ToLower() == "Full Color Other Count (A3 or above)".ToLower())
                                        {
                                            largeColorOtherCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeBlackAndWhiteCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "Black & White Copy Count (A3 or above)".ToLower())
                                        {
                                            largeBlackAndWhiteCopyCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeColorCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "Full Color Copy Count (A3 or above)".ToLower())
                                        {
                                            largeColorCopyCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeTwoPlusColorCopyhCount == "")
                                    {
                                        if (asObj.ToLower() == "Two Color Copy Count (A3 or above)".ToLower())
                                        {
                                            largeTwoPlusColorCopyhCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeBlackAndWhitePriceedCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "Single Color Copy Count (A3 or above)".ToLower())
                                        {
                                            largeBlackAndWhitePriceedCopyCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeBlackAndWhitePlusGrayPriceedPageCount == "")
                                    {
                                        if (asObj.ToLower() == "Black & White Total Count (A3 or above)".ToLower())
                                        {
                                            largeBlackAndWhitePlusGrayPriceedPageCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeColorPriceedCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "Full Color Total Count (A3 or above)".ToLower())
                                        {
                                            largeColorPriceedCopyCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeTwoPlusColorPriceedCopyCount == "")
                                    {
                                        if (asObj.ToLower() == "Two Color Total Count (A3 or above)".ToLower())
                                        {
                                            largeTwoPlusColorPriceedCopyCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    if (largeBlackAndWhitePlusGrayPrintCount == "")
                                    {
                                        if (asObj.ToLower() == "Single Color Total Count (A3 or above)".ToLower())
                                        {
                                            largeBlackAndWhitePlusGrayPrintCount = asOid.Replace(walkAddress, prefix);
                                            bLarge = true;
                                        }
                                    }
                                    // The next GetNext continues from this varbind.
                                    lastOid = v.Oid;

                                }
                                else
                                {
                                    lastOid = null;
                                }
                            }
                        }
                        target.Close();
                    }
                    catch (Exception ex)
                    {
                        // Walk failures are only traced; the counters are still read below from
                        // whatever addresses were found.
                        if (withFullTrace)
                        {
                            TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", ex.Message));
                        }
                    }

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", "End"));
                    }

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters query", "Start"));
                    }


                    // Walked totals combine two rows: TotalMono is the black-and-white total plus
                    // the single-colour total, and TotalColor is the full-colour total plus the
                    // two-colour total. For example, 40000 and 250 give TotalMono 40250. A zero
                    // sum is read once more before it is kept.
                    printerinfo.TotalMono.value = api.GetOidNumber(blackAndWhiteTotalCount, 0, out snmpStatus);
                    printerinfo.TotalMono.value += api.GetOidNumber(singleColorTotalCount, 0, out snmpStatus);
                    printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(blackAndWhiteTotalCount, singleColorTotalCount);
                    if (printerinfo.TotalMono.value == 0)
                    {
                        printerinfo.TotalMono.value = api.GetOidNumber(blackAndWhiteTotalCount, 0, out snmpStatus);
                        printerinfo.TotalMono.value += api.GetOidNumber(singleColorTotalCount, 0, out snmpStatus);
                    }
                    printerinfo.TotalColor.value = api.GetOidNumber(fullColorTotalCount, 0, out snmpStatus);
                    printerinfo.TotalColor.value += api.GetOidNumber(twoColorTotalCount, 0, out snmpStatus);
                    printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(fullColorTotalCount, twoColorTotalCount);
                    if (printerinfo.TotalColor.value == 0)
                    {
                        printerinfo.TotalColor.value = api.GetOidNumber(fullColorTotalCount, 0, out snmpStatus);
                        printerinfo.TotalColor.value += api.GetOidNumber(twoColorTotalCount, 0, out snmpStatus);
                    }
                    // Mono prints include document-filing prints, and the origin lists both OIDs.
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(blackAndWhitePrintCount);
                    printerinfo.TotalPrintMono.value += api.GetOidNumber(blackAndWhiteFilingPrintCount);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(blackAndWhitePrintCount, blackAndWhiteFilingPrintCount);
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(blackAndWhitePrintCount);
                        printerinfo.TotalPrintMono.value += api.GetOidNumber(blackAndWhiteFilingPrintCount);
                    }
                    // Colour prints likewise add the full-colour document-filing prints.
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(fullColorPrintCount);
                    printerinfo.TotalPrintColor.value += api.GetOidNumber(fullColorFilingPrintCount);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(fullColorPrintCount, fullColorFilingPrintCount);
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(fullColorPrintCount);
                        printerinfo.TotalPrintColor.value += api.GetOidNumber(fullColorFilingPrintCount);
                    }

                    // Mono copies add single-colour copies, and colour copies below add two-colour
                    // copies; each sum is read once more when it is zero.
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(blackAndWhiteCopyCount);
                    printerinfo.TotalCopyMono.value += api.GetOidNumber(singleColorCopyCount);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(blackAndWhiteCopyCount, singleColorCopyCount);
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(blackAndWhiteCopyCount);
                        printerinfo.TotalCopyMono.value += api.GetOidNumber(singleColorCopyCount);
                    }
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(fullColorCopyCount);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(twoPlusColorCopyCount);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(fullColorCopyCount, twoPlusColorCopyCount);
                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(fullColorCopyCount);
                        printerinfo.TotalCopyColor.value += api.GetOidNumber(twoPlusColorCopyCount);
                    }

                    // Other counts come from SNMP only when the MF 9626 page did not set them; a
                    // zero is read again, and a negative is clamped to 0.
                    if (printerinfo.TotalOtherMono.value == 0)
                    {
                        printerinfo.TotalOtherMono.value = api.GetOidNumber(blackAndWhiteOtherCount);
                        printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(blackAndWhiteOtherCount);

                        if (printerinfo.TotalOtherMono.value == 0)
                        {
                            printerinfo.TotalOtherMono.value = api.GetOidNumber(blackAndWhiteOtherCount);
                        }
                        if (printerinfo.TotalOtherMono.value < 0)
                        {
                            printerinfo.TotalOtherMono.value = 0;
                        }
                    }

                    if (printerinfo.TotalOtherColor.value == 0)
                    {
                        printerinfo.TotalOtherColor.value = api.GetOidNumber(fullColorOtherCount);
                        printerinfo.TotalOtherColor.origin = Origin.SetSnmpOrigin(fullColorOtherCount);
                        if (printerinfo.TotalOtherColor.value == 0)
                        {
                            printerinfo.TotalOtherColor.value = api.GetOidNumber(fullColorOtherCount);
                        }
                        if (printerinfo.TotalOtherColor.value < 0)
                        {
                            printerinfo.TotalOtherColor.value = 0;
                        }
                    }


                    // In this branch the fax count is the fax receive row, and scans are the sum
                    // of the black-and-white, full-colour, scan-to-HDD and fax send rows.
                    printerinfo.TotalFax.value = api.GetOidNumber(faxDeviceCoutCount);
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxDeviceCoutCount);

                    printerinfo.TotalScan.value = api.GetOidNumber(scanBlackAndWhiteCount);
                    printerinfo.TotalScan.value += api.GetOidNumber(scanColorCount);
                    printerinfo.TotalScan.value += api.GetOidNumber(scanOnePlusColorCount);
                    printerinfo.TotalScan.value += api.GetOidNumber(faxSendCount);
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(scanBlackAndWhiteCount, scanColorCount, scanOnePlusColorCount, faxSendCount);

                    // MX-B467F units with HasLexmarkFirmware read duplex from a fixed OID,
                    // overriding any walked duplex label.
                    if (asLexmark && ModelMatcher.ModelStartsWith(printerinfo, "MX-B467F"))
                    {
                        duplexCount = "1.3.6.1.4.1.641.6.4.2.4.1.3.1.2";
                    }

                    // When the duplex count is below the engine count, TotalSimplex = EngineCount
                    // - TotalDuplex, so 10000 and 3000 give 7000. Otherwise TotalDuplex is reset
                    // to 0, and TotalSimplex keeps its earlier value.
                    if (!string.IsNullOrEmpty(duplexCount))
                    {

                        printerinfo.TotalDuplex.value = api.GetOidNumber(duplexCount);
                        printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(duplexCount);
                        if (printerinfo.TotalDuplex.value < printerinfo.EngineCount.value)
                        {
                            printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                        }
                        else
                        {
                            printerinfo.TotalDuplex.value = 0;
                        }
                    }
                    // The A3-or-above counters are read and negatives are clamped to 0. Normal
                    // counts are then the totals minus the large ones: for example, TotalPrintMono
                    // 5000 and PrintMonoLarge 800 give PrintMonoNormal 4200.
                    if (bLarge)
                    {
                        int blackAndWhitePrintCountA3 = api.GetOidNumber(largeBlackAndWhitePrintCount);
                        int fullColorPrintCountA3 = api.GetOidNumber(largeColorPrintCount);
                        int blackAndWhiteCopyCountA3 = api.GetOidNumber(largeBlackAndWhiteCopyCount);
                        int onePlusColorCopyCountA3 = api.GetOidNumber(largeBlackAndWhitePriceedCopyCount);
                        int fullColorCopyCountA3 = api.GetOidNumber(largeColorCopyCount);
                        int twoPlusColorCopyCountA3 = api.GetOidNumber(largeTwoPlusColorCopyhCount);
                        int blackAndWhitePriceedPageCountA3 = api.GetOidNumber(largeBlackAndWhitePlusGrayPriceedPageCount);
                        int onePlusColorPrintCountA3 = api.GetOidNumber(largeBlackAndWhitePlusGrayPrintCount);
                        int fullColorPriceedPageCountA3 = api.GetOidNumber(largeColorPriceedCopyCount);
                        int twoPlusColorPriceedPageCountA3 = api.GetOidNumber(largeTwoPlusColorPriceedCopyCount);
                        int largeTotalOther = api.GetOidNumber(largeBlackAndWhiteOtherCount);
                        int largeFulColorOther = api.GetOidNumber(largeColorOtherCount);

                        // Clamping keeps a negative large count from raising the normal counts
                        // that are derived by subtraction below.
                        if (blackAndWhitePrintCountA3 < 0)
                        {
                            blackAndWhitePrintCountA3 = 0;
                        }
                        if (fullColorPrintCountA3 < 0)
                        {
                            fullColorPrintCountA3 = 0;
                        }
                        if (blackAndWhiteCopyCountA3 < 0)
                        {
                            blackAndWhiteCopyCountA3 = 0;
                        }
                        if (fullColorCopyCountA3 < 0)
                        {
                            fullColorCopyCountA3 = 0;
                        }
                        if (onePlusColorCopyCountA3 < 0)
                        {
                            onePlusColorCopyCountA3 = 0;
                        }
                        if (blackAndWhitePriceedPageCountA3 < 0)
                        {
                            blackAndWhitePriceedPageCountA3 = 0;
                        }
                        if (fullColorPriceedPageCountA3 < 0)
                        {
                            fullColorPriceedPageCountA3 = 0;
                        }
                        if (largeTotalOther < 0)
                        {
                            largeTotalOther = 0;
                        }
                        if (largeFulColorOther < 0)
                        {
                            largeFulColorOther = 0;
                        }
                        if (twoPlusColorCopyCountA3 < 0)
                        {
                            twoPlusColorCopyCountA3 = 0;
                        }
                        if (onePlusColorPrintCountA3 < 0)
                        {
                            onePlusColorPrintCountA3 = 0;
                        }
                        if (twoPlusColorPriceedPageCountA3 < 0)
                        {
                            twoPlusColorPriceedPageCountA3 = 0;
                        }
                        printerinfo.PrintMonoLarge.value = blackAndWhitePrintCountA3;
                        printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(largeBlackAndWhitePrintCount);
                        printerinfo.PrintColorLarge.value = fullColorPrintCountA3;
                        printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(largeColorPrintCount);
                        // LargePrint is filled only while it is 0, so a nonzero value set earlier
                        // in printerinfo is kept; LargeCopy, LargeMono and LargeColor follow the
                        // same rule.
                        if (printerinfo.LargePrint.value == 0)
                        {
                            printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                            printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge-PrintColorLarge");
                        }
                        printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                        printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                        printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;
                        printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");
                        printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                        printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                        // Large mono copies add the single-colour A3 copy row to the
                        // black-and-white one, and large colour copies add full-colour and
                        // two-colour A3 copies.
                        printerinfo.CopyMonoLarge.value = blackAndWhiteCopyCountA3 + onePlusColorCopyCountA3;
                        printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(largeBlackAndWhiteCopyCount, largeBlackAndWhitePriceedCopyCount);
                        printerinfo.CopyColorLarge.value = fullColorCopyCountA3 + twoPlusColorCopyCountA3;
                        printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(largeColorCopyCount, largeTwoPlusColorCopyhCount);
                        if (printerinfo.LargeCopy.value == 0)
                        {
                            printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                            printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");
                        }
                        printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                        printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                        printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value;
                        printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyColorLarge");
                        printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                        printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

                        // LargeMono sums the black-and-white and single-colour A3 totals, and
                        // LargeColor sums the full-colour and two-colour ones. NormalMono and
                        // NormalColor then subtract these from TotalMono and TotalColor.
                        if (printerinfo.LargeMono.value == 0)
                        {
                            printerinfo.LargeMono.value = blackAndWhitePriceedPageCountA3 + onePlusColorPrintCountA3;
                            printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(largeBlackAndWhitePlusGrayPriceedPageCount, largeBlackAndWhitePlusGrayPrintCount);
                        }
                        if (printerinfo.LargeColor.value == 0)
                        {
                            printerinfo.LargeColor.value = fullColorPriceedPageCountA3 + twoPlusColorPriceedPageCountA3;
                            printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(largeColorPriceedCopyCount, largeTwoPlusColorPriceedCopyCount);
                        }
                        // TotalLarge is LargeMono plus LargeColor, and TotalNormal is the sum of
                        // the two normal counts.
                        printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                        printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono-LargeMono");
                        printerinfo.NormalMono.value = printerinfo.TotalMono.value - printerinfo.LargeMono.value;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono-LargeMono");
                        printerinfo.NormalColor.value = printerinfo.TotalColor.value - printerinfo.LargeColor.value;
                        printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor-LargeColor");
                        printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono-NormalColor");
                    }


                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters query", "End"));
                    }
                }
                else
                {
                    // Fixed-OID branch for models outside sharpModelWithScan.
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters query", "Start"));
                    }
                    // Each matching model block overwrites the defaults. The checks are not
                    // exclusive, so a later matching block wins. AR-M201 and MX-M200 are tested
                    // with Contains, so the text may appear anywhere in the model string.
                    if (printerinfo.PrinterModel.value.Contains("AR-M201") || printerinfo.PrinterModel.value.Contains("MX-M200"))
                    {
                        blackAndWhitePrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60";
                        blackAndWhitePlusGrayPrintCount = "";
                        fullColorPrintCount = "";
                        blackAndWhiteCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.3.4.60";
                        singleColorCopyCount = "";
                        blackAndWhitePlusGrayTotalCount = "";
                        fullColorCopyCount = "";
                        twoPlusColorCopyCount = "";
                        onePlusColorCopyCount = "";
                        scanBlackAndWhiteCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50";
                        scanColorCount = "";
                        scanOnePlusColorCount = "";
                        faxSendCount = "";
                        scanBlackAndWhitePlusGrayCount = "";
                        scanBlackAndWhitePlusGrayCountError = "";
                        scanFullColorCount = "";
                        scanFullColorCountError = "";
                        blackAndWhitePriceedPageCount = "";
                        blackAndWhitePriceedPageCountError = "";
                        duplexCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75";
                    }
                    // MX-M350 and MX-M450 add a plus-gray print row, a fax row and three scan rows
                    // to the mono set.
                    if ((printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M350".ToUpper()))
                        || (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M450".ToUpper()))
                        )
                    {
                        blackAndWhitePrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60";
                        blackAndWhitePlusGrayPrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.60";
                        fullColorPrintCount = "";
                        blackAndWhiteCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.4.4.60";
                        singleColorCopyCount = "";
                        blackAndWhitePlusGrayTotalCount = "";
                        fullColorCopyCount = "";
                        twoPlusColorCopyCount = "";
                        onePlusColorCopyCount = "";
                        faxDeviceCoutCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.60";
                        faxDeviceCoutCountBlackAndWhite = "";
                        faxDeviceCoutCountBlackAndWhitePlusGray = "";
                        faxDeviceCoutCountPriceed = "";
                        scanBlackAndWhiteCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50";
                        scanColorCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50";
                        scanOnePlusColorCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.8.4.50";
                        faxSendCount = "";
                        scanBlackAndWhitePlusGrayCount = "";
                        scanBlackAndWhitePlusGrayCountError = "";
                        scanFullColorCount = "";
                        scanFullColorCountError = "";
                        blackAndWhitePriceedPageCount = "";
                        blackAndWhitePriceedPageCountError = "";
                        duplexCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75";
                    }
                    // MX-B201 reads fax from its own row and two scan rows; its mono total and
                    // engine count are recomputed from these counters further down.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-B201".ToUpper()))
                    {
                        blackAndWhitePrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.60";
                        blackAndWhitePlusGrayPrintCount = "";
                        fullColorPrintCount = "";
                        blackAndWhiteCopyCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.3.4.60";
                        singleColorCopyCount = "";
                        blackAndWhitePlusGrayTotalCount = "";
                        fullColorCopyCount = "";
                        twoPlusColorCopyCount = "";
                        onePlusColorCopyCount = "";
                        scanBlackAndWhiteCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.6.4.50";
                        scanColorCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.50";
                        scanOnePlusColorCount = "";
                        faxSendCount = "";
                        scanBlackAndWhitePlusGrayCount = "";
                        scanBlackAndWhitePlusGrayCountError = "";
                        scanFullColorCount = "";
                        scanFullColorCountError = "";
                        blackAndWhitePriceedPageCount = "";
                        blackAndWhitePriceedPageCountError = "";
                        faxDeviceCoutCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.7.4.60";
                        duplexCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.75";
                    }

                    // These prefixes switch black-and-white prints to row 1.4.61 and drop the
                    // plus-gray fallback.
                    string[] lstModelA = { "MX-B467P", "BP-55C26", "BP-70C31", "MX-B557F", "MX-B557P", "MX-B707" };
                    if (ModelMatcher.ModelStartsWith(printerinfo, lstModelA))
                    {
                        blackAndWhitePrintCount = "1.3.6.1.4.1.2385.1.1.19.2.1.3.1.4.61";
                        blackAndWhitePlusGrayPrintCount = "";

                    }


                    if (!string.IsNullOrEmpty(blackAndWhiteTotalCount))
                    {
                        printerinfo.TotalMono.value = api.GetOidNumber(blackAndWhiteTotalCount);
                        printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(blackAndWhiteTotalCount);
                        if (printerinfo.TotalMono.value == 0)
                        {
                            printerinfo.TotalMono.value = api.GetOidNumber(blackAndWhiteTotalCount);
                        }
                    }
                    if (!string.IsNullOrEmpty(fullColorTotalCount))
                    {
                        printerinfo.TotalColor.value = api.GetOidNumber(fullColorTotalCount);
                        printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(fullColorTotalCount);
                        if (printerinfo.TotalColor.value == 0)
                        {
                            printerinfo.TotalColor.value = api.GetOidNumber(fullColorTotalCount);
                        }
                    }
                    // SetTotalPrintMono stores the value and the origin together. When IsMono()
                    // holds, a zero is replaced by the plus-gray print row, if one is defined.
                    printerinfo.SetTotalPrintMono(api.GetOidNumber(blackAndWhitePrintCount), Origin.SetSnmpOrigin(blackAndWhitePrintCount));
                    if (printerinfo.TotalPrintMono.value == 0 && printerinfo.IsMono() && !string.IsNullOrEmpty(blackAndWhitePlusGrayPrintCount))
                    {
                        printerinfo.SetTotalPrintMono(api.GetOidNumber(blackAndWhitePlusGrayPrintCount), Origin.SetSnmpOrigin(blackAndWhitePlusGrayPrintCount));
                    }
                    // Colour print counts are read only when ColorSupport is already Yes; a zero
                    // is read once more.
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(fullColorPrintCount);
                        printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(fullColorPrintCount);
                        if (printerinfo.TotalPrintColor.value == 0)
                        {
                            printerinfo.TotalPrintColor.value = api.GetOidNumber(fullColorPrintCount);
                        }
                    }
                    // Mono copies fall back from black-and-white copies to single-colour copies to
                    // the plus-gray total, each read twice on 0. The origin follows whichever read
                    // is kept.
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(blackAndWhiteCopyCount);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(blackAndWhiteCopyCount);
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(blackAndWhiteCopyCount);
                    }
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(singleColorCopyCount);
                        printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(singleColorCopyCount);
                        if (printerinfo.TotalCopyMono.value == 0)
                        {
                            printerinfo.TotalCopyMono.value = api.GetOidNumber(singleColorCopyCount);
                        }
                    }
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(blackAndWhitePlusGrayTotalCount);
                        printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(blackAndWhitePlusGrayTotalCount);
                        if (printerinfo.TotalCopyMono.value == 0)
                        {
                            printerinfo.TotalCopyMono.value = api.GetOidNumber(blackAndWhitePlusGrayTotalCount);
                        }
                    }
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(fullColorCopyCount);
                        printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(fullColorCopyCount);
                        if (printerinfo.TotalCopyColor.value == 0)
                        {
                            printerinfo.TotalCopyColor.value = api.GetOidNumber(fullColorCopyCount);
                        }
                        // Two-colour and one-colour copies are added only when positive, and each
                        // appends its OID to the existing origin.
                        if (twoPlusColorCopyCount != "")
                        {
                            int val = api.GetOidNumber(twoPlusColorCopyCount);
                            if (val > 0)
                            {
                                printerinfo.TotalCopyColor.value += val;
                                printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, twoPlusColorCopyCount);
                            }
                        }
                        if (onePlusColorCopyCount != "")
                        {
                            int val = api.GetOidNumber(onePlusColorCopyCount);
                            if (val > 0)
                            {
                                printerinfo.TotalCopyColor.value += val;
                                printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, onePlusColorCopyCount);
                            }
                        }
                    }
                    // The fax counter tries four addresses in order until one gives a nonzero
                    // value. A negative final value is cleared, and so is its origin.
                    printerinfo.TotalFax.value = api.GetOidNumber(faxDeviceCoutCount);
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxDeviceCoutCount);
                    if (printerinfo.TotalFax.value == 0)
                    {
                        printerinfo.TotalFax.value = api.GetOidNumber(faxDeviceCoutCountBlackAndWhite);
                        printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxDeviceCoutCountBlackAndWhite);
                    }
                    if (printerinfo.TotalFax.value == 0)
                    {
                        printerinfo.TotalFax.value = api.GetOidNumber(faxDeviceCoutCountBlackAndWhitePlusGray);
                        printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxDeviceCoutCountBlackAndWhitePlusGray);
                    }
                    if (printerinfo.TotalFax.value == 0)
                    {
                        printerinfo.TotalFax.value = api.GetOidNumber(faxDeviceCoutCountPriceed);
                        printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxDeviceCoutCountPriceed);
                    }
                    if (printerinfo.TotalFax.value < 0)
                    {
                        printerinfo.TotalFax.value = 0;
                        printerinfo.TotalFax.origin = Origin.ResetOrigine();
                    }

                    // Scans start as a sum of four rows. If that sum is 0, three further pairs of
                    // rows are tried in order, each pair summed, until one is nonzero.
                    printerinfo.TotalScan.value = api.GetOidNumber(scanBlackAndWhiteCount);
                    printerinfo.TotalScan.value += api.GetOidNumber(scanColorCount);
                    printerinfo.TotalScan.value += api.GetOidNumber(scanOnePlusColorCount);
                    printerinfo.TotalScan.value += api.GetOidNumber(faxSendCount);
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(scanBlackAndWhiteCount, scanColorCount, scanOnePlusColorCount, faxSendCount);
                    if (printerinfo.TotalScan.value == 0)
                    {
                        printerinfo.TotalScan.value = api.GetOidNumber(scanBlackAndWhitePlusGrayCount);
                        printerinfo.TotalScan.value += api.GetOidNumber(scanBlackAndWhitePlusGrayCountError);
                        printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(scanBlackAndWhitePlusGrayCount, scanBlackAndWhitePlusGrayCountError);
                    }
                    if (printerinfo.TotalScan.value == 0)
                    {
                        printerinfo.TotalScan.value = api.GetOidNumber(scanFullColorCount);
                        printerinfo.TotalScan.value += api.GetOidNumber(scanFullColorCountError);
                        printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(scanFullColorCount, scanFullColorCountError);
                    }
                    if (printerinfo.TotalScan.value == 0)
                    {
                        printerinfo.TotalScan.value = api.GetOidNumber(blackAndWhitePriceedPageCount);
                        printerinfo.TotalScan.value += api.GetOidNumber(blackAndWhitePriceedPageCountError);
                        printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(blackAndWhitePriceedPageCount, blackAndWhitePriceedPageCountError);
                    }
                    // For MX-B201, TotalMono and EngineCount are both set to prints + copies +
                    // fax, replacing the engine count read earlier; for example, 1200 + 300 + 50
                    // gives 1550.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-B201".ToUpper()))
                    {
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                        printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                        if (printerinfo.EngineCount.value == 0)
                        {
                            printerinfo.EngineCount.value = printerinfo.TotalMono.value;
                        }
                    }
                    // Duplex is read twice on 0. Simplex is EngineCount - TotalDuplex only when
                    // the engine count is larger; otherwise both keep their values.
                    if (!string.IsNullOrEmpty(duplexCount))
                    {

                        printerinfo.TotalDuplex.value = api.GetOidNumber(duplexCount);
                        printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(duplexCount);
                        if (printerinfo.TotalDuplex.value == 0)
                        {
                            printerinfo.TotalDuplex.value = api.GetOidNumber(duplexCount);
                        }
                        if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                        {
                            printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                        }
                    }
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters query", "End"));
                    }
                }

            }
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // These sums can be replaced by the DX-B35x and list rules below; the later blocks
                // refill them only if they end up 0.
                printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
            }
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // The device type is queried from the Host Resources device table, together with a
                // second table, only when DefineDeviceParameters left it empty.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
                    }
                    string deviceTable = "1.3.6.1.2.1.25.3.2.1";
                    string colorTable = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(deviceTable, colorTable, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                    }
                }
            }
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Models outside the walked list that got no mono print count from SNMP fall back
                // to the machine status page in GetSharp, which also sets the copy and scan
                // counts.
                if (!ModelMatcher.ModelStartsWith(printerinfo, sharpModelWithScan))
                {
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        if (withFullTrace)
                        {
                            TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", "Before"));
                        }
                        GetSharp(api, printerinfo);
                        if (withFullTrace)
                        {
                            TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", "After"));
                        }
                    }
                }
            }
            if ((task == Task.Meters) || (task == Task.Supply) || (task == Task.Full))
            {
                // This block only ever sets Yes. It does so when a cyan, magenta or yellow level
                // above 0 was read (supply tasks only), or when TotalColor is positive.
                if ((task == Task.Supply) || (task == Task.Full))
                {
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Refills TotalPrint and TotalCopy when the sums at the start of this section were
                // 0, for example after GetSharp has set print and copy counts from the web page.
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
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // For DX-B351 and DX-B352, every mono, normal and print total is set to
                // EngineCount.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B351".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("DX-B352".ToUpper()))
                {
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.value = printerinfo.EngineCount.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalPrintMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.PrintMonoNormal.value = printerinfo.EngineCount.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalPrint.value = printerinfo.EngineCount.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                }
                // For these printer-only prefixes, TotalPrint, PrintMonoNormal and NormalPrint
                // copy TotalPrintMono, while NormalMono and TotalNormal copy EngineCount.
                string[] lstModel0 = { "MX-B350P", "MX-B351P", "MX-B450P", "MX-B451P", "MX-B467P", "MX-B468P" };
                if (ModelMatcher.ModelStartsWith(printerinfo, lstModel0))
                {
                    printerinfo.TotalPrint.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");

                    printerinfo.NormalMono.value = printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                }
                // For these models the simplex, duplex and normal fields mirror the totals.
                // NormalMono copies TotalMono before the last step replaces TotalMono with
                // EngineCount, so the two can differ.
                if ((printerinfo.PrinterModel.value.Contains("AR-M201")) ||
                    (printerinfo.PrinterModel.value.Contains("MX-B382")) ||
                    (printerinfo.PrinterModel.value.Contains("MX-B455")) ||
                    (printerinfo.PrinterModel.value.Contains("MX-B456")))
                {
                    printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexNormal.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMonoNormal.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexNormal.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMonoNormal.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                }
                // These mono MFP prefixes copy TotalSimplex and TotalDuplex into the mono simplex
                // and duplex fields.
                if ((printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M200")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M264")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M266")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M282")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M283")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M314")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M316")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M350")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M354")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M362")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M364")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M450")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M453")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M464")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M503")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M623")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M654")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M754")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M1054")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M2630")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M2651")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3050")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3051")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3070")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3071")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3550")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3551")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3570")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M3571")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M4050")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M4051")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M4070")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M4071")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M5070")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M5071")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M6070")) ||
                  (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX-M6071")))
                {
                    printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                }
                // These colour models are tested with case-sensitive StartsWith, and MX-C380 and
                // MX-C381 match except for their P variants. The normal fields equal the totals,
                // and TotalNormal equals EngineCount.
                if ((printerinfo.PrinterModel.value.StartsWith("MX-C310")) ||
                    (printerinfo.PrinterModel.value.StartsWith("MX-C311")) ||
                    (printerinfo.PrinterModel.value.StartsWith("MX-C312")) ||
                    (printerinfo.PrinterModel.value.StartsWith("MX-C357")) ||
                    (printerinfo.PrinterModel.value.StartsWith("MX-C407")) ||
                    ((printerinfo.PrinterModel.value.StartsWith("MX-C380")) && (!printerinfo.PrinterModel.value.StartsWith("MX-C380P"))) ||
                    ((printerinfo.PrinterModel.value.StartsWith("MX-C381")) && (!printerinfo.PrinterModel.value.StartsWith("MX-C381P"))))
                {
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalColor.value = printerinfo.TotalColor.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor");
                }
                // TotalColor becomes colour copies plus colour prints, and TotalMono becomes
                // EngineCount - TotalColor. For 10000 with 2000 + 1500, that gives 3500 and 6500.
                // There is no clamp here, so an engine count below the colour sum gives a negative
                // TotalMono.
                if ((printerinfo.PrinterModel.value.Contains("MX-2300")) ||
                    (printerinfo.PrinterModel.value.Contains("MX-2301")) ||
                    (printerinfo.PrinterModel.value.Contains("MX-2600")))
                {
                    printerinfo.TotalColor.value = printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalCopyColor+TotalPrintColor");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                }
                // For MF 9626, an engine count above colour copies + prints + other is lowered to
                // that sum; otherwise, if it is above copies + prints, it is lowered to that
                // smaller sum. TotalMono is then EngineCount - TotalColor. For 5000 with 1000 +
                // 2000 + 500, EngineCount becomes 3500.
                if ((printerinfo.PrinterModel.value.Contains("MF 9626")))
                {
                    if (printerinfo.EngineCount.value > printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value + printerinfo.TotalOtherColor.value)
                    {
                        printerinfo.EngineCount.value = printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value + printerinfo.TotalOtherColor.value;
                        printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalCopyColor-TotalPrintColor+TotalOtherColor");
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                    else
                    if (printerinfo.EngineCount.value > printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value)
                    {
                        printerinfo.EngineCount.value = printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value;
                        printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalCopyColor-TotalPrintColor");
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }

                }
                // MX-B427 units with HasLexmarkFirmware walk a table in which each row carries a
                // type code in walkAddress, and an oidPriceMode value and an oidPageCount value at
                // the same row index. Only rows with code 2, 16 or 32 and oidPriceMode 5 feed the
                // simplex and duplex figures.
                if (asLexmark && (printerinfo.PrinterModel.value.Contains("MX-B427")))
                {
                    string walkAddress = "1.3.6.1.4.1.641.6.4.2.1.1.2.1";
                    string oidPriceMode = "1.3.6.1.4.1.641.6.4.2.1.1.3.1";
                    string oidPageCount = "1.3.6.1.4.1.641.6.4.2.1.1.4.1";
                    int dSimplex = 0;
                    int dPrintDuplex = 0;
                    int dCopyDuplex = 0;
                    string slPageCountSimple = "";
                    string slPageCountPrintDuplex = "";
                    string slPageCountCopyDuplex = "";
                    try
                    {
                        IpAddress ipaddress = new IpAddress(printerinfo.Ip);
                        UdpTarget target = new UdpTarget((System.Net.IPAddress)ipaddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                        Oid rootOid = new Oid(walkAddress);
                        Oid lastOid = (Oid)rootOid.Clone();
                        Pdu pdu = new Pdu(PduType.GetNext);
                        while (lastOid != null)
                        {
                            if (pdu.RequestId != 0)
                            {
                                pdu.RequestId += 1;
                            }
                            pdu.VbList.Clear();
                            pdu.VbList.Add(lastOid);

                            // The stop rules are the same as in the meters walk: no reply, an
                            // error status, not exactly one varbind, an end marker, or an OID
                            // outside the root.
                            SnmpPacket result = api.Request(target, pdu);
                            if (result == null)
                            {
                                lastOid = null;
                                break;
                            }
                            if (result.Pdu.ErrorStatus != 0)
                            {
                                lastOid = null;
                                break;
                            }
                            if (result.Pdu.VbList.Count != 1)
                            {
                                lastOid = null;
                                break;
                            }
                            if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                            {
                                lastOid = null;
                                break;
                            }
                            foreach (Vb v in result.Pdu.VbList)
                            {
                                if (rootOid.IsRootOf(v.Oid))
                                {
                                    string asValue = v.Value.ToString();
                                    // Each row index is mapped onto the oidPriceMode and
                                    // oidPageCount columns by replacing the walked root, which
                                    // costs two extra GetOidNumber reads per row.
                                    string asOidPriceMode = v.Oid.ToString().Replace(walkAddress, oidPriceMode);
                                    string asOidPageCount = v.Oid.ToString().Replace(walkAddress, oidPageCount);
                                    int iPriceMode = api.GetOidNumber(asOidPriceMode);
                                    int iPageCount = api.GetOidNumber(asOidPageCount);

                                    switch (asValue)
                                    {
                                        case "2":
                                            // Code 2 keeps only the last matching row's count,
                                            // while codes 16 and 32 add up across rows.
                                            if (iPriceMode == 5)
                                            {
                                                dSimplex = iPageCount;
                                                slPageCountSimple = asOidPageCount;
                                            }
                                            break;
                                        case "16":
                                            if (iPriceMode == 5)
                                            {
                                                dPrintDuplex += iPageCount;
                                                slPageCountPrintDuplex = asOidPageCount;
                                            }
                                            break;
                                        case "32":
                                            if (iPriceMode == 5)
                                            {
                                                dCopyDuplex += iPageCount;
                                                slPageCountCopyDuplex = asOidPageCount;
                                            }
                                            break;
                                    }
                                    lastOid = v.Oid;

                                }
                                else
                                {
                                    lastOid = null;
                                }
                            }
                        }
                        target.Close();
                        // With E = EngineCount and S = the code-2 count, TotalSimplex = 2S - E and
                        // TotalDuplex = 2(E - S). For E 1000 and S 800 this gives 600 and 400,
                        // which add back up to E.
                        if (dSimplex > 0)
                        {
                            printerinfo.TotalSimplex.value = dSimplex - (printerinfo.EngineCount.value - dSimplex);
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("(OID(" + slPageCountSimple + ") *2)-EngineCount");
                            printerinfo.TotalDuplex.value = (printerinfo.EngineCount.value - dSimplex) * 2;
                            printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("(EngineCount-OID(" + slPageCountSimple + "))*2");
                        }
                        // Prints use the same formula against TotalPrint, first summing TotalPrint
                        // if it is still 0. With TotalPrint 600 and a code-16 sum of 500,
                        // SimplexPrint is 400 and DuplexPrint is 200.
                        if (dPrintDuplex > 0)
                        {
                            if (printerinfo.TotalPrint.value == 0)
                            {
                                printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                            }
                            printerinfo.SimplexPrint.value = dPrintDuplex - (printerinfo.TotalPrint.value - dPrintDuplex);
                            printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("(OID(" + slPageCountPrintDuplex + ") *2)-TotalPrint");
                            printerinfo.DuplexPrint.value = (printerinfo.TotalPrint.value - dPrintDuplex) * 2;
                            printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("(TotalPrint-OID(" + slPageCountPrintDuplex + "))*2");
                        }
                        // Copies use the same formula with the code-32 sum against TotalCopy.
                        if (dCopyDuplex > 0)
                        {
                            if (printerinfo.TotalCopy.value == 0)
                            {
                                printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                            }
                            printerinfo.SimplexCopy.value = dCopyDuplex - (printerinfo.TotalCopy.value - dCopyDuplex);
                            printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("(2*OID(" + slPageCountCopyDuplex + "))-TotalCopy");
                            printerinfo.DuplexCopy.value = (printerinfo.TotalCopy.value - dCopyDuplex) * 2;
                            printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("(TotalCopy-OID(" + slPageCountCopyDuplex + "))*2");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the walk or the arithmetic is only traced, and the fields
                        // set before it are kept.
                        if (withFullTrace)
                        {
                            TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", ex.Message));
                        }
                    }

                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", "End"));
                    }
                }
                // Final split: a device whose ColorSupport is No and whose TotalMono is 0 takes
                // EngineCount as TotalMono.
                if (printerinfo.ColorSupport.value == "No" && printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                }
                // For colour devices, a missing total is derived from EngineCount. If both totals
                // are 0, TotalColor becomes copies + prints + other colour, and TotalMono becomes
                // EngineCount minus that when positive. If only one total is 0, it becomes
                // EngineCount minus the other, but only when EngineCount is larger.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    if (printerinfo.TotalMono.value == 0 && printerinfo.TotalColor.value == 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value + printerinfo.TotalOtherColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalCopyColor+TotalPrintColor+TotalOtherColor");
                        if (printerinfo.EngineCount.value > printerinfo.TotalColor.value)
                        {
                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }
                    else if (printerinfo.TotalMono.value == 0)
                    {
                        if (printerinfo.EngineCount.value > printerinfo.TotalColor.value)
                        {
                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }
                    else if (printerinfo.TotalColor.value == 0)
                    {
                        if (printerinfo.EngineCount.value > printerinfo.TotalMono.value)
                        {
                            printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                        }
                    }
                }
            }
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Refilled once more, in case a per-model rule above left TotalPrint or TotalCopy
                // at 0.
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
            if ((task == Task.Parts) || (task == Task.Full))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
                }
                // Parts use the Printer MIB supplies description, max-capacity and level columns
                // for device 1.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
                }
            }
            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Model prefixes for which printerinfo.applyCalcArray is set; this handler only
                // sets the flag.
                string[] lstModel = {
                    "MX-B401", "MX-B427", "MX-C300", "MX-C301", "MX-C302", "MX-C303", "MX-C400P" , "MX-M354" , "MX-3050" ,
                    "MX-3051" , "MX-3060" , "MX-3061" , "MX-3070","MX-3071" , "MX-3550" , "MX-3551" , "MX-3560","MX-3561" , "MX-3570",
                    "MX-3571" , "MX-4050","MX-4051" , "MX-4060" , "MX-4061" , "MX-4070" ,"MX-4071" , "MX-5000" , "MX-5050" , "MX-5051" ,
                    "MX-507" , "MX-6050" , "MX-6070" , "MX-6500" , "MX-6580" , "MX-7090" ,"MX-7500" , "MX-7580", "MF 9626","MF 9631"
                };
                if (ModelMatcher.ModelStartsWith(printerinfo, lstModel))
                {
                    printerinfo.applyCalcArray = true;
                }
            }
            if ((task == Task.Supply) || (task == Task.Full))
            {
                // XmlSupplies gets the JSON text only when jsonSupplyRoot reports has_supplies;
                // when it does not, XmlSupplies is left as it was.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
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
        /// Reads twelve coverage counters (low, middle and high, each for mono, full, two and one
        /// colour) from fixed vendor OIDs when the first of them exists. It formats them as a JSON
        /// object tagged with schema_type sharp and schema_version 1.0, and logs that text when
        /// full tracing is on. printerinfo is not modified.
        /// </summary>
        private void GetSharpCoverage(IApi api, AuditInfo printerinfo)
        {
            string sJson = "";

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharpCoverage", "Start"));
            }
            // ExistExactOid on the low-coverage black OID gates every read; without it, sJson
            // stays empty.
            if (api.ExistExactOid("1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.573"))
            {
                /*
                11.19 Counter
                Sharp(MX-5001N)
                Black Low Coverage: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.573
                Full Color Low: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.575
                Two Color Low: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.576
                One Color Low: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.592

                Black Normal Coverage: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.829
                Full Color Normal: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.831
                Two Color Normal Coverage: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.832
                One Color Normal Coverage: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.848

                Black High Coverage: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1085
                Full Color High Coverage: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1087
                Two Color High: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1088
                One Color High: 1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1104*/

                string lowCoverageBlackOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.573";
                // The twelve OIDs differ only in their last index, and each is read once with no
                // retry on zero.
                string lowCoverageFullColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.575";
                string lowCoverageTwoColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.576";
                string lowCoverageOneColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.592";
                string midCoverageBlackOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.829";
                string midCoverageFullColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.831";
                string midCoverageTwoColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.832";
                string midCoverageOneColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.848";
                string hiCoverageBlackOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1085";
                string hiCoverageFullColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1087";
                string hiCoverageTwoColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1088";
                string hiCoverageOneColorOid = "1.3.6.1.4.1.2385.1.1.19.2.1.3.5.4.1104";

                int low_coverage_mono = 0;
                int low_coverage_full_color = 0;
                int low_coverage_two_color = 0;
                int low_coverage_one_color = 0;
                int middle_coverage_mono = 0;
                int middle_coverage_full_color = 0;
                int middle_coverage_two_color = 0;
                int middle_coverage_one_color = 0;
                int high_coverage_mono = 0;
                int high_coverage_full_color = 0;
                int high_coverage_two_color = 0;
                int high_coverage_one_color = 0;

                low_coverage_mono = api.GetOidNumber(lowCoverageBlackOid);
                low_coverage_full_color = api.GetOidNumber(lowCoverageFullColorOid);
                low_coverage_two_color = api.GetOidNumber(lowCoverageTwoColorOid);
                low_coverage_one_color = api.GetOidNumber(lowCoverageOneColorOid);
                middle_coverage_mono = api.GetOidNumber(midCoverageBlackOid);
                middle_coverage_full_color = api.GetOidNumber(midCoverageFullColorOid);
                middle_coverage_two_color = api.GetOidNumber(midCoverageTwoColorOid);
                middle_coverage_one_color = api.GetOidNumber(midCoverageOneColorOid);
                high_coverage_mono = api.GetOidNumber(hiCoverageBlackOid);
                high_coverage_full_color = api.GetOidNumber(hiCoverageFullColorOid);
                high_coverage_two_color = api.GetOidNumber(hiCoverageTwoColorOid);
                high_coverage_one_color = api.GetOidNumber(hiCoverageOneColorOid);

                // The object is built by concatenation: the schema fields, then a nested coverage
                // object holding the twelve values, closed by two braces.
                sJson += "{";
                sJson += JsonHelper.JsonFormat("schema_type", "sharp", true);
                sJson += JsonHelper.JsonFormat("schema_version", "1.0", true);
                sJson += "\"coverage\": {";
                sJson += JsonHelper.JsonFormat("low_coverage_mono", low_coverage_mono, true);
                sJson += JsonHelper.JsonFormat("low_coverage_full_color", low_coverage_full_color, true);
                sJson += JsonHelper.JsonFormat("low_coverage_two_color", low_coverage_two_color, true);
                sJson += JsonHelper.JsonFormat("low_coverage_one_color", low_coverage_one_color, true);
                sJson += JsonHelper.JsonFormat("middle_coverage_mono", middle_coverage_mono, true);
                sJson += JsonHelper.JsonFormat("middle_coverage_full_color", middle_coverage_full_color, true);
                sJson += JsonHelper.JsonFormat("middle_coverage_two_color", middle_coverage_two_color, true);
                sJson += JsonHelper.JsonFormat("middle_coverage_one_color", middle_coverage_one_color, true);
                sJson += JsonHelper.JsonFormat("high_coverage_mono", high_coverage_mono, true);
                sJson += JsonHelper.JsonFormat("high_coverage_full_color", high_coverage_full_color, true);
                sJson += JsonHelper.JsonFormat("high_coverage_two_color", high_coverage_two_color, true);
                sJson += JsonHelper.JsonFormat("high_coverage_one_color", high_coverage_one_color, true);
                sJson += "}";
                sJson += "}";
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "GetSharpCoverage", "End", sJson));
            }
        }
        /// <summary>
        /// Reads the black, cyan, magenta and yellow levels into printerinfo by one of two routes,
        /// then lets GetSharpCartridgeInfo and the generic SuppliesParser and SuppliesMapper add to
        /// jsonSupplyRoot. Listed models, and devices that lack supply 1 but report supply 4 as
        /// Black Toner, walk the supply descriptions in GetSupplyMethod1. All other devices locate
        /// each colour among Printer MIB supplies 1 to 4 by colorant value or description. Cyan,
        /// magenta and yellow are read only when ColorSupport is Yes.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            // Supply description rows 1 to 4 and marker colorant value rows 1 to 4 for device 1 of
            // the Printer MIB.
            string defaultOID = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string checkOID = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string checkOID2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string checkOID3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            string skOID = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string sk1OID = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string sk2OID = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string sk3OID = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            string blackMax = "";
            string cyanMax = "";
            string magentaMax = "";
            string yellowMax = "";
            string blackCure = "";
            string cyanCure = "";
            string magentaCure = "";
            string yellowCure = "";
            int flagVTM = 0;
            //Models that need inverse Price for Cyan Magenta and Yellow
            string[] modelListForPriceInverse = { "MX-B356", "MX-B427", "MX-C357", "MX-C407", "MX-M2651", "MX-M3050", "MX-M3051", "MX-M3070", "MX-M3071", "MX-M3550", "MX-M3551", "MX-M3570", "MX-M3571", "MX-M4050", "MX-M4051", "MX-M4071", "MX-M5071", "MX-M6071", "MX-B467F" };
            // flagVTM set to 1 selects GetSupplyMethod1; it is set either by the model list above
            // or by the description test below.
            if (ModelMatcher.ModelStartsWith(printerinfo, modelListForPriceInverse))
            {
                flagVTM = 1;
            }
            // Devices that have no supply 1 but report supply 4 as Black Toner (any case) are also
            // routed to the walk.
            if ((!api.ExistExactOid(defaultOID)) && api.ExistExactOid(checkOID3))
            {
                string slStr = api.GetOid(checkOID3);
                if (slStr.ToUpper() == "Black Toner".ToUpper())
                {
                    flagVTM = 1;
                }
            }
            if (flagVTM == 1)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyMethod", "Before"));
                }
                GetSupplyMethod1(api, printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyMethod", "After"));
                }
            }
            else
            {
                // Colorant values for slots 1 to 4, each read a second time when the first answer
                // is empty.
                string checkStrRes = api.GetOid(skOID);
                if (checkStrRes == "")
                {
                    checkStrRes = api.GetOid(skOID);
                }
                string checkStrResF = api.GetOid(sk1OID);
                if (checkStrResF == "")
                {
                    checkStrResF = api.GetOid(sk1OID);
                }
                string checkStrResF1 = api.GetOid(sk2OID);
                if (checkStrResF1 == "")
                {
                    checkStrResF1 = api.GetOid(sk2OID);
                }
                string checkStrResF2 = api.GetOid(sk3OID);
                if (checkStrResF2 == "")
                {
                    checkStrResF2 = api.GetOid(sk3OID);
                }

                // Slot 1 falls back to its supply description when its colorant is empty. Slots 2
                // to 4 fall back to their descriptions only when slot 1 is still empty after its
                // own fallback, so a device that answers slot 1 in either form keeps colorant
                // values for the other slots.
                if (checkStrRes == "")
                {
                    checkStrRes = api.GetOid(defaultOID);
                }
                if ((checkStrResF == "") && (checkStrRes == ""))
                {
                    checkStrResF = api.GetOid(checkOID);
                }
                if ((checkStrResF1 == "") && (checkStrRes == ""))
                {
                    checkStrResF1 = api.GetOid(checkOID2);
                }
                if ((checkStrResF2 == "") && (checkStrRes == ""))
                {
                    checkStrResF2 = api.GetOid(checkOID3);
                }

                //Revalidate de skOID

                if (SupplyPart.BlackCheck(checkStrRes)) { blackMax = "1.3.6.1.2.1.43.11.1.1.8.1.1"; blackCure = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }
                // Each slot that passes a colour check (black is on the line above) sets that
                // colour's capacity (.8) and level (.9) OIDs at the slot's index. Later slots
                // override earlier ones, so a colour matched in both slot 1 and slot 3 ends up on
                // slot 3.
                if (SupplyPart.CyanCheck(checkStrRes)) { cyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.1"; cyanCure = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }
                if (SupplyPart.MagentaCheck(checkStrRes)) { magentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.1"; magentaCure = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }
                if (SupplyPart.YellowCheck(checkStrRes)) { yellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.1"; yellowCure = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }

                //Revalidate de sk1OID

                if (SupplyPart.BlackCheck(checkStrResF)) { blackMax = "1.3.6.1.2.1.43.11.1.1.8.1.2"; blackCure = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }
                if (SupplyPart.CyanCheck(checkStrResF)) { cyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.2"; cyanCure = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }
                if (SupplyPart.MagentaCheck(checkStrResF)) { magentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.2"; magentaCure = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }
                if (SupplyPart.YellowCheck(checkStrResF)) { yellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.2"; yellowCure = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }

                //Revalidate de sk2OID
                if (SupplyPart.BlackCheck(checkStrResF1)) { blackMax = "1.3.6.1.2.1.43.11.1.1.8.1.3"; blackCure = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }
                if (SupplyPart.CyanCheck(checkStrResF1)) { cyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.3"; cyanCure = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }
                if (SupplyPart.MagentaCheck(checkStrResF1)) { magentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.3"; magentaCure = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }
                if (SupplyPart.YellowCheck(checkStrResF1)) { yellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.3"; yellowCure = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }

                //Revalidate de sk3OID
                if (SupplyPart.BlackCheck(checkStrResF2)) { blackMax = "1.3.6.1.2.1.43.11.1.1.8.1.4"; blackCure = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }
                if (SupplyPart.CyanCheck(checkStrResF2)) { cyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.4"; cyanCure = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }
                if (SupplyPart.MagentaCheck(checkStrResF2)) { magentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.4"; magentaCure = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }
                if (SupplyPart.YellowCheck(checkStrResF2)) { yellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.4"; yellowCure = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }

                //Backup in case skOID doesn't work
                if ((blackMax == "") && (blackCure == "") && checkStrRes.ToUpper().Contains("TONER")) { blackMax = "1.3.6.1.2.1.43.11.1.1.8.1.1"; blackCure = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }

                // Black is read on every device, falling back to slot 1 when its description
                // contains TONER and no slot matched black. A negative result can only be
                // printerinfo.defaultValue, so the origin is set only for results of 0 or more.
                printerinfo.Black.value = GetSupplyLevelSharp(api, blackMax, blackCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
                if (printerinfo.Black.value >= 0)
                {
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(blackCure + "/" + blackMax);
                }
                // The colour levels follow the same pattern and are read only when ColorSupport is
                // already Yes, so a device first marked colour later in Parse gets no colour
                // levels from this call.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.Cyan.value = GetSupplyLevelSharp(api, cyanMax, cyanCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                    if (printerinfo.Cyan.value >= 0)
                    {
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(cyanCure + "/" + cyanMax);
                    }
                    printerinfo.Magenta.value = GetSupplyLevelSharp(api, magentaMax, magentaCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                    if (printerinfo.Magenta.value >= 0)
                    {
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(magentaCure + "/" + magentaMax);
                    }
                    printerinfo.Yellow.value = GetSupplyLevelSharp(api, yellowMax, yellowCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                    if (printerinfo.Yellow.value >= 0)
                    {
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(yellowCure + "/" + yellowMax);
                    }
                }
            }
            // Runs after the level reads. On HasLexmarkFirmware devices it replaces
            // jsonSupplyRoot, discarding any toner levels GetSupplyLevelSharp stored there. The
            // keyword parser then scans the full supply columns without a device index, and the
            // mapper adds its items to whichever root is current.
            GetSharpCartridgeInfo(api, printerinfo);
            SuppliesParser suppliesParser = new SuppliesParser(TTrace, api);
            List<SupplyItem> listaSuprimentos = suppliesParser.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8",
                "1.3.6.1.2.1.43.11.1.1.9");
            SuppliesMapper suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(listaSuprimentos, jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }

        /// <summary>
        /// When HasLexmarkFirmware is true, delegates cartridge details to a new Lexmark instance
        /// and adopts that instance's JSON supply root in place of this one's; otherwise it only
        /// writes trace lines.
        /// </summary>
        public void GetSharpCartridgeInfo(IApi api, AuditInfo printerinfo)
        {

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharpCartridgeInfo", "Start"));
            }


            // The detector is called again here; because this method and GetSupply are public,
            // they do not depend on Parse's local asLexmark.
            if (ManufacturerDetector.HasLexmarkFirmware(api))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharpCartridgeInfo", "Lexmark detected. Get cartridge info from Lexmark parser."));
                }
                Lexmark lexmark = new Lexmark();
                lexmark.GetLexmarkCartridgeInfo(api, printerinfo);
                // This replaces the object itself, so anything stored in the previous root is no
                // longer reachable through this instance.
                this.jsonSupplyRoot = lexmark.GetJsonSupplyRoot();
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharpCartridgeInfo", "End"));
            }
        }
        /// <summary>
        /// Walks the supply description column from originalOID and, for each colour, keeps the
        /// first description that matches, mapping its OID onto maxOID and valueOID by prefix
        /// replacement. Four model prefixes accept descriptions containing Cartridge; all others
        /// need TONER, in any case. For example, a match at 1.3.6.1.2.1.43.11.1.1.6.1.3 gives
        /// capacity 1.3.6.1.2.1.43.11.1.1.8.1.3 and level 1.3.6.1.2.1.43.11.1.1.9.1.3. Walk errors
        /// are traced, and the colours found so far are still read.
        /// </summary>
        private void GetSupplyMethod1(IApi api, AuditInfo printerinfo, string originalOID, string maxOID, string valueOID)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyMethod", "Start"));
            }
            string blackMax = "";
            string cyanMax = "";
            string magentaMax = "";
            string yellowMax = "";
            string blackCure = "";
            string cyanCure = "";
            string magentaCure = "";
            string yellowCure = "";

            try
            {
                IpAddress ipaddress = new IpAddress(printerinfo.Ip);
                UdpTarget target = new UdpTarget((System.Net.IPAddress)ipaddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                Oid rootOid = new Oid(originalOID);
                Oid lastOid = (Oid)rootOid.Clone();
                Pdu pdu = new Pdu(PduType.GetNext);
                // The stop rules are the same as in the meters walk in Parse: no reply, an error
                // status, not exactly one varbind, an end marker, or an OID outside the root.
                while (lastOid != null)
                {
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }
                    pdu.VbList.Clear();
                    pdu.VbList.Add(lastOid);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyMethod", lastOid.ToString()));
                    }

                    SnmpPacket result = api.Request(target, pdu);
                    if (result == null)
                    {
                        lastOid = null;
                        break;
                    }
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        lastOid = null;
                        break;
                    }
                    if (result.Pdu.VbList.Count != 1)
                    {
                        lastOid = null;
                        break;
                    }
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        lastOid = null;
                        break;
                    }
                    foreach (Vb v in result.Pdu.VbList)
                    {
                        if (rootOid.IsRootOf(v.Oid))
                        {
                            string asObj = v.Value.ToString();
                            string asOid = v.Oid.ToString();
                            string[] modelListForMaxOrientation = { "MX-B427", "MX-C357", "MX-C407" , "MX-B467F"};
                            if (ModelMatcher.ModelStartsWith(printerinfo, modelListForMaxOrientation))
                            {
                                if (asObj.ToUpper().Contains("Cartridge".ToUpper()))
                                {
                                    // The Length test keeps the first match for each colour,
                                    // unlike the slot checks in GetSupply, where the last match
                                    // wins.
                                    if (SupplyPart.BlackCheck(asObj) == true && blackMax.Length == 0)
                                    {
                                        blackMax = asOid.Replace(originalOID, maxOID);
                                        blackCure = asOid.Replace(originalOID, valueOID);
                                    }
                                    if (SupplyPart.MagentaCheck(asObj) == true && magentaMax.Length == 0)
                                    {
                                        magentaMax = asOid.Replace(originalOID, maxOID);
                                        magentaCure = asOid.Replace(originalOID, valueOID);
                                    }
                                    if (SupplyPart.YellowCheck(asObj) == true && yellowMax.Length == 0)
                                    {
                                        yellowMax = asOid.Replace(originalOID, maxOID);
                                        yellowCure = asOid.Replace(originalOID, valueOID);
                                    }
                                    if (SupplyPart.CyanCheck(asObj) == true && cyanMax.Length == 0)
                                    {
                                        cyanMax = asOid.Replace(originalOID, maxOID);
                                        cyanCure = asOid.Replace(originalOID, valueOID);
                                    }
                                }

                            }
                            else
                            {
                                if (asObj.ToUpper().Contains("TONER"))
                                {
                                    if (SupplyPart.BlackCheck(asObj) == true && blackMax.Length == 0)
                                    {
                                        blackMax = asOid.Replace(originalOID, maxOID);
                                        blackCure = asOid.Replace(originalOID, valueOID);
                                    }
                                    if (SupplyPart.MagentaCheck(asObj) == true && magentaMax.Length == 0)
                                    {
                                        magentaMax = asOid.Replace(originalOID, maxOID);
                                        magentaCure = asOid.Replace(originalOID, valueOID);
                                    }
                                    if (SupplyPart.YellowCheck(asObj) == true && yellowMax.Length == 0)
                                    {
                                        yellowMax = asOid.Replace(originalOID, maxOID);
                                        yellowCure = asOid.Replace(originalOID, valueOID);
                                    }
                                    if (SupplyPart.CyanCheck(asObj) == true && cyanMax.Length == 0)
                                    {
                                        cyanMax = asOid.Replace(originalOID, maxOID);
                                        cyanCure = asOid.Replace(originalOID, valueOID);
                                    }
                                }
                            }
                            // The next GetNext continues from this varbind.
                            lastOid = v.Oid;

                        }
                        else
                        {
                            lastOid = null;
                        }
                    }
                }
                target.Close();
            }
            catch (Exception ex)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyMethod", ex.Message));
                }
            }

            // A colour that was never matched keeps empty OIDs, which are still passed to
            // GetSupplyLevelSharp. The origins are set only for non-negative results, as in
            // GetSupply.
            printerinfo.Black.value = GetSupplyLevelSharp(api, blackMax, blackCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(blackCure + "/" + blackMax);
            }
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelSharp(api, cyanMax, cyanCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(cyanCure + "/" + cyanMax);
                }
                printerinfo.Magenta.value = GetSupplyLevelSharp(api, magentaMax, magentaCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(magentaCure + "/" + magentaMax);
                }
                printerinfo.Yellow.value = GetSupplyLevelSharp(api, yellowMax, yellowCure, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(yellowCure + "/" + yellowMax);
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyMethod", "End"));
            }
        }
        /// <summary>
        /// Returns the percentage 100 * level / capacity using integer division, or defaultValue
        /// when SNMP stops responding, when the capacity is 0 or less, or when the level or the
        /// result is negative. For example, capacity 500 and level 125 give 25, and capacity 3 and
        /// level 2 give 66. Capacity 100 with level -3 gives 0, or 5 for MX-3140 models. For
        /// capacities above 100, the capacity, level and percentage are also stored in
        /// jsonSupplyRoot under tonerType.
        /// </summary>
        private int GetSupplyLevelSharp(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSharp", "Start"));
            }
            snmpStatus = Snmp.SnmpStatus.None;
            // retorno starts at defaultValue, so the early NotResponding returns hand that value
            // back.
            int retorno = defaultValue;
            int maximo = 0;
            int actual = 0;
            maximo = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            // A capacity equal to defaultValue is treated as a failed read and repeated once;
            // snmpStatus then reflects the second read.
            if (maximo == defaultValue)
            {
                maximo = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }

            // NotResponding after the capacity read returns defaultValue without reading the
            // level.
            if (snmpStatus == Snmp.SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSharp", "End 1"));
                }
                return retorno;
            }
            else if (maximo > 0)
            {
                // The level is read only for a positive capacity, again retried once when it
                // equals defaultValue.
                actual = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (actual == defaultValue)
                {
                    actual = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == Snmp.SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSharp", "End 2"));
                    }
                    return retorno;
                }
                else if ((maximo == 100) && (actual == -3))
                {
                    // In this first pass only, MX-3140 models get 5 for the -3 case.
                    if (model.StartsWith("MX-3140"))
                    {
                        retorno = 5;
                    }
                    else
                    {
                        retorno = 0;
                    }
                }
                else
                {
                    // With C#'s default unchecked arithmetic, 100 * actual wraps negative for a
                    // level above about 21 million, and the negative result then falls back to
                    // defaultValue.
                    retorno = 100 * actual / maximo;
                    if (retorno < 0 || actual < 0)
                    {
                        retorno = defaultValue;
                    }
                    else if (maximo > 100)
                    {
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                        }
                    }
                    // A reading of 100 is confirmed by reading the capacity and level again and
                    // recomputing. In this second pass the -3 case gives 0 for every model, and a
                    // capacity of 0 or less gives defaultValue.
                    if (retorno == 100)
                    {
                        maximo = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                        if (maximo == defaultValue)
                        {
                            maximo = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                        }
                        if (maximo > 0)
                        {
                            actual = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                            if (actual == defaultValue)
                            {
                                actual = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                            }
                            if ((maximo == 100) && (actual == -3))
                            {
                                retorno = 0;
                            }
                            else
                            {
                                retorno = 100 * actual / maximo;
                                if (retorno < 0 || actual < 0)
                                {
                                    retorno = defaultValue;
                                }
                                else if (maximo > 100)
                                {
                                    if (tonerType == "black")
                                    {
                                        jsonSupplyRoot.SetBlackTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                                    }
                                    if (tonerType == "cyan")
                                    {
                                        jsonSupplyRoot.SetCyanTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                                    }
                                    if (tonerType == "magenta")
                                    {
                                        jsonSupplyRoot.SetMagentaTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                                    }
                                    if (tonerType == "yellow")
                                    {
                                        jsonSupplyRoot.SetYellowTonelLevel(maximo.ToString(), actual.ToString(), retorno.ToString());
                                    }
                                }
                            }

                        }
                        else
                        {
                            retorno = defaultValue;
                        }
                    }
                }
            }
            else
            {
                // A capacity of 0 or less leaves the level unread and returns defaultValue.
                retorno = defaultValue;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSharp", "End"));
            }
            return retorno;
        }
        /// <summary>
        /// Fetches /machine_status.html, strips its markup with api.StripHTML, and reads the values
        /// after the first Prints, Copies and Scan labels into TotalPrintMono, TotalCopyMono and
        /// TotalScan. Each label's line, cut at the first carriage return, must split on tabs into
        /// exactly two parts: Prints\t12345 gives 12345, while a missing label or any other layout
        /// leaves 0. A null page returns with nothing written.
        /// </summary>
        private void GetSharp(IApi api, AuditInfo auditinfo)
        {
            string retorno = "";
            retorno = "/machine_status.html";
            if (string.IsNullOrEmpty(retorno))
            {
                return;
            }

            // The counters default to the text 0, so a label that is not found still writes 0
            // instead of leaving the field untouched.
            string prints = "0";
            string copies = "0";
            string scans = "0";
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", "Start"));
            }
            // Code page 65001 selects UTF-8 decoding, as on the MF 9626 page.
            string response = api.GetHTTPURI("", retorno, 65001); // Unicode (UTF-8);
            if (withFullTrace)
            {
                // As in Parse, the page dump happens before the null check and outside any try.
                System.IO.File.WriteAllText(pathLogFiles + "\\Sharp-" + auditinfo.Ip.ToString() + "-HTTP-GetSharp-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", response == null ? "" : response);
            }
            if (response == null)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", "End-Empty"));
                }
                return;
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", Environment.NewLine + response));
            }
            string txt = api.StripHTML(response);
            if (txt.Contains("Prints"))
            {
                // Matching is case-sensitive and takes the first occurrence of the label anywhere
                // in the stripped text.
                string txt1 = txt.Substring(txt.IndexOf("Prints"));
                if (txt1.Contains("\r"))
                {
                    txt1 = txt1.Substring(0, txt1.IndexOf('\r'));
                }
                // Only a line of the form label, tab, value is accepted; a second tab gives three
                // parts and the value is ignored.
                string[] txt1s = txt1.Split('\t');
                if (txt1s.Length == 2)
                {
                    prints = txt1s[1];
                }
            }
            if (txt.Contains("Copies"))
            {
                string txt1 = txt.Substring(txt.IndexOf("Copies"));
                if (txt1.Contains("\r"))
                {
                    txt1 = txt1.Substring(0, txt1.IndexOf('\r'));
                }
                string[] txt1s = txt1.Split('\t');
                if (txt1s.Length == 2)
                {
                    copies = txt1s[1];
                }
            }
            if (txt.Contains("Scan"))
            {
                string txt1 = txt.Substring(txt.IndexOf("Scan"));
                if (txt1.Contains("\r"))
                {
                    txt1 = txt1.Substring(0, txt1.IndexOf('\r'));
                }
                string[] txt1s = txt1.Split('\t');
                if (txt1s.Length == 2)
                {
                    scans = txt1s[1];
                }
            }
            try
            {
                // The conversions run in order, so if the copies text fails to parse,
                // TotalPrintMono is already set while the copy and scan counts keep their earlier
                // values.
                auditinfo.TotalPrintMono.value = Convert.ToInt32(prints);
                auditinfo.TotalPrintMono.origin = Origin.SetHtmlOrigin(retorno);
                auditinfo.TotalCopyMono.value = Convert.ToInt32(copies);
                auditinfo.TotalCopyMono.origin = Origin.SetHtmlOrigin(retorno);
                auditinfo.TotalScan.value = Convert.ToInt32(scans);
                auditinfo.TotalScan.origin = Origin.SetHtmlOrigin(retorno);
            }
            catch (Exception ex)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", ex.Message));
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSharp", "End"));
            }
        }
        /// <summary>
        /// Classifies the model using prefix lists tried in order, passing a device kind and two
        /// Yes/No strings to api.DefinePrinter, and stops at the first list that matches. Because
        /// of that order, a model that matches both a P-suffixed entry such as MX-C300P and its
        /// base MX-C300 takes the earlier printer list. Two Contains tests follow for models no
        /// list caught; with no match at all nothing is defined, and Parse's later checks on empty
        /// fields decide what to query.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            string[] devicePrn = {
                "DX-B351","DX-B352","MX-B350P", "MX-B351P", "MX-B450P", "MX-B451P", "MX-B467P", "MX-B468P", "MX-B557P"
            };
            // The printer-only list, whose entries all pass No for both flags.
            if (ModelMatcher.ModelStartsWith(printerinfo, devicePrn))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            // The colour printer-only list, which passes Yes for the last flag.
            string[] devicePrnc = {
                "MX-C300P", "MX-C301P", "MX-C380P", "MX-C400P",
            };
            if (ModelMatcher.ModelStartsWith(printerinfo, devicePrnc))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            string[] deviceMfp = {
                "AR-M201","MX-B201","MX-B355", "MX-B356" , "MX-B382","MX-B401" ,"MX-B427", "MX-B455" , "MX-B456" , "MX-B467F", "MX-B707"
            };
            if (ModelMatcher.ModelStartsWith(printerinfo, deviceMfp))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            string[] deviceMfpc = {
                "MX-C300", "MX-C301" , "MX-C302" , "MX-C303" , "MX-C304" , "MX-C310", "MX-C311" , "MX-C312" , "MX-C357" , "MX-C380", "MX-C381" ,"MX-C407"
            };
            if (ModelMatcher.ModelStartsWith(printerinfo, deviceMfpc))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            string[] deviceMfpdMfp = {
                "MX-M200", "MX-M264", "MX-M266", "MX-M282" , "MX-M283" , "MX-M314" , "MX-M316","MX-M350" , "MX-M354" , "MX-M362" , "MX-M364","MX-M450" , "MX-M453" , "MX-M464" , "MX-M503"
                , "MX-M570" , "MX-M623" , "MX-M654","MX-M754" , "MX-M850" , "MX-M950" , "MX-M1054" , "MX-M1100" , "MX-M2630","MX-M2651" , "MX-M3050" , "MX-M3051" , "MX-M3070"
                , "MX-M3071", "MX-M3550" , "MX-M3551" , "MX-M3570" , "MX-M3571" , "MX-M4050","MX-M4051" , "MX-M4070" , "MX-M4071" , "MX-M5070" , "MX-M5071" , "MX-M6070" ,"MX-M6071", "BP-70M31"
            };
            if (ModelMatcher.ModelStartsWith(printerinfo, deviceMfpdMfp))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            string[] deviceMfpdMfpc = {
                             "MX-2010" , "MX-2300" , "MX-2301", "MX-2310" , "MX-2314" , "MX-2600", "MX-2610" , "MX-2614" , "MX-2630", "MX-2640" , "MX-2650" , "MX-2651"
                , "MX-3050" , "MX-3051" , "MX-3060" , "MX-3061" , "MX-3070", "MX-3071" , "MX-3100" , "MX-3110" , "MX-3111", "MX-3114" , "MX-3140" ,"MX-3550" , "MX-3551" , "MX-3560"
                , "MX-3561" , "MX-3570","MX-3571" , "MX-3610" , "MX-3640" , "MX-4050", "MX-4051" , "MX-4060" , "MX-4061" , "MX-4070", "MX-4071" , "MX-4100" , "MX-4101" , "MX-4110"
                , "MX-4111" , "MX-4112" , "MX-4140" , "MX-4141", "MX-4501" , "MX-5000" , "MX-5050" , "MX-5051", "MX-507" , "MX-5110" , "MX-5111" , "MX-5112", "MX-5140" , "MX-5141"
                , "MX-6050" , "MX-6070", "MX-6240" , "MX-6500" , "MX-6580" , "MX-7090" ,"MX-7500" , "MX-7580", "MF 9626", "MF 9631", "BP-55C26", "BP-70C31"
            };
            if (ModelMatcher.ModelStartsWith(printerinfo, deviceMfpdMfpc))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            // Contains catches AR-M201 anywhere in the model string, not only at its start.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("AR-M201".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            // A model containing M950 gets an empty kind and an empty second argument, with No for
            // the last one.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("M950".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "", "", "No");
                return;
            }



        }



    }
}
