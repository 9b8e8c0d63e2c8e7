/*
 * Fills one AuditInfo record for a printer by querying it over SNMP through an IApi, with Parse as
 * the main entry point and the other methods as helpers it calls. Parse writes fixed identity
 * values and stops there for Discovery. For other tasks it reads model, serial, MAC, name,
 * firmware and similar fields, then runs blocks gated by the requested Task for alerts, supplies,
 * meters and parts. Most model-specific choices test PrinterModel against prefix lists, so the
 * model must be read first, and ColorSupport must be settled before GetSupply and the color
 * counters read it. Toner details collect in the jsonSupplyRoot field across GetSupply and its
 * level helper and are serialized near the end of Parse, while counters derived in later blocks
 * overwrite values set by earlier ones.
 */
using System;
using System.Text.RegularExpressions;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Instances keep trace settings and supply state between calls, so the caller sets TTrace,
    /// ipIndex and withFullTrace before calling Parse. TTrace is dereferenced for logging only when
    /// withFullTrace is true, but SuppliesParser receives it in every supply pass.
    /// </summary>
    public class OCE
    {
        /// <summary>
        /// Logging sink for every trace line. It must be non-null whenever withFullTrace is true,
        /// because each Log call sits behind that flag and nothing else checks it.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Printed as the first bracketed field of every trace line and plays no part in the
        /// queries; -1 is simply the unset value.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Turns on all TTrace output. When false, no trace line is formatted at all, because every
        /// String.Format call sits inside a check of this flag.
        /// </summary>
        public bool withFullTrace = false;
        /// <summary>
        /// Receives the status out-parameter of the three-argument GetOidNumber calls. Only the
        /// supply level helper reads it, to stop on SnmpStatus.NotResponding, and Parse resets it
        /// to None before the supply and plotter phases.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Second bracketed field in every trace line.
        /// </summary>
        private string logManufacturer = "Oce";
        /// <summary>
        /// Toner detail for the supplies output. The level helper stores max, current and percent
        /// per color here when max exceeds 100, GetSupply maps the keyword-matched supply table
        /// into it, and Parse serializes it into XmlSupplies when has_supplies is set. It is
        /// created once with the instance and nothing in this class clears it between Parse calls.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Returns the fixed value 1200 for every instance.
        /// </summary>
        public int Priority
        {
            get { return 1200; }
        }
        /// <summary>
        /// Upper-cases the runtime type name, so a subclass would report its own class name rather
        /// than this one.
        /// </summary>
        public string Name
        {
            get { return GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// Matches on an upper-cased prefix of Vendor, so the case of the incoming vendor string
        /// does not matter. obj is not consulted, and a null Vendor throws NullReferenceException
        /// from ToUpper.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            return Vendor.ToUpper().StartsWith("OCE");
        }

        /// <summary>
        /// Fills printerinfo in place for task itask. Discovery returns after the static fields.
        /// Every other task reads the identity fields, device parameters, duplex and EngineCount.
        /// Meters and Full run the counter blocks, Supply and Full read supplies, Alert and Full
        /// read alerts, and Parts and Full read parts. Blocks run top to bottom and later derived
        /// counters overwrite earlier ones, so moving a block changes the results.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string objname, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
            }

            // Definitions of variables to be used locally
            Task t = itask;
            // Model flag for the counter blocks. It stays 0 unless the model string equals
            // GEN636DBE exactly; it then becomes 2 and adds extra vendor OIDs to the print, copy
            // and advanced meter figures.
            int value2 = 0;
            // Passed along to GetPrinterModel and GetSerialNumber as their vendor argument.
            string vendorId = "OCE";

            // Fill in known values  
            printerinfo.PrinterManufacturer.value = "Oce";
            // A static origin records that the value was set by this code rather than read from
            // the device. Fields below get an origin of this kind, an SNMP OID, or a calculation
            // label naming the fields they were computed from.
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Oce";

            // Discovery is the only task completed up to this point
            if (t == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));
                }
                // Discovery ends here, before any SNMP query, so a discovery pass learns only what
                // this handler hard-codes.
                return;
            }
            // Get the exact model from printer
            string modelOid = "1.3.6.1.2.1.25.3.2.1.3.1";
            // Substring test on objname: any objname containing 18334 moves the model read from
            // Host Resources hrDeviceDescr.1 to a vendor-subtree OID. The same test selects vendor
            // OIDs for the name, engine count, and print, copy, fax and scan counters below.
            if (objname.Contains("18334"))
            {
                modelOid = "1.3.6.1.4.1.18334.1.1.2.1.5.7.1.1.1.12.1";
            }
            // GetPrinterModel writes into printerinfo instead of returning a value, which is why
            // the next check reads PrinterModel and PrinterManufacturer back from the record.
            api.GetPrinterModel(modelOid, "", printerinfo, vendorId);

            // Stops when both manufacturer and model are empty. Manufacturer was set to a
            // non-empty constant above, so this exit is reached only if GetPrinterModel cleared it
            // and also found no model.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                }
                return;
            }

            // Manufacturer specific code
            if (printerinfo.PrinterModel.value == "GEN636DBE")
            {
                // Only this exact, case-sensitive string sets the flag. A model with a suffix or
                // in another case leaves value2 at 0 and takes the generic counter paths, even
                // though the prefix test near the end of Parse still matches it.
                value2 = 2;
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
            }
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
            }
            // The object id stays empty, so the Printer MIB prtGeneralSerialNumber.1 OID is the
            // only concrete source handed to GetSerialNumber.
            string oidObjId = "";
            string oidSerialNumber = "1.3.6.1.2.1.43.5.1.1.17.1";
            // An identical second call follows when the first returns an empty value, giving two
            // attempts in total; the serial is whatever the second call returns.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidObjId, oidSerialNumber, vendorId);
            // retry in function
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                // second retry
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidObjId, oidSerialNumber, vendorId);
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));
            }
            // The MAC first comes from the api's generic lookup for the device IP. The
            // model-specific read below runs only when that result is null or empty.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            // Manufacturer specific code
            if (string.IsNullOrEmpty(printerinfo.MacAddress.value))
            {
                // Fallback limited to the two model prefixes tested here, compared after
                // upper-casing both sides, so the case of the reported model does not matter.
                if ((printerinfo.PrinterModel.value.ToUpper().StartsWith("VarioPrint 4110".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("VarioPrint 4120".ToUpper())))
                {
                    // IF-MIB ifPhysAddress column for interface index 65540, read as a hex string.
                    string OidMac_4110_4120 = "1.3.6.1.2.1.2.2.1.6.65540";
                    printerinfo.MacAddress.value = api.GetOidHexString(OidMac_4110_4120);
                    printerinfo.MacAddress.origin = Origin.SetSnmpOrigin(OidMac_4110_4120);
                    // An empty or all-zero address, in either colon or space form, counts as no
                    // address. The value is cleared and the origin reset, so a zero MAC never
                    // stays in the record with an SNMP origin.
                    if (printerinfo.MacAddress.value.Length == 0 || printerinfo.MacAddress.value == "00:00:00:00:00:00" || printerinfo.MacAddress.value == "00 00 00 00 00 00")
                    {
                        printerinfo.MacAddress.value = string.Empty;
                        printerinfo.MacAddress.origin = Origin.ResetOrigine();
                    }
                    else
                    {
                        // Space-separated hex is rewritten in colon form, e.g. 00 1A 2B 3C 4D 5E
                        // becomes 00:1A:2B:3C:4D:5E. Any other format passes through unchanged.
                        printerinfo.MacAddress.value = printerinfo.MacAddress.value.Replace(' ', ':');
                    }
                }
            }
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
            }
            // Manufacturer specific code
            modelOid = "1.3.6.1.2.1.1.5.0";
            // modelOid is reused for the name. It is sysName (1.3.6.1.2.1.1.5.0) by default, but
            // under the 18334 rule it is the same OID as the model, so such devices report their
            // model string as the printer name.
            if (objname.Contains("18334"))
            {
                modelOid = "1.3.6.1.4.1.18334.1.1.2.1.5.7.1.1.1.12.1";
            }
            // Only the first argument is non-empty, so the name comes from the single OID chosen
            // above and replaces the whole PrinterName object.
            printerinfo.PrinterName = api.GetPrinterName(modelOid, "", "", "");
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
            }
            // Manufacturer specific code
            oidObjId = "";
            // GetInstallDate fills printerinfo.InstallDate itself; it is called with an empty
            // object id.
            api.GetInstallDate(oidObjId, printerinfo);
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
            }
            // Manufacturer specific code
            oidObjId = "";
            // Called with an empty object id; the result replaces the whole PrinterModelNumber
            // object, whatever it held before.
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oidObjId);
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
            }
            // Manufacturer specific code
            string[] firmwareModelArray = { "VarioPrint", "imagePRESS" };
            // Models starting with either listed prefix have their firmware parsed out of
            // sysDescr. All others read it through GetFirmwareVersion from a Printer MIB table
            // entry.
            if (ModelMatcher.ModelStartsWith(printerinfo, firmwareModelArray))
            {
                //Assembler Revision R1.1.17 (03.01.2007) - Revision R1.1.10 (29.06.2007)
                string OidDescrFirm = "1.3.6.1.2.1.1.1.0";
                // sysDescr (1.3.6.1.2.1.1.1.0). An empty or null reply leaves FirmwareVersion as
                // it was.
                string sysDescri = api.GetOid(OidDescrFirm);
                if (!string.IsNullOrEmpty(sysDescri))
                {
                    // Needs a space, a capital R, then digit runs joined by single characters: the
                    // text "Controller R2.4.10 build" gives 2.4.10. The '.' in the pattern matches
                    // any character, so "R2-4" yields 2-4, and only the first match in the string
                    // is used.
                    Regex firmwareRegex = new Regex(@" R(\d+(?:.\d+)+)", RegexOptions.Compiled);
                    var match = firmwareRegex.Match(sysDescri);
                    // With no match, the FirmwareVersion already held stays, along with its
                    // origin.
                    if (match.Success && match.Groups.Count > 1)
                    {
                        printerinfo.FirmwareVersion.value = match.Groups[1].Value;
                        // The origin points at sysDescr, although the value is only a substring of
                        // it.
                        printerinfo.FirmwareVersion.origin = Origin.SetSnmpOrigin(OidDescrFirm);
                    }
                }
            }
            else
            {
                string oidFirmType = "1.3.6.1.2.1.43.15.1.1.6.1.1";
                // Replaces the whole FirmwareVersion object, value and origin, with the api
                // result.
                printerinfo.FirmwareVersion = api.GetFirmwareVersion(oidFirmType, "", "", "");
            }
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
            }
            // Manufacturer specific code
            oidObjId = "1.3.6.1.2.1.1.6.0";
            // sysLocation (1.3.6.1.2.1.1.6.0); the second argument stays empty and the whole
            // PrinterLocation object is replaced.
            printerinfo.PrinterLocation = api.GetPrinterLocation(oidObjId, "");
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
            }
            // Contact is queried only when the record has none yet, so a value already present in
            // printerinfo is kept.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
                }
                // Manufacturer specific code
                oidObjId = "1.3.6.1.2.1.1.4.0";
                string serialId = "";
                // sysContact (1.3.6.1.2.1.1.4.0) with an empty serial id; replaces the whole
                // PrinterContact object.
                printerinfo.PrinterContact = api.GetPrinterContact(oidObjId, serialId);
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
            }
            // Manufacturer specific code
            printerinfo.NetworkSupport.value = "Yes";
            // Every device handled here is marked network-capable without a query.
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            // Runs before the laser and color checks, because those skip their SNMP reads when the
            // field is already filled. The trace right after this call logs DeviceType,
            // LargeSupport and ColorSupport, where its effect can be seen.
            DefineDeviceParameters(api, printerinfo);
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            }
            // SNMP detection runs only when no value is present yet, for example one set by
            // DefineDeviceParameters or carried in by the caller.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
                }
                // Manufacturer specific code
                string colorantDesc = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string colorantCount = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string supplyKind = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                // Passes row 1 of the Printer MIB marker table, rows 1 and 2 of the supplies type
                // column, and printerinfo to the api's laser test, which returns a new
                // LaserSupport object.
                printerinfo.LaserSupport = api.GetLaserSupport(colorantDesc, colorantCount, supplyKind, printerinfo);
                // End manufacturer specific code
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
            // Duplex is re-read here on every non-Discovery pass, even when already set. The
            // forced list further down may overwrite it for Meters, Supply and Full.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            }
            // ColorSupport is settled in this block, before GetSupply and the color counters,
            // which all test ColorSupport == "Yes". For Alert and Parts tasks it is not queried
            // here.
            if (t == Task.Meters || t == Task.Supply || t == Task.Full)
            {
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
                    }
                    // Manufacturer specific code
                    string colorantDesc = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string supplyKind = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    // Passes the marker process-colorant column, supplies row 2 and printerinfo to
                    // the api's color test; a value already present skips this call.
                    printerinfo.ColorSupport = api.GetColorSupport(colorantDesc, supplyKind, printerinfo);
                    // End manufacturer specific code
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
                // Duplex and laser support forced for these models
                string[] ColorLaser = { "VarioPrint 110", "VarioPrint 115", "VarioPrint 130", "VarioPrint 135", "VarioPrint 140", "VarioPrint 6320" };
                // Models matching these prefixes get a fixed duplex Yes and laser No, replacing
                // whatever the api reported above. This happens only for Meters, Supply and Full.
                if (ModelMatcher.ModelStartsWith(printerinfo, ColorLaser))
                {
                    printerinfo.DuplexSupport.value = "Yes";
                    printerinfo.DuplexSupport.origin = Origin.SetStaticOrigin();
                    printerinfo.LaserSupport.value = "No";
                    printerinfo.LaserSupport.origin = Origin.SetStaticOrigin();
                }
            }
            if (t == Task.Alert || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
                }
                // Manufacturer specific code
                string oidPrtAlertTable = "1.3.6.1.2.1.43.18.1.1.8.1"; //prtAlertEntry prtAlertDescription
                // Alert text comes from Printer MIB prtAlertDescription and front-panel text from
                // prtConsoleDisplayBufferText, both passed with a null second argument.
                string oidPrtConsoleDisplayBufferText = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(oidPrtAlertTable, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(oidPrtConsoleDisplayBufferText, null);
                PrintMib.Services.PrintMibAlertParser parser = new PrintMib.Services.PrintMibAlertParser(api);
                // The parser is built per pass from the api, and BuildJsonAlertString receives the
                // api again with a null second argument. The resulting string is stored as
                // returned, even when empty.
                string jsonResult = parser.BuildJsonAlertString(api, null);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", jsonResult));
                }
                printerinfo.JsonAlerts = jsonResult;
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                }
            }
            if (t == Task.Supply || t == Task.Full)
            {
                // Cleared before the supply phase; the level helper also clears it itself before
                // each toner read.
                snmpStatus = SnmpStatus.None;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
                }
                // Depends on ColorSupport from the block above. Cyan, magenta and yellow are read
                // only when it is Yes; otherwise they keep their previous values.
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
            // Manufacturer specific code
            oidObjId = "";
            // Standard Printer MIB prtMarkerLifeCount for marker 1, kept as the fallback when the
            // chosen OID returns 0. This block is not gated by the task, so every non-Discovery
            // pass reads the engine count.
            string oidEngineCount = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            // The OID choice is a chain of independent ifs, so the last matching rule wins. An
            // objname containing 1552 overrides the 18334 choice, and either model list overrides
            // both, so a model on the second list reads 1.3.6.1.4.1.1552.21.3.1.5.1.0 whatever
            // objname says.
            if (objname.Contains("18334"))
            {
                oidObjId = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0";
            }
            // Work-around VP-110 y VP-115
            if (objname.Contains("1552"))
            {
                oidObjId = "1.3.6.1.4.1.1552.116.4.19.0";
            }
            string[] engineCountModelArray = { "VarioPrint 110", "VarioPrint 115" };
            // For these two prefixes the primary OID is the same standard counter as the fallback,
            // so all four possible reads go to one OID.
            if (ModelMatcher.ModelStartsWith(printerinfo, engineCountModelArray))
            {
                oidObjId = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            }
            string[] engineCountModelArray2 = { "VarioPrint 130", "VarioPrint 135", "VarioPrint 140", "VarioPrint 4110", "VarioPrint 4120", "varioPRINT 6180", "VarioPrint 6320" };
            if (ModelMatcher.ModelStartsWith(printerinfo, engineCountModelArray2))
            {
                oidObjId = "1.3.6.1.4.1.1552.21.3.1.5.1.0";
            }
            // The origin names the first OID even when the retry supplies the value. A zero result
            // counts as a failed read, so a counter that really is 0 is asked up to four times.
            // When no rule matched, oidObjId is empty and, unless that read returns non-zero, the
            // fallback supplies the count.
            printerinfo.EngineCount.value = api.GetOidNumber(oidObjId, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oidObjId);
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(oidObjId, 0, out snmpStatus);
            }
            if (printerinfo.EngineCount.value == 0)
            {
                // The fallback switches both value and origin to prtMarkerLifeCount and has one
                // retry of its own on zero.
                printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oidEngineCount);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount, 0, out snmpStatus);
                }
            }
            // End manufacturer specific code
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalMono"));
                }
                // Manufacturer specific code
                oidObjId = "";
                string[] totalMonoModelArray = { "VarioPrint 110", "VarioPrint 115", "VarioPrint 140", "VarioPrint 4110", "VarioPrint 4120", "varioPRINT 6180", "VarioPrint 6320" };
                // TotalMono reads a vendor counter only for the listed prefixes. For other models
                // the query and origin use the empty oidObjId, and the derivations further down
                // may replace the result.
                if (ModelMatcher.ModelStartsWith(printerinfo, totalMonoModelArray))
                {
                    // For prefixes that are also on the second engine-count list this is the same
                    // OID, so TotalMono starts equal to EngineCount for them.
                    oidObjId = "1.3.6.1.4.1.1552.21.3.1.5.1.0";
                }
                printerinfo.TotalMono.value = api.GetOidNumber(oidObjId, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(oidObjId);

                // Zero triggers one retry of the same OID, the pattern used for most counters in
                // this method.
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(oidObjId, 0, out snmpStatus);
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalMono", printerinfo.TotalMono.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalColor"));
                }
                // Manufacturer specific code
                oidObjId = "";
                printerinfo.TotalColor.value = api.GetOidNumber(oidObjId, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(oidObjId);
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(oidObjId, 0, out snmpStatus);
                }
                // Skipped for the value2 == 2 model and for devices without ColorSupport Yes. With
                // TotalMono 0: if TotalColor equals EngineCount, the whole count moves to mono;
                // otherwise mono is the difference. Example: EngineCount 1000 and TotalColor 300
                // give TotalMono 700, while EngineCount 1000 and TotalColor 1000 give TotalMono
                // 1000 and TotalColor 0.
                if (value2 != 2)
                {
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        if (printerinfo.TotalMono.value == 0)
                        {
                            // Also true when both are 0, which leaves TotalMono at 0 and, after
                            // the step below, TotalColor at 0 as well.
                            if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                            {
                                printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                                printerinfo.TotalColor.value = 0;
                            }
                            else
                            {
                                // No clamping: TotalColor 1200 against EngineCount 1000 gives
                                // TotalMono -200.
                                printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                            }
                        }
                        // Runs after the mono step, so it sees the mono value just derived. With
                        // TotalMono 600 read directly and EngineCount 1000, it yields TotalColor
                        // 400.
                        if (printerinfo.TotalColor.value == 0)
                        {
                            printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                        }
                    }
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalColor", printerinfo.TotalColor.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintMono"));
                }
                // Manufacturer specific code
                oidObjId = "";
                string oidPrintMonoCOlor1 = "";
                string[] printMonoModelM = { "VarioPrint 110", "VarioPrint 115", "varioPRINT 6180" };
                // PrintMono comes from the 18334 subtree and, when value2 is 2, is raised by a
                // second counter. The listed model prefixes then replace it completely with a 1552
                // counter, dropping any sum made here. TotalPrintMono is not zeroed first, so with
                // neither rule it keeps its prior value.
                if (objname.Contains("18334"))
                {
                    oidObjId = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(oidObjId);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(oidObjId);
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(oidObjId);
                    }
                    if (value2 == 2)
                    {
                        int tempPrintMono = 0;
                        oidPrintMonoCOlor1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                        tempPrintMono = api.GetOidNumber(oidPrintMonoCOlor1);
                        // Only a positive extra read is added, so a zero or negative reply never
                        // lowers the total. Base 500 plus 120 gives 620, and the origin then lists
                        // both OIDs.
                        if (tempPrintMono > 0)
                        {
                            printerinfo.TotalPrintMono.value = printerinfo.TotalPrintMono.value + tempPrintMono;
                            printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, oidPrintMonoCOlor1);
                        }
                    }

                }
                // Checked after the 18334 branch, so for these prefixes the 1552 counter always
                // wins. It is the same OID that TotalMono reads for all three of them.
                if (ModelMatcher.ModelStartsWith(printerinfo, printMonoModelM))
                {
                    oidObjId = "1.3.6.1.4.1.1552.21.3.1.5.1.0";
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(oidObjId);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(oidObjId);

                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(oidObjId);
                    }
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrintMono", printerinfo.TotalPrintMono.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintColor"));
                }
                // Manufacturer specific code
                string oidObjId1 = "";
                string oidObjId2 = "";
                string oidObjId3 = "";
                // Zeroed first, so a mono device, or one without 18334 in objname, reports 0 print
                // color rather than an older value.
                printerinfo.TotalPrintColor.value = 0;
                // Color print counts are read only when ColorSupport is Yes at this point, which
                // is why the color detection block has to run before this one.
                if (printerinfo.ColorSupport.value == "Yes" && objname.Contains("18334"))
                {
                    oidObjId1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(oidObjId1);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(oidObjId1);
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(oidObjId1);
                    }
                    if (value2 == 1)
                    {
                        int tempPrintColor = 0;
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                        oidObjId3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";
                        tempPrintColor = api.GetOidNumber(oidObjId2);
                        if (tempPrintColor > 0)
                        {
                            printerinfo.TotalPrintColor.value = printerinfo.TotalPrintColor.value + tempPrintColor;
                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oidObjId2);
                        }
                        tempPrintColor = api.GetOidNumber(oidObjId3);
                        if (tempPrintColor > 0)
                        {
                            printerinfo.TotalPrintColor.value = printerinfo.TotalPrintColor.value + tempPrintColor;
                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oidObjId3);
                        }
                    }
                    // The value2 == 2 model adds one extra positive counter: base 500 plus 80
                    // gives 580, with both OIDs in the origin.
                    if (value2 == 2)
                    {
                        int tempPrintColor = 0;
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";
                        tempPrintColor = api.GetOidNumber(oidObjId2);
                        if (tempPrintColor > 0)
                        {
                            printerinfo.TotalPrintColor.value = printerinfo.TotalPrintColor.value + tempPrintColor;
                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oidObjId2);
                        }
                    }
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrintColor", printerinfo.TotalPrintColor.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyMono"));
                }
                // Manufacturer specific code
                string oidObjId1 = "";
                string oidObjId2 = "";
                // Copy counters mirror the print ones under the 18334 subtree, with last OID digit
                // 1 instead of 2: mono from .5.1.1, plus .5.3.1 when value2 is 2. Unlike the color
                // counter, TotalCopyMono is not zeroed first.
                if (objname.Contains("18334"))
                {
                    oidObjId1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(oidObjId1);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(oidObjId1);
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(oidObjId1);
                    }
                    if (value2 == 2)
                    {
                        int tempCopyMono = 0;
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                        tempCopyMono = api.GetOidNumber(oidObjId2);
                        if (tempCopyMono > 0)
                        {
                            printerinfo.TotalCopyMono.value = printerinfo.TotalCopyMono.value + tempCopyMono;
                            printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, oidObjId2);
                        }
                    }
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyMono", printerinfo.TotalCopyMono.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyColor"));
                }
                // Manufacturer specific code
                string oidObjId1 = "";
                string oidObjId2 = "";
                string oidObjId3 = "";
                // Zeroed first for the same reason as TotalPrintColor; only a color device under
                // the 18334 rule gets a non-zero value.
                printerinfo.TotalCopyColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes" && objname.Contains("18334"))
                {
                    oidObjId1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(oidObjId1);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(oidObjId1);
                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(oidObjId1);
                    }
                    if (value2 == 1)
                    {
                        int tempCopyColor = 0;
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                        oidObjId3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";
                        tempCopyColor = api.GetOidNumber(oidObjId2);
                        if (tempCopyColor > 0)
                        {
                            printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + tempCopyColor;
                            printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oidObjId2);
                        }
                        tempCopyColor = api.GetOidNumber(oidObjId3);
                        if (tempCopyColor > 0)
                        {
                            printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + tempCopyColor;
                            printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oidObjId3);
                        }
                    }
                    // value2 == 2 adds .5.4.1, the copy counterpart of the .5.4.2 added to print
                    // color.
                    if (value2 == 2)
                    {
                        int tempCopyColor = 0;
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";
                        tempCopyColor = api.GetOidNumber(oidObjId2);
                        if (tempCopyColor > 0)
                        {
                            printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + tempCopyColor;
                            printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oidObjId2);
                        }
                    }
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyColor", printerinfo.TotalCopyColor.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Fax/Scan"));
                }
                // Manufacturer specific code
                string oidObjId1 = "";
                string oidObjId2 = "";
                string oidObjId3 = "";
                string oidObjId4 = "";
                string oidObjId5 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1";
                string oidObjId6 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.2";
                // Fax total: each candidate OID is read in turn and every positive reply
                // overwrites the previous one, so the last positive source wins; nothing is
                // summed. Replies 5, 0 and 12 give 12 with the third OID as origin, and with no
                // positive reply TotalFax keeps its prior value.
                if (objname.Contains("18334"))
                {
                    if (value2 == 1)
                    {
                        oidObjId1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1";
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2";
                        oidObjId3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1";
                        oidObjId4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.2";
                        oidObjId5 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1";
                        oidObjId6 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.2";
                        int oidValotemp = api.GetOidNumber(oidObjId1);
                        if (oidValotemp > 0)
                        {
                            printerinfo.TotalFax.value = oidValotemp;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId1);
                        }
                        oidValotemp = api.GetOidNumber(oidObjId2);
                        if (oidValotemp > 0)
                        {
                            printerinfo.TotalFax.value = oidValotemp;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId2);
                        }
                        oidValotemp = api.GetOidNumber(oidObjId3);
                        if (oidValotemp > 0)
                        {
                            printerinfo.TotalFax.value = oidValotemp;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId3);
                        }
                        oidValotemp = api.GetOidNumber(oidObjId4);
                        if (oidValotemp > 0)
                        {
                            printerinfo.TotalFax.value = oidValotemp;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId4);
                        }
                    }
                    else
                    {
                        // Taken by every 18334 device whose value2 is not 1, including the value2
                        // == 2 model. It checks the last three of the four OIDs above in the same
                        // last-positive-wins order.
                        oidObjId1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2";
                        oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1";
                        oidObjId3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.2";
                        int oidVal = api.GetOidNumber(oidObjId1);
                        if (oidVal > 0)
                        {
                            printerinfo.TotalFax.value = oidVal;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId1);
                        }
                        oidVal = api.GetOidNumber(oidObjId2);
                        if (oidVal > 0)
                        {
                            printerinfo.TotalFax.value = oidVal;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId2);
                        }
                        oidVal = api.GetOidNumber(oidObjId3);
                        if (oidVal > 0)
                        {
                            printerinfo.TotalFax.value = oidVal;
                            printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oidObjId3);
                        }
                    }
                }
                // The scan total is the sum of two counters, e.g. 300 + 45 = 345. oidObjId5 and
                // oidObjId6 hold the same OIDs on both fax paths, and without the 18334 rule
                // TotalScan is left untouched.
                if (objname.Contains("18334"))
                {
                    printerinfo.TotalScan.value = api.GetOidNumber(oidObjId5);
                    printerinfo.TotalScan.value += api.GetOidNumber(oidObjId6);
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(oidObjId5, oidObjId6);
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Fax/Scan", printerinfo.TotalFax.value, printerinfo.TotalScan.value));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Advanced meters", "Start"));
                }
                // Recoger los datos mediante SNMP
                if (value2 == 1 || value2 == 2)
                {
                    // value2 is set only to 2 in this method, so this block runs only for the
                    // exact GEN636DBE model. It rebuilds the full print/copy breakdown from the
                    // counters read above plus large-format vendor counters.
                    string oidObjId1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";
                    printerinfo.TotalDuplex.value = api.GetOidNumber(oidObjId1);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(oidObjId1);
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(oidObjId1);
                    }
                    // Simplex is derived only while EngineCount exceeds TotalDuplex; otherwise
                    // TotalSimplex keeps its prior value. EngineCount 9000 and TotalDuplex 2500
                    // give 6500.
                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }
                    string oidObjId2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string oidObjId3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string oidObjId4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1";
                    string oidObjId5 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                    string oidObjId6 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1";
                    string oidObjId7 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                    string oidObjId8 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";
                    // Large counters follow the same last-digit rule as above (2 for print, 1 for
                    // copy). Large color print sums two sources and large color copy sums three.
                    printerinfo.PrintMonoLarge.value = api.GetOidNumber(oidObjId3);
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(oidObjId3);
                    printerinfo.PrintColorLarge.value = api.GetOidNumber(oidObjId7);
                    printerinfo.PrintColorLarge.value += api.GetOidNumber(oidObjId8);
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(oidObjId7, oidObjId8);
                    printerinfo.CopyMonoLarge.value = api.GetOidNumber(oidObjId2);
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(oidObjId2);
                    printerinfo.CopyColorLarge.value = api.GetOidNumber(oidObjId4);
                    printerinfo.CopyColorLarge.value += api.GetOidNumber(oidObjId5);
                    printerinfo.CopyColorLarge.value += api.GetOidNumber(oidObjId6);
                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(oidObjId4, oidObjId5, oidObjId6);

                    // Calcular los datos en base al SNMP
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    // Normal counts are totals minus large counts. TotalPrintMono 800,
                    // TotalPrintColor 400, PrintMonoLarge 100 and PrintColorLarge 50 give
                    // TotalPrint 1200, LargePrint 150, PrintMonoNormal 700, PrintColorNormal 350
                    // and NormalPrint 1050.
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value - printerinfo.LargePrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint-LargePrint");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyColorLarge");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value - printerinfo.LargeCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy-LargeCopy");
                    // TotalFax is counted into NormalMono, so the normal mono figure covers
                    // prints, copies and faxes.
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");
                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");
                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                    // TotalColor and TotalMono are recomputed last and replace the earlier
                    // derivation: color is print plus copy color, and mono is EngineCount minus
                    // that. TotalPrintColor 400, TotalCopyColor 100 and EngineCount 3000 give
                    // TotalColor 500 and TotalMono 2500.
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                }
                // Applies to every model. A zero TotalColor is rebuilt from print and copy color
                // when either is positive, and TotalMono becomes EngineCount minus it; 200 and 50
                // against EngineCount 1000 give 250 and 750.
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
                // A zero TotalMono falls back to print plus copy mono when either is positive;
                // print 600 and copy 150 give 750.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Advanced meters", "End"));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page by size", "Start"));
                }
                string[] vcModelNormalLarge = { "VarioPrint 110", "VarioPrint 115", "VarioPrint 130", "VarioPrint 135", "VarioPrint 140" };
                // For these prefixes NormalMono and LargeMono come straight from two 1552
                // counters, replacing any values derived above. The large reading is doubled, so
                // 300 becomes 600, and TotalMono is set from their sum only while still 0, e.g.
                // 5000 + 600 = 5600.
                if (ModelMatcher.ModelStartsWith(printerinfo, vcModelNormalLarge))
                {
                    printerinfo.NormalMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.5.2.0");
                    printerinfo.NormalMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1552.21.3.1.5.2.0");
                    if (printerinfo.NormalMono.value == 0)
                    {
                        printerinfo.NormalMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.5.2.0");
                    }
                    printerinfo.LargeMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.5.3.0");
                    printerinfo.LargeMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1552.21.3.1.5.3.0");
                    if (printerinfo.LargeMono.value == 0)
                    {
                        printerinfo.LargeMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.5.3.0");
                    }
                    // Doubling happens after the retry, so the origin names the single OID while
                    // the value is twice its reading.
                    printerinfo.LargeMono.value = printerinfo.LargeMono.value * 2;
                    if (printerinfo.TotalMono.value == 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
                    }
                }
                // Same pattern for the two prefixes tested here, with different 1552 OIDs. These
                // are the first two of the four counters read by the block below, and again the
                // large value is doubled.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("VarioPrint 4110".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("VarioPrint 4120".ToUpper()))
                {
                    printerinfo.NormalMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.1.1.1.0");
                    printerinfo.NormalMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1552.21.3.1.1.1.1.0");
                    if (printerinfo.NormalMono.value == 0)
                    {
                        printerinfo.NormalMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.1.1.1.0");
                    }
                    printerinfo.LargeMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.1.1.2.0");
                    printerinfo.LargeMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1552.21.3.1.1.1.2.0");
                    if (printerinfo.LargeMono.value == 0)
                    {
                        printerinfo.LargeMono.value = api.GetOidNumber("1.3.6.1.4.1.1552.21.3.1.1.1.2.0");
                    }
                    printerinfo.LargeMono.value = printerinfo.LargeMono.value * 2;
                    if (printerinfo.TotalMono.value == 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
                    }
                }
                string[] vcModelNormalLarge2 = { "varioPRINT 6180", "VarioPrint 6320" };
                // Four separate counters, each with one retry on zero, are stored raw here and
                // combined only in the calculation block further down.
                if (ModelMatcher.ModelStartsWith(printerinfo, vcModelNormalLarge2))
                {
                    // Mono A4 Simplex
                    string oidObjId1 = "1.3.6.1.4.1.1552.21.3.1.1.1.1.0"; // Contador A4
                    // Mono A3 Simplex
                    string oidObjId2 = "1.3.6.1.4.1.1552.21.3.1.1.1.2.0"; // Contador A3
                    // Mono A4 Duplex
                    string oidObjId3 = "1.3.6.1.4.1.1552.21.3.1.1.1.3.0"; // Contador A4
                    // Mono A3 Duplex
                    string oidObjId4 = "1.3.6.1.4.1.1552.21.3.1.1.1.4.0"; // Contador A3
                    printerinfo.SimplexMonoNormal.value = api.GetOidNumber(oidObjId1);
                    printerinfo.SimplexMonoNormal.origin = Origin.SetSnmpOrigin(oidObjId1);
                    if (printerinfo.SimplexMonoNormal.value == 0)
                    {
                        printerinfo.SimplexMonoNormal.value = api.GetOidNumber(oidObjId1);
                    }
                    printerinfo.SimplexMonoLarge.value = api.GetOidNumber(oidObjId2);
                    printerinfo.SimplexMonoLarge.origin = Origin.SetSnmpOrigin(oidObjId2);
                    if (printerinfo.SimplexMonoLarge.value == 0)
                    {
                        printerinfo.SimplexMonoLarge.value = api.GetOidNumber(oidObjId2);
                    }
                    printerinfo.DuplexMonoNormal.value = api.GetOidNumber(oidObjId3);
                    printerinfo.DuplexMonoNormal.origin = Origin.SetSnmpOrigin(oidObjId3);
                    if (printerinfo.DuplexMonoNormal.value == 0)
                    {
                        printerinfo.DuplexMonoNormal.value = api.GetOidNumber(oidObjId3);
                    }
                    printerinfo.DuplexMonoLarge.value = api.GetOidNumber(oidObjId4);
                    printerinfo.DuplexMonoLarge.origin = Origin.SetSnmpOrigin(oidObjId4);
                    if (printerinfo.DuplexMonoLarge.value == 0)
                    {
                        printerinfo.DuplexMonoLarge.value = api.GetOidNumber(oidObjId4);
                    }
                }
                // End manufacturer specific code
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page by size", "End"));
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                string[] vcModelImagePress = { "imagePRESS C650", "imagePRESS C700", "imagePRESS C710", "imagePRESS C10000", "imagePRESS C10010", "imagePRESS V700", "imagePRESS V800", "imagePRESS V1000" };
                // Matched with ModelContains where the other lists use ModelStartsWith.
                if (ModelMatcher.ModelContains(printerinfo, vcModelImagePress))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 1", "Start"));
                    }
                    // Each call reads one numbered counter from the vendor table and records
                    // whether the OID exists. Absent counters come back with OriginCode.None, and
                    // the checks below rely on that to tell a missing counter from a zero.
                    printerinfo.Canon101 = GetCanonImagePressCount(api, "101");
                    printerinfo.Canon102 = GetCanonImagePressCount(api, "102");
                    printerinfo.Canon103 = GetCanonImagePressCount(api, "103");
                    printerinfo.Canon104 = GetCanonImagePressCount(api, "104");
                    printerinfo.Canon105 = GetCanonImagePressCount(api, "105");
                    printerinfo.Canon106 = GetCanonImagePressCount(api, "106");
                    printerinfo.Canon108 = GetCanonImagePressCount(api, "108");
                    printerinfo.Canon109 = GetCanonImagePressCount(api, "109");
                    printerinfo.Canon112 = GetCanonImagePressCount(api, "112");
                    printerinfo.Canon113 = GetCanonImagePressCount(api, "113");
                    printerinfo.Canon114 = GetCanonImagePressCount(api, "114");
                    printerinfo.Canon122 = GetCanonImagePressCount(api, "122");
                    printerinfo.Canon123 = GetCanonImagePressCount(api, "123");
                    printerinfo.Canon124 = GetCanonImagePressCount(api, "124");
                    printerinfo.Canon125 = GetCanonImagePressCount(api, "125");
                    printerinfo.Canon134 = GetCanonImagePressCount(api, "134");
                    printerinfo.Canon148 = GetCanonImagePressCount(api, "148");
                    printerinfo.Canon149 = GetCanonImagePressCount(api, "149");
                    printerinfo.Canon201 = GetCanonImagePressCount(api, "201");
                    printerinfo.Canon221 = GetCanonImagePressCount(api, "221");
                    printerinfo.Canon231 = GetCanonImagePressCount(api, "231");
                    printerinfo.Canon232 = GetCanonImagePressCount(api, "232");
                    printerinfo.Canon301 = GetCanonImagePressCount(api, "301");
                    printerinfo.Canon405 = GetCanonImagePressCount(api, "405");
                    printerinfo.Canon409 = GetCanonImagePressCount(api, "409");
                    printerinfo.Canon501 = GetCanonImagePressCount(api, "501");
                    printerinfo.Canon502 = GetCanonImagePressCount(api, "502");
                    printerinfo.Canon701 = GetCanonImagePressCount(api, "701");
                    printerinfo.Canon702 = GetCanonImagePressCount(api, "702");
                    printerinfo.Canon915 = GetCanonImagePressCount(api, "915");
                    printerinfo.Canon916 = GetCanonImagePressCount(api, "916");
                    printerinfo.Canon964 = GetCanonImagePressCount(api, "964");
                    printerinfo.Canon965 = GetCanonImagePressCount(api, "965");

                    // Calcular los datos
                    if (printerinfo.Canon113.origin.code != 0)
                    {
                        // Derivations use only counters that exist on the device. Normal counts
                        // take 113 and 123 as read; large counts double 112 and 122. With 113 =
                        // 4000, 112 = 500, 123 = 2000 and 122 = 250 this gives NormalMono 4000,
                        // LargeMono 1000, NormalColor 2000 and LargeColor 500.
                        printerinfo.NormalMono.value = printerinfo.Canon113.value;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("Canon113");
                    }
                    if (printerinfo.Canon112.origin.code != 0)
                    {
                        printerinfo.LargeMono.value = printerinfo.Canon112.value * 2;
                        printerinfo.LargeMono.origin = Origin.SetCalcOrigin("Canon112*2");
                    }
                    if (printerinfo.Canon123.origin.code != 0)
                    {
                        printerinfo.NormalColor.value = printerinfo.Canon123.value;
                        printerinfo.NormalColor.origin = Origin.SetCalcOrigin("Canon123");
                    }
                    if (printerinfo.Canon122.origin.code != 0)
                    {
                        printerinfo.LargeColor.value = printerinfo.Canon122.value * 2;
                        printerinfo.LargeColor.origin = Origin.SetCalcOrigin("Canon122*2");
                    }

                    // Each total needs both of its halves present. In the example above this gives
                    // TotalMono 5000, TotalColor 2500, TotalNormal 6000 and TotalLarge 1500; a
                    // missing half leaves the earlier value in place.
                    if (printerinfo.Canon112.origin.code != 0 && printerinfo.Canon113.origin.code != 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
                    }
                    if (printerinfo.Canon122.origin.code != 0 && printerinfo.Canon123.origin.code != 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.NormalColor.value + printerinfo.LargeColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor+LargeColor");
                    }
                    if (printerinfo.Canon113.origin.code != 0 && printerinfo.Canon123.origin.code != 0)
                    {
                        printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    }
                    if (printerinfo.Canon112.origin.code != 0 && printerinfo.Canon122.origin.code != 0)
                    {
                        printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                        printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                    }
                    // EngineCount is replaced by mono plus color (7500 in the example) only when
                    // all four counters exist. Otherwise counter 109 may supply TotalMono, but
                    // only when TotalMono is still 0 and 109 is positive.
                    if (printerinfo.Canon112.origin.code != 0 && printerinfo.Canon113.origin.code != 0 && printerinfo.Canon122.origin.code != 0 && printerinfo.Canon123.origin.code != 0)
                    {
                        printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
                        printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
                    }
                    else
                    {
                        if (printerinfo.Canon109.origin.code != 0)
                        {
                            if (printerinfo.TotalMono.value == 0 && printerinfo.Canon109.value > 0)
                            {
                                printerinfo.TotalMono.value = printerinfo.Canon109.value;
                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("Canon109");
                            }
                        }
                    }
                    // Counter 301 fills TotalPrint only when nothing earlier set it. Counter 501
                    // overwrites TotalScan whenever it exists, even with 0.
                    if (printerinfo.Canon301.origin.code != 0)
                    {
                        if (printerinfo.TotalPrint.value == 0 && printerinfo.Canon301.value > 0)
                        {
                            printerinfo.TotalPrint.value = printerinfo.Canon301.value;
                            printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("Canon301");
                        }
                    }
                    if (printerinfo.Canon501.origin.code != 0)
                    {
                        if (printerinfo.Canon501.value >= 0)
                        {
                            printerinfo.TotalScan.value = printerinfo.Canon501.value;
                            printerinfo.TotalScan.origin = Origin.SetCalcOrigin("Canon501");
                        }
                    }
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 1", "End"));
                    }
                }
            }
            // Plotter area counters are read only for models passing IsModelAPlotter and only for
            // meter tasks.
            if (IsModelAPlotter(printerinfo))
            {
                if (t == Task.Meters || t == Task.Full)
                {
                    // Cleared before the plotter reads; the numeric read used there takes no
                    // status argument.
                    snmpStatus = SnmpStatus.None;
                    GetOcePlotterMeters(api, printerinfo);
                }
            }

            if (t == Task.Meters || t == Task.Full)
            {
                // Device type is queried only when DefineDeviceParameters left it empty. The Host
                // Resources hrDeviceEntry root and a vendor OID are passed with printerinfo.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
                    }
                    // Manufacturer specific code
                    string hrDevicesNumber = "1.3.6.1.2.1.25.3.2.1";
                    string xprintingDevices = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(hrDevicesNumber, xprintingDevices, printerinfo);
                    // End manufacturer specific code
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                    }
                }
            }
            // ColorSupport can only be raised to Yes here, never lowered. Positive cyan, magenta
            // or yellow levels (Supply and Full only) or a positive TotalColor promote a No or
            // empty value, with a calc origin naming the evidence.
            if (t == Task.Meters || t == Task.Supply || t == Task.Full)
            {
                if (t == Task.Supply || t == Task.Full)
                {
                    // GetSupply reads these levels only when ColorSupport is Yes, so a device
                    // still marked No or empty reaches this test with whatever levels printerinfo
                    // already held.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 ||
                        printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
                // Applies to Meters as well, so a color counter found by the meter blocks is
                // enough on its own.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }
            if (t == Task.Meters || t == Task.Full)
            {
                // Totals still 0 after the model-specific paths are filled from their mono and
                // color parts: TotalPrint 0 with parts 800 and 400 becomes 1200, while a non-zero
                // total is left as it is.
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
                string[] calcModee = { "VarioPrint 110", "VarioPrint 115" };
                // For these two prefixes, chained assignments copy NormalMono into TotalNormal,
                // PrintMonoNormal and NormalPrint, and LargeMono into the three large fields.
                // NormalMono 5000 and LargeMono 600 set the three normal fields to 5000 and the
                // three large fields to 600.
                if (ModelMatcher.ModelStartsWith(printerinfo, calcModee))
                {
                    printerinfo.TotalNormal.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.TotalLarge.value = printerinfo.PrintMonoLarge.value = printerinfo.LargePrint.value = printerinfo.LargeMono.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");
                    printerinfo.PrintMonoLarge.origin = Origin.SetCalcOrigin("LargeMono");
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("LargeMono");
                }
                string[] calcModelb = { "VarioPrint 130", "VarioPrint 135", "VarioPrint 140" };
                // These prefixes only mirror NormalMono and LargeMono into the page-size totals.
                if (ModelMatcher.ModelStartsWith(printerinfo, calcModelb))
                {
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");
                }
                string[] calcModelc = { "varioPRINT 6180", "VarioPrint 6320" };
                // Combines the four raw counters from the page-by-size block and overwrites
                // NormalMono and LargeMono, with no doubling here. Simplex 1000 normal and 200
                // large, duplex 400 normal and 50 large give SimplexMono 1200, DuplexMono 450,
                // NormalMono 1400 and LargeMono 250, which also become TotalNormal and TotalLarge.
                if (ModelMatcher.ModelStartsWith(printerinfo, calcModelc))
                {
                    printerinfo.SimplexNormal.value = printerinfo.SimplexMonoNormal.value;
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("SimplexMonoNormal");
                    printerinfo.SimplexLarge.value = printerinfo.SimplexMonoLarge.value;
                    printerinfo.SimplexLarge.origin = Origin.SetCalcOrigin("SimplexMonoLarge");
                    printerinfo.SimplexMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexMonoLarge.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+SimplexMonoLarge");
                    printerinfo.TotalSimplex.value = printerinfo.SimplexMono.value;
                    printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexMono");
                    printerinfo.DuplexNormal.value = printerinfo.DuplexMonoNormal.value;
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("DuplexMonoNormal");
                    printerinfo.DuplexLarge.value = printerinfo.DuplexMonoLarge.value;
                    printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin("DuplexMonoLarge");
                    printerinfo.DuplexMono.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexMonoLarge.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("DuplexMonoNormal+DuplexMonoLarge");
                    printerinfo.TotalDuplex.value = printerinfo.DuplexMono.value;
                    printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexMono");
                    printerinfo.NormalMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.DuplexMonoNormal.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+DuplexMonoNormal");
                    printerinfo.LargeMono.value = printerinfo.SimplexMonoLarge.value + printerinfo.DuplexMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("SimplexMonoLarge+DuplexMonoLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");



                }
                string[] calcModeld = { "VarioPrint 115", "VarioPrint 130", "VarioPrint 135", "VarioPrint 140" };
                // Raw counters read from two vendor tables, falling back to the second when the
                // first returns zero. They are stored after every derivation above has run, so
                // nothing earlier in Parse uses them.
                if (ModelMatcher.ModelStartsWith(printerinfo, calcModeld))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Canon/Oce meters", "Start"));
                    }
                    // Primary and fallback table roots. The helper appends the counter number, so
                    // counter 113 is read at the first root plus .113 and, if that gives 0, at the
                    // second root plus .113.
                    string curveCount = "1.3.6.1.4.1.1552.21.4.1.3.1.4";
                    string totalCount = "1.3.6.1.4.1.1552.21.4.1.4.1.4";

                    printerinfo.Canon101 = GetCanonOceCount(api, curveCount, totalCount, "101");
                    printerinfo.Canon102 = GetCanonOceCount(api, curveCount, totalCount, "102");
                    printerinfo.Canon103 = GetCanonOceCount(api, curveCount, totalCount, "103");
                    printerinfo.Canon104 = GetCanonOceCount(api, curveCount, totalCount, "104");
                    printerinfo.Canon105 = GetCanonOceCount(api, curveCount, totalCount, "105");
                    printerinfo.Canon106 = GetCanonOceCount(api, curveCount, totalCount, "106");
                    printerinfo.Canon108 = GetCanonOceCount(api, curveCount, totalCount, "108");
                    printerinfo.Canon109 = GetCanonOceCount(api, curveCount, totalCount, "109");
                    printerinfo.Canon112 = GetCanonOceCount(api, curveCount, totalCount, "112");
                    printerinfo.Canon113 = GetCanonOceCount(api, curveCount, totalCount, "113");
                    printerinfo.Canon114 = GetCanonOceCount(api, curveCount, totalCount, "114");
                    printerinfo.Canon122 = GetCanonOceCount(api, curveCount, totalCount, "122");
                    printerinfo.Canon123 = GetCanonOceCount(api, curveCount, totalCount, "123");
                    printerinfo.Canon124 = GetCanonOceCount(api, curveCount, totalCount, "124");
                    printerinfo.Canon125 = GetCanonOceCount(api, curveCount, totalCount, "125");
                    printerinfo.Canon134 = GetCanonOceCount(api, curveCount, totalCount, "134");
                    printerinfo.Canon148 = GetCanonOceCount(api, curveCount, totalCount, "148");
                    printerinfo.Canon149 = GetCanonOceCount(api, curveCount, totalCount, "149");
                    printerinfo.Canon201 = GetCanonOceCount(api, curveCount, totalCount, "201");
                    printerinfo.Canon221 = GetCanonOceCount(api, curveCount, totalCount, "221");
                    printerinfo.Canon231 = GetCanonOceCount(api, curveCount, totalCount, "231");
                    printerinfo.Canon232 = GetCanonOceCount(api, curveCount, totalCount, "232");
                    printerinfo.Canon301 = GetCanonOceCount(api, curveCount, totalCount, "301");
                    printerinfo.Canon405 = GetCanonOceCount(api, curveCount, totalCount, "405");
                    printerinfo.Canon409 = GetCanonOceCount(api, curveCount, totalCount, "409");
                    printerinfo.Canon501 = GetCanonOceCount(api, curveCount, totalCount, "501");
                    printerinfo.Canon502 = GetCanonOceCount(api, curveCount, totalCount, "502");
                    printerinfo.Canon701 = GetCanonOceCount(api, curveCount, totalCount, "701");
                    printerinfo.Canon702 = GetCanonOceCount(api, curveCount, totalCount, "702");
                    printerinfo.Canon915 = GetCanonOceCount(api, curveCount, totalCount, "915");
                    printerinfo.Canon916 = GetCanonOceCount(api, curveCount, totalCount, "916");
                    printerinfo.Canon964 = GetCanonOceCount(api, curveCount, totalCount, "964");
                    printerinfo.Canon965 = GetCanonOceCount(api, curveCount, totalCount, "965");
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Canon/Oce meters", "End"));
                    }
                }
            }

            // Retrieve parts information
            if (t == Task.Parts || t == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
                }
                // Parts use the Printer MIB supplies description, max-capacity and level columns
                // for device 1.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
                }
            }

            if (t == Task.Meters || t == Task.Full)
            {
                // A prefix test on the upper-cased model, unlike the exact equality that sets
                // value2. A model string with a suffix therefore gets applyCalcArray but not the
                // extra counters.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("GEN636DBE"))
                {
                    printerinfo.applyCalcArray = true; // sqrt transformations for low values
                }
            }

            if (t == Task.Supply || t == Task.Full)
            {
                // Serialized only when jsonSupplyRoot reports has_supplies; the CreateString
                // output goes into XmlSupplies as it is.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlSupplies))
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
        /// Finds which of the first four marker rows hold black, cyan, magenta and yellow, reads a
        /// percentage level for each, then records the whole supplies table through the keyword
        /// parser. Cyan, magenta and yellow are read only when ColorSupport is already Yes, which
        /// is why Parse runs color detection first.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            // Manufacturer specific code
            bool male = false;
            string desc1 = "1.3.6.1.2.1.43.11.1.1.6.1.1"; // printerPrtMarkerSuppliesDescription
            string desc2 = "1.3.6.1.2.1.43.11.1.1.6.1.2"; // printerPrtMarkerSuppliesDescription
            string desc3 = "1.3.6.1.2.1.43.11.1.1.6.1.3"; // printerPrtMarkerSuppliesDescription
            string desc4 = "1.3.6.1.2.1.43.11.1.1.6.1.4"; // printerPrtMarkerSuppliesDescription
            string tipo1 = "1.3.6.1.2.1.43.12.1.1.4.1.1"; // prtMarkerColorantTonerColorant ((female)
            string tipo2 = "1.3.6.1.2.1.43.12.1.1.4.1.2"; // prtMarkerColorantTonerColorant (female)
            string tipo3 = "1.3.6.1.2.1.43.12.1.1.4.1.3"; // prtMarkerColorantTonerColorant (female)
            string tipo4 = "1.3.6.1.2.1.43.12.1.1.4.1.4"; // prtMarkerColorantTonerColorant (female)
            string oidObjMaxBlack = "";
            string oidObjMaxCyan = "";
            string oidObjMaxMagenta = "";
            string oidObjMaxYellow = "";
            string oidObjCurBlack = "";
            string oidObjCurCyan = "";
            string oidObjCurMagenta = "";
            string oidObjCurYellow = "";
            // Colorant values for rows 1 to 4 are fetched first; an empty string means the row has
            // no colorant entry.
            string superior1 = api.GetOid(tipo1);
            string superior2 = api.GetOid(tipo2);
            string superior3 = api.GetOid(tipo3);
            string superior4 = api.GetOid(tipo4);
            // If row 1 has no colorant, row 1 switches to its supply description and male is set,
            // which lets rows 2 to 4 also fall back to descriptions. If row 1 has a colorant,
            // empty later rows stay empty: a black colorant plus an empty row 2 leaves superior2
            // blank, and it matches no color.
            if (superior1 == "")
            {
                superior1 = api.GetOid(desc1);
                male = true;
            }
            if (superior2 == "")
            {
                if (male)
                {
                    superior2 = api.GetOid(desc2);
                }
            }
            if (superior3 == "")
            {
                if (male)
                {
                    superior3 = api.GetOid(desc3);
                }
            }
            if (superior4 == "")
            {
                if (male)
                {
                    superior4 = api.GetOid(desc4);
                }
            }

            // Each row is tested for all four colors, and rows are checked in order 1 to 4 with
            // plain ifs, so a color found on several rows takes the OIDs of the last one. If
            // SupplyPart accepts a row for more than one color, that row feeds each of them.
            if (SupplyPart.BlackCheck(superior1))
            {
                oidObjMaxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurBlack = "1.3.6.1.2.1.43.11.1.1.9.1.1"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.CyanCheck(superior1))
            {
                oidObjMaxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.1"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurCyan = "1.3.6.1.2.1.43.11.1.1.9.1.1"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.MagentaCheck(superior1))
            {
                oidObjMaxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.1"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.1"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.YellowCheck(superior1))
            {
                oidObjMaxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.1"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurYellow = "1.3.6.1.2.1.43.11.1.1.9.1.1"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.BlackCheck(superior2))
            {
                oidObjMaxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.2"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurBlack = "1.3.6.1.2.1.43.11.1.1.9.1.2"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.CyanCheck(superior2))
            {
                oidObjMaxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.2"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurCyan = "1.3.6.1.2.1.43.11.1.1.9.1.2"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.MagentaCheck(superior2))
            {
                oidObjMaxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.2"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.2"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.YellowCheck(superior2))
            {
                oidObjMaxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.2"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurYellow = "1.3.6.1.2.1.43.11.1.1.9.1.2"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.BlackCheck(superior3))
            {
                oidObjMaxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.3"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurBlack = "1.3.6.1.2.1.43.11.1.1.9.1.3"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.CyanCheck(superior3))
            {
                oidObjMaxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.3"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurCyan = "1.3.6.1.2.1.43.11.1.1.9.1.3"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.MagentaCheck(superior3))
            {
                oidObjMaxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.3"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.3"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.YellowCheck(superior3))
            {
                oidObjMaxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.3"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurYellow = "1.3.6.1.2.1.43.11.1.1.9.1.3"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.BlackCheck(superior4))
            {
                oidObjMaxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.4"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurBlack = "1.3.6.1.2.1.43.11.1.1.9.1.4"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.CyanCheck(superior4))
            {
                oidObjMaxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.4"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurCyan = "1.3.6.1.2.1.43.11.1.1.9.1.4"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.MagentaCheck(superior4))
            {
                oidObjMaxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.4"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.4"; // printerPrtMarkerSuppliesLevel
            }
            if (SupplyPart.YellowCheck(superior4))
            {
                oidObjMaxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.4"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurYellow = "1.3.6.1.2.1.43.11.1.1.9.1.4"; // printerPrtMarkerSuppliesLevel
            }
            // When no row was recognised as black but row 1 contains TONER in any case, row 1 is
            // taken as black.
            if (oidObjMaxBlack == "" && oidObjCurBlack == "" && superior1.ToUpper().Contains("TONER"))
            {
                oidObjMaxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1"; // printerPrtMarkerSuppliesMaxCapacity
                oidObjCurBlack = "1.3.6.1.2.1.43.11.1.1.9.1.1"; // printerPrtMarkerSuppliesLevel
            }

            // A color with no matched row is still queried, with empty OIDs, and whatever the
            // helper returns is stored. The origin is set only for a non-negative result, as the
            // current and max OIDs joined by a slash.
            printerinfo.Black.value = GetSupplyLevelOce(api, oidObjMaxBlack, oidObjCurBlack, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(oidObjCurBlack + "/" + oidObjMaxBlack);
            }
            // Color toner levels are skipped entirely unless the device is marked Yes, and their
            // previous values are kept.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelOce(api, oidObjMaxCyan, oidObjCurCyan, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(oidObjCurCyan + "/" + oidObjMaxCyan);
                }
                printerinfo.Magenta.value = GetSupplyLevelOce(api, oidObjMaxMagenta, oidObjCurMagenta, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(oidObjCurMagenta + "/" + oidObjMaxMagenta);
                }
                printerinfo.Yellow.value = GetSupplyLevelOce(api, oidObjMaxYellow, oidObjCurYellow, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(oidObjCurYellow + "/" + oidObjMaxYellow);
                }
            }

            // Save the supplies in the supply table
            string supplyDescrOid = "1.3.6.1.2.1.43.11.1.1.6";
            // Column roots of the Printer MIB supplies table for description, max capacity and
            // level; the parser matches rows by keyword, and all optional filters are passed as
            // null.
            string supplyMaxOid = "1.3.6.1.2.1.43.11.1.1.8";
            string supplyCurOid = "1.3.6.1.2.1.43.11.1.1.9";
            SuppliesParser parser = new SuppliesParser(TTrace, api);
            var listSupply = parser.GetSuppliesByKeywordMatching(printerinfo, supplyDescrOid, supplyMaxOid, supplyCurOid, null, null, null, null,
                null, null, null, null);
            SuppliesMapper mapper = new SuppliesMapper();
            // Mapping adds the parsed rows to jsonSupplyRoot next to the toner entries stored by
            // the level helper, for serialization at the end of Parse.
            mapper.MapToJsonSupply(listSupply, jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }

        /// <summary>
        /// Returns a fill percentage for one toner, or defaultValue when the device does not
        /// answer, reports no positive maximum, or gives a negative level. As a side effect it may
        /// store max, current and percent for the color named by tonerType in jsonSupplyRoot.
        /// </summary>
        private int GetSupplyLevelOce(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "Start"));
            }

            snmpStatus = SnmpStatus.None;
            // defaultValue also serves as the no-answer marker: a read equal to it triggers one
            // retry, so a genuine reading equal to defaultValue is always fetched twice.
            int _level = defaultValue;
            int _max = 0;
            int _cur = 0;

            // Helpers: Toner levels check and, in case of errors, retry and exit
            snmpStatus = SnmpStatus.None; 
            _max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (_max == defaultValue)
            {
                _max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Only the status of the last max read is checked. NotResponding returns defaultValue
            // without reading the current level.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                // No reply expected:
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "End 1"));
                }
                return _level;
            }

            // A max of 0 or below, including defaultValue when that is not positive, skips the
            // current read and returns defaultValue.
            if (_max > 0)
            {
                _cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (_cur == defaultValue)
                {
                    // Retry if no value received
                    _cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    // No reply expected:
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "End 2"));
                    }
                    return _level;
                }

                // Integer percentage, truncated: max 2000 and current 500 give 25, and current
                // 1999 gives 99.
                _level = 100 * _cur / _max;
                // The Printer MIB reports unknown states with negative levels such as -2 and -3.
                // Any negative current or result is replaced by defaultValue and is not stored in
                // jsonSupplyRoot.
                if (_level < 0 || _cur < 0)
                {
                    _level = defaultValue;
                }
                else
                    if (_max > 100)
                {
                    // Figures are stored only when max exceeds 100; a supply reporting max 100 and
                    // current 40 returns 40 but adds no entry. tonerType selects the color slot,
                    // and a name outside the four stores nothing.
                    if (tonerType == "black")
                    {
                        jsonSupplyRoot.SetBlackTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                    }
                    if (tonerType == "cyan")
                    {
                        jsonSupplyRoot.SetCyanTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                    }
                    if (tonerType == "magenta")
                    {
                        jsonSupplyRoot.SetMagentaTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                    }
                    if (tonerType == "yellow")
                    {
                        jsonSupplyRoot.SetYellowTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                    }
                }

                // Retry on 100 - printer sometimes returns 100 incorrectly
                if (_level == 100)
                {
                    // Exactly 100 triggers a full re-read of max and current, each with its own
                    // retry, and the new result replaces the first. A current above max gives a
                    // level over 100, which is not re-read.
                    _max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (_max == defaultValue)
                    {
                        _max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (_max > 0)
                    {
                        _cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (_cur == defaultValue)
                        {
                            _cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        _level = 100 * _cur / _max;
                        if (_level < 0 || _cur < 0)
                        {
                            _level = defaultValue;
                        }
                        else
                            if (_max > 100)
                        {
                            if (tonerType == "black")
                            {
                                jsonSupplyRoot.SetBlackTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                            }
                            if (tonerType == "cyan")
                            {
                                jsonSupplyRoot.SetCyanTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                            }
                            if (tonerType == "magenta")
                            {
                                jsonSupplyRoot.SetMagentaTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                            }
                            if (tonerType == "yellow")
                            {
                                jsonSupplyRoot.SetYellowTonelLevel(_max.ToString(), _cur.ToString(), _level.ToString());
                            }
                        }
                    }
                    else
                    {
                        // If the re-read max is not positive, the earlier 100 is discarded in
                        // favour of defaultValue.
                        _level = defaultValue;
                    }
                }
            }
            else
            {
                _level = defaultValue;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "End"));
            }
            return _level;
        }

        /// <summary>
        /// Reads one numbered counter from the first table root and, when that gives 0, from the
        /// second, so zero stands for missing here. Counter 113 reading 0 at canon1.113 and 4200 at
        /// canon2.113 returns 4200 with canon2.113 as origin.
        /// </summary>
        private Info_Int GetCanonOceCount(IApi api, string canon1, string canon2, string canonCount)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "GetCanonOceCount"));
            }

            Info_Int result = new Info_Int();
            string oidCanon = "";
            if (canon1.Length == 0)
            {
                // An empty first root returns a fresh Info_Int without any query.
                return result;
            }
            oidCanon = canon1 + "." + canonCount;
            result.value = api.GetOidNumber(oidCanon);
            if (result.value == 0)
            {
                if (canon2.Length == 0)
                {
                    // With no second root, a zero result returns without an origin being set.
                    return result;
                }
                // The origin names the second OID even when it also returns 0.
                oidCanon = canon2 + "." + canonCount;
                result.value = api.GetOidNumber(oidCanon);
                result.origin = Origin.SetSnmpOrigin(oidCanon);
            }
            else
            {
                result.origin = Origin.SetSnmpOrigin(oidCanon);
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonOceCount", result.value));
            }
            return result;
        }

        /// <summary>
        /// Reads counter canonCount from the single vendor table only after checking that the exact
        /// OID exists. A missing counter (OriginCode.None) and a real 0 (SNMP origin) are therefore
        /// kept apart, and Parse relies on that for its derivations.
        /// </summary>
        private Info_Int GetCanonImagePressCount(IApi api, string canonCount)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonImagePressCount", canonCount));
            }

            bool flag = false;
            Info_Int result = new Info_Int();
            string oidCanon = "";
            // Counter 113, for example, becomes 1.3.6.1.4.1.1552.21.4.1.3.1.4.113, the same root
            // that the two-table helper receives as its first table.
            oidCanon = "1.3.6.1.4.1.1552.21.4.1.3.1.4" + "." + canonCount;
            if (api.ExistExactOid(oidCanon))
            {
                result.value = api.GetOidNumber(oidCanon);
                result.origin = Origin.SetSnmpOrigin(oidCanon);
                flag = true;
            }
            else
            {
                // The value stays at the Info_Int default; only the origin code marks the absence.
                result.origin.code = OriginCode.None;
            }

            if (flag)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "GetCanonOceCount", canonCount, result.value));
                }
            }
            else
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "GetCanonOceCount", canonCount, "Not found"));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads two area counters, entries 971 and 972 of the same vendor counter table, through
        /// the api's alternative numeric read with false as its flag. The origins are set whatever
        /// the reply.
        /// </summary>
        private void GetOcePlotterMeters(IApi api, AuditInfo printerinfo)
        {
            string oidSquareMeter = "1.3.6.1.4.1.1552.21.4.1.3.1.4.971";
            string oidSquareFeet = "1.3.6.1.4.1.1552.21.4.1.3.1.4.972";
            printerinfo.PlotterSquareMeter.value = api.GetOidNumberForHP(oidSquareMeter, false);
            printerinfo.PlotterSquareMeter.origin = Origin.SetSnmpOrigin(oidSquareMeter);
            printerinfo.PlotterSquareFeet.value = api.GetOidNumberForHP(oidSquareFeet, false);
            printerinfo.PlotterSquareFeet.origin = Origin.SetSnmpOrigin(oidSquareFeet);
        }

        /// <summary>
        /// Applies a device type and two flags through api.DefinePrinter for known model prefixes;
        /// models on none of the lists are left to the SNMP detection in Parse. The ifs are
        /// independent, so a model matching more than one list gets the last call.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // Entries here are upper-case while the other lists use mixed case; how they compare
            // depends on ModelMatcher.ModelStartsWith.
            string[] modelMfp = { "VARIOPRINT 110", "VARIOPRINT 115", "VARIOPRINT 130", "VARIOPRINT 135", "VARIOPRINT 140", "VARIOPRINT 6320" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelMfp))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            string[] modelMfx = { "GEN636DBE", "imagePRESS C650", "imagePRESS C700", "imagePRESS V700", "imagePRESS V800", "imagePRESS C710", "imagePRESS C10000", "imagePRESS C10010", "imagePRESS V1000" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelMfx))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            // The plotter entry passes an empty second argument rather than Yes or No.
            string[] modelPlt = { "PlotWave3500" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelPlt))
            {
                api.DefinePrinter(printerinfo, "Plt", "", "No");
            }
            string[] modelPrn = { "varioPRINT 6180" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelPrn))
            {
                api.DefinePrinter(printerinfo, "Prn", "Yes", "No");
            }
        }

        /// <summary>
        /// True for models that ModelMatcher.ModelStartsWith accepts for the single plotter prefix;
        /// Parse uses it to gate the area meters.
        /// </summary>
        private bool IsModelAPlotter(AuditInfo printerinfo)
        {
            string[] plotterModelStartsWithArray = { "PlotWave" };
            if (ModelMatcher.ModelStartsWith(printerinfo, plotterModelStartsWithArray))
                return true;
            else
                return false;
        }

    }
}
