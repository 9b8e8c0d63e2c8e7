/*
 * Gathers identity, meter, supply, part and alert data for one networked printer, mostly over SNMP
 * with a web-page scrape as fallback, and writes it into the AuditInfo given to Parse. Parse tags
 * the manufacturer and stops there for Discovery. Otherwise it runs the identity reads and then
 * the steps its Task selects, in an order where later steps read fields that earlier ones set.
 * Helpers walk SNMP columns with GetNext to locate counters by type code, and parse vendor hex
 * blobs as records ending at FF. Supply and part details accumulate in two JSON root fields that
 * are serialized at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Net;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// One instance carries trace settings, a cached panel language and two JSON accumulators
    /// across calls. Nothing in the class recreates jsonSupplyRoot or jsonPartRoot, so entries
    /// written during an earlier Parse on the same instance are still present on the next one
    /// unless a later setter call replaces them.
    /// </summary>
    public class Brother
    {
        /// <summary>
        /// Trace folder beside the executing assembly, built with backslash separators; TrimEnd
        /// drops a trailing backslash so the join never doubles it. Only GetBrother writes here,
        /// dumping the raw HTTP reply when withFullTrace is set. The folder must already exist for
        /// that write to succeed, since nothing in this class creates it.
        /// </summary>
        string pathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        /// <summary>
        /// Printed first in every trace line so traces of several devices can be told apart. It
        /// stays -1 unless the caller assigns it, and no logic here branches on it.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Scratch target for the out status of GetOidNumber calls. It is reset to None before each
        /// block of reads and overwritten by every read that reports a status. Only
        /// GetSupplyLevelBrother inspects it, to stop early on NotResponding.
        /// </summary>
        SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Second tag in every trace line; it never changes.
        /// </summary>
        string logManufacturer = "Brother";
        /// <summary>
        /// Collects toner levels from GetSupplyLevelBrother, replacement counts from
        /// GetDeviceInformation and mapped entries from SuppliesMapper. Parse serializes it into
        /// XmlSupplies only for Supply and Full tasks, and only when has_supplies is true.
        /// </summary>
        JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
        /// <summary>
        /// Receives drum, waste and belt replacement counts from GetDeviceInformation. Parse
        /// serializes it into XmlParts for Parts and Full tasks when has_parts is true.
        /// </summary>
        JsonPartRoot jsonPartRoot = new JsonPartRoot();
        /// <summary>
        /// Supplies the charset name used to decode Japanese alert text that
        /// AnalyzeBrotherErrorCodes reads as raw bytes.
        /// </summary>
        private LanguageHelper languageHelper = new LanguageHelper();
        /// <summary>
        /// Cache for getFrontPanelLanguage, with "nolanguage" marking a language not yet known.
        /// Only the Japanese result is ever stored, so for any other locale the OID is read again
        /// on each call.
        /// </summary>
        private string frontPanelLanguage = "nolanguage";

        /// <summary>
        /// Must be assigned before Parse whenever withFullTrace is true, because every trace call
        /// dereferences it. GetSupply also hands it to SuppliesParser whatever the flag says.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Gates all trace output and the HTML dump file in GetBrother; when it is false, none of
        /// the trace calls in this class run.
        /// </summary>
        public bool withFullTrace;

        #region INTERFACE IENGINE

        /// <summary>
        /// Constant 900 on every call; nothing in this class reads it.
        /// </summary>
        public int Priority
        {
            get { return 900; }
        }

        /// <summary>
        /// Computed from the runtime type. For this class it yields "BROTHER", while a subclass
        /// would report its own upper-cased type name instead.
        /// </summary>
        public string Name
        {
            get { return this.GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// True when the upper-cased vendor string starts with "BROTHER" or the object id sits
        /// under the 1.3.6.1.4.1.2435 arc. The trailing dot in the prefix keeps neighbouring arcs
        /// out: "1.3.6.1.4.1.2435.2.3" matches, while "1.3.6.1.4.1.24350.1" does not. Both
        /// arguments must be non-null, since ToUpper and StartsWith are called on them directly.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            return Vendor.ToUpper().StartsWith("BROTHER") || obj.StartsWith("1.3.6.1.4.1.2435.");
        }

        /// <summary>
        /// Fills printerinfo in place for the given task. Identity fields are read for every task
        /// except Discovery. Meters, Supply, Alert and Parts each enable their own blocks below,
        /// and Full enables all of them. Order matters here: ColorSupport is settled before
        /// GetSupply decides whether to read color levels, and counters are read before the
        /// per-model calculations combine them. GetBrother runs after the SNMP reads, so it only
        /// fills what they left empty or unknown.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // Every trace call in this class follows this pattern. It is guarded by withFullTrace
            // and prints ipIndex, logManufacturer and a step label in brackets, sometimes followed
            // by the value just obtained.
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start")); }

            Task task = itask;
            // Upper-case vendor hint passed to the model and serial lookups, separate from the
            // mixed-case name stored in PrinterManufacturer.
            string vendorName = "BROTHER";

            // Set before the Discovery exit, so even a discovery pass leaves the manufacturer and
            // its static origin on the record.
            printerinfo.PrinterManufacturer.value = "Brother";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Brother";

            // Discovery only needs the manufacturer tag, so returning here skips every SNMP read
            // below.
            if (task == Task.Discovery)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End")); }
                return;
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model")); }
            // pModelOid is the first device description in the standard Host Resources device
            // table, and mModelOid is a vendor-specific object. GetPrinterModel writes into
            // printerinfo instead of returning a value.
            string pModelOid = "1.3.6.1.2.1.25.3.2.1.3.1";
            string mModelOid = "1.3.6.1.4.1.2435.2.3.9.1.1.7.0";
            api.GetPrinterModel(pModelOid, mModelOid, printerinfo, vendorName);
            // Stops the whole parse when GetPrinterModel leaves both manufacturer and model empty.
            // Many later steps branch on the model string and would only produce empty fields.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End")); }
                return;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial")); }
            string pSerialOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.1.0";
            string mSerialOid = "1.3.6.1.2.1.43.5.1.1.17";
            // A second identical request follows when the first answer is empty. If the retry is
            // also empty, the empty value stays and GetBrother may later fill it from the web
            // page.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(pSerialOid, mSerialOid, vendorName);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(pSerialOid, mSerialOid, vendorName);
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress")); }
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName")); }
            // Reads sysName from the standard MIB-II system group. The three empty strings leave
            // the other arguments unset.
            string pNameOid = "1.3.6.1.2.1.1.5.0";
            printerinfo.PrinterName = api.GetPrinterName(pNameOid, "", "", "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate")); }
            // An empty OID is passed here, so the install date is whatever GetInstallDate produces
            // without one.
            string pDateOid = "";
            api.GetInstallDate(pDateOid, printerinfo);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number")); }
            string mPartNumberOid = "";
            // The part-number lookup also gets an empty OID, and its result replaces
            // PrinterModelNumber outright.
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(mPartNumberOid);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware")); }
            // Default firmware sources are two vendor objects for version and revision plus a
            // third for the firmware name. The build OID stays empty for every model.
            string fFirmwareVersionOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0";
            string fFirmRevisionOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.24.0";
            string wFirmwareNameOid = "1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6";
            string wFirmwareBuildOid = "";
            // Models whose upper-cased name contains any of these substrings read the version from
            // the object other models use for the firmware name, and they drop the revision and
            // name lookups. Matching uses Contains, so a longer model name that includes one of
            // these substrings also qualifies.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("DCP-J") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("DCP-T") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J450") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J470") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J475") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J480") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J820") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J825") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J835") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J840") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J850") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J870") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J890") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J955") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J960") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J980") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J987") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-J4420") ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MFC-T800"))
            {
                fFirmwareVersionOid = "1.3.6.1.4.1.2435.2.4.3.99.3.1.6.1.2.6"; //v1
                fFirmRevisionOid = "";
                wFirmwareNameOid = "";
            }
            // Checked after the list above and not in an else, so a model matching both would end
            // with these OIDs. Here the version comes from a standard Printer MIB column and the
            // revision from another enterprise arc.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("QL-720"))
            {
                fFirmwareVersionOid = "1.3.6.1.2.1.43.15.1.1.3.1.1";
                fFirmRevisionOid = "1.3.6.1.4.1.1240.2.3.4.1.4.0";
                wFirmwareNameOid = "";
            }

            // Returns an Info object whose value is normalized below before being written back.
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(fFirmwareVersionOid, fFirmRevisionOid, wFirmwareNameOid, wFirmwareBuildOid);
            string fw = "";
            fw = printerinfo.FirmwareVersion.value;
            // The cleanup keeps only the version token. Example: "PRT VER.1.12:REV2" loses
            // everything up to and including "VER.", giving "1.12:REV2", and the colon step below
            // then cuts it to "1.12". The FIRMVER tag, quotes, parentheses and equals signs are
            // removed wherever they appear.
            if (fw.Contains("VER."))
            {
                fw = fw.Substring(fw.IndexOf("VER.") + 4);
            }
            fw = fw.Replace("FIRMVER", "");
            fw = fw.Replace("\"", "");
            fw = fw.Replace("(", "");
            fw = fw.Replace(")", "");
            fw = fw.Replace("=", "");
            if (fw.Contains("\""))
            {
                try
                {
                    fw = fw.Substring(fw.IndexOf("\"")).Replace("\"", "");
                }
                catch
                {
                    fw = "";
                    printerinfo.FirmwareVersion.origin = Origin.SetStaticOrigin();
                }
            }
            // Keeps only the text before the first colon; when the colon is the first character,
            // the result is empty.
            if (fw.Contains(":"))
            {
                try
                {
                    fw = fw.Substring(0, fw.IndexOf(":")).Replace(":", "");
                }
                catch { }
            }
            // Only value is replaced; the origin that GetFirmwareVersion set is kept.
            printerinfo.FirmwareVersion.value = fw;

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value)); }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location")); }
            // sysLocation from the MIB-II system group.
            string pLocationOid = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(pLocationOid, "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value)); }

            // The contact is read only when printerinfo arrives without one, so a value supplied
            // by the caller is never overwritten.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact")); }
                string pContactOid = "1.3.6.1.2.1.1.4.0";
                string kCustomContactOid = "";
                printerinfo.PrinterContact = api.GetPrinterContact(pContactOid, kCustomContactOid);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value)); }
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer")); }
            // Every device handled here is marked network capable with a static origin, since it
            // was reached over the network.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            // Sets device type and capability fields for a few known model prefixes. The Laser,
            // Color and DeviceType steps below query SNMP only when their fields are still empty
            // after it.
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value)); }

            // Laser support is probed only when nothing set it earlier. GetLaserSupport receives
            // one marker column and two rows of the standard supplies table, along with
            // printerinfo.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser")); }
                string lClassOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string lMarkerColorBlackOid = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string lMarkerColorColorOid = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(lClassOid, lMarkerColorBlackOid, lMarkerColorColorOid, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value)); }
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex")); }
            // Duplex support is requested without an OID, so GetDuplexSupport decides how to find
            // it.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value)); }


            // Color support is probed only for meter and supply tasks; the Alert and Parts tasks
            // do not probe it here. This matters because GetSupply reads cyan, magenta and yellow
            // only when ColorSupport is "Yes".
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Skipped when DefineDeviceParameters already fixed the value, so a model listed
                // there keeps its static answer instead of the SNMP result.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color")); }
                    string sSuppliesDescriptionOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    printerinfo.ColorSupport = api.GetColorSupport(sSuppliesDescriptionOid, "", printerinfo);
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value)); }
                }
                else
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value)); }
                }
            }

            // Alert and front-panel text are fetched with the panel language.
            // getFrontPanelLanguage caches only a Japanese result, so for other panels each of the
            // two calls here reads the locale OID again and passes null.
            if (task == Task.Alert || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel")); }
                string pAlertOid = "1.3.6.1.2.1.43.18.1.1.8.1";
                string pFrontPanelOid = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(pAlertOid, this.getFrontPanelLanguage(api));
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(pFrontPanelOid, this.getFrontPanelLanguage(api));
                // Builds a JSON view of the alert table separately from the flat Alert string.
                // AnalyzeBrotherErrorCodes later rebuilds Alert for the same tasks but leaves
                // JsonAlerts alone.
                PrintMibAlertParser alertParser = new PrintMibAlertParser(api);
                string jsonAlertValue = alertParser.BuildJsonAlertString(api, null);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", jsonAlertValue)); }
                printerinfo.JsonAlerts = jsonAlertValue;
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value)); }
            }

            // Supply levels come first from the standard supplies table. GetRemainingLifeBrother
            // then overrides and extends them from the vendor blob, all inside GetSupply.
            if (task == Task.Supply || task == Task.Full)
            {
                snmpStatus = SnmpStatus.None;
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply")); }
                GetSupply(api, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value)); }
            }

            // The engine total OID is empty. EngineCount therefore depends on the fallback to the
            // marker counter column below whenever the first read yields zero or less.
            string j_mTotalEngineOid = "";
            string j_mCounterLifeEndPrnOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";

            // These hold OIDs, not values. The meters walk below fills each one with the counter
            // row whose type code matches, and any code the device does not report leaves its OID
            // empty.
            string j_iPrintTotalOid = "";
            string j_iPrintMonoOid = "";
            string j_iPrintColorOid = "";
            string j_iCopyTotalOid = "";
            string j_iCopyMonoOid = "";
            string j_iCopyColorOid = "";
            string j_iScanTotalOid = "";
            string j_iScanMonoOid = "";
            string j_iScanColorOid = "";
            string j_iOtherTotalOid = "";
            string j_iOtherMonoOid = "";
            string j_iOtherColorOid = "";
            string j_iFax_TotalOid = "";
            string j_iFax_MonoOid = "";
            string j_iFax_ColorOid = "";
            string j_iA4_TotalOid = "";
            string j_iA4_MonoOid = "";
            string j_iA4_ColorOid = "";
            string j_iDuplexTotalOid = "";
            string j_iDuplexMonoOid = "";
            string j_iDuplexColorOid = "";
            string j_iPrintDuplexMonoOid = "";
            string j_iPrintDuplexColorOid = "";
            string j_iCopyDuplexMonoOid = "";
            string j_iCopyDuplexColorOid = "";
            string j_iCopyDuplexTotalOid = "";
            // Counter values are read into locals instead of printerinfo. The fax ones feed the
            // mono and color totals in the model blocks further down.
            int j_mFaxIncomingTotal = 0;
            int j_mFaxIncomingMono = 0;
            int j_mFaxIncomingColor = 0;
            int j_mFaxReceptionTotal = 0;
            int j_mScanColorTotal = 0;

            // Finds where each counter lives. The walk reads the type-code column row by row; each
            // code selects a variable, and that variable gets the OID of the same row in the value
            // column. Example: row "...52.21.1.2.7" answering "1" stores "...52.21.1.3.7" as the
            // print total OID.
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", "Start")); }
                try
                {
                    string jMetersOid1 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.2";
                    string jMetersOid2 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3";

                    // A UDP target built from the device IP, port, timeout and retry count carries
                    // every request of this walk.
                    CSnmp.IpAddress agentip = new CSnmp.IpAddress(printerinfo.Ip);
                    CSnmp.UdpTarget target = new CSnmp.UdpTarget((IPAddress)agentip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                    CSnmp.Oid startOid = new CSnmp.Oid(jMetersOid1);
                    // end starts as a copy of the column OID, so the first GetNext returns the
                    // first row of that column.
                    CSnmp.Oid end = (CSnmp.Oid)startOid.Clone();
                    CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
                    // end holds the last OID returned. Each GetNext request asks for the object
                    // after it, so the walk advances one row per round trip.
                    while (end != null)
                    {
                        // The first round leaves the request id as constructed. From then on, a
                        // nonzero id is incremented, so each following request carries a new id.
                        if (pdu.RequestId != 0) { pdu.RequestId += 1; }
                        pdu.VbList.Clear();
                        pdu.VbList.Add(end);
                        CSnmp.SnmpPacket result = api.Request(target, pdu);
                        // Any transport failure, SNMP error status or unexpected number of
                        // bindings ends the walk; counters found so far are kept.
                        if (result == null) { end = null; break; }
                        if (result.Pdu.ErrorStatus != 0) { end = null; break; }
                        if (result.Pdu.VbList.Count != 1) { end = null; break; }
                        // These exception values mean the agent has nothing at or beyond the
                        // requested OID, so the walk stops instead of repeating the request.
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                        {
                            end = null; break;
                        }
                        foreach (CSnmp.Vb v1 in result.Pdu.VbList)
                        {
                            // GetNext eventually returns an object outside the start column.
                            // IsRootOf detects that and ends the walk, which keeps rows of
                            // neighbouring columns from being read as type codes.
                            if (startOid.IsRootOf(v1.Oid))
                            {
                                string v = v1.Value.ToString();
                                string o = v1.Oid.ToString();
                                // Codes not listed, such as 10, are skipped, but the walk still
                                // advances past their rows. When a code repeats, the later row
                                // wins because its assignment runs last.
                                switch (v)
                                {
                                    case "1": j_iPrintTotalOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "2": j_iFax_TotalOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "3": j_iCopyTotalOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "4": j_iCopyColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "5": j_iPrintColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "6": j_iFax_ColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "7": j_iPrintMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "8": j_iFax_MonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "9": j_iCopyMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "11": j_iDuplexTotalOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "12": j_iCopyDuplexTotalOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "13": j_iDuplexColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "14": j_iPrintDuplexMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "15": j_iPrintDuplexColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "16": j_iCopyDuplexMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "17": j_iCopyDuplexColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "91": j_iOtherTotalOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "92": j_iOtherMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "93": j_iOtherColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "94": j_iDuplexMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "95": j_iScanMonoOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                    case "96": j_iScanColorOid = o.Replace(jMetersOid1, jMetersOid2); break;
                                }
                                // The next request continues from the row just read.
                                end = v1.Oid;
                            }
                            else
                            {
                                end = null;
                            }
                        }
                    }
                    // Runs only after a normal end of the walk. On an exception, control jumps to
                    // the catch, which logs the message, and any OIDs found before the failure
                    // stay in use.
                    target.Close();
                }
                catch (Exception exc)
                {
                    string msg = exc.Message;
                    if (withFullTrace) { TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", msg)); }
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", "End")); }
            }

            // EngineCount gets a fresh status so that the reads below start from None.
            snmpStatus = SnmpStatus.None;
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount")); }
            // The origin is recorded before knowing whether the read succeeded, and it is replaced
            // below if the fallback OID is used.
            printerinfo.EngineCount.value = api.GetOidNumber(j_mTotalEngineOid, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(j_mTotalEngineOid);
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(j_mTotalEngineOid, 0, out snmpStatus);
            }
            // Falls back to the standard marker counter column whenever the first source gave zero
            // or a negative value. That read gets the same single retry when it also returns zero.
            if (printerinfo.EngineCount.value <= 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(j_mCounterLifeEndPrnOid, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(j_mCounterLifeEndPrnOid);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(j_mCounterLifeEndPrnOid, 0, out snmpStatus);
                }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value)); }

            // Reads every counter whose OID the walk discovered, plus four fixed rows of the
            // vendor per-size table.
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters query", "Start")); }
                // Fixed rows 1 to 4 of the same table. Row 4 is used directly for TotalScan, and
                // rows 1 to 3 become its summed fallback below.
                j_iA4_TotalOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1";
                j_iA4_ColorOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2";
                j_iA4_MonoOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3";
                j_iScanTotalOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.4";

                // Each counter follows the same pattern: read it, record the OID as origin, and
                // read once more if the value is zero. A zero reading therefore always gets one
                // second attempt before it is kept. A counter whose OID stayed empty is still read
                // and gets an origin with an empty OID.
                printerinfo.TotalPrint.value = api.GetOidNumber(j_iPrintTotalOid);
                printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin(j_iPrintTotalOid);
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = api.GetOidNumber(j_iPrintTotalOid);
                }
                printerinfo.TotalCopy.value = api.GetOidNumber(j_iCopyTotalOid);
                printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin(j_iCopyTotalOid);
                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = api.GetOidNumber(j_iCopyTotalOid);
                }
                printerinfo.TotalOther.value = api.GetOidNumber(j_iOtherTotalOid);
                printerinfo.TotalOther.origin = Origin.SetSnmpOrigin(j_iOtherTotalOid);
                if (printerinfo.TotalOther.value == 0)
                {
                    printerinfo.TotalOther.value = api.GetOidNumber(j_iOtherTotalOid);
                }
                printerinfo.TotalPrintMono.value = api.GetOidNumber(j_iPrintMonoOid);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(j_iPrintMonoOid);
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(j_iPrintMonoOid);
                }
                printerinfo.TotalPrintColor.value = api.GetOidNumber(j_iPrintColorOid);
                printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(j_iPrintColorOid);
                if (printerinfo.TotalPrintColor.value == 0)
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(j_iPrintColorOid);
                }
                printerinfo.TotalCopyMono.value = api.GetOidNumber(j_iCopyMonoOid);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(j_iCopyMonoOid);
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(j_iCopyMonoOid);
                }
                printerinfo.TotalCopyColor.value = api.GetOidNumber(j_iCopyColorOid);
                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(j_iCopyColorOid);
                if (printerinfo.TotalCopyColor.value == 0)
                {
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(j_iCopyColorOid);
                }
                printerinfo.TotalOtherMono.value = api.GetOidNumber(j_iOtherMonoOid);
                printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(j_iOtherMonoOid);
                if (printerinfo.TotalOtherMono.value == 0)
                {
                    printerinfo.TotalOtherMono.value = api.GetOidNumber(j_iOtherMonoOid);
                }
                printerinfo.TotalOtherColor.value = api.GetOidNumber(j_iOtherColorOid);
                printerinfo.TotalOtherColor.origin = Origin.SetSnmpOrigin(j_iOtherColorOid);
                if (printerinfo.TotalOtherColor.value == 0)
                {
                    printerinfo.TotalOtherColor.value = api.GetOidNumber(j_iOtherColorOid);
                }
                printerinfo.PrintDuplexMono.value = api.GetOidNumber(j_iPrintDuplexMonoOid);
                printerinfo.PrintDuplexMono.origin = Origin.SetSnmpOrigin(j_iPrintDuplexMonoOid);
                if (printerinfo.PrintDuplexMono.value == 0)
                {
                    printerinfo.PrintDuplexMono.value = api.GetOidNumber(j_iPrintDuplexMonoOid);
                }
                printerinfo.PrintDuplexColor.value = api.GetOidNumber(j_iPrintDuplexColorOid);
                printerinfo.PrintDuplexColor.origin = Origin.SetSnmpOrigin(j_iPrintDuplexColorOid);
                if (printerinfo.PrintDuplexColor.value == 0)
                {
                    printerinfo.PrintDuplexColor.value = api.GetOidNumber(j_iPrintDuplexColorOid);
                }
                printerinfo.CopyDuplexMono.value = api.GetOidNumber(j_iCopyDuplexMonoOid);
                printerinfo.CopyDuplexMono.origin = Origin.SetSnmpOrigin(j_iCopyDuplexMonoOid);
                if (printerinfo.CopyDuplexMono.value == 0)
                {
                    printerinfo.CopyDuplexMono.value = api.GetOidNumber(j_iCopyDuplexMonoOid);
                }
                printerinfo.CopyDuplexColor.value = api.GetOidNumber(j_iCopyDuplexColorOid);
                printerinfo.CopyDuplexColor.origin = Origin.SetSnmpOrigin(j_iCopyDuplexColorOid);
                if (printerinfo.CopyDuplexColor.value == 0)
                {
                    printerinfo.CopyDuplexColor.value = api.GetOidNumber(j_iCopyDuplexColorOid);
                }
                // j_mFaxReceptionTotal is read from the OID the walk mapped to code 95, and
                // j_mScanColorTotal from code 96. Each gets one retry on zero.
                j_mFaxReceptionTotal = api.GetOidNumber(j_iScanMonoOid);
                if (j_mFaxReceptionTotal == 0)
                {
                    j_mFaxReceptionTotal = api.GetOidNumber(j_iScanMonoOid);
                }
                j_mScanColorTotal = api.GetOidNumber(j_iScanColorOid);
                if (j_mScanColorTotal == 0)
                {
                    j_mScanColorTotal = api.GetOidNumber(j_iScanColorOid);
                }

                // TotalFax takes the code-2 counter with one retry on zero. The color and mono fax
                // counters just below are read once, with no retry.
                j_mFaxIncomingTotal = api.GetOidNumber(j_iFax_TotalOid);
                if (j_mFaxIncomingTotal == 0)
                {
                    j_mFaxIncomingTotal = api.GetOidNumber(j_iFax_TotalOid);
                }
                printerinfo.TotalFax.value = j_mFaxIncomingTotal;
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(j_iFax_TotalOid);

                j_mFaxIncomingColor = api.GetOidNumber(j_iFax_ColorOid);
                j_mFaxIncomingMono = api.GetOidNumber(j_iFax_MonoOid);

                // On a mono device the whole fax total counts as mono fax, replacing whatever the
                // code-8 counter returned.
                if (printerinfo.ColorSupport.value == "No")
                {
                    j_mFaxIncomingMono = printerinfo.TotalFax.value;
                }

                // TotalDuplex is rebuilt from scratch as duplex print plus duplex copy plus the
                // counters mapped to codes 13 and 94. Example: 100 + 20 + 5 + 30 gives 155. The
                // calc origin records both OIDs so the sum can be traced.
                printerinfo.DuplexPrint.value = api.GetOidNumber(j_iDuplexTotalOid);
                printerinfo.DuplexPrint.origin = Origin.SetSnmpOrigin(j_iDuplexTotalOid);
                printerinfo.DuplexCopy.value = api.GetOidNumber(j_iCopyDuplexTotalOid);
                printerinfo.DuplexCopy.origin = Origin.SetSnmpOrigin(j_iCopyDuplexTotalOid);
                printerinfo.TotalDuplex.value = 0;
                printerinfo.TotalDuplex.value += printerinfo.DuplexPrint.value + printerinfo.DuplexCopy.value;
                printerinfo.TotalDuplex.value += api.GetOidNumber(j_iDuplexColorOid);
                printerinfo.TotalDuplex.value += api.GetOidNumber(j_iDuplexMonoOid);
                printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexPrint+DuplexCopy+OID(" + j_iDuplexColorOid + ")+OID(" + j_iDuplexMonoOid + ")");

                // ExistExactOid chooses between the direct scan counter and the fallback sum, so a
                // device without row 4 still gets a scan figure.
                if (api.ExistExactOid(j_iScanTotalOid))
                {
                    printerinfo.TotalScan.value = api.GetOidNumber(j_iScanTotalOid);
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(j_iScanTotalOid);
                }
                else
                {
                    // Negative answers are clamped to zero before summing, so one unsupported row
                    // cannot lower the total. Example: -1, 40 and 60 give 0 + 40 + 60 = 100.
                    int s4Total = 0;
                    int s4Color = 0;
                    int s4Mono = 0;
                    s4Total = api.GetOidNumber(j_iA4_TotalOid);
                    if (s4Total < 0) { s4Total = 0; }
                    s4Color = api.GetOidNumber(j_iA4_ColorOid);
                    if (s4Color < 0) { s4Color = 0; }
                    s4Mono = api.GetOidNumber(j_iA4_MonoOid);
                    if (s4Mono < 0) { s4Mono = 0; }

                    printerinfo.TotalScan.value = s4Total + s4Color + s4Mono;
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(j_iA4_TotalOid, j_iA4_ColorOid, j_iA4_MonoOid);
                }

                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters query", "End")); }
            }

            // The per-size block runs two optional walks, simplex and duplex, then fills the
            // simplex and duplex totals that are still zero. Finally it lets GetTotalA4A3 set
            // TotalLarge and TotalNormal.
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size 1", "Start")); }
                // The walk runs only when the first row of the simplex type column exists, so
                // devices without that row skip the walk and all its requests.
                if (api.ExistExactOid("1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.3.1.2.1"))
                {
                    string j_iSimplexLargeTotalOid = "";
                    string j_iSimplexMonoLargeTotalOid = "";
                    string j_iSimplexColorLargeTotalOid = "";
                    string j_iSimplexNormalTotalOid = "";
                    string j_iSimplexMonoNormalTotalOid = "";
                    string j_iSimplexColorNormalTotalOid = "";
                    string j_iSimplexNormalCopyOid = "";
                    string j_iSimplexMonoNormalCopyOid = "";
                    string j_iSimplexColorNormalCopyOid = "";
                    string j_iSimplexNormalPrintOid = "";
                    string j_iSimplexMonoNormalPrintOid = "";
                    string j_iSimplexColorNormalPrintOid = "";
                    string j_iSimplexNormalFaxOid = "";
                    string j_iSimplexMonoNormalFaxOid = "";
                    string j_iSimplexColorNormalOtherOid = "";
                    string j_iSimplexNormalPostcardOid = "";
                    string j_iSimplexMonoLargeCopyOid = "";
                    string j_iSimplexColorLargeCopyOid = "";
                    string j_iSimplexNormalOtherOid = "";
                    string j_iSimplexMonoLargePrintOid = "";
                    string j_iSimplexColorLargePrintOid = "";
                    // jPagePerSize1 is the type-code column to walk and jPagePerSizeOid the value
                    // column. Found rows are rewritten from one prefix to the other, as in the
                    // meters walk.
                    string jPagePerSize1 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.3.1.2";
                    string jPagePerSizeOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.3.1.3";

                    try
                    {
                        CSnmp.IpAddress agentip = new CSnmp.IpAddress(printerinfo.Ip);
                        CSnmp.UdpTarget target = new CSnmp.UdpTarget((IPAddress)agentip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                        CSnmp.Oid startOid = new CSnmp.Oid(jPagePerSize1);
                        CSnmp.Oid end = (CSnmp.Oid)startOid.Clone();
                        CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
                        while (end != null)
                        {
                            if (pdu.RequestId != 0) { pdu.RequestId += 1; }
                            pdu.VbList.Clear();
                            pdu.VbList.Add(end);
                            // Traces every OID requested, so with full tracing the log shows how
                            // far the walk got.
                            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size 1", end.ToString())); }
                            CSnmp.SnmpPacket result = api.Request(target, pdu);
                            if (result == null) { end = null; break; }
                            if (result.Pdu.ErrorStatus != 0) { end = null; break; }
                            if (result.Pdu.VbList.Count != 1) { end = null; break; }
                            if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                            {
                                end = null; break;
                            }
                            foreach (CSnmp.Vb v1 in result.Pdu.VbList)
                            {
                                if (startOid.IsRootOf(v1.Oid))
                                {
                                    string v = v1.Value.ToString();
                                    string o = v1.Oid.ToString();
                                    // Codes map to the simplex per-size variables. The same code
                                    // table appears in the duplex walk below, so the two stay
                                    // parallel only if both are edited together.
                                    switch (v)
                                    {
                                        case "912": j_iSimplexLargeTotalOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "700": j_iSimplexMonoLargeTotalOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "701": j_iSimplexColorLargeTotalOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "898": j_iSimplexNormalTotalOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "704": j_iSimplexMonoNormalTotalOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "705": j_iSimplexColorNormalTotalOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "706": j_iSimplexNormalCopyOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "707": j_iSimplexMonoNormalCopyOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "708": j_iSimplexColorNormalCopyOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "709": j_iSimplexNormalPrintOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "710": j_iSimplexMonoNormalPrintOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "711": j_iSimplexColorNormalPrintOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "712": j_iSimplexNormalFaxOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "713": j_iSimplexMonoNormalFaxOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "913": j_iSimplexColorNormalOtherOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "999": j_iSimplexNormalPostcardOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "702": j_iSimplexMonoLargeCopyOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "703": j_iSimplexColorLargeCopyOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "24": j_iSimplexNormalOtherOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "714": j_iSimplexMonoLargePrintOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                        case "715": j_iSimplexColorLargePrintOid = o.Replace(jPagePerSize1, jPagePerSizeOid); break;
                                    }
                                    end = v1.Oid;
                                }
                                else
                                {
                                    end = null;
                                }
                            }
                        }
                        target.Close();
                    }
                    catch (Exception exc)
                    {
                        string msg = exc.Message;
                    }

                    // Large-size totals map one-to-one to codes 912, 700 and 701.
                    printerinfo.SimplexLarge.value = api.GetOidNumber(j_iSimplexLargeTotalOid);
                    printerinfo.SimplexLarge.origin = Origin.SetSnmpOrigin(j_iSimplexLargeTotalOid);
                    printerinfo.SimplexMonoLarge.value = api.GetOidNumber(j_iSimplexMonoLargeTotalOid);
                    printerinfo.SimplexMonoLarge.origin = Origin.SetSnmpOrigin(j_iSimplexMonoLargeTotalOid);
                    printerinfo.SimplexColorLarge.value = api.GetOidNumber(j_iSimplexColorLargeTotalOid);
                    printerinfo.SimplexColorLarge.origin = Origin.SetSnmpOrigin(j_iSimplexColorLargeTotalOid);

                    // SimplexNormal is reset to zero and then accumulates the six counters named
                    // in its origin string. The origin therefore lists exactly what was added.
                    printerinfo.SimplexNormal.value = 0;
                    printerinfo.SimplexNormal.value += api.GetOidNumber(j_iSimplexNormalTotalOid);
                    printerinfo.SimplexNormal.value += api.GetOidNumber(j_iSimplexNormalCopyOid);
                    printerinfo.SimplexNormal.value += api.GetOidNumber(j_iSimplexNormalPrintOid);
                    printerinfo.SimplexNormal.value += api.GetOidNumber(j_iSimplexNormalFaxOid);
                    printerinfo.SimplexNormal.value += api.GetOidNumber(j_iSimplexNormalPostcardOid);
                    printerinfo.SimplexNormal.value += api.GetOidNumber(j_iSimplexNormalOtherOid);
                    printerinfo.SimplexNormal.origin = Origin.SetSnmpOrigin(j_iSimplexNormalTotalOid, j_iSimplexNormalCopyOid, j_iSimplexNormalPrintOid, j_iSimplexNormalFaxOid, j_iSimplexNormalPostcardOid, j_iSimplexNormalOtherOid);

                    // The mono and color sums follow the same scheme with their own six counters
                    // each, listed in the origin in the order they are added.
                    printerinfo.SimplexMonoNormal.value = 0;
                    printerinfo.SimplexMonoNormal.value += api.GetOidNumber(j_iSimplexMonoNormalTotalOid);
                    printerinfo.SimplexMonoNormal.value += api.GetOidNumber(j_iSimplexMonoNormalCopyOid);
                    printerinfo.SimplexMonoNormal.value += api.GetOidNumber(j_iSimplexMonoNormalPrintOid);
                    printerinfo.SimplexMonoNormal.value += api.GetOidNumber(j_iSimplexMonoNormalFaxOid);
                    printerinfo.SimplexMonoNormal.value += api.GetOidNumber(j_iSimplexMonoLargeCopyOid);
                    printerinfo.SimplexMonoNormal.value += api.GetOidNumber(j_iSimplexMonoLargePrintOid);
                    printerinfo.SimplexMonoNormal.origin = Origin.SetSnmpOrigin(j_iSimplexMonoNormalTotalOid, j_iSimplexMonoNormalCopyOid, j_iSimplexMonoNormalPrintOid, j_iSimplexMonoNormalFaxOid, j_iSimplexMonoLargeCopyOid, j_iSimplexMonoLargePrintOid);

                    printerinfo.SimplexColorNormal.value = 0;
                    printerinfo.SimplexColorNormal.value += api.GetOidNumber(j_iSimplexColorNormalTotalOid);
                    printerinfo.SimplexColorNormal.value += api.GetOidNumber(j_iSimplexColorNormalCopyOid);
                    printerinfo.SimplexColorNormal.value += api.GetOidNumber(j_iSimplexColorNormalPrintOid);
                    printerinfo.SimplexColorNormal.value += api.GetOidNumber(j_iSimplexColorNormalOtherOid);
                    printerinfo.SimplexColorNormal.value += api.GetOidNumber(j_iSimplexColorLargeCopyOid);
                    printerinfo.SimplexColorNormal.value += api.GetOidNumber(j_iSimplexColorLargePrintOid);
                    printerinfo.SimplexColorNormal.origin = Origin.SetSnmpOrigin(j_iSimplexColorNormalTotalOid, j_iSimplexColorNormalCopyOid, j_iSimplexColorNormalPrintOid, j_iSimplexColorNormalOtherOid, j_iSimplexColorLargeCopyOid, j_iSimplexColorLargePrintOid);

                }

                // Same walk as the simplex one, run against the duplex columns and guarded by the
                // first row of the duplex type column.
                if (api.ExistExactOid("1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.4.1.2.1"))
                {
                    string j_iDuplexLargeTotalOid = "";
                    string j_iDuplexMonoLargeTotalOid = "";
                    string j_iDuplexColorLargeTotalOid = "";
                    string j_iDuplexNormalTotalOid = "";
                    string j_iDuplexMonoNormalTotalOid = "";
                    string j_iDuplexColorNormalTotalOid = "";
                    string j_iDuplexNormalCopyOid = "";
                    string j_iDuplexMonoNormalCopyOid = "";
                    string j_iDuplexColorNormalCopyOid = "";
                    string j_iDuplexNormalPrintOid = "";
                    string j_iDuplexMonoNormalPrintOid = "";
                    string j_iDuplexColorNormalPrintOid = "";
                    string j_iDuplexNormalFaxOid = "";
                    string j_iDuplexMonoNormalFaxOid = "";
                    string j_iDuplexColorNormalOtherOid = "";
                    string j_iDuplexNormalPostcardOid = "";
                    string j_iDuplexMonoLargeCopyOid = "";
                    string j_iDuplexColorLargeCopyOid = "";
                    string j_iDuplexNormalOtherOid = "";
                    string j_iDuplexMonoLargePrintOid = "";
                    string j_iDuplexColorLargePrintOid = "";
                    string jPagePerSize2 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.4.1.2";
                    string jPagePerSizeOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.4.1.3";

                    try
                    {
                        CSnmp.IpAddress agentip = new CSnmp.IpAddress(printerinfo.Ip);
                        CSnmp.UdpTarget target = new CSnmp.UdpTarget((IPAddress)agentip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                        CSnmp.Oid startOid = new CSnmp.Oid(jPagePerSize2);
                        CSnmp.Oid end = (CSnmp.Oid)startOid.Clone();
                        CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
                        while (end != null)
                        {
                            if (pdu.RequestId != 0) { pdu.RequestId += 1; }
                            pdu.VbList.Clear();
                            pdu.VbList.Add(end);
                            // This trace reuses the simplex walk's label, so in the log the two
                            // walks differ only in the OID prefix printed.
                            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size 1", end.ToString())); }
                            CSnmp.SnmpPacket result = api.Request(target, pdu);
                            if (result == null) { end = null; break; }
                            if (result.Pdu.ErrorStatus != 0) { end = null; break; }
                            if (result.Pdu.VbList.Count != 1) { end = null; break; }
                            if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                            {
                                end = null; break;
                            }
                            foreach (CSnmp.Vb v1 in result.Pdu.VbList)
                            {
                                if (startOid.IsRootOf(v1.Oid))
                                {
                                    string v = v1.Value.ToString();
                                    string o = v1.Oid.ToString();
                                    switch (v)
                                    {
                                        case "912": j_iDuplexLargeTotalOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "700": j_iDuplexMonoLargeTotalOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "701": j_iDuplexColorLargeTotalOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "898": j_iDuplexNormalTotalOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "704": j_iDuplexMonoNormalTotalOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "705": j_iDuplexColorNormalTotalOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "706": j_iDuplexNormalCopyOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "707": j_iDuplexMonoNormalCopyOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "708": j_iDuplexColorNormalCopyOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "709": j_iDuplexNormalPrintOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "710": j_iDuplexMonoNormalPrintOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "711": j_iDuplexColorNormalPrintOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "712": j_iDuplexNormalFaxOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "713": j_iDuplexMonoNormalFaxOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "913": j_iDuplexColorNormalOtherOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "999": j_iDuplexNormalPostcardOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "702": j_iDuplexMonoLargeCopyOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "703": j_iDuplexColorLargeCopyOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "24": j_iDuplexNormalOtherOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "714": j_iDuplexMonoLargePrintOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                        case "715": j_iDuplexColorLargePrintOid = o.Replace(jPagePerSize2, jPagePerSizeOid); break;
                                    }
                                    end = v1.Oid;
                                }
                                else
                                {
                                    end = null;
                                }
                            }
                        }
                        target.Close();
                    }
                    catch (Exception exc)
                    {
                        string msg = exc.Message;
                    }

                    // Duplex results mirror the simplex ones: three large-size values read
                    // directly, then three six-counter sums.
                    printerinfo.DuplexLarge.value = api.GetOidNumber(j_iDuplexLargeTotalOid);
                    printerinfo.DuplexLarge.origin = Origin.SetSnmpOrigin(j_iDuplexLargeTotalOid);
                    printerinfo.DuplexMonoLarge.value = api.GetOidNumber(j_iDuplexMonoLargeTotalOid);
                    printerinfo.DuplexMonoLarge.origin = Origin.SetSnmpOrigin(j_iDuplexMonoLargeTotalOid);
                    printerinfo.DuplexColorLarge.value = api.GetOidNumber(j_iDuplexColorLargeTotalOid);
                    printerinfo.DuplexColorLarge.origin = Origin.SetSnmpOrigin(j_iDuplexColorLargeTotalOid);

                    printerinfo.DuplexNormal.value = 0;
                    printerinfo.DuplexNormal.value += api.GetOidNumber(j_iDuplexNormalTotalOid);
                    printerinfo.DuplexNormal.value += api.GetOidNumber(j_iDuplexNormalCopyOid);
                    printerinfo.DuplexNormal.value += api.GetOidNumber(j_iDuplexNormalPrintOid);
                    printerinfo.DuplexNormal.value += api.GetOidNumber(j_iDuplexNormalFaxOid);
                    printerinfo.DuplexNormal.value += api.GetOidNumber(j_iDuplexNormalPostcardOid);
                    printerinfo.DuplexNormal.value += api.GetOidNumber(j_iDuplexNormalOtherOid);
                    printerinfo.DuplexNormal.origin = Origin.SetSnmpOrigin(j_iDuplexNormalTotalOid, j_iDuplexNormalCopyOid, j_iDuplexNormalPrintOid, j_iDuplexNormalFaxOid, j_iDuplexNormalPostcardOid, j_iDuplexNormalOtherOid);

                    printerinfo.DuplexMonoNormal.value = 0;
                    printerinfo.DuplexMonoNormal.value += api.GetOidNumber(j_iDuplexMonoNormalTotalOid);
                    printerinfo.DuplexMonoNormal.value += api.GetOidNumber(j_iDuplexMonoNormalCopyOid);
                    printerinfo.DuplexMonoNormal.value += api.GetOidNumber(j_iDuplexMonoNormalPrintOid);
                    printerinfo.DuplexMonoNormal.value += api.GetOidNumber(j_iDuplexMonoNormalFaxOid);
                    printerinfo.DuplexMonoNormal.value += api.GetOidNumber(j_iDuplexMonoLargeCopyOid);
                    printerinfo.DuplexMonoNormal.value += api.GetOidNumber(j_iDuplexMonoLargePrintOid);
                    printerinfo.DuplexMonoNormal.origin = Origin.SetSnmpOrigin(j_iDuplexMonoNormalTotalOid, j_iDuplexMonoNormalCopyOid, j_iDuplexMonoNormalPrintOid, j_iDuplexMonoNormalFaxOid, j_iDuplexMonoLargeCopyOid, j_iDuplexMonoLargePrintOid);

                    printerinfo.DuplexColorNormal.value = 0;
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(j_iDuplexColorNormalTotalOid);
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(j_iDuplexColorNormalCopyOid);
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(j_iDuplexColorNormalPrintOid);
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(j_iDuplexColorNormalOtherOid);
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(j_iDuplexColorLargeCopyOid);
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(j_iDuplexColorLargePrintOid);
                    printerinfo.DuplexColorNormal.origin = Origin.SetSnmpOrigin(j_iDuplexColorNormalTotalOid, j_iDuplexColorNormalCopyOid, j_iDuplexColorNormalPrintOid, j_iDuplexColorNormalOtherOid, j_iDuplexColorLargeCopyOid, j_iDuplexColorLargePrintOid);

                }


                #region Overwite and calc
                // Each derived total is filled only when it is still zero, so a value already set
                // wins over the computed sum. Example: SimplexMono at 0 with SimplexMonoNormal 800
                // and SimplexMonoLarge 50 becomes 850.
                if (printerinfo.SimplexMono.value == 0) { printerinfo.SimplexMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexMonoLarge.value; printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+SimplexMonoLarge"); }
                if (printerinfo.SimplexColor.value == 0) { printerinfo.SimplexColor.value = printerinfo.SimplexColorNormal.value + printerinfo.SimplexColorLarge.value; printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("SimplexColorNormal+SimplexColorLarge"); }
                if (printerinfo.DuplexMono.value == 0) { printerinfo.DuplexMono.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexMonoLarge.value; printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("DuplexMonoNormal+DuplexMonoLarge"); }
                if (printerinfo.DuplexColor.value == 0) { printerinfo.DuplexColor.value = printerinfo.DuplexColorNormal.value + printerinfo.DuplexColorLarge.value; printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("DuplexColorNormal+DuplexColorLarge"); }
                if (printerinfo.TotalSimplex.value == 0) { printerinfo.TotalSimplex.value = printerinfo.SimplexNormal.value + printerinfo.SimplexLarge.value; printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexNormal+SimplexLarge"); }
                // TotalDuplex was already set by the meters query, so this fallback applies only
                // when that sum came out zero.
                if (printerinfo.TotalDuplex.value == 0) { printerinfo.TotalDuplex.value = printerinfo.DuplexNormal.value + printerinfo.DuplexLarge.value; printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexNormal+DuplexLarge"); }
                #endregion
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size 1", "End")); }

                // Runs after the fill-ins above, so those fill-ins never see its values.
                // GetTotalA4A3 sets TotalLarge and TotalNormal outright whenever its walk
                // completes.
                GetTotalA4A3(api, printerinfo);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // Device type is queried only for meter tasks, and only when
                // DefineDeviceParameters or the caller left it empty.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType")); }
                    string dDeviceTypeOid = "1.3.6.1.2.1.25.3.2.1";
                    string dScanTypeOid = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(dDeviceTypeOid, dScanTypeOid, printerinfo);
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value)); }
                }
            }

            // Raises ColorSupport to "Yes" when there is evidence of color and never lowers it. A
            // Supply task relies on nonzero color supply levels, while Meters and Full rely on
            // TotalColor. Here TotalColor is read before GetMetersBrother and the calculations
            // below assign it for this run.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                if (task == Task.Supply)
                {
                    if ((printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0) && (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                    }
                }
                else
                {
                    if (printerinfo.TotalColor.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                        }
                    }
                }
            }

            #region PARTS

            // Parts come first from the standard supplies table; GetRemainingLifeBrother then
            // fills part fields that are still zero or below from the vendor blob. In a Full task
            // GetSupply already ran that method once, and this second pass writes only where its
            // per-field rules allow.
            if (task == Task.Parts || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before")); }
                // The three arguments are the description, maximum-capacity and level columns of
                // the supplies table, all for marker 1.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                GetRemainingLifeBrother(api, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After")); }
            }

            #endregion

            #region MONOCHROME COMPATIBILITY

            // Must run before the calculations below, because it supplies the EngineCount,
            // TotalMono and TotalColor that several model blocks read.
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetMetersBrother", "Before")); }
                GetMetersBrother(api, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetMetersBrother", "After")); }
            }

            #endregion

            #region METERS CALC

            // Derives the composite counters. Generic fill-ins come first. Model-specific blocks
            // then overwrite many fields outright. Last come fallbacks for TotalColor and
            // TotalMono when they are still zero.
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters calculation", "Start")); }
                #region basic totals
                // Fill-ins act only on zero values, so counters read directly from the device are
                // not replaced here. Example: TotalPrint 0 with mono 700 and color 300 becomes
                // 1000.
                if (printerinfo.TotalPrint.value == 0) { printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value; printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor"); }
                if (printerinfo.TotalCopy.value == 0) { printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value; printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor"); }
                // On a mono device an unset mono counter takes the whole total, since there is no
                // color share.
                if (printerinfo.TotalPrintMono.value == 0 && printerinfo.ColorSupport.value == "No") { printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value; printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint"); }
                if (printerinfo.TotalCopyMono.value == 0 && printerinfo.ColorSupport.value == "No") { printerinfo.TotalCopyMono.value = printerinfo.TotalCopy.value; printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalCopy"); }
                if (printerinfo.TotalOtherMono.value == 0 && printerinfo.ColorSupport.value == "No") { printerinfo.TotalOtherMono.value = printerinfo.TotalOther.value; printerinfo.TotalOtherMono.origin = Origin.SetCalcOrigin("TotalOther"); }
                #endregion
                #region monochrome
                // For this model group, every print, simplex, duplex and normal field is set from
                // TotalPrint, DuplexPrint, EngineCount and TotalDuplex, ignoring what the per-size
                // walks found. Example: TotalPrint 1000 and DuplexPrint 300 give SimplexPrint 700;
                // EngineCount 1200 and TotalDuplex 400 give TotalSimplex 800.
                if (ModelMatcher.ModelContains(printerinfo, new string[] { "HL-L6400", "HL-L6410" }))
                {
                    // The chained assignment gives all three fields the value of TotalPrint.
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");

                    printerinfo.SimplexPrint.value = printerinfo.TotalPrint.value - printerinfo.DuplexPrint.value;
                    printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("TotalPrint-DuplexPrint");

                    printerinfo.PrintNormalSimplexMono.value = printerinfo.PrintSimplexMono.value = printerinfo.PrintSimplexNormal.value = printerinfo.SimplexPrint.value;
                    printerinfo.PrintNormalSimplexMono.origin = Origin.SetCalcOrigin("SimplexPrint");
                    printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("SimplexPrint");
                    printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("SimplexPrint");

                    printerinfo.PrintNormalDuplexMono.value = printerinfo.PrintDuplexMono.value = printerinfo.PrintDuplexNormal.value = printerinfo.DuplexPrint.value;
                    printerinfo.PrintNormalDuplexMono.origin = Origin.SetCalcOrigin("DuplexPrint");
                    printerinfo.PrintDuplexMono.origin = Origin.SetCalcOrigin("DuplexPrint");
                    printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("DuplexPrint");

                    printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                    printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");

                    printerinfo.SimplexNormal.value = printerinfo.SimplexMonoNormal.value = printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");

                    printerinfo.DuplexNormal.value = printerinfo.DuplexMonoNormal.value = printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                }

                // Uses a prefix match, unlike the Contains match above. These models get every
                // print and normal counter set to EngineCount, which replaces TotalPrint even when
                // it was read from the device.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-2270") || printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-5450") || printerinfo.PrinterModel.value.ToUpper().StartsWith("LJ3700"))
                {
                    printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrint.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.TotalNormal.value = printerinfo.TotalPrint.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.NormalMono.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalPrint");
                }

                // Print totals are rebuilt from TotalMono and TotalColor, which GetMetersBrother
                // has just supplied from the vendor blob.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-3070"))
                {
                    printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.TotalPrintColor.value = printerinfo.TotalColor.value;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("TotalColor");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }

                // For these models every print and copy breakdown is rebuilt from the totals and
                // the duplex counters. TotalMono becomes print, copy, fax and other mono pages
                // combined.
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "MFC-L5710", "MFC-L6800", "MFC-L6900", "MFC-L6910" }))
                {
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");

                    printerinfo.PrintDuplexNormal.value = printerinfo.PrintDuplexMono.value = printerinfo.PrintNormalDuplexMono.value = printerinfo.DuplexPrint.value;
                    printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("DuplexPrint");
                    printerinfo.PrintDuplexMono.origin = Origin.SetCalcOrigin("DuplexPrint");
                    printerinfo.PrintNormalDuplexMono.origin = Origin.SetCalcOrigin("DuplexPrint");
                    // The simplex share is set only when the subtraction stays non-negative;
                    // otherwise PrintSimplexMono keeps its earlier value, and the lines below copy
                    // that. Example: 900 total and 200 duplex give 700.
                    if (printerinfo.TotalPrintMono.value - printerinfo.PrintDuplexMono.value >= 0)
                    {
                        printerinfo.PrintSimplexMono.value = printerinfo.TotalPrintMono.value - printerinfo.PrintDuplexMono.value;
                        printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintDuplexMono");
                    }
                    printerinfo.SimplexPrint.value = printerinfo.PrintSimplexMono.value;
                    printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("PrintSimplexMono");
                    printerinfo.PrintNormalSimplexMono.value = printerinfo.PrintSimplexMono.value;
                    printerinfo.PrintNormalSimplexMono.origin = Origin.SetCalcOrigin("PrintSimplexMono");
                    printerinfo.PrintSimplexNormal.value = printerinfo.SimplexPrint.value;
                    printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("SimplexPrint");

                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");

                    printerinfo.CopyDuplexNormal.value = printerinfo.CopyDuplexMono.value = printerinfo.CopyNormalDuplexMono.value = printerinfo.DuplexCopy.value;
                    printerinfo.CopyDuplexNormal.origin = Origin.SetCalcOrigin("DuplexCopy");
                    printerinfo.CopyDuplexMono.origin = Origin.SetCalcOrigin("DuplexCopy");
                    printerinfo.CopyNormalDuplexMono.origin = Origin.SetCalcOrigin("DuplexCopy");
                    if (printerinfo.TotalCopyMono.value - printerinfo.CopyDuplexMono.value >= 0)
                    {
                        printerinfo.CopySimplexMono.value = printerinfo.TotalCopyMono.value - printerinfo.CopyDuplexMono.value;
                        printerinfo.CopySimplexMono.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyDuplexMono");
                    }
                    printerinfo.SimplexCopy.value = printerinfo.CopySimplexMono.value;
                    printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("CopySimplexMono");
                    printerinfo.CopyNormalSimplexMono.value = printerinfo.CopySimplexMono.value;
                    printerinfo.CopyNormalSimplexMono.origin = Origin.SetCalcOrigin("CopySimplexMono");
                    printerinfo.CopySimplexNormal.value = printerinfo.SimplexCopy.value;
                    printerinfo.CopySimplexNormal.origin = Origin.SetCalcOrigin("SimplexCopy");

                    // Uses the local fax mono counter, which on a mono device was set to TotalFax
                    // above; the origin string names it TotalFax.
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + j_mFaxIncomingMono + printerinfo.TotalOtherMono.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax+TotalOtherMono");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");

                    // The simplex and duplex mono totals copy the overall totals, so they show
                    // whatever the per-size block or the TotalDuplex sum left there.
                    printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMonoNormal.value = printerinfo.SimplexNormal.value;
                    printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("SimplexNormal");

                    printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMonoNormal.value = printerinfo.DuplexNormal.value;
                    printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("DuplexNormal");
                }
                #endregion

                #region color
                // Works like the mono block above but with separate color counters. It then checks
                // that mono plus color does not exceed EngineCount.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MFC-L8900"))
                {
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");

                    printerinfo.PrintNormalDuplexMono.value = printerinfo.PrintDuplexMono.value;
                    printerinfo.PrintNormalDuplexMono.origin = Origin.SetCalcOrigin("PrintDuplexMono");
                    printerinfo.PrintNormalDuplexColor.value = printerinfo.PrintDuplexColor.value;
                    printerinfo.PrintNormalDuplexColor.origin = Origin.SetCalcOrigin("PrintDuplexColor");
                    printerinfo.PrintDuplexNormal.value = printerinfo.DuplexPrint.value;
                    printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("DuplexPrint");
                    // As in the mono block, a negative difference leaves the simplex counter at
                    // its previous value.
                    if (printerinfo.TotalPrintMono.value - printerinfo.PrintDuplexMono.value >= 0)
                    {
                        printerinfo.PrintSimplexMono.value = printerinfo.TotalPrintMono.value - printerinfo.PrintDuplexMono.value;
                        printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintDuplexMono");
                    }
                    if (printerinfo.TotalPrintColor.value - printerinfo.PrintDuplexColor.value >= 0)
                    {
                        printerinfo.PrintSimplexColor.value = printerinfo.TotalPrintColor.value - printerinfo.PrintDuplexColor.value;
                        printerinfo.PrintSimplexColor.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintDuplexColor");
                    }
                    printerinfo.SimplexPrint.value = printerinfo.PrintSimplexMono.value + printerinfo.PrintSimplexColor.value;
                    printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("PrintSimplexMono+PrintSimplexColor");
                    printerinfo.PrintNormalSimplexMono.value = printerinfo.PrintSimplexMono.value;
                    printerinfo.PrintNormalSimplexMono.origin = Origin.SetCalcOrigin("PrintSimplexMono");
                    printerinfo.PrintNormalSimplexColor.value = printerinfo.PrintSimplexColor.value;
                    printerinfo.PrintNormalSimplexColor.origin = Origin.SetCalcOrigin("PrintSimplexMono");
                    printerinfo.PrintSimplexNormal.value = printerinfo.SimplexPrint.value;
                    printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("SimplexPrint");

                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");

                    printerinfo.CopyNormalDuplexMono.value = printerinfo.CopyDuplexMono.value;
                    printerinfo.CopyNormalDuplexMono.origin = Origin.SetCalcOrigin("CopyDuplexMono");
                    printerinfo.CopyNormalDuplexColor.value = printerinfo.CopyDuplexColor.value;
                    printerinfo.CopyNormalDuplexColor.origin = Origin.SetCalcOrigin("CopyDuplexColor");
                    printerinfo.CopyDuplexNormal.value = printerinfo.DuplexCopy.value;
                    printerinfo.CopyDuplexNormal.origin = Origin.SetCalcOrigin("DuplexCopy");
                    if (printerinfo.TotalCopyMono.value - printerinfo.CopyDuplexMono.value >= 0)
                    {
                        printerinfo.CopySimplexMono.value = printerinfo.TotalCopyMono.value - printerinfo.CopyDuplexMono.value;
                        printerinfo.CopySimplexMono.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyDuplexMono");
                    }
                    if (printerinfo.TotalCopyColor.value - printerinfo.CopyDuplexColor.value >= 0)
                    {
                        printerinfo.CopySimplexColor.value = printerinfo.TotalCopyColor.value - printerinfo.CopyDuplexColor.value;
                        printerinfo.CopySimplexColor.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyDuplexColor");
                    }
                    printerinfo.SimplexCopy.value = printerinfo.CopySimplexMono.value + printerinfo.CopySimplexColor.value;
                    printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("CopySimplexMono+CopySimplexColor");
                    printerinfo.CopyNormalSimplexMono.value = printerinfo.CopySimplexMono.value;
                    printerinfo.CopyNormalSimplexMono.origin = Origin.SetCalcOrigin("CopySimplexMono");
                    printerinfo.CopyNormalSimplexColor.value = printerinfo.CopySimplexColor.value;
                    printerinfo.CopyNormalSimplexColor.origin = Origin.SetCalcOrigin("CopySimplexColor");
                    printerinfo.CopySimplexNormal.value = printerinfo.SimplexCopy.value;
                    printerinfo.CopySimplexNormal.origin = Origin.SetCalcOrigin("SimplexCopy");

                    // Both totals include print, copy, fax and other pages. The fax parts come
                    // from the locals read during the meters query.
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + j_mFaxIncomingMono + printerinfo.TotalOtherMono.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax+TotalOtherMono");
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + j_mFaxIncomingColor + printerinfo.TotalOtherColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalOtherColor+OID(" + j_iFax_ColorOid + ")");
                    // When the sum exceeds EngineCount, the one total that alone exceeds it is cut
                    // to EngineCount minus the other; if neither or both exceed it, both become
                    // zero. Example: EngineCount 1000, mono 1050 and color 100 give mono 900. Mono
                    // 900 and color 200 exceed only as a sum, so both become 0.
                    if (printerinfo.TotalMono.value + printerinfo.TotalColor.value > printerinfo.EngineCount.value)
                    {
                        if (printerinfo.TotalMono.value > printerinfo.EngineCount.value && printerinfo.TotalColor.value < printerinfo.EngineCount.value)
                        {
                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                        else if (printerinfo.TotalColor.value > printerinfo.EngineCount.value && printerinfo.TotalMono.value < printerinfo.EngineCount.value)
                        {
                            printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                        }
                        else
                        {
                            printerinfo.TotalMono.value = 0;
                            printerinfo.TotalColor.value = 0;
                        }
                    }
                    // The normal counters copy the totals after any clamping, so TotalNormal
                    // equals mono plus color as finally set.
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalColor.value = printerinfo.TotalColor.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                }

                // Only sets a flag on printerinfo; whatever applyCalcArray triggers happens
                // outside this class.
                if (ModelMatcher.ModelStartsWith(printerinfo, "HL-L8360")) 
                {
                    printerinfo.applyCalcArray = true;
                }

                // Fallback for when TotalColor is still zero but some color component counter is
                // positive. TotalColor becomes their sum, and TotalMono is recomputed from
                // EngineCount, replacing any value it had. Example: EngineCount 5000 and color
                // parts of 1200 give TotalMono 3800.
                if (printerinfo.TotalColor.value == 0)
                {
                    if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0 || j_mFaxIncomingColor > 0 || printerinfo.TotalOtherColor.value > 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + j_mFaxIncomingColor + printerinfo.TotalOtherColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor++TotalCopyColor+TotalOtherColor+OID(" + j_iFax_ColorOid + ")");
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }
                // Last fallback for TotalMono, built from its components. It runs after the color
                // fallback, so it acts only when TotalMono is still zero after that.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0 || j_mFaxIncomingMono > 0 || printerinfo.TotalOtherMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + j_mFaxIncomingMono + printerinfo.TotalOtherMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax+TotalOtherMono");
                    }
                }
                #endregion
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters calculation", "End")); }
            }

            #endregion

            #region Http Brother

            // This step does not check the task. In any non-Discovery run, an empty serial or a
            // black level that is unknown, default, -1 or 0 triggers the web-page scrape.
            if (String.IsNullOrEmpty(printerinfo.PrinterSerialNumber.value) || printerinfo.Black.value == printerinfo.defaultValue || printerinfo.Black.value == -1 || printerinfo.Black.value == 0)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetBrother", "Before")); }
                GetBrother(api, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetBrother", "After")); }
            }

            #endregion

            #region Brother Error Codes

            // Rebuilds the flat Alert string from the alert table, replacing the one fetched
            // earlier in this parse unless the table yields nothing.
            if (task == Task.Alert || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeBrotherErrorCodes", "Before")); }
                AnalyzeBrotherErrorCodes(api, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeBrotherErrorCodes", "After")); }
            }

            #endregion

            #region Json Supplies

            // Replacement counts from the vendor blob go only into the JSON roots, not into
            // printerinfo fields; Meters-only runs skip this step.
            if (task == Task.Supply || task == Task.Parts || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetDeviceInformation", "Before")); }
                GetDeviceInformation(api, printerinfo, task);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetDeviceInformation", "After")); }
            }

            // Flags a few more model prefixes for applyCalcArray after the counters are final.
            if (task == Task.Meters || task == Task.Full)
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-2250".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-L2360".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-L2380".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("HL-L9200".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
            }

            // The supply accumulator is serialized only when it holds entries; otherwise
            // XmlSupplies keeps whatever value it had.
            if (task == Task.Supply || task == Task.Full)
            {
                if (jsonSupplyRoot.has_supplies == true)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                    }
                }
            }

            // Parts serialization follows the same rule, with jsonPartRoot and XmlParts.
            if (task == Task.Parts || task == Task.Full)
            {
                if (jsonPartRoot.has_parts == true)
                {
                    printerinfo.XmlParts = jsonPartRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlParts))
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", printerinfo.XmlParts));
                    }
                }
            }
            #endregion

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End")); }

        }

        #endregion

        #region Utility
        /// <summary>
        /// Walks the vendor totals column, picks rows by type codes 1, 4 and 7, and reads the same
        /// rows of the value column. Code 1 becomes TotalLarge, and codes 4 and 7 are added into
        /// TotalNormal, overwriting any earlier TotalNormal. An exception is logged, and the
        /// counters are then left untouched because the reads sit inside the same try.
        /// </summary>
        private void GetTotalA4A3(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters total A4 A3 loop", "Start")); }
            try
            {
                // Type-code column and value column of the same table; found rows are rewritten
                // from the first prefix to the second.
                string total4 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.42.1.2";
                string totalOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.42.1.3";

                string totalA41 = "";
                string totalA42 = "";
                string totalA43 = "";

                CSnmp.IpAddress agentip = new CSnmp.IpAddress(printerinfo.Ip);
                CSnmp.UdpTarget target = new CSnmp.UdpTarget((IPAddress)agentip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                CSnmp.Oid startOid = new CSnmp.Oid(total4);
                CSnmp.Oid end = (CSnmp.Oid)startOid.Clone();
                CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
                // Same GetNext walk as in Parse. It stops on a failed reply, an error status, an
                // exception value or the first row outside the column.
                while (end != null)
                {
                    if (pdu.RequestId != 0) { pdu.RequestId += 1; }
                    pdu.VbList.Clear();
                    pdu.VbList.Add(end);
                    CSnmp.SnmpPacket result = api.Request(target, pdu);
                    if (result == null) { end = null; break; }
                    if (result.Pdu.ErrorStatus != 0) { end = null; break; }
                    if (result.Pdu.VbList.Count != 1) { end = null; break; }
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                    {
                        end = null; break;
                    }
                    foreach (CSnmp.Vb v1 in result.Pdu.VbList)
                    {
                        if (startOid.IsRootOf(v1.Oid))
                        {
                            string v = v1.Value.ToString();
                            string o = v1.Oid.ToString();
                            // Other codes are skipped, and a repeated code keeps the later row.
                            switch (v)
                            {
                                case "1": totalA41 = o.Replace(total4, totalOid); break;
                                case "4": totalA42 = o.Replace(total4, totalOid); break;
                                case "7": totalA43 = o.Replace(total4, totalOid); break;
                            }
                            end = v1.Oid;
                        }
                        else
                        {
                            end = null;
                        }
                    }
                }
                target.Close();

                // TotalLarge takes the value of the code-1 row directly.
                printerinfo.TotalLarge.value = api.GetOidNumber(totalA41);
                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(totalA41);

                // Example: 3000 from the code-4 row and 120 from the code-7 row give TotalNormal
                // 3120.
                printerinfo.TotalNormal.value = api.GetOidNumber(totalA42) + api.GetOidNumber(totalA43);
                printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalNormal+TotalPostcard");
            }
            catch (Exception exc)
            {
                string msg = exc.Message;
                if (withFullTrace) { TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters total A4 A3 loop", msg)); }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters total A4 A3 loop", "End")); }
        }

        /// <summary>
        /// Parses the vendor device-information blob as type-length-value records and hands
        /// replacement counts to the JSON roots. Each record is one type byte, one length byte and
        /// that many value bytes, all written as hex pairs. FF in the type position ends the list.
        /// Running off the end of the string throws inside the loop, which simply ends it.
        /// </summary>
        private void GetDeviceInformation(IApi api, AuditInfo printerinfo, Task task)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetDeviceInformation", "Start")); }

            string pDeviceInformationOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.20.0";
            // Read twice when the first answer is empty; a second empty answer ends the method
            // with nothing recorded.
            string strHex = api.GetOidHexString(pDeviceInformationOid);
            if (string.IsNullOrEmpty(strHex)) { strHex = api.GetOidHexString(pDeviceInformationOid); }
            if (string.IsNullOrEmpty(strHex)) { return; }

            string codetype;
            string codelength;
            string codevalue;
            int length;
            int value;
            int i;
            i = 0;

            // Spaces between hex pairs are removed so that offsets count two characters per byte.
            strHex = strHex.Replace(" ", "");
            while (true)
            {
                try
                {
                    // Example: "A00200C8FF" gives type A0, length 2 and value 00C8 = 200, so
                    // SetBlackReplacement("200") runs; the next type is FF and the loop ends.
                    codetype = strHex.Substring(i, 2); i = i + 2; if (codetype == "FF") { break; }
                    codelength = strHex.Substring(i, 2); i = i + 2;
                    // A value longer than four bytes overflows Int32.Parse, and a zero length
                    // makes it parse an empty string. Either one throws, which ends the parse, so
                    // later records are not read.
                    length = Int32.Parse(codelength, System.Globalization.NumberStyles.AllowHexSpecifier);
                    codevalue = strHex.Substring(i, (length * 2)); i = i + (length * 2);
                    // With AllowHexSpecifier, a four-byte value such as FFFFFFFF parses to -1,
                    // which the value > -1 checks below filter out.
                    value = Int32.Parse(codevalue, System.Globalization.NumberStyles.AllowHexSpecifier);

                    // Unknown types are skipped. Their length has already been consumed, so
                    // parsing continues at the next record.
                    switch (codetype)
                    {
                        // A0 to A3 feed the supply root's replacement setters; the remaining
                        // handled types feed the part root.
                        case "A0": if (value > -1) { jsonSupplyRoot.SetBlackReplacement(value.ToString()); } break;
                        case "A1": if (value > -1) { jsonSupplyRoot.SetCyanReplacement(value.ToString()); } break;
                        case "A2": if (value > -1) { jsonSupplyRoot.SetMagentaReplacement(value.ToString()); } break;
                        case "A3": if (value > -1) { jsonSupplyRoot.SetYellowReplacement(value.ToString()); } break;
                        //parts
                        case "A4": if (value > -1) { jsonPartRoot.SetDrumBlackReplacement(value.ToString()); } break;
                        case "A5": if (value > -1) { jsonPartRoot.SetDrumMagentaReplacement(value.ToString()); } break;
                        case "A6": if (value > -1) { jsonPartRoot.SetDrumYellowReplacement(value.ToString()); } break;
                        // Type 82 falls through to A7, so both record types set the same drum
                        // replacement entry, and whichever comes later overwrites the earlier one.
                        case "82":
                        case "A7": if (value > -1) { jsonPartRoot.SetDrumBlackReplacement(value.ToString()); } break;
                        case "87": if (value > -1) { jsonPartRoot.SetWasteReplacement(value.ToString()); } break;
                        case "88": if (value > -1) { jsonPartRoot.SetBeltReplacement(value.ToString()); } break;
                    }
                }
                catch
                {
                    // Any parse failure ends the loop, since record boundaries are unknown after a
                    // bad length.
                    break;
                }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetDeviceInformation", "End")); }
        }

        /// <summary>
        /// Parses the vendor page-information blob into toner, drum, belt, fuser, laser, waste and
        /// roller levels. Records are fixed width: 14 hex characters with an 8-digit value at
        /// offset 6, or, once a short-form code has been seen, 10 characters with a 2-digit value
        /// and a 2-digit divisor. GetSupply and the Parts step both call it, so in a Full task it
        /// runs twice.
        /// </summary>
        private void GetRemainingLifeBrother(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetRemainingLifeBrother", "Start")); }
            string pDevicePageInformationOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0";
            string strHex = api.GetOidHexString(pDevicePageInformationOid);
            // Retried once on an empty string. A second empty result makes the first Substring
            // throw, which ends the loop with nothing set.
            if (strHex == "") { strHex = api.GetOidHexString(pDevicePageInformationOid); }

            string codelength = "";
            string codevalue;
            string codedesc;
            string codedivisor;
            // Starts at -1 and keeps the last parsed value between records; a record whose parse
            // fails gets defaultValue instead.
            int s4Value = -1;
            int divisor;
            // Selects the record width: 0 means 14-character records and 1 means 10-character
            // records. Once a short-form code is seen it stays 1 for the rest of the blob, because
            // nothing sets it back.
            int pageVariableLength;
            pageVariableLength = 0;
            int i;
            i = 0;

            strHex = strHex.Replace(" ", "");
            // These flags are local to one call. Each one marks that a field has already been
            // written from this blob, which changes how later records for the same field are
            // handled.
            bool firstBlack = false;
            bool firstCyan = false;
            bool firstMagenta = false;
            bool firstYellow = false;
            bool firstWaste = false;
            bool firstDrum = false;
            bool firstBelt = false;
            while (true)
            {
                codevalue = "";
                try
                {
                    // FF in the code position ends the data.
                    if (strHex.Substring(i, 2) == "FF") { break; }
                    // Codes A1 to A4 switch to the short record form, starting with the current
                    // record.
                    if (strHex.Substring(i, 2) == "A1") { pageVariableLength = 1; }
                    if (strHex.Substring(i, 2) == "A2") { pageVariableLength = 1; }
                    if (strHex.Substring(i, 2) == "A3") { pageVariableLength = 1; }
                    if (strHex.Substring(i, 2) == "A4") { pageVariableLength = 1; }
                    codedesc = "";
                    if (pageVariableLength == 1)
                    {
                        // Example short record "A100005064": the value is 0x50 = 80 and the
                        // divisor is 0x64 = 100, giving 80 * 100 / 100 = 80. A zero divisor
                        // throws, and the catch stores defaultValue instead.
                        codevalue = strHex.Substring(i, 10);
                        codelength = "";
                        codelength = codevalue.Substring(6, 2);
                        codedivisor = codevalue.Substring(8, 2);
                        codedesc = codevalue.Substring(0, 2);
                        try
                        {
                            s4Value = int.Parse(codelength, System.Globalization.NumberStyles.AllowHexSpecifier);
                            divisor = int.Parse(codedivisor, System.Globalization.NumberStyles.AllowHexSpecifier);
                            // Scaled as value times 100 over the divisor with integer division, so
                            // a value of 1 over a divisor of 3 gives 33.
                            s4Value = s4Value * 100 / divisor;
                        }
                        catch
                        {
                            s4Value = printerinfo.defaultValue;
                        }
                        i += 10;

                    }
                    if (pageVariableLength == 0)
                    {
                        // Long record: the code is the first two characters, the next four are
                        // skipped, and the last eight are the value in hex.
                        codevalue = strHex.Substring(i, 14);
                        codelength = "";
                        codelength = codevalue.Substring(6, 8);
                        codedesc = codevalue.Substring(0, 2);
                        try
                        {
                            // Codes listed here keep the raw number, which the status branches
                            // below compare against 1 to 6. Every other code is divided by 100
                            // with integer truncation. Example: code 6A with 0000251C is 9500 and
                            // is stored as 95.
                            switch (codedesc)
                            {
                                case "11":
                                case "31":
                                case "81":

                                case "32":
                                case "82":

                                case "33":
                                case "63":
                                case "83":

                                case "34":
                                case "54":
                                case "84":

                                case "55":

                                case "67":
                                case "68":
                                    s4Value = int.Parse(codelength, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    break;
                                default:
                                    s4Value = int.Parse(codelength, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    s4Value = (s4Value / 100);
                                    break;
                            }
                        }
                        catch
                        {
                            s4Value = printerinfo.defaultValue;
                        }
                        // The offset advances by the record width only after all 14 characters
                        // were read successfully.
                        i += 14;

                    }
                    // Each level field has two kinds of record. Level records assign s4Value
                    // directly. Status records (31 to 34, 55, 63 and 68) translate a status number
                    // into 100, 10 or 0, and they act only when no record has yet written that
                    // field in this call and the field is not already positive.
                    switch (codedesc)
                    {
                        case "41":
                        case "80":
                            // While this call has not written the field, a positive value from an
                            // earlier source is kept. Otherwise the record writes the field and
                            // marks it, after which every further record with these codes
                            // overwrites it.
                            if (printerinfo.PartDrumBlack.value > 0 && !firstDrum) {}
                            else
                            {
                                printerinfo.PartDrumBlack.value = s4Value;
                                printerinfo.PartDrumBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                firstDrum = true;
                            }
                            break;
                        // Status mapping: 1 becomes 100, 2 becomes 10 and 3 to 6 become 0. Any
                        // other status leaves the field unchanged but still marks it as written.
                        case "63":
                            if (!firstDrum && printerinfo.PartDrumBlack.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.PartDrumBlack.value = 100;
                                        printerinfo.PartDrumBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        // C# has no octal literals, so 010 is simply 10.
                                        printerinfo.PartDrumBlack.value = 010;
                                        printerinfo.PartDrumBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.PartDrumBlack.value = 0;
                                        printerinfo.PartDrumBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstDrum = true;
                            }
                            break;
                        // Belt records follow the same keep-or-overwrite rule as the drum, with 68
                        // as the status record.
                        case "69":
                            if (printerinfo.PartTransfertBelt.value > 0 && !firstBelt) {}
                            else
                            {
                                printerinfo.PartTransfertBelt.value = s4Value;
                                printerinfo.PartTransfertBelt.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                firstBelt = true;
                            }
                            break;
                        case "68":
                            if (!firstBelt && printerinfo.PartTransfertBelt.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.PartTransfertBelt.value = 100;
                                        printerinfo.PartTransfertBelt.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        printerinfo.PartTransfertBelt.value = 010;
                                        printerinfo.PartTransfertBelt.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.PartTransfertBelt.value = 0;
                                        printerinfo.PartTransfertBelt.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstBelt = true;
                            }
                            break;
                        // Fuser, laser, color drums and transfer roller use a simpler rule. A
                        // record is taken only while the field is zero or below, so once a
                        // positive value is stored, later records cannot change it.
                        case "6A":
                            if (printerinfo.PartFuserKit.value <= 0)
                            {
                                printerinfo.PartFuserKit.value = s4Value;
                                printerinfo.PartFuserKit.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                            }
                            break;
                        case "6B":
                            if (printerinfo.PartGroupLaser.value <= 0)
                            {
                                printerinfo.PartGroupLaser.value = s4Value;
                                printerinfo.PartGroupLaser.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                            }
                            break;
                        // Toner levels use the same rule as the drum. A1 to A4 records always
                        // arrive in short form, so their s4Value is already the scaled percentage.
                        case "A1":
                        case "6F":
                        case "81":
                            if (printerinfo.Black.value > 0 && !firstBlack) {}
                            else
                            {
                                printerinfo.Black.value = s4Value;
                                printerinfo.Black.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                firstBlack = true;
                            }
                            break;
                        // The black status record acts only before any black record has been
                        // written in this call, and only when Black is not positive.
                        case "31":
                            if (!firstBlack && printerinfo.Black.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.Black.value = 100;
                                        printerinfo.Black.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        printerinfo.Black.value = 010;
                                        printerinfo.Black.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.Black.value = 0;
                                        printerinfo.Black.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstBlack = true;
                            }
                            break;
                        case "A2":
                        case "70":
                        case "82":
                            if (printerinfo.Cyan.value > 0 && !firstCyan) {}
                            else
                            {
                                printerinfo.Cyan.value = s4Value;
                                printerinfo.Cyan.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                firstCyan = true;
                            }
                            break;
                        case "32":
                            if (!firstCyan && printerinfo.Cyan.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.Cyan.value = 100;
                                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        printerinfo.Cyan.value = 010;
                                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.Cyan.value = 0;
                                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstCyan = true;
                            }
                            break;
                        case "A3":
                        case "71":
                        case "83":
                            if (printerinfo.Magenta.value > 0 && !firstMagenta) {}
                            else
                            {
                                printerinfo.Magenta.value = s4Value;
                                printerinfo.Magenta.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                firstMagenta = true;
                            }
                            break;
                        case "33":
                            if (!firstMagenta && printerinfo.Magenta.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.Magenta.value = 100;
                                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        printerinfo.Magenta.value = 010;
                                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.Magenta.value = 0;
                                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstMagenta = true;
                            }
                            break;
                        case "A4":
                        case "72":
                        case "84":
                            if (printerinfo.Yellow.value > 0 && !firstYellow) {}
                            else
                            {
                                printerinfo.Yellow.value = s4Value;
                                printerinfo.Yellow.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                firstYellow = true;
                            }
                            break;
                        case "34":
                            if (!firstYellow && printerinfo.Yellow.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.Yellow.value = 100;
                                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        printerinfo.Yellow.value = 010;
                                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.Yellow.value = 0;
                                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstYellow = true;
                            }
                            break;


                        // The color drum fields have no status record here, so only these level
                        // codes can set them.
                        case "79":
                            if (printerinfo.PartDrumCyan.value <= 0)
                            {
                                printerinfo.PartDrumCyan.value = s4Value;
                                printerinfo.PartDrumCyan.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                            }
                            break;
                        case "7A":
                            if (printerinfo.PartDrumMagenta.value <= 0)
                            {
                                printerinfo.PartDrumMagenta.value = s4Value;
                                printerinfo.PartDrumMagenta.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                            }
                            break;
                        case "7B":
                            if (printerinfo.PartDrumYellow.value <= 0)
                            {
                                printerinfo.PartDrumYellow.value = s4Value;
                                printerinfo.PartDrumYellow.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                            }
                            break;


                        // Waste status uses the same mapping of 1, 2 and 3 to 6. This switch has
                        // no level record for waste, so only this status can set PartWastBlack
                        // here.
                        case "55":
                            if (!firstWaste && printerinfo.PartWastBlack.value <= 0)
                            {
                                switch (s4Value)
                                {
                                    case 1:
                                        printerinfo.PartWastBlack.value = 100;
                                        printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 2:
                                        printerinfo.PartWastBlack.value = 010;
                                        printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                    case 3:
                                    case 4:
                                    case 5:
                                    case 6:
                                        printerinfo.PartWastBlack.value = 0;
                                        printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                                        break;
                                }
                                firstWaste = true;
                            }
                            break;

                        case "C5":
                            if (printerinfo.PartTransfertRoller.value <= 0)
                            {
                                printerinfo.PartTransfertRoller.value = s4Value;
                                printerinfo.PartTransfertRoller.origin = Origin.SetSnmpOrigin(pDevicePageInformationOid);
                            }
                            break;
                    }
                }
                catch
                {
                    // Reaching the end of the string without an FF makes Substring throw, and the
                    // loop ends here; this is the normal exit for a blob without the end marker.
                    break;
                }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetRemainingLifeBrother", "End")); }
        }

        /// <summary>
        /// Reads three totals from the vendor page-count blob: code 00 sets EngineCount, 01 sets
        /// TotalMono and 02 sets TotalColor, each only when positive. Records are 14 hex characters
        /// with the value in the last eight, and other codes are skipped. A positive value here
        /// replaces the EngineCount read earlier over SNMP.
        /// </summary>
        private void GetMetersBrother(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetMetersBrother", "Start")); }
            string pPageCountInformationOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.10.0";
            // An empty answer is not retried. An empty string ends the loop at once and leaves the
            // three fields as they were.
            string strHex = api.GetOidHexString(pPageCountInformationOid);

            string codelength;
            string codevalue;
            int value;
            int i;
            i = 0;

            strHex = strHex.Replace(" ", "");
            while (true)
            {
                codevalue = "";
                try
                {
                    if (strHex.Substring(i, 2) == "FF") { break; }
                    codevalue = strHex.Substring(i, 14);
                    codelength = "";
                    // Example: record "00010400001234" has code 00 and value 0x00001234 = 4660, so
                    // EngineCount becomes 4660.
                    codelength = codevalue.Substring(6, 8);
                    try
                    {
                        value = int.Parse(codelength, System.Globalization.NumberStyles.AllowHexSpecifier);
                    }
                    catch
                    {
                        // A bad value becomes 0, which the positivity checks below ignore, and
                        // parsing moves on to the next record.
                        value = 0;
                    }
                    i += 14;
                    switch (codevalue.Substring(0, 2))
                    {
                        case "00":
                            if (value > 0)
                            {
                                printerinfo.EngineCount.value = value;
                                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(pPageCountInformationOid);
                            }
                            break;
                        case "01":
                            if (value > 0)
                            {
                                printerinfo.TotalMono.value = value;
                                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(pPageCountInformationOid);
                            }
                            break;
                        case "02":
                            if (value > 0)
                            {
                                printerinfo.TotalColor.value = value;
                                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(pPageCountInformationOid);
                            }
                            break;
                    }
                }
                catch
                {
                    break;
                }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetMetersBrother", "End")); }
        }

        /// <summary>
        /// Reads toner levels from the standard supplies table. It first classifies each row's text
        /// with SupplyPart to decide which of rows 1 to 4 hold black, cyan, magenta and yellow. It
        /// then converts max and current levels into percentages and lets GetRemainingLifeBrother
        /// override them from the vendor blob. Finally it maps all keyword-matched supplies into
        /// jsonSupplyRoot. It relies on ColorSupport being settled first, as Parse ensures.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start")); }
            snmpStatus = SnmpStatus.None;

            // Set when row 1 of the first column is empty, which switches rows 2 to 4 to the other
            // column as well. When row 1 answers, empty later rows stay empty.
            bool wprt;
            wprt = false;

            string pSupplyBlack;
            string pSupplyCyan;
            string pSupplyMagenta;
            string pSupplyYellow;
            pSupplyBlack = "";
            pSupplyCyan = "";
            pSupplyMagenta = "";
            pSupplyYellow = "";

            // Rows 1 to 4 of the column that the keyword parser below treats as descriptions; here
            // they serve only as the fallback text to classify.
            string pMaxCapacity = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string pMaxCapacity1 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string pMaxCapacity2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string pMaxCapacity3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            // Rows 1 to 4 of a second standard table; their text is classified first.
            string oidSupplyMaxCapacity = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string oidSupplyMaxCapacity_1 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string oidSupplyMaxCapacity_2 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string oidSupplyMaxCapacity_3 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            // Current-level OIDs are chosen per color together with the matching max-capacity OID.
            // Both stay empty for any color that no row matched.
            string oidSupplyCurrentLevel = "";
            string oidSupplyCurrentLevel1 = "";
            string oidSupplyCurrentLevel2 = "";
            string oidSupplyCurrentLevel3 = "";
            string oidSupplysuppliesMaxCapacity = api.GetOid(oidSupplyMaxCapacity);
            string oidSupplysuppliesMaxCapacity_1 = api.GetOid(oidSupplyMaxCapacity_1);
            string oidSupplysuppliesMaxCapacity_2 = api.GetOid(oidSupplyMaxCapacity_2);
            string oidSupplysuppliesMaxCapacity_3 = api.GetOid(oidSupplyMaxCapacity_3);
            if (oidSupplysuppliesMaxCapacity == "") { oidSupplysuppliesMaxCapacity = api.GetOid(pMaxCapacity); wprt = true; }
            if (oidSupplysuppliesMaxCapacity_1 == "") { if (wprt) { oidSupplysuppliesMaxCapacity_1 = api.GetOid(pMaxCapacity1); } }
            if (oidSupplysuppliesMaxCapacity_2 == "") { if (wprt) { oidSupplysuppliesMaxCapacity_2 = api.GetOid(pMaxCapacity2); } }
            if (oidSupplysuppliesMaxCapacity_3 == "") { if (wprt) { oidSupplysuppliesMaxCapacity_3 = api.GetOid(pMaxCapacity3); } }

            // Row 1 classification: any check that matches assigns that row's max and
            // current-level OIDs to its color.
            if (Functions.SupplyPart.BlackCheck(oidSupplysuppliesMaxCapacity)) { pSupplyBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1"; oidSupplyCurrentLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }
            if (Functions.SupplyPart.CyanCheck(oidSupplysuppliesMaxCapacity)) { pSupplyCyan = "1.3.6.1.2.1.43.11.1.1.8.1.1"; oidSupplyCurrentLevel1 = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }
            if (Functions.SupplyPart.MagentaCheck(oidSupplysuppliesMaxCapacity)) { pSupplyMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.1"; oidSupplyCurrentLevel2 = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }
            if (Functions.SupplyPart.YellowCheck(oidSupplysuppliesMaxCapacity)) { pSupplyYellow = "1.3.6.1.2.1.43.11.1.1.8.1.1"; oidSupplyCurrentLevel3 = "1.3.6.1.2.1.43.11.1.1.9.1.1"; }

            // Later rows are checked after earlier ones and not in an else, so when two rows match
            // the same color the higher row wins. Example: if rows 1 and 3 both pass BlackCheck,
            // black uses row 3.
            if (Functions.SupplyPart.BlackCheck(oidSupplysuppliesMaxCapacity_1)) { pSupplyBlack = "1.3.6.1.2.1.43.11.1.1.8.1.2"; oidSupplyCurrentLevel = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }
            if (Functions.SupplyPart.CyanCheck(oidSupplysuppliesMaxCapacity_1)) { pSupplyCyan = "1.3.6.1.2.1.43.11.1.1.8.1.2"; oidSupplyCurrentLevel1 = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }
            if (Functions.SupplyPart.MagentaCheck(oidSupplysuppliesMaxCapacity_1)) { pSupplyMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.2"; oidSupplyCurrentLevel2 = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }
            if (Functions.SupplyPart.YellowCheck(oidSupplysuppliesMaxCapacity_1)) { pSupplyYellow = "1.3.6.1.2.1.43.11.1.1.8.1.2"; oidSupplyCurrentLevel3 = "1.3.6.1.2.1.43.11.1.1.9.1.2"; }

            if (Functions.SupplyPart.BlackCheck(oidSupplysuppliesMaxCapacity_2)) { pSupplyBlack = "1.3.6.1.2.1.43.11.1.1.8.1.3"; oidSupplyCurrentLevel = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }
            if (Functions.SupplyPart.CyanCheck(oidSupplysuppliesMaxCapacity_2)) { pSupplyCyan = "1.3.6.1.2.1.43.11.1.1.8.1.3"; oidSupplyCurrentLevel1 = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }
            if (Functions.SupplyPart.MagentaCheck(oidSupplysuppliesMaxCapacity_2)) { pSupplyMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.3"; oidSupplyCurrentLevel2 = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }
            if (Functions.SupplyPart.YellowCheck(oidSupplysuppliesMaxCapacity_2)) { pSupplyYellow = "1.3.6.1.2.1.43.11.1.1.8.1.3"; oidSupplyCurrentLevel3 = "1.3.6.1.2.1.43.11.1.1.9.1.3"; }

            if (Functions.SupplyPart.BlackCheck(oidSupplysuppliesMaxCapacity_3)) { pSupplyBlack = "1.3.6.1.2.1.43.11.1.1.8.1.4"; oidSupplyCurrentLevel = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }
            if (Functions.SupplyPart.CyanCheck(oidSupplysuppliesMaxCapacity_3)) { pSupplyCyan = "1.3.6.1.2.1.43.11.1.1.8.1.4"; oidSupplyCurrentLevel1 = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }
            if (Functions.SupplyPart.MagentaCheck(oidSupplysuppliesMaxCapacity_3)) { pSupplyMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.4"; oidSupplyCurrentLevel2 = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }
            if (Functions.SupplyPart.YellowCheck(oidSupplysuppliesMaxCapacity_3)) { pSupplyYellow = "1.3.6.1.2.1.43.11.1.1.8.1.4"; oidSupplyCurrentLevel3 = "1.3.6.1.2.1.43.11.1.1.9.1.4"; }

            // Fallback for black: if no row matched, the row 1 text containing TONER or TN in any
            // case is taken as black. That text comes from whichever column answered above.
            if (pSupplyBlack == "" && oidSupplyCurrentLevel == "")
            {
                if (oidSupplysuppliesMaxCapacity.ToUpper().Contains("TONER"))
                {
                    pSupplyBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1"; oidSupplyCurrentLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (oidSupplysuppliesMaxCapacity.ToUpper().Contains("TN"))
                {
                    pSupplyBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1"; oidSupplyCurrentLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // GetSupplyLevelBrother returns defaultValue when it cannot compute a level. The
            // origin is recorded only for non-negative results.
            printerinfo.Black.value = GetSupplyLevelBrother(api, pSupplyBlack, oidSupplyCurrentLevel, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(oidSupplyCurrentLevel + "/" + pSupplyBlack);
            }
            // Color levels are read only on devices already known to be color; on other devices
            // Cyan, Magenta and Yellow keep their incoming values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelBrother(api, pSupplyCyan, oidSupplyCurrentLevel1, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(oidSupplyCurrentLevel1 + "/" + pSupplyCyan);
                }
                printerinfo.Magenta.value = GetSupplyLevelBrother(api, pSupplyMagenta, oidSupplyCurrentLevel2, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(oidSupplyCurrentLevel2 + "/" + pSupplyMagenta);
                }
                printerinfo.Yellow.value = GetSupplyLevelBrother(api, pSupplyYellow, oidSupplyCurrentLevel3, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(oidSupplyCurrentLevel3 + "/" + pSupplyYellow);
                }
            }

            // The vendor blob may overwrite the SNMP levels just read, and it also fills part
            // fields under its per-field rules.
            GetRemainingLifeBrother(api, printerinfo);

            // Keyword matching over the full description, max-capacity and level columns, with the
            // remaining eight parameters passed as null. Its result goes to SuppliesMapper, which
            // writes into the same jsonSupplyRoot that the level reads above already filled.
            SuppliesParser supplyParser = new SuppliesParser(this.TTrace, api);
            List<SupplyItem> supplyItems = supplyParser.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6", // desc
                "1.3.6.1.2.1.43.11.1.1.8", // maxcapacity
                "1.3.6.1.2.1.43.11.1.1.9", // remaining OR blockage/replacement
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null
            );

            SuppliesMapper supplyMapper = new SuppliesMapper();
            supplyMapper.MapToJsonSupply(supplyItems, jsonSupplyRoot);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End")); }
        }

        /// <summary>
        /// Turns a max-capacity and current-level OID pair into a percentage. Each read is retried
        /// once when it returns defaultValue, and NotResponding on either first read returns
        /// defaultValue at once. Zero or negative capacity, a negative level or a negative result
        /// also give defaultValue. Example: max 2000 and current 500 give 100 * 500 / 2000 = 25.
        /// </summary>
        private int GetSupplyLevelBrother(IApi api, string maxOid, string curOid, int defaultValue, string tonerType)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelBrother", "Start")); }
            snmpStatus = SnmpStatus.None;

            // s1 starts as defaultValue so that every early return reports an unknown level.
            int s1 = defaultValue;
            int value_max;
            value_max = 0;
            int cCurrentLevel;
            cCurrentLevel = 0;
            snmpStatus = SnmpStatus.None;
            value_max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (value_max == defaultValue)
            {
                value_max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Checked after the retry, so it reflects the status of the last read of the max
            // capacity.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelBrother", "End 1")); }
                return s1;
            }
            if (value_max > 0)
            {
                cCurrentLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (cCurrentLevel == defaultValue)
                {
                    cCurrentLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelBrother", "End 2")); }
                    return s1;
                }
                s1 = (100 * cCurrentLevel) / value_max;
                // A negative current level gives defaultValue even when truncation would round the
                // result to zero. Example: -1 over 2000 computes 0 but still returns defaultValue.
                if (s1 < 0 || cCurrentLevel < 0)
                {
                    s1 = defaultValue;
                }
                else
                {
                    // Capacities above 100 are also recorded in the JSON root, with max, current
                    // and percent as strings. A capacity of 100 or less is kept only as the
                    // returned percentage.
                    if (value_max > 100)
                    {
                        // tonerType only picks the JSON setter; any other string records nothing.
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                        }
                    }
                }
                // A full reading is checked again with a fresh read of both values, and the second
                // result replaces the first. This second pass has no NotResponding check, and a
                // capacity of zero or less on it gives defaultValue.
                if (s1 == 100)
                {
                    value_max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (value_max == defaultValue)
                    {
                        value_max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (value_max > 0)
                    {
                        cCurrentLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (cCurrentLevel == defaultValue)
                        {
                            cCurrentLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        s1 = (100 * cCurrentLevel) / value_max;
                        if (s1 < 0 || cCurrentLevel < 0)
                        {
                            s1 = defaultValue;
                        }
                        else
                        {
                            if (value_max > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(value_max.ToString(), cCurrentLevel.ToString(), s1.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        s1 = defaultValue;
                    }
                }
            }
            else
            {
                // With zero or negative capacity the level cannot be scaled, so the unknown value
                // is returned.
                s1 = defaultValue;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelBrother", "End")); }
            return s1;
        }

        /// <summary>
        /// Rebuilds printerinfo.Alert from the standard alert table as "code-text" entries joined
        /// by semicolons. It walks one column for codes and reads the text from the same row of a
        /// second column. If the walk yields nothing, it restores the alert fetched earlier. On a
        /// Japanese panel the text is re-read as raw bytes and decoded with the panel charset.
        /// </summary>
        private void AnalyzeBrotherErrorCodes(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeBrotherErrorCodes", "Start")); }
            // Copies the current alert field by field, because printerinfo.Alert is replaced by a
            // new object below and the copy is needed to restore it.
            Info_String pAlert = new Info_String();
            pAlert.value = printerinfo.Alert.value;
            pAlert.origin.calc = printerinfo.Alert.origin.calc;
            pAlert.origin.code = printerinfo.Alert.origin.code;
            pAlert.origin.info = printerinfo.Alert.origin.info;
            pAlert.origin.url = printerinfo.Alert.origin.url;

            string pPrinterWarningsCode;
            pPrinterWarningsCode = "";
            string pPrinterWarningsCodeHuman;
            pPrinterWarningsCodeHuman = "";
            // paperForm is the column walked for codes, and paperOid is the column whose same row
            // holds the text.
            string paperForm = "1.3.6.1.2.1.43.18.1.1.6.1";
            string paperOid = "1.3.6.1.2.1.43.18.1.1.8.1";
            string pOIDS;
            pOIDS = "";
            string oidtemp;
            oidtemp = "";

            // Starts from an empty alert so that the earlier fetch's text is not mixed with these
            // entries.
            printerinfo.Alert = new Info_String();
            try
            {
                // Same GetNext walk as the meter walks, starting at the code column.
                CSnmp.IpAddress agentip = new CSnmp.IpAddress(printerinfo.Ip);
                CSnmp.UdpTarget target = new CSnmp.UdpTarget((IPAddress)agentip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                CSnmp.Oid startOid = new CSnmp.Oid(paperForm);
                CSnmp.Oid end = (CSnmp.Oid)startOid.Clone();
                CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
                while (end != null)
                {
                    if (pdu.RequestId != 0) { pdu.RequestId += 1; }
                    pdu.VbList.Clear();
                    pdu.VbList.Add(end);
                    CSnmp.SnmpPacket result = api.Request(target, pdu);
                    if (result == null) { end = null; break; }
                    if (result.Pdu.ErrorStatus != 0) { end = null; break; }
                    if (result.Pdu.VbList.Count != 1) { end = null; break; }
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                    {
                        end = null; break;
                    }
                    foreach (CSnmp.Vb v1 in result.Pdu.VbList)
                    {
                        // Each row is handled in its own try, so a failing text read drops that
                        // entry but the walk still advances.
                        if (startOid.IsRootOf(v1.Oid))
                        {
                            try
                            {
                                oidtemp = "";
                                pPrinterWarningsCodeHuman = "";
                                pPrinterWarningsCode = "";
                                string kv = v1.Value.ToString();
                                string ko = v1.Oid.ToString();
                                pPrinterWarningsCode = kv.ToString();
                                // Swaps the column prefix to reach the text in the same row.
                                // Example: "...18.1.1.6.1.3" becomes "...18.1.1.8.1.3".
                                oidtemp = ko.Replace(paperForm, paperOid);
                                pPrinterWarningsCodeHuman = api.GetOid(oidtemp);
                                // Rows with an empty code are skipped entirely, including from the
                                // origin list. Non-empty ones add their text OID to pOIDS, joined
                                // with "+".
                                if (!string.IsNullOrEmpty(pPrinterWarningsCode))
                                {
                                    if (pOIDS.Length > 0) { pOIDS += "+"; }
                                    pOIDS += oidtemp;

                                    // Called once per row. The result is cached only when it is
                                    // Japanese, so for other panels the locale OID is read on
                                    // every row.
                                    string currentLanguage = getFrontPanelLanguage(api);
                                    if (currentLanguage == "ja")
                                    {
                                        // The raw value is converted to bytes and decoded with the
                                        // charset from LanguageHelper, replacing the GetOid text
                                        // for this row.
                                        byte[] bytes = Functions.Functions.HexStringToByteArray(api.GetOidHexString(oidtemp), true);
                                        pPrinterWarningsCodeHuman = Functions.Functions.ByteArrayToStringWithSpecificEncoding(bytes, languageHelper.getPanelCharset(api, currentLanguage));
                                    }

                                    // Semicolons and hyphens inside the text become spaces so they
                                    // cannot be mistaken for separators. Example: the existing
                                    // "804-Toner Low" plus code 1101 with text "Paper Jam - Tray
                                    // 1" gives "804-Toner Low;1101-Paper Jam   Tray 1".
                                    printerinfo.Alert.value = printerinfo.Alert.value + ((printerinfo.Alert.value.Length == 0) ? "" : ";") + pPrinterWarningsCode + "-" + pPrinterWarningsCodeHuman.Replace(";", " ").Replace("-", " ");
                                }
                            }
                            catch
                            {
                            }
                            // end advances even when the row's processing threw, so a bad row
                            // cannot stall the walk.
                            end = v1.Oid;
                        }
                        else
                        {
                            end = null;
                        }
                    }
                }
                target.Close();
            }
            catch (Exception exc)
            {
                string msg = exc.Message;
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeBrotherErrorCodes", msg)); }
            }

            // Set even when nothing was collected; the restore below then replaces the whole alert
            // object, origin included.
            printerinfo.Alert.origin = Origin.SetSnmpOrigin(pOIDS);

            // Falls back to the alert read earlier in Parse when the walk found no entries or
            // failed before reaching any.
            if (string.IsNullOrEmpty(printerinfo.Alert.value))
            {
                printerinfo.Alert = new Info_String();
                printerinfo.Alert.value = pAlert.value;
                printerinfo.Alert.origin.calc = pAlert.origin.calc;
                printerinfo.Alert.origin.code = pAlert.origin.code;
                printerinfo.Alert.origin.info = pAlert.origin.info;
                printerinfo.Alert.origin.url = pAlert.origin.url;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeBrotherErrorCodes", "End")); }
        }

        /// <summary>
        /// Scrapes the device's status web page for toner levels, drum and fuser percentages on
        /// mono devices, and the serial number, filling only fields that are still unknown. The
        /// page path is chosen by model substring, and models not listed return without sending any
        /// request.
        /// </summary>
        public void GetBrother(IApi api, AuditInfo auditinfo, int typePage = 0)
        {
            string strPageIdent;
            strPageIdent = "";
            #region Pages
            // The four lists are separate ifs, so a model matching several of them takes the page
            // of the last matching list. Matching uses Contains on the upper-cased model.
            if (auditinfo.PrinterModel.value.ToUpper().Contains("DCP-7065") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("DCP-8080") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-2280") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-3070") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-4070") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-4150") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-4570") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("M7650") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7225") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7360") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7365") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7440") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7460") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7820") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-7860") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8370") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8380") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8480") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8680") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8690") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8880") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8890") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9120") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9460") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9465") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9560") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9970"))
            {
                strPageIdent = "/etc/mnt_info.html?kind=item";
            }

            if (auditinfo.PrinterModel.value.ToUpper().Contains("ADS-1500") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("ADS-2500") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("DCP-8110") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("DCP-8150") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("DCP-9020") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("DCP-L2520") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("DOCUPRINT") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-3150") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-3170") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-5450") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-5470") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-6180") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-L2340") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-L2360") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-L2380") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-L8350") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("LJ3700") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-1910") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8510") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8515") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8520") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8710") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8810") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8910") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-8950") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9130") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9140") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9330") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-9340") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J2310") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J2320") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J3520") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J3720") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J4410") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J4420") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J4510") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J4620") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J4625") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J4710") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J5620") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J5720") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J5910") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6510") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6520") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6710") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6720") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6910") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6920") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-J6970") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-L2700") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-L2705") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-L2720") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-L2740") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-L8600") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("MFC-L8850"))
            {
                strPageIdent = "/general/information.html?kind=item";
            }

            if (auditinfo.PrinterModel.value.ToUpper().Contains("HL-2250") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-2270") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-5350") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-5370") ||
                auditinfo.PrinterModel.value.ToUpper().Contains("HL-5380"))
            {
                strPageIdent = "/printer/configu.html";
            }

            if (auditinfo.PrinterModel.value.ToUpper().Contains("HL-6050"))
            {
                strPageIdent = "/printer/main.html";
            }

            #endregion

            // No page is known for this model, so nothing is fetched.
            if (string.IsNullOrEmpty(strPageIdent)) { return; }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetBrother", strPageIdent)); }
            // Fetched with code page 65001, the Windows code page number for UTF-8.
            string responseHTTP = api.GetHTTPURI("", strPageIdent, 65001);
            // With full tracing, the raw reply is saved under the trace folder with the IP and a
            // timestamp in the file name; a null reply is saved as an empty file.
            if (withFullTrace) { File.WriteAllText(pathLogFiles + "\\Brother-" + auditinfo.Ip.ToString() + "-HTTP-GetBrother-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", responseHTTP == null ? "" : responseHTTP); }
            if (responseHTTP == null)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetBrother", "End")); }
                return;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetBrother", Environment.NewLine + responseHTTP)); }
            // All markers below are searched for in the text with HTML tags stripped. The parsing
            // relies on tab-separated fields and carriage-return line ends surviving that step.
            string strtemp = api.StripHTML(responseHTTP);

            // Toner is parsed only when black is unknown, default, -1 or 0, so a level read over
            // SNMP is never replaced. Mono and color devices use different markers inside.
            if (auditinfo.Black.value == auditinfo.defaultValue || auditinfo.Black.value == 0 || auditinfo.Black.value == -1)
            {
                if (auditinfo.ColorSupport.value == "No")
                {
                    //Mono (methode 1)
                    if (strtemp.Contains("(K)*"))
                    {
                        // Method 1 takes the text from the marker to the end of its line, splits
                        // it on tabs and expects exactly a label and a gauge. The gauge is counted
                        // as filled and empty squares; only a total of ten segments is accepted,
                        // and each filled one is worth 10 percent. Example: 7 filled and 3 empty
                        // give 70.
                        string temp1 = strtemp.Substring(strtemp.IndexOf("(K)*"));
                        if (temp1.Contains("\r"))
                        {
                            temp1 = temp1.Substring(0, temp1.IndexOf('\r'));
                        }
                        string[] words = temp1.Split('\t');
                        if (words.Length == 2)
                        {
                            // Decimal character references for the empty and the filled square;
                            // method 2 looks for the hexadecimal forms of the same characters.
                            int levelValue = GetNumberOccurence(words[1], "&#9633");
                            int levelValue2 = GetNumberOccurence(words[1], "&#9632");
                            if ((levelValue2 + levelValue) == 10)
                            {
                                auditinfo.Black.value = (levelValue2 * 10);
                                auditinfo.Black.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                    }
                    //Mono (methode 2)
                    if (auditinfo.Black.value == auditinfo.defaultValue || auditinfo.Black.value == 0 || auditinfo.Black.value == -1) //Mono (methode 2)
                    {
                        // Method 2 runs only if method 1 left black unknown. It uses a different
                        // label and the hexadecimal references.
                        if (strtemp.Contains("Toner**"))
                        {
                            string temp1 = strtemp.Substring(strtemp.IndexOf("Toner**"));
                            if (temp1.Contains("\r"))
                            {
                                temp1 = temp1.Substring(0, temp1.IndexOf('\r'));
                            }
                            string[] words = temp1.Split('\t');
                            if (words.Length == 2)
                            {
                                int levelValue = GetNumberOccurence(words[1], "&#x25a1");
                                int levelValue2 = GetNumberOccurence(words[1], "&#x25a0");
                                if ((levelValue2 + levelValue) == 10)
                                {
                                    auditinfo.Black.value = (levelValue2 * 10);
                                    auditinfo.Black.origin = Origin.SetHtmlOrigin(strPageIdent);
                                }
                            }
                        }
                    }
                    //Mono (methode 3)
                    if (auditinfo.Black.value == auditinfo.defaultValue || auditinfo.Black.value == 0 || auditinfo.Black.value == -1)
                    {
                        // Method 3 expects the gauge two lines below the label, so it skips past
                        // the first two carriage returns before splitting. Extra tab fields are
                        // tolerated here.
                        if (strtemp.Contains("*Toner"))
                        {
                            string temp1 = strtemp.Substring(strtemp.IndexOf("*Toner"));
                            if (temp1.Contains("\r")) { temp1 = temp1.Substring(temp1.IndexOf('\r') + 1); }
                            if (temp1.Contains("\r")) { temp1 = temp1.Substring(temp1.IndexOf('\r') + 1); }
                            string[] words = temp1.Split('\t');
                            if (words.Length >= 2)
                            {
                                int levelValue = GetNumberOccurence(words[1], "&#x25a1");
                                int levelValue2 = GetNumberOccurence(words[1], "&#x25a0");
                                if ((levelValue2 + levelValue) == 10)
                                {
                                    auditinfo.Black.value = (levelValue2 * 10);
                                    auditinfo.Black.origin = Origin.SetHtmlOrigin(strPageIdent);
                                }
                            }
                        }
                    }
                }
                else
                {
                    //Color (methode 1)
                    if (strtemp.Contains("(C)*"))
                    {
                        // On color devices, C, M, Y and K are each parsed on their own with method
                        // 1, so a color whose line is absent or malformed keeps its previous
                        // value.
                        string temp1 = strtemp.Substring(strtemp.IndexOf("(C)*"));
                        if (temp1.Contains("\r")) { temp1 = temp1.Substring(0, temp1.IndexOf('\r')); }
                        string[] words = temp1.Split('\t');
                        if (words.Length == 2)
                        {
                            int levelValue = GetNumberOccurence(words[1], "&#9633");
                            int levelValue2 = GetNumberOccurence(words[1], "&#9632");
                            if ((levelValue2 + levelValue) == 10)
                            {
                                auditinfo.Cyan.value = (levelValue2 * 10);
                                auditinfo.Cyan.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                    }
                    if (strtemp.Contains("(M)*"))
                    {
                        string temp1 = strtemp.Substring(strtemp.IndexOf("(M)*"));
                        if (temp1.Contains("\r")) { temp1 = temp1.Substring(0, temp1.IndexOf('\r')); }
                        string[] words = temp1.Split('\t');
                        if (words.Length == 2)
                        {
                            int levelValue = GetNumberOccurence(words[1], "&#9633");
                            int levelValue2 = GetNumberOccurence(words[1], "&#9632");
                            if ((levelValue2 + levelValue) == 10)
                            {
                                auditinfo.Magenta.value = (levelValue2 * 10);
                                auditinfo.Magenta.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                    }
                    if (strtemp.Contains("(Y)*"))
                    {
                        string temp1 = strtemp.Substring(strtemp.IndexOf("(Y)*"));
                        if (temp1.Contains("\r")) { temp1 = temp1.Substring(0, temp1.IndexOf('\r')); }
                        string[] words = temp1.Split('\t');
                        if (words.Length == 2)
                        {
                            int levelValue = GetNumberOccurence(words[1], "&#9633");
                            int levelValue2 = GetNumberOccurence(words[1], "&#9632");
                            if ((levelValue2 + levelValue) == 10)
                            {
                                auditinfo.Yellow.value = (levelValue2 * 10);
                                auditinfo.Yellow.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                    }
                    // Black on a color device uses the same decimal-reference gauge as mono method
                    // 1.
                    if (strtemp.Contains("(K)*"))
                    {
                        string temp1 = strtemp.Substring(strtemp.IndexOf("(K)*"));
                        if (temp1.Contains("\r")) { temp1 = temp1.Substring(0, temp1.IndexOf('\r')); }
                        string[] words = temp1.Split('\t');
                        if (words.Length == 2)
                        {
                            int levelValue = GetNumberOccurence(words[1], "&#9633");
                            int levelValue2 = GetNumberOccurence(words[1], "&#9632");
                            if ((levelValue2 + levelValue) == 10)
                            {
                                auditinfo.Black.value = (levelValue2 * 10);
                                auditinfo.Black.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                    }
                }
            }
            // Drum and fuser are parsed only on mono devices, and only when the value is exactly
            // -1; defaultValue is not checked. English and French labels are both accepted, and if
            // both appear the French one wins because it is checked second.
            if (auditinfo.ColorSupport.value == "No")
            {
                // Drums
                if (auditinfo.PartDrumBlack.value == -1)
                {
                    if (strtemp.Contains("Drum Unit*") || strtemp.Contains("Tambour*"))
                    {
                        try
                        {
                            string temp1 = "";
                            if (strtemp.Contains("Drum Unit*")) { temp1 = strtemp.Substring(strtemp.IndexOf("Drum Unit*")); }
                            if (strtemp.Contains("Tambour*")) { temp1 = strtemp.Substring(strtemp.IndexOf("Tambour*")); }
                            if (temp1.Contains("\r")) { temp1 = temp1.Substring(temp1.IndexOf("\r")); }
                            if (temp1.Contains("\r")) { temp1 = temp1.Substring(temp1.IndexOf("\r")); }
                            string[] words = temp1.Split('\t');
                            if (words.Length >= 2)
                            {
                                // The third tab field holds the percentage. Spaces, percent signs,
                                // carriage returns and parentheses are stripped before parsing.
                                // Any failure, including too few fields, is caught by the
                                // surrounding catch and leaves the part unchanged.
                                string levelValue = words[2].Replace(" ", "").Replace("%", "").Replace("\r", "").Replace("(", "").Replace(")", "");
                                // Parsed with culture 1033 (en-US), so a dot is the decimal
                                // separator, and then truncated. Example: "85.6" becomes 85.
                                auditinfo.PartDrumBlack.value = (int)Convert.ToDouble(levelValue, new System.Globalization.CultureInfo(1033));
                                auditinfo.PartDrumBlack.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                        catch { }
                    }
                }
                // Fuser
                if (auditinfo.PartFuserKit.value == -1)
                {
                    // The fuser uses the same extraction as the drum: start at the label, split on
                    // tabs and take the third field.
                    if (strtemp.Contains("Fuser Unit") || strtemp.Contains("Unité de fixage"))
                    {
                        try
                        {
                            string temp1 = "";
                            if (strtemp.Contains("Fuser Unit"))
                            {
                                temp1 = strtemp.Substring(strtemp.IndexOf("Fuser Unit"));
                            }
                            if (strtemp.Contains("Unité de fixage"))
                            {
                                temp1 = strtemp.Substring(strtemp.IndexOf("Unité de fixage"));
                            }
                            if (temp1.Contains("\r"))
                            {
                                temp1 = temp1.Substring(temp1.IndexOf("\r"));
                            }
                            if (temp1.Contains("\r"))
                            {
                                temp1 = temp1.Substring(temp1.IndexOf("\r"));
                            }
                            string[] words = temp1.Split('\t');
                            if (words.Length >= 2)
                            {
                                string levelValue = words[2].Replace(" ", "").Replace("%", "").Replace("\r", "").Replace("(", "").Replace(")", "");
                                auditinfo.PartFuserKit.value = (int)Convert.ToDouble(levelValue, new System.Globalization.CultureInfo(1033));
                                auditinfo.PartFuserKit.origin = Origin.SetHtmlOrigin(strPageIdent);
                            }
                        }
                        catch { }
                    }
                }

            }

            // The serial is taken from the page only when SNMP gave none. The label's line must
            // split into exactly two tab fields, and the second one, trimmed, becomes the serial.
            if (String.IsNullOrEmpty(auditinfo.PrinterSerialNumber.value) && strtemp.Contains("No. de s"))
            {
                string temp1 = strtemp.Substring(strtemp.IndexOf("No. de s"));
                if (temp1.Contains("\r"))
                {
                    temp1 = temp1.Substring(0, temp1.IndexOf('\r'));
                }
                string[] words = temp1.Split('\t');
                if (words.Length == 2)
                {
                    auditinfo.PrinterSerialNumber.value = words[1].Trim();
                    auditinfo.PrinterSerialNumber.origin = Origin.SetHtmlOrigin(strPageIdent);
                }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetBrother", "End")); }
        }
        /// <summary>
        /// Counts non-overlapping occurrences: each search resumes after the end of the previous
        /// match. Example: "&amp;#9632&amp;#9632&amp;#9633" contains "&amp;#9632" twice. Every
        /// caller here passes a fixed, non-empty entity string.
        /// </summary>
        private int GetNumberOccurence(string sString, string sWord)
        {
            int iIndex = 0;
            int iCount = 0;
            iIndex = sString.IndexOf(sWord);
            while (iIndex != -1)
            {
                iCount++;
                iIndex = sString.IndexOf(sWord, iIndex + sWord.Length);
            }
            return iCount;
        }
        /// <summary>
        /// Returns "ja" for a Japanese panel locale and null for anything else, including an empty
        /// or failed read. Only the Japanese answer is cached in frontPanelLanguage, so for other
        /// locales every call repeats the SNMP read.
        /// </summary>
        private string? getFrontPanelLanguage(IApi api)
        {
            if (this.frontPanelLanguage != "nolanguage")
            {
                return this.frontPanelLanguage;
            }

            string pOid = "1.3.6.1.4.1.2699.1.2.1.1.1.0";
            var locale = api.GetOid(pOid);
            // Both the full tag ja-JP and the bare ja count as Japanese; the comparison is exact
            // and case-sensitive.
            if (locale == "ja-JP" || locale == "ja")
            {
                this.frontPanelLanguage = "ja";
                return "ja";
            }

            return null;
        }
        /// <summary>
        /// Assigns the device type and two capability flags for a handful of model prefixes through
        /// api.DefinePrinter. The groups are checked in order and the first match returns, so a
        /// prefix listed twice takes the first group. Models not listed are left untouched, and
        /// Parse's later steps then probe whichever of these fields are still empty.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "HL-2250", "HL-L2360", "HL-5370", "HL-5380", "HL-L6410" }))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }

            if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "HL-L2380", "MFC-L5710DN", "MFC-L6800", "MFC-L6900", "MFC-L6910" }))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }

            if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "MFC-J6945" }))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }

            if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "HL-L8360", "HL-L9200" }))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }

            // These two use a plain StartsWith on the upper-cased model instead of ModelMatcher,
            // and both set the same values.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MFC-L3750"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MFC-L8900"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }

        }
        #endregion

    }
}
