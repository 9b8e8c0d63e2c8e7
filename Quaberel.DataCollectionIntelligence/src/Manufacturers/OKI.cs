/*
 * Implements a vendor-specific printer handler. IsHandler decides from the vendor text or an
 * object OID whether a device belongs here, and Parse fills an AuditInfo record by reading SNMP
 * values through IApi. Parse runs a fixed sequence of sections (identity, device type, alerts,
 * supplies, meters, page sizes, parts), and the Task value decides which of them run; Discovery
 * returns as soon as the manufacturer is set. Most sections start from a default OID and then
 * overwrite it through a chain of model tests, so the last matching test wins. Supply and part
 * details gathered by GetSupply, GetSupplyLevelOKI and GetDeviceInformation go into two
 * instance-level JSON roots, which Parse serializes at the end. The snmpStatus field collects the
 * status of every status-returning read.
 */
using System;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// State here outlives a single Parse call. The two JSON roots and the cached front-panel
    /// language are created with the instance, and no method in this class recreates them, so two
    /// Parse calls on one instance write into the same roots.
    /// </summary>
    public class OKI
    {
        /// <summary>
        /// Printed only as the first bracketed tag of each trace line. It stays -1 unless the
        /// caller assigns a value.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Receives the status from every GetOidNumber overload that has an out parameter. Parse
        /// and GetSupplyLevelOKI overwrite it freely; only GetSupplyLevelOKI reads it, to stop
        /// early on NotResponding.
        /// </summary>
        private Quaberel.DataCollectionIntelligence.Snmp.SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Fixed vendor tag printed as the second bracketed field of each trace line.
        /// </summary>
        private string logManufacturer = "OKI";
        /// <summary>
        /// Filled by GetSupply (through SuppliesMapper), by GetSupplyLevelOKI when a raw maximum
        /// above 100 is seen, and by GetDeviceInformation with cartridge identifiers. Parse copies
        /// it into printerinfo.XmlSupplies only when has_supplies is true.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
        /// <summary>
        /// Receives drum identifiers from GetDeviceInformation. Parse serializes it into
        /// printerinfo.XmlParts only when has_parts is true.
        /// </summary>
        private JsonPartRoot jsonPartRoot = new JsonPartRoot(); // Global Part Root
        private LanguageHelper languageHelper = new LanguageHelper();
        /// <summary>
        /// Sentinel meaning no language has been cached yet. getFrontPanelLanguage replaces it only
        /// when it recognises the device language; otherwise the device is queried again on the
        /// next call.
        /// </summary>
        private string frontPanelLanguage = "nolanguage";
        public int Priority { get { return (int)1100; } }

        /// <summary>
        /// Derived from the runtime type, so a subclass reports its own class name, upper-cased,
        /// not this one.
        /// </summary>
        public string Name { get { return GetType().Name.ToUpper(); } }

        /// <summary>
        /// Claims the device in two cases: the vendor text starts with the vendor prefix, compared
        /// after upper-casing; or obj lies under the enterprise OID prefix tested here and the
        /// vendor text does not contain the attached-to phrase in any letter case. Example: vendor
        /// "Generic" with obj "1.3.6.1.4.1.2001.5" is claimed, but vendor "Attached to X" with the
        /// same obj is not. Both arguments must be non-null, because ToUpper and StartsWith are
        /// called on them directly.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            // The trailing dot in the OID prefix stops a longer enterprise number that only begins
            // with the same digits from matching. For example, "1.3.6.1.4.1.20010.1" fails the
            // test.
            return (Vendor.ToUpper().StartsWith("OKI") || (obj.StartsWith("1.3.6.1.4.1.2001.") && !Vendor.ToUpper().Contains("Attached to".ToUpper())));
        }
        /// <summary>
        /// Trace sink written to only when withFullTrace is true, so it must be assigned before
        /// tracing is turned on. GetSupply passes it to SuppliesParser even when tracing is off.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Gate for every TTrace.Log call in this class. It defaults to false, so nothing is logged
        /// unless the caller sets it.
        /// </summary>
        public bool withFullTrace;
        /// <summary>
        /// Fills printerinfo in place. Section order matters because later sections read fields set
        /// earlier: PrinterModel steers OID choice everywhere; ColorSupport gates the color
        /// counters, color supply levels and color drums; EngineCount, TotalMono and TotalColor
        /// feed the derived meters. After the Discovery exit, the identity sections and the
        /// EngineCount read run for every task, while the other sections check task first.
        /// </summary>
        public void Parse(IApi api, Task itask, String vendor, String obj, AuditInfo printerinfo)
        {
            // Like every trace call here, this is skipped entirely when withFullTrace is false, so
            // no message is formatted.
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Parse Start")); }
            string oid;

            Task task = itask;
            // Vendor code handed to GetPrinterModel and GetSerialNumber.
            String vc = @"OKI";

            // The manufacturer is set statically, before any SNMP read, so even a Discovery run
            // records it with a static origin.
            printerinfo.PrinterManufacturer.value = "OKI";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

            // Records, as plain text on the record, which identification routine filled it.
            printerinfo.IdentificationFunction = "OKI";

            // Discovery needs only the manufacturer fields set above, so it returns before this
            // method makes any SNMP read.
            if (task == Task.Discovery)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Discovery Parse End")); }
                return;
            }

            #region Result

            #region Infos

            #region Model

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Model")); }

            // The primary model source is a standard-tree OID. The second source lies under the
            // same enterprise prefix that IsHandler tests.
            oid = @"1.3.6.1.2.1.25.3.2.1.3.1";
            String oid2 = "1.3.6.1.4.1.2001.1.2.683.1.3";
            // GetPrinterModel writes its result into printerinfo rather than returning it, which
            // is why the next line reads the fields back.
            api.GetPrinterModel(oid, oid2, printerinfo, vc);
            // The manufacturer was set just above, so this early exit is taken only if
            // GetPrinterModel also cleared the manufacturer and left the model empty. When it is
            // taken, every later section is skipped.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Parse End")); }
                return;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Model", printerinfo.PrinterModel.value)); }
            #endregion

            #region Serial

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Serial")); }

            // Default serial OID under the IsHandler enterprise prefix, with no secondary source.
            // The three model prefixes tested next swap in a different pair.
            oid = @"1.3.6.1.4.1.2001.1.1.1.1.11.1.10.45.0";
            String oid1 = "";
            // Model tests compare against the upper-cased model text. A reported model in any
            // letter case matches, but only upper-case literals can ever match. This three-prefix
            // family gets its own OIDs again for the name, firmware and most meter sections.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
            {
                oid = @"1.3.6.1.2.1.43.5.1.1.17.1";
                oid1 = @"1.3.6.1.4.1.1129.2.3.50.1.2.4.1.28.1.1";
            }
            // Retried once with the same OIDs when the first result is empty. A second empty
            // result is kept as it is.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid, oid1, vc);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid, oid1, vc);
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value)); }
            #endregion

            #region MacAddress

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "MacAddress")); }

            // MAC lookup uses the device IP with the first flag set to true. This section has no
            // model-specific variants.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "MacAddress", printerinfo.MacAddress.value)); }

            #endregion

            #region PrinterName

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "PrinterName")); }

            // Default name OID from the standard tree, replaced for the same three-prefix family
            // that used alternate serial OIDs.
            oid = @"1.3.6.1.2.1.1.5.0";
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
            {
                oid = @"1.3.6.1.2.1.43.5.1.1.16.1";
            }
            // Only one source is supplied; the other three arguments are empty strings.
            printerinfo.PrinterName = api.GetPrinterName(oid, "", "", "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "PrinterName", printerinfo.PrinterName.value)); }
            #endregion

            #region InstallDate

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "InstallDate")); }

            // An empty OID is passed, so GetInstallDate gets no vendor-specific source from this
            // handler and fills printerinfo.InstallDate itself.
            String installdateOid = "";
            api.GetInstallDate(installdateOid, printerinfo);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "InstallDate", printerinfo.InstallDate.value)); }

            #endregion

            #region Part number

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Part number")); }

            // An empty OID here as well; whatever GetPrinterModelNumber returns replaces
            // PrinterModelNumber outright.
            oid = @"";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oid);
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Part number", printerinfo.PrinterModelNumber.value)); }

            #endregion

            #region Firmware

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Firmware")); }
            // Both firmware OIDs start empty, so a model that matches none of the tests below
            // calls GetFirmwareVersion with four empty strings.
            oid = "";
            String oid5 = "";
            // EQ_ES entries are matched as model prefixes and CT_ES entries as substrings anywhere
            // in the model.
            String[] EQ_ES = { "C831", "C911", "C931", "C5450", "C5650", "ES4131", "ES4192", "ES5162", "ES5462", "ES7131", "ES7170", "ES7180", "ES7411", "ES7470", "ES7480", "ES847", "ES8460", "ES941", "ES942", "ES943" };
            String[] CT_ES = { "C8800", "M851" };
            // The primary and secondary firmware OIDs are set as a pair only here and in the next
            // test.
            if (ModelMatcher.ModelStartsWith(printerinfo, EQ_ES) || ModelMatcher.ModelContains(printerinfo, CT_ES))
            {
                oid = @"1.3.6.1.4.1.2001.1.1.1.1.1.3160.0";
                oid5 = "1.3.6.1.4.1.2001.1.1.1.1.1.3170.0";
            }
            // This test sets both OIDs. It comes after the list test, so for a model that matched
            // both, this pair wins.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
            {
                oid = @"1.3.6.1.4.1.2001.1.1.1.1.11.1.10.56.0";
                oid5 = "1.3.6.1.4.1.2001.1.1.1.1.1.3160.0";
            }

            // Tests from here on change only the primary OID. For these models oid5 keeps what an
            // earlier block assigned, which is empty unless the list test or the previous test
            // matched.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
            {
                oid = @"1.3.6.1.4.1.1129.2.3.50.1.2.4.1.8.1.1";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB492"))
            {
                oid = @"1.3.6.1.4.1.2001.1.1.1.1.11.1.10.56.0";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC853") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC873") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC883"))
            {
                oid = @"1.3.6.1.4.1.2001.1.1.1.1.11.1.10.56.0";
            }

            // The third and fourth sources are always empty in this handler.
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(oid, oid5, "", "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Firmware", printerinfo.FirmwareVersion.value)); }

            #endregion

            #region Location

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Location")); }

            // The location comes from a single fixed OID for every model, with no secondary
            // source.
            string oidLocation = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(oidLocation, "");
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Location", printerinfo.PrinterLocation.value)); }

            #endregion

            #region Contact

            String contactOid;
            String contactOid1;
            // The contact is queried only when the record does not already hold one, so a value
            // supplied before Parse is kept.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Contact")); }

                contactOid = (@"1.3.6.1.2.1.1.4.0"); ;
                contactOid1 = (@"");
                printerinfo.PrinterContact = api.GetPrinterContact(contactOid, contactOid1);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Contact", printerinfo.PrinterContact.value)); }

            }

            #endregion

            #region Define printer type (Printer or MFP), Color/BW, LargeFormat

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Define printer")); }

            // Always Yes with a static origin, whatever the model.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            // Must run before the Laser, Color and DeviceType sections, which query the device
            // only when the matching field is still empty. A model that DefineDeviceParameters
            // recognises may therefore skip those queries.
            DefineDeviceParameters(api, printerinfo);

            // Logs the three fields that DefineDeviceParameters may have set, so the trace shows
            // which values came from the model table.
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, this.logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value)); }
            #endregion

            #region Laser

            // Queried only when no earlier step filled the field; otherwise the existing value is
            // logged with a static tag.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Laser")); }

                String OidStatusOrderExt;
                String OidCabinetNamber;
                String OidCassetteNamber;
                // Three standard-tree OIDs are handed to GetLaserSupport together with
                // printerinfo, and its result replaces LaserSupport.
                OidStatusOrderExt = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                OidCabinetNamber = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                OidCassetteNamber = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(OidStatusOrderExt, OidCabinetNamber, OidCassetteNamber, printerinfo);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Laser", printerinfo.LaserSupport.value)); }

            }
            else
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Laser (static)", printerinfo.LaserSupport.value)); }
            }
            #endregion

            #region Duplex

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Duplex")); }

            // Called without OIDs, so this handler supplies no model-specific input for duplex
            // detection.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Duplex", printerinfo.DuplexSupport.value)); }

            #endregion

            #region Color
            
            // Color support is resolved only for tasks that use it: the meter sections and the
            // supply levels both branch on ColorSupport later.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // An empty ColorSupport means DefineDeviceParameters did not recognise the model,
                // so the device is asked directly.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Color")); }

                    string colorOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string colorOid1 = "1.3.6.1.2.1.43.11.1.1.5.1.2";

                    // The result replaces ColorSupport. Every later test compares it against the
                    // exact text "Yes" or "No", so any other value counts as neither.
                    printerinfo.ColorSupport = api.GetColorSupport(colorOid, colorOid1, printerinfo);
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Color", printerinfo.ColorSupport.value)); }

                }
                else
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Color (static)", printerinfo.ColorSupport.value)); }

                }
            }
            #endregion
            #endregion

            #region Alert / Front Panel
            // Alerts and front-panel text are collected only for the Alert and Full tasks.
            if (task == Task.Alert || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Alert/FrontPanel")); }

                // oid1 was used for the serial number; it is reassigned here so the earlier value
                // does not carry over.
                oid = @"1.3.6.1.2.1.43.18.1.1.8.1";
                oid1 = @"1.3.6.1.2.1.43.16.5.1.2.1.1";
                // This test uses Contains rather than StartsWith, so the two codes may appear
                // anywhere in the model text. Those models read a different index of the same
                // front-panel table.
                if (printerinfo.PrinterModel.value.ToUpper().Contains("ES7170") || printerinfo.PrinterModel.value.ToUpper().Contains("ES7180"))
                {
                    oid1 = @"1.3.6.1.2.1.43.16.5.1.2.1.2";
                }

                // getFrontPanelLanguage is called once for each reader. If the first call returns
                // null, nothing is cached, so the second call queries the device again.
                printerinfo.Alert = api.GetPrinterAlert(oid, getFrontPanelLanguage(api));
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(oid1, getFrontPanelLanguage(api));
                // Parsing alerts
                var hashParser = new PrintMibAlertParser(api);
                // Builds a JSON alert string from what PrintMibAlertParser reads through api. It
                // is stored on the record unchanged, with no check for empty output.
                String jsonAlert = hashParser.BuildJsonAlertString(api);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Json alerts", jsonAlert)); }
                printerinfo.JsonAlerts = jsonAlert;
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, this.logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value)); }
            }
            #endregion

            #region Supply
            // Supply levels run for the Supply and Full tasks only.
            if (task == Task.Supply || task == Task.Full)
            {
                // Reset before the supply reads; GetSupplyLevelOKI resets it again on each call.
                snmpStatus = SnmpStatus.None;
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Supply")); }

                // Fills Black and, when ColorSupport is exactly Yes, Cyan, Magenta and Yellow, and
                // adds entries to jsonSupplyRoot. The color levels set here are checked again near
                // the end to upgrade ColorSupport.
                GetSupply(api, printerinfo);

                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, this.logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value)); }

            }
            #endregion

            #region Counters

            //---------------------------------------------------------EngineCount------------------------------------------
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "EngineCount")); }

            // EngineCount sits outside any task test, so it is read for every task that got past
            // the Discovery exit, including Alert and Parts. The TotalColor derivation and several
            // page-size blocks rely on it.
            string enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.100.1.1.1.3.1";
            // The secondary defaults to a standard-tree counter. The tests below either keep it or
            // replace it for their models.
            string enginecountOid1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";

            // Each later test overwrites the pair, so for a model that matches several tests the
            // last one wins. StartsWith tests accept any suffix after the code, while ModelEquals
            // and the == tests need the whole model text to match.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4131"))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0";
            }
            // Unlike the previous test, this one replaces the secondary as well.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4192") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5162"))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.135.0";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.3";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7131"))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
            }
            // For these two models the standard counter becomes the primary, and an OID outside
            // the IsHandler prefix becomes the secondary.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180"))
            {
                enginecountOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                enginecountOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.4";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7411"))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.3";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES847"))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.3";
            }
            // This group changes only the primary, so its secondary keeps the standard default.
            if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ES941", "ES942", "ES943", "ES8460" }))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
            }
            // The primary and secondary are the same OID for this group, so the fallback below
            // just gives the same counter two more tries.
            if (ModelMatcher.ModelEquals(printerinfo, new string[] { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" }))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
            }
            // Whole-string comparison after upper-casing both sides, so a model name with any
            // suffix does not match, unlike the StartsWith tests above.
            if (printerinfo.PrinterModel.value.ToUpper() == ("MB492".ToUpper()))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("MB770".ToUpper()))
            {
                enginecountOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.4";
                enginecountOid1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("MC573".ToUpper()))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("MC760".ToUpper()))
            {
                enginecountOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.4";
                enginecountOid1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("MC850".ToUpper()) || printerinfo.PrinterModel.value.ToUpper() == ("MC851".ToUpper()) || printerinfo.PrinterModel.value.ToUpper() == ("MC853".ToUpper()) || printerinfo.PrinterModel.value.ToUpper() == ("MC873".ToUpper()) || printerinfo.PrinterModel.value.ToUpper() == ("MC883".ToUpper()))
            {
                enginecountOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                enginecountOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
            }

            // Three-stage read: the primary; the primary again if it returned 0; then the
            // secondary, twice, if the result is still 0. Example: the primary returns 0 twice and
            // the secondary returns 51234, so EngineCount becomes 51234 with the secondary as its
            // origin. A genuine 0 cannot be told apart from a failed read, because 0 is also the
            // default passed in.
            printerinfo.EngineCount.value = api.GetOidNumber(enginecountOid, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(enginecountOid);
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(enginecountOid, 0, out snmpStatus);
            }
            // The origin switches to the secondary as soon as the fallback is tried, even if both
            // reads of it also return 0.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(enginecountOid1, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(enginecountOid1);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(enginecountOid1, 0, out snmpStatus);
                }
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "EngineCount", printerinfo.EngineCount.value)); }

            //---------------------------------------------------------TotalMono--------------------------------------------
            if (task == Task.Meters || task == Task.Full)
            {
                // TotalMono is read only for Meters and Full. For other tasks it keeps its value
                // from entry, and the TotalColor derivation below is skipped as well.
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "TotalMono")); }

                // Default mono counter under the IsHandler prefix. The tests below override it per
                // model, and the last matching test wins.
                string totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0";
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4192") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5162"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7131"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180"))
                {
                    totalmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7411"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES847"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES941") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES942") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES943"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    totalmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.3";
                }
                // This exact-match group comes after the prefix tests, so for its models it wins
                // over any of them.
                if (ModelMatcher.ModelEquals(printerinfo, new string[] { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" }))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper() == ("MB492".ToUpper()))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.8.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper() == ("MB770".ToUpper()))
                {
                    totalmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.3";
                }
                // Contains is used here, so one of the four codes anywhere in the model text is
                // enough, while other sections use StartsWith for the same codes.
                if (printerinfo.PrinterModel.value.ToUpper().Contains("MC573") || printerinfo.PrinterModel.value.ToUpper().Contains("MC853") || printerinfo.PrinterModel.value.ToUpper().Contains("MC873") || printerinfo.PrinterModel.value.ToUpper().Contains("MC883"))
                {
                    totalmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }

                // Read with one retry when the first read gives 0. There is no secondary source
                // for the mono total.
                printerinfo.TotalMono.value = api.GetOidNumber(totalmonoOid, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(totalmonoOid);
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalmonoOid, 0, out snmpStatus);
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "TotalMono", printerinfo.TotalMono.value)); }

            }
            //---------------------------------------------------------TotalColor-------------------------------------------
            if (task == Task.Meters || task == Task.Full)
            {
                // TotalColor combines up to two counters, each read with one retry.
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "TotalColor")); }

                // Default color counter under the IsHandler prefix.
                string TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0";
                // The second source stays empty except for the three-prefix family, which splits
                // the color count into two counters.
                string TotalColorOid1 = "";
                // Blanking the primary leaves these models with both color sources empty.
                if (printerinfo.PrinterModel.value.ToUpper().Contains("ES4192") || printerinfo.PrinterModel.value.ToUpper().Contains("ES5162"))
                {
                    TotalColorOid = "";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().Contains("ES7170") || printerinfo.PrinterModel.value.ToUpper().Contains("ES7180"))
                {
                    TotalColorOid = "";
                    TotalColorOid1 = "";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7411"))
                {
                    TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES847"))
                {
                    TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES941") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES942") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES943"))
                {
                    TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    TotalColorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.1";
                    TotalColorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.2";
                }
                if (ModelMatcher.ModelEquals(printerinfo, new string[] { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" }))
                {
                    TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper() == ("MB492".ToUpper()))
                {
                    TotalColorOid = "";
                    TotalColorOid1 = "";
                }
                if (printerinfo.PrinterModel.value.ToUpper() == ("MB770".ToUpper()))
                {
                    TotalColorOid = "";
                    TotalColorOid1 = "";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC853") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC873") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC883"))
                {
                    TotalColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1";
                }
                // Both sources are read even when empty, and each gets one retry if it returns 0.
                int totalcolor1 = 0;
                int totalcolor2 = 0;
                totalcolor1 = api.GetOidNumber(TotalColorOid, 0, out snmpStatus);
                if (totalcolor1 == 0)
                {
                    totalcolor1 = api.GetOidNumber(TotalColorOid, 0, out snmpStatus);
                }
                totalcolor2 = api.GetOidNumber(TotalColorOid1, 0, out snmpStatus);
                if (totalcolor2 == 0)
                {
                    totalcolor2 = api.GetOidNumber(TotalColorOid1, 0, out snmpStatus);
                }
                // Each part is added only when positive, so a zero or negative read neither
                // changes the total nor appears in the origin. The sum builds on the value
                // TotalColor holds on entry, because += does not reset it.
                if (totalcolor1 > 0)
                {
                    printerinfo.TotalColor.value += totalcolor1;
                    printerinfo.TotalColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalColor.origin, TotalColorOid);
                }
                if (totalcolor2 > 0)
                {
                    printerinfo.TotalColor.value += totalcolor2;
                    printerinfo.TotalColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalColor.origin, TotalColorOid1);
                }
                // Clamps the total to zero so that no negative color count goes on.
                if (printerinfo.TotalColor.value < 0)
                {
                    printerinfo.TotalColor.value = 0;
                }

                // The six prefixes excluded here keep TotalMono and TotalColor exactly as read
                // above; the derivation below runs only for other models.
                if (!(printerinfo.PrinterModel.value.ToUpper().StartsWith("ES941") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES942") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES943") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947")))
                {
                    // When no mono counter was found, TotalMono is derived from EngineCount and
                    // TotalColor.
                    if (printerinfo.TotalMono.value == 0)
                    {
                        // When the color count equals the engine count, the whole count is treated
                        // as mono. Example: EngineCount 400, TotalColor 400, TotalMono 0 gives
                        // TotalMono 400 and TotalColor 0. When all three are 0, this branch also
                        // runs and everything stays 0.
                        if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                        {
                            printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                            printerinfo.TotalColor.value = 0;
                        }
                        else
                        {
                            // Example: EngineCount 1000 and TotalColor 300 give TotalMono 700.
                            // With TotalColor 0 and EngineCount 500 the result is 500. The
                            // difference is not clamped, so a TotalColor larger than EngineCount
                            // gives a negative TotalMono.
                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }
                    // This test runs whether or not TotalMono was just derived. Example: a color
                    // device with EngineCount 1200, TotalMono 900 and no color count gets
                    // TotalColor 300. In the equal-counts case above it gets 400 - 400 = 0.
                    if (printerinfo.ColorSupport.value == "Yes" && printerinfo.TotalColor.value == 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");

                    }
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "TotalColor", printerinfo.TotalColor.value)); }

            }
            if (task == Task.Meters || task == Task.Full)
            {
                //------------------------------------------TotalPrintMono------------------------------------------------
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "PrintMono")); }

                // Both print-mono sources start empty, and only the three-prefix family sets the
                // second.
                string totalprintmonoOid = "";
                String totalprintmonoOid1 = "";
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4192") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5162"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180"))
                {
                    // Clears the second source explicitly, though it is already empty at this
                    // point.
                    totalprintmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3";
                    totalprintmonoOid1 = "";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3";
                    totalprintmonoOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3";
                }
                if (ModelMatcher.ModelEquals(printerinfo, new string[] { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" }))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.7.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB492"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB770"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760"))
                {
                    totalprintmonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3";
                }

                // Both sources are always summed, even when one is empty. This overload has no
                // status out-parameter and no retry.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(totalprintmonoOid);
                printerinfo.TotalPrintMono.value += api.GetOidNumber(totalprintmonoOid1);
                // The origin lists both OIDs, whichever of them produced a value.
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(totalprintmonoOid, totalprintmonoOid1);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "PrintMono", printerinfo.TotalPrintMono.value)); }
            }
            if (task == Task.Meters || task == Task.Full)
            {
                //----------------------------------------TotalPrintColor-------------------------------------------------
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "PrintColor")); }

                // Up to four color print sources. Only the three-prefix family fills all four, and
                // it adds a second pair of counters to the first.
                string totalprintcolorOid = "";
                string totalprintcolorOid1 = "";
                string totalprintcolorOid2 = "";
                string totalprintcolorOid3 = "";
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    totalprintcolorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    totalprintcolorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.1";
                    totalprintcolorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.2";
                    totalprintcolorOid2 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.1";
                    totalprintcolorOid3 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.2";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480"))
                {
                    totalprintcolorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.1";
                    totalprintcolorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.2";
                }
                if (ModelMatcher.ModelEquals(printerinfo, new string[] { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" }))
                {
                    totalprintcolorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.6.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573"))
                {
                    totalprintcolorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760"))
                {
                    totalprintcolorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.1";
                    totalprintcolorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.2";
                }


                // Reset first, so a device without color support ends at 0 rather than a stale
                // value. The reads below run only when ColorSupport is exactly Yes.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    int totalprintcolor = 0;
                    int totalprintcolor1 = 0;
                    int totalprintcolor2 = 0;
                    int totalprintcolor3 = 0;
                    totalprintcolor = api.GetOidNumber(totalprintcolorOid);
                    totalprintcolor1 = api.GetOidNumber(totalprintcolorOid1);
                    totalprintcolor2 = api.GetOidNumber(totalprintcolorOid2);
                    totalprintcolor3 = api.GetOidNumber(totalprintcolorOid3);
                    // Only positive parts are added and recorded in the origin. If all four are 0
                    // or below, TotalPrintColor stays at 0.
                    if (totalprintcolor > 0)
                    {
                        printerinfo.TotalPrintColor.value += totalprintcolor;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalprintcolorOid);
                    }
                    if (totalprintcolor1 > 0)
                    {
                        printerinfo.TotalPrintColor.value += totalprintcolor1;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalprintcolorOid1);
                    }
                    if (totalprintcolor2 > 0)
                    {
                        printerinfo.TotalPrintColor.value += totalprintcolor2;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalprintcolorOid2);
                    }
                    if (totalprintcolor3 > 0)
                    {
                        printerinfo.TotalPrintColor.value += totalprintcolor3;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, totalprintcolorOid3);
                    }
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "PrintColor", printerinfo.TotalPrintColor.value)); }
            }
            if (task == Task.Meters || task == Task.Full)
            {
                //----------------------------------------TotalCopyMono---------------------------------------------------
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "CopyMono")); }

                // Copy-mono sources start empty, and the second one is never set, so every model
                // reads at most one counter here.
                string totalcopymonoOid = "";
                string totalcopymonoOid1 = "";
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4192") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5162"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB492"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB770"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760"))
                {
                    totalcopymonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3";
                }

                // Summed like the print-mono counter, with no retry.
                printerinfo.TotalCopyMono.value = api.GetOidNumber(totalcopymonoOid);
                printerinfo.TotalCopyMono.value += api.GetOidNumber(totalcopymonoOid1);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(totalcopymonoOid, totalcopymonoOid1);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "CopyMono", printerinfo.TotalCopyMono.value)); }

            }
            //----------------------------------------TotalCopyColor--------------------------------------------------
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "CopyColor")); }

                // Two color copy sources, both empty unless a model test below sets them.
                string totalcopycolorOid = "";
                string totalcopycolorOid1 = "";
                // Reset before the ColorSupport test, so a device without color support always
                // ends with 0 color copies.
                printerinfo.TotalCopyColor.value = 0;
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    totalcopycolorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480"))
                {
                    totalcopycolorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.1";
                    totalcopycolorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.2";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    totalcopycolorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.1";
                    totalcopycolorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.2";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573"))
                {
                    totalcopycolorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760"))
                {
                    totalcopycolorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.1";
                    totalcopycolorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.2";
                }
                // As with color prints, the reads happen only for exactly Yes, and only positive
                // parts are added and recorded.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    int totalcopycolor = api.GetOidNumber(totalcopycolorOid);
                    int totalcopycolor1 = api.GetOidNumber(totalcopycolorOid1);
                    if (totalcopycolor > 0)
                    {
                        printerinfo.TotalCopyColor.value += totalcopycolor;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalcopycolorOid);
                    }
                    if (totalcopycolor1 > 0)
                    {
                        printerinfo.TotalCopyColor.value += totalcopycolor1;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, totalcopycolorOid1);
                    }
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "CopyColor", printerinfo.TotalCopyColor.value)); }

            }
            //--------------------------------------------Fax/Scan----------------------------------------------------
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Fax/Scan")); }

                // The fax counter has one source and the scan counter up to three. A model that
                // matches no test leaves all of them empty.
                string TotalFaxOid = "";
                string TotalScanOid = "";
                String TotalScanOid1 = "";
                String TotalScanOid2 = "";
                // These five codes are matched as prefixes and get a scan counter only. For three
                // of them the page-size blocks below replace both the fax and the scan values.
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ES4192", "ES5162", "ES5473", "MB492", "ES8460" }))
                {
                    TotalScanOid = "1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180"))
                {
                    TotalFaxOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.4";
                    TotalScanOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4";
                    TotalScanOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480"))
                {
                    TotalFaxOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.4";
                    TotalScanOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4";
                    TotalScanOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4";
                    TotalScanOid2 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.4";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    TotalFaxOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.3";
                    TotalScanOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4";
                    TotalScanOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4";
                    TotalScanOid2 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.4";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB770"))
                {
                    TotalFaxOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.4";
                    TotalScanOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4";
                    TotalScanOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4";
                    TotalScanOid2 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.4";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573"))
                {
                    TotalScanOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760"))
                {
                    TotalFaxOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.4";
                    TotalScanOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4";
                    TotalScanOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4";
                    TotalScanOid2 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.4";
                }

                // TotalFax and TotalScan are replaced here, not added to.
                printerinfo.TotalFax.value = api.GetOidNumber(TotalFaxOid);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(TotalFaxOid);

                // Scan sources are summed into one total, and the origin lists all three OIDs,
                // empty ones included.
                printerinfo.TotalScan.value = api.GetOidNumber(TotalScanOid);
                printerinfo.TotalScan.value += api.GetOidNumber(TotalScanOid1);
                printerinfo.TotalScan.value += api.GetOidNumber(TotalScanOid2);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(TotalScanOid, TotalScanOid1, TotalScanOid2);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, this.logManufacturer, "Fax/Scan", printerinfo.TotalFax.value, printerinfo.TotalScan.value)); }

            }
            // -------------------------PagesBySize----------------------------
            if (task == Task.Meters || task == Task.Full)
            {
                // Each model test in this section derives its own breakdown by paper size and
                // color from the totals gathered above. The tests are independent ifs, so they
                // must stay after the meter sections they read from.
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Page by size", "Start")); }

                // For these two models, all printing and copying is counted as mono and
                // normal-sized.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4192") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5162"))
                {
                    // C# chained assignment stores the same TotalPrintMono value in NormalPrint,
                    // then PrintMonoNormal, then TotalPrint.
                    printerinfo.TotalPrint.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalCopy.value = printerinfo.CopyMonoNormal.value = printerinfo.NormalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    // NormalMono adds the normal copy, normal print and fax counts, and
                    // TotalNormal repeats it because no color pages are counted for these models.
                    printerinfo.NormalMono.value = (printerinfo.NormalCopy.value + printerinfo.NormalPrint.value + printerinfo.TotalFax.value);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("NormalCopy+NormalPrint+TotalFax+TotalOtherMono");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }
                // Every page is counted as normal-sized here, and the print and copy totals are
                // split by color from the counters read earlier.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473"))
                {
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
                    printerinfo.NormalMono.value = (printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");
                    printerinfo.NormalColor.value = (printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value);
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                }
                // For this model every mono page is counted as a normal-sized print, and all six
                // fields take TotalMono.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7131"))
                {
                    printerinfo.TotalNormal.value = printerinfo.TotalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    // Replaces the TotalPrintMono read earlier, which used an empty OID for this
                    // model.
                    printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.TotalPrint.value = printerinfo.TotalMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalPrint.value = printerinfo.TotalMono.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalMono");
                }
                // These two models also get LargeSupport forced to No with a static origin,
                // overriding whatever DefineDeviceParameters set.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180"))
                {
                    printerinfo.LargeSupport.value = "No";
                    printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                    string totalotherOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3";
                    // The three other-page fields are zeroed before the read, so the color share
                    // stays 0 and the totals come from the mono counter alone.
                    printerinfo.TotalOtherColor.value = 0;
                    printerinfo.TotalOtherMono.value = 0;
                    printerinfo.TotalOther.value = 0;
                    printerinfo.TotalOtherMono.value = api.GetOidNumber(totalotherOid);
                    printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(totalotherOid);
                    printerinfo.TotalOther.value = printerinfo.TotalOtherMono.value;
                    printerinfo.TotalOther.origin = Origin.SetCalcOrigin("TotalOtherMono");

                    printerinfo.TotalPrint.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalCopy.value = printerinfo.CopyMonoNormal.value = printerinfo.NormalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    // Other mono pages count toward NormalMono here, along with copies, prints and
                    // faxes.
                    printerinfo.NormalMono.value = (printerinfo.NormalCopy.value + printerinfo.NormalPrint.value + printerinfo.TotalFax.value + printerinfo.TotalOtherMono.value);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("NormalCopy+NormalPrint+TotalFax+TotalOtherMono");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }
                // For this model the whole engine count is treated as normal-sized prints, split
                // by color using TotalMono and TotalColor. TotalPrintMono and TotalPrintColor are
                // overwritten.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7411"))
                {
                    printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalColor.value = printerinfo.TotalColor.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor");
                    printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.TotalPrintColor.value = printerinfo.TotalColor.value;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("TotalColor");
                    printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                }
                // Like the previous blocks, but other pages are read in color (two counters) and
                // mono (one counter), and all pages are counted as normal-sized.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480"))
                {
                    string totalotherColorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.1";
                    string totalotherColorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.2";
                    string totalotherMonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3";
                    printerinfo.TotalOtherColor.value = 0;
                    printerinfo.TotalOtherColor.value += api.GetOidNumber(totalotherColorOid);
                    printerinfo.TotalOtherColor.value += api.GetOidNumber(totalotherColorOid1);
                    printerinfo.TotalOtherColor.origin = Origin.SetSnmpOrigin(totalotherColorOid, totalotherColorOid1);
                    printerinfo.TotalOtherMono.value = 0;
                    printerinfo.TotalOtherMono.value += api.GetOidNumber(totalotherMonoOid);
                    printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(totalotherMonoOid);
                    printerinfo.TotalOther.value = printerinfo.TotalOtherMono.value + printerinfo.TotalOtherColor.value;
                    printerinfo.TotalOther.origin = Origin.SetCalcOrigin("TotalOtherMono+TotalOtherColor");

                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
                    printerinfo.NormalMono.value = (printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value + printerinfo.TotalOtherMono.value);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax+TotalOtherMono");
                    // Other color pages count toward NormalColor here, just as other mono pages
                    // count toward NormalMono above.
                    printerinfo.NormalColor.value = (printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + printerinfo.TotalOtherColor.value);
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }



                // These models expose four counters, normal and over-A4 for mono and color. All
                // print totals are built from them, and the values read earlier are replaced.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES941") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES942") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES943"))
                {
                    // Going by the variable names, indexes .5 and .4 of the table are the mono
                    // normal and over-A4 counts, and .3 and .2 the color ones.
                    string PagesNormalOid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1";
                    string PagesOverA4Oid1 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1";
                    String PagesNormalOid2 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1";
                    String PagesOverA4Oid2 = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1";
                    int value_normalbw = 0;
                    int value_overa4bw = 0;
                    int value_normalcolor = 0;
                    int value_overa4color = 0;

                    value_normalbw = api.GetOidNumber(PagesNormalOid1);
                    value_overa4bw = api.GetOidNumber(PagesOverA4Oid1);
                    value_normalcolor = api.GetOidNumber(PagesNormalOid2);
                    value_overa4color = api.GetOidNumber(PagesOverA4Oid2);

                    // The raw counters become the mono and color size totals directly; no
                    // magnification is applied to large pages here.
                    printerinfo.NormalMono.value = value_normalbw; ;
                    printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(PagesNormalOid1);

                    printerinfo.LargeMono.value = value_overa4bw;
                    printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(PagesOverA4Oid1);

                    printerinfo.NormalColor.value = value_normalcolor;
                    printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(PagesNormalOid2);

                    printerinfo.LargeColor.value = value_overa4color;
                    printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(PagesOverA4Oid2);

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");

                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");


                    printerinfo.PrintMonoNormal.value = printerinfo.NormalMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    printerinfo.PrintMonoLarge.value = printerinfo.LargeMono.value;
                    printerinfo.PrintMonoLarge.origin = Origin.SetCalcOrigin("LargeMono");
                    printerinfo.PrintColorNormal.value = printerinfo.NormalColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("NormalColor");
                    printerinfo.PrintColorLarge.value = printerinfo.LargeColor.value;
                    printerinfo.PrintColorLarge.origin = Origin.SetCalcOrigin("LargeColor");

                    // The print totals are rebuilt as plain sums, so TotalPrintMono and
                    // TotalPrintColor read earlier are overwritten. Example: mono normal 800 and
                    // mono over-A4 50 give TotalPrintMono 850.
                    printerinfo.TotalPrintMono.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintMonoLarge.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintMonoLarge");
                    printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value + printerinfo.PrintColorLarge.value;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal+PrintColorLarge");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }
                // For this family every size field is read directly from the device, and none is
                // computed from the others. Within each group, suffixes .1 and .2 are added as the
                // color figure, .3 is mono and .4 is the group total, so a total need not equal
                // the sum of its parts.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES945") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES946") || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES947"))
                {
                    // TotalPrint adds a second counter group, which also fed the second print-mono
                    // source earlier.
                    printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.4");
                    printerinfo.TotalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.4");
                    printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.4", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.4");
                    printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.4");
                    printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.4");

                    // Large and normal totals come from their own groups, replacing any value set
                    // earlier in this call.
                    printerinfo.LargeColor.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.1");
                    printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.2");
                    printerinfo.LargeColor.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.2");
                    printerinfo.LargeMono.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.3");
                    printerinfo.LargeMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.3");
                    printerinfo.TotalLarge.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.4");
                    printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.4");
                    printerinfo.NormalColor.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.1");
                    printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.2");
                    printerinfo.NormalColor.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.2");
                    printerinfo.NormalMono.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.3");
                    printerinfo.NormalMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.3");
                    printerinfo.TotalNormal.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.4");
                    printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.4");

                    printerinfo.PrintColorLarge.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.1");
                    printerinfo.PrintColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.2");
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.2");
                    printerinfo.PrintMonoLarge.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.3");
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.3");
                    printerinfo.LargePrint.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.4");
                    printerinfo.LargePrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.4");
                    // Normal print counts add a second group on top of the first for each of
                    // color, mono and the combined figure.
                    printerinfo.PrintColorNormal.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.1");
                    printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.2");
                    printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.1");
                    printerinfo.PrintColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.2");
                    printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.2", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.2");
                    printerinfo.PrintMonoNormal.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.3");
                    printerinfo.PrintMonoNormal.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.3");
                    printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.3", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.3");
                    printerinfo.NormalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.4");
                    printerinfo.NormalPrint.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.4");
                    printerinfo.NormalPrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.4", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.4");
                    printerinfo.CopyColorLarge.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.1");
                    printerinfo.CopyColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.2");
                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.2");
                    printerinfo.CopyMonoLarge.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.3");
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.3");
                    printerinfo.LargeCopy.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.4");
                    printerinfo.LargeCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.4");
                    printerinfo.CopyColorNormal.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.1");
                    printerinfo.CopyColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.2");
                    printerinfo.CopyColorNormal.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.1", "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.2");
                    printerinfo.CopyMonoNormal.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.3");
                    printerinfo.CopyMonoNormal.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.3");
                    printerinfo.NormalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.4");
                    printerinfo.NormalCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.4");
                }
                // These models read ten size counters as integers and rebuild every print, copy,
                // fax and size total from them, replacing the values read earlier in the meter
                // sections.
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "MC850", "MC851", "ES8460" }))
                {
                    string PagesNormalPrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
                    string PagesNormalPrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1";
                    string PagesOverA4PrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1";
                    string PagesOverA4PrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1";
                    string PageNormalCopyMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
                    string PageNormalCopyColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1";
                    string PageOverA4CopyMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1";
                    string PageOverA4CopyColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1";
                    string PageNormalFaxOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1";
                    string PageOverA4FaxOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1";
                    string TotalScanOid = "1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0";

                    int value_normalprintmono = 0;
                    int value_normalprintcolor = 0;
                    int value_overa4printmono = 0;
                    int value_overa4printcolor = 0;
                    int value_normalcopymono = 0;
                    int value_normalcopycolor = 0;
                    int value_overa4copymono = 0;
                    int value_overa4copycolor = 0;
                    int value_faxnormal = 0;
                    int value_faxover = 0;
                    int value_scan = 0;
                    // Weight applied to over-A4 pages when the totals are built. It stays 1 unless
                    // the color check below shows that the device counts large pages twice.
                    int maxSizeMagnification = 1;

                    value_normalprintmono = api.GetOidNumber(PagesNormalPrintMonoOid);
                    printerinfo.PrintMonoNormal.value = value_normalprintmono;
                    printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintMonoOid);

                    value_normalprintcolor = api.GetOidNumber(PagesNormalPrintColorOid);
                    printerinfo.PrintColorNormal.value = value_normalprintcolor;
                    printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintColorOid);

                    value_overa4printmono = api.GetOidNumber(PagesOverA4PrintMonoOid);
                    printerinfo.PrintMonoLarge.value = value_overa4printmono;
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintMonoOid);

                    value_overa4printcolor = api.GetOidNumber(PagesOverA4PrintColorOid);
                    printerinfo.PrintColorLarge.value = value_overa4printcolor;
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintColorOid);

                    value_normalcopymono = api.GetOidNumber(PageNormalCopyMonoOid);
                    printerinfo.CopyMonoNormal.value = value_normalcopymono;
                    printerinfo.CopyMonoNormal.origin = Origin.SetSnmpOrigin(PageNormalCopyMonoOid);

                    value_normalcopycolor = api.GetOidNumber(PageNormalCopyColorOid);
                    printerinfo.CopyColorNormal.value = value_normalcopycolor;
                    printerinfo.CopyColorNormal.origin = Origin.SetSnmpOrigin(PageNormalCopyColorOid);

                    value_overa4copymono = api.GetOidNumber(PageOverA4CopyMonoOid);
                    printerinfo.CopyMonoLarge.value = value_overa4copymono;
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(PageOverA4CopyMonoOid);

                    value_overa4copycolor = api.GetOidNumber(PageOverA4CopyColorOid);
                    printerinfo.CopyColorLarge.value = value_overa4copycolor;
                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(PageOverA4CopyColorOid);

                    value_faxnormal = api.GetOidNumber(PageNormalFaxOid);
                    value_faxover = api.GetOidNumber(PageOverA4FaxOid);
                    // Over-A4 fax pages are counted twice in TotalFax. Example: 40 normal and 5
                    // over-A4 fax pages give 50. The fax origin is not updated in this block.
                    printerinfo.TotalFax.value = value_faxnormal + (value_faxover * 2);
                    value_scan = api.GetOidNumber(TotalScanOid);
                    printerinfo.TotalScan.value = value_scan;
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(TotalScanOid);

                    // Detects double counting of large pages from TotalColor. Example: normal
                    // color print 100, normal color copy 50, large color print 10 and large color
                    // copy 5 give 150 + 2 × 15 = 180. If TotalColor is 180 the weight becomes 2;
                    // otherwise it stays 1. TotalColor must already hold this call's reading,
                    // which the meter sections provide.
                    if (printerinfo.TotalColor.value == (printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + 2 * (printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value)))
                    {
                        maxSizeMagnification = 2;
                    }

                    // Example with weight 2: normal mono 700 and large mono 20 give TotalPrintMono
                    // 740; with weight 1 they give 720. The color and copy totals below use the
                    // same weight.
                    printerinfo.TotalPrintMono.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintMonoLarge.value * maxSizeMagnification;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintMonoLarge");

                    printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value + printerinfo.PrintColorLarge.value * maxSizeMagnification;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal+PrintColorLarge");

                    // The normal and large print counts are raw page counts and are not weighted.
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

                    printerinfo.TotalCopyMono.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyMonoLarge.value * maxSizeMagnification;
                    printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyMonoLarge");

                    printerinfo.TotalCopyColor.value = printerinfo.CopyColorNormal.value + printerinfo.CopyColorLarge.value * maxSizeMagnification;
                    printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyColorNormal+CopyColorLarge");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

                    // NormalMono adds normal fax pages once, while TotalFax above counts over-A4
                    // fax pages twice.
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + value_faxnormal;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+FaxMonoNormal");
                    // Over-A4 fax pages are added once here, unweighted.
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + value_faxover;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+FaxMonoLarge");

                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");

                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");

                    // EngineCount is replaced by the sum of the mono and color totals. This
                    // happens after the TotalMono derivation earlier had already used the value
                    // read from the device.
                    printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
                    printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
                }
                // Same breakdown as the previous block, but these models encode the page counters
                // as octet strings, so each counter is read through GetMeterFromOctetString.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC853") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC873") || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC883"))
                {
                    string PagesNormalPrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
                    string PagesNormalPrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1";
                    string PagesOverA4PrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1";
                    string PagesOverA4PrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1";
                    string PageNormalCopyMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
                    string PageNormalCopyColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1";
                    string PageOverA4CopyMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1";
                    string PageOverA4CopyColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1";
                    string PageNormalFaxOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1";
                    string PageOverA4FaxOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1";
                    string TotalScanOid = "1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0";

                    int value_normalprintmono = 0;
                    int value_normalprintcolor = 0;
                    int value_overa4printmono = 0;
                    int value_overa4printcolor = 0;
                    int value_normalcopymono = 0;
                    int value_normalcopycolor = 0;
                    int value_overa4copymono = 0;
                    int value_overa4copycolor = 0;
                    int value_faxnormal = 0;
                    int value_faxover = 0;
                    int value_scan = 0;
                    int maxSizeMagnification = 1;

                    // An empty or non-numeric octet string gives 0 for that counter.
                    value_normalprintmono = GetMeterFromOctetString(api, PagesNormalPrintMonoOid);
                    printerinfo.PrintMonoNormal.value = value_normalprintmono;
                    printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintMonoOid);

                    value_normalprintcolor = GetMeterFromOctetString(api, PagesNormalPrintColorOid);
                    printerinfo.PrintColorNormal.value = value_normalprintcolor;
                    printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintColorOid);

                    value_overa4printmono = GetMeterFromOctetString(api, PagesOverA4PrintMonoOid);
                    printerinfo.PrintMonoLarge.value = value_overa4printmono;
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintMonoOid);

                    value_overa4printcolor = GetMeterFromOctetString(api, PagesOverA4PrintColorOid);
                    printerinfo.PrintColorLarge.value = value_overa4printcolor;
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintColorOid);

                    value_normalcopymono = GetMeterFromOctetString(api, PageNormalCopyMonoOid);
                    printerinfo.CopyMonoNormal.value = value_normalcopymono;
                    printerinfo.CopyMonoNormal.origin = Origin.SetSnmpOrigin(PageNormalCopyMonoOid);

                    value_normalcopycolor = GetMeterFromOctetString(api, PageNormalCopyColorOid);
                    printerinfo.CopyColorNormal.value = value_normalcopycolor;
                    printerinfo.CopyColorNormal.origin = Origin.SetSnmpOrigin(PageNormalCopyColorOid);

                    value_overa4copymono = GetMeterFromOctetString(api, PageOverA4CopyMonoOid);
                    printerinfo.CopyMonoLarge.value = value_overa4copymono;
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(PageOverA4CopyMonoOid);

                    value_overa4copycolor = GetMeterFromOctetString(api, PageOverA4CopyColorOid);
                    printerinfo.CopyColorLarge.value = value_overa4copycolor;
                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(PageOverA4CopyColorOid);

                    value_faxnormal = GetMeterFromOctetString(api, PageNormalFaxOid);
                    value_faxover = GetMeterFromOctetString(api, PageOverA4FaxOid);
                    printerinfo.TotalFax.value = value_faxnormal + (value_faxover * 2);
                    // The scan counter is still read as a plain integer for these models.
                    value_scan = api.GetOidNumber(TotalScanOid);
                    printerinfo.TotalScan.value = value_scan;
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(TotalScanOid);

                    // The same double-counting test as in the previous block, using the
                    // octet-string counters.
                    if (printerinfo.TotalColor.value == (printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + 2 * (printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value)))
                    {
                        maxSizeMagnification = 2;
                    }

                    printerinfo.TotalPrintMono.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintMonoLarge.value * maxSizeMagnification;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintMonoLarge");

                    printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value + printerinfo.PrintColorLarge.value * maxSizeMagnification;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal+PrintColorLarge");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

                    printerinfo.TotalCopyMono.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyMonoLarge.value * maxSizeMagnification;
                    printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyMonoLarge");

                    printerinfo.TotalCopyColor.value = printerinfo.CopyColorNormal.value + printerinfo.CopyColorLarge.value * maxSizeMagnification;
                    printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyColorNormal+CopyColorLarge");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + value_faxnormal;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+FaxMonoNormal");
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + value_faxover;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+FaxMonoLarge");

                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");

                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");

                    printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
                    printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
                }
                // Page counters are read as integers here, but the fax counters as octet strings.
                // Unlike the two previous blocks, EngineCount is left as it is.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES847"))
                {
                    string PagesNormalPrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
                    string PagesNormalPrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1";
                    string PagesOverA4PrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.20.1";
                    string PagesOverA4PrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.18.1";
                    string PageNormalCopyMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
                    string PageNormalCopyColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1";
                    string PageOverA4CopyMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.16.1";
                    string PageOverA4CopyColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.14.1";
                    string PageNormalFaxOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1";
                    string PageOverA4FaxOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.22.1";
                    string TotalScanOid = "1.3.6.1.4.1.2001.1.1.4.2.1.3.10.0";

                    int value_normalprintmono = 0;
                    int value_normalprintcolor = 0;
                    int value_overa4printmono = 0;
                    int value_overa4printcolor = 0;
                    int value_normalcopymono = 0;
                    int value_normalcopycolor = 0;
                    int value_overa4copymono = 0;
                    int value_overa4copycolor = 0;
                    int value_faxnormal = 0;
                    int value_faxover = 0;
                    int value_scan = 0;

                    value_normalprintmono = api.GetOidNumber(PagesNormalPrintMonoOid);
                    printerinfo.PrintMonoNormal.value = value_normalprintmono;
                    printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintMonoOid);

                    value_normalprintcolor = api.GetOidNumber(PagesNormalPrintColorOid);
                    printerinfo.PrintColorNormal.value = value_normalprintcolor;
                    printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintColorOid);

                    value_overa4printmono = api.GetOidNumber(PagesOverA4PrintMonoOid);
                    printerinfo.PrintMonoLarge.value = value_overa4printmono;
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintMonoOid);

                    value_overa4printcolor = api.GetOidNumber(PagesOverA4PrintColorOid);
                    printerinfo.PrintColorLarge.value = value_overa4printcolor;
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintColorOid);

                    value_normalcopymono = api.GetOidNumber(PageNormalCopyMonoOid);
                    printerinfo.CopyMonoNormal.value = value_normalcopymono;
                    printerinfo.CopyMonoNormal.origin = Origin.SetSnmpOrigin(PageNormalCopyMonoOid);

                    value_normalcopycolor = api.GetOidNumber(PageNormalCopyColorOid);
                    printerinfo.CopyColorNormal.value = value_normalcopycolor;
                    printerinfo.CopyColorNormal.origin = Origin.SetSnmpOrigin(PageNormalCopyColorOid);

                    value_overa4copymono = api.GetOidNumber(PageOverA4CopyMonoOid);
                    printerinfo.CopyMonoLarge.value = value_overa4copymono;
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(PageOverA4CopyMonoOid);

                    value_overa4copycolor = api.GetOidNumber(PageOverA4CopyColorOid);
                    printerinfo.CopyColorLarge.value = value_overa4copycolor;
                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(PageOverA4CopyColorOid);

                    // Same double-counting test written in two steps. Example: color normal 150
                    // and color large 15 with TotalColor 180 give a weight of 2.
                    int maxSizeMagnification_ = 1;
                    int colorNormalValue = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    int colorLargeValue = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    if (colorNormalValue + colorLargeValue * 2 == printerinfo.TotalColor.value)
                    {
                        maxSizeMagnification_ = 2;
                    }

                    // The fax counters are read after the weight is chosen; the weight does not
                    // depend on them.
                    value_faxnormal = GetMeterFromOctetString(api, PageNormalFaxOid);
                    value_faxover = GetMeterFromOctetString(api, PageOverA4FaxOid);
                    printerinfo.TotalFax.value = value_faxnormal + (value_faxover * 2);
                    value_scan = api.GetOidNumber(TotalScanOid);
                    printerinfo.TotalScan.value = value_scan;
                    printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(TotalScanOid);

                    printerinfo.TotalPrintMono.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintMonoLarge.value * maxSizeMagnification_;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintMonoLarge");

                    printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value + printerinfo.PrintColorLarge.value * maxSizeMagnification_;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal+PrintColorLarge");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

                    printerinfo.TotalCopyMono.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyMonoLarge.value * maxSizeMagnification_;
                    printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyMonoLarge");

                    printerinfo.TotalCopyColor.value = printerinfo.CopyColorNormal.value + printerinfo.CopyColorLarge.value * maxSizeMagnification_;
                    printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyColorNormal+CopyColorLarge");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + value_faxnormal;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+FaxMonoNormal");
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + value_faxover;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+FaxMonoLarge");

                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");

                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                }
                // This block tests the list with ModelStartsWith, whereas the engine, mono and
                // color sections test the same list with ModelEquals. Only print counters are
                // read, with no copy or fax split.
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" }))
                {
                    string PagesNormalPrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.5.1";
                    string PagesNormalPrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.3.1";
                    string PagesOverA4PrintMonoOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.4.1";
                    string PagesOverA4PrintColorOid = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.2.1";

                    int value_normalprintmono = 0;
                    int value_normalprintcolor = 0;
                    int value_overa4printmono = 0;
                    int value_overa4printcolor = 0;

                    value_normalprintmono = api.GetOidNumber(PagesNormalPrintMonoOid);
                    printerinfo.PrintMonoNormal.value = value_normalprintmono;
                    printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintMonoOid);

                    value_normalprintcolor = api.GetOidNumber(PagesNormalPrintColorOid);
                    printerinfo.PrintColorNormal.value = value_normalprintcolor;
                    printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin(PagesNormalPrintColorOid);

                    value_overa4printmono = api.GetOidNumber(PagesOverA4PrintMonoOid);
                    printerinfo.PrintMonoLarge.value = value_overa4printmono;
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintMonoOid);

                    value_overa4printcolor = api.GetOidNumber(PagesOverA4PrintColorOid);
                    printerinfo.PrintColorLarge.value = value_overa4printcolor;
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(PagesOverA4PrintColorOid);

                    // Raw normal and over-A4 counts are summed without any weight, and
                    // TotalPrintMono and TotalPrintColor keep their earlier values.
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value; ;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal");
                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal");

                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge");
                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                }
                // Everything is counted as mono and normal-sized, taken from TotalMono,
                // TotalPrintMono and TotalCopyMono as read earlier.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB492"))
                {
                    printerinfo.TotalNormal.value = printerinfo.TotalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");

                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                }
                // This block reads the other-mono counter and folds it into NormalMono and
                // TotalNormal together with prints, copies and faxes.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MB770"))
                {
                    string totalotherMonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3";
                    printerinfo.TotalOtherMono.value = 0;
                    printerinfo.TotalOtherMono.value += api.GetOidNumber(totalotherMonoOid);
                    printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(totalotherMonoOid);
                    printerinfo.TotalOther.value = printerinfo.TotalOtherMono.value;
                    printerinfo.TotalOther.origin = Origin.SetCalcOrigin("TotalOtherMono");

                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal");

                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal");

                    // Example: 600 prints, 300 copies, 40 faxes and 10 other pages give NormalMono
                    // and TotalNormal 950.
                    printerinfo.NormalMono.value = (printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value + printerinfo.TotalOtherMono.value);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax+TotalOtherMono");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }
                // Like the engine-count models above: TotalNormal comes from EngineCount, and the
                // print and copy totals are summed from their mono and color parts.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC573"))
                {
                    printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
                    printerinfo.NormalColor.value = printerinfo.TotalColor.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
                }
                // Same structure as the block for the two models that also read other color and
                // other mono pages.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760"))
                {
                    string totalotherColorOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.1";
                    string totalotherColorOid1 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.2";
                    string totalotherMonoOid = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3";
                    printerinfo.TotalOtherColor.value = 0;
                    printerinfo.TotalOtherColor.value += api.GetOidNumber(totalotherColorOid);
                    printerinfo.TotalOtherColor.value += api.GetOidNumber(totalotherColorOid1);
                    printerinfo.TotalOtherColor.origin = Origin.SetSnmpOrigin(totalotherColorOid, totalotherColorOid1);
                    printerinfo.TotalOtherMono.value = 0;
                    printerinfo.TotalOtherMono.value += api.GetOidNumber(totalotherMonoOid);
                    printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(totalotherMonoOid);
                    printerinfo.TotalOther.value = printerinfo.TotalOtherMono.value + printerinfo.TotalOtherColor.value;
                    printerinfo.TotalOther.origin = Origin.SetCalcOrigin("TotalOtherMono+TotalOtherColor");

                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
                    printerinfo.NormalMono.value = (printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value + printerinfo.TotalOtherMono.value);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax+TotalOtherMono");
                    printerinfo.NormalColor.value = (printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + printerinfo.TotalOtherColor.value);
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Page by size", "End")); }
            }
            //------------------------------------------DeviceType-------------------------------------------
            if (task == Task.Meters || task == Task.Full)
            {

                // DeviceType is queried only for meter tasks, and only when DefineDeviceParameters
                // left it empty.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "DeviceType")); }

                    string deviceOid1 = "1.3.6.1.2.1.25.3.2.1";
                    // The second source lies outside the IsHandler enterprise prefix; both OIDs
                    // are handed to GetDeviceType together with printerinfo.
                    string deviceOid2 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(deviceOid1, deviceOid2, printerinfo);
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "DeviceType", printerinfo.DeviceType.value)); }
                }
            }
            //----------------------------------------ColorSuport------------------------
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // This upgrade runs after the color print, copy and supply-level reads that test
                // ColorSupport, so those reads were skipped for a device switched to Yes here. The
                // parts section and GetDeviceInformation that follow do see the new value.
                if (task == Task.Supply || task == Task.Full)
                {
                    // Any positive cyan, magenta or yellow level marks the device as color. These
                    // levels are only read for the Supply and Full tasks, so only those tasks
                    // check them.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == @"No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
                // A positive color page count also marks the device as color. A value that is
                // neither No nor empty is left untouched.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == @"No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }
            //---------------------------------- empty total--------------------------
            if (task == Task.Meters || task == Task.Full)
            {
                // Fills TotalPrint and TotalCopy from their mono and color parts only when no size
                // block produced a value.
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
            //--------------------------------------------Drum-----------------------
            if (task == Task.Parts || task == Task.Full)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Parts", "Before")); }
                // Standard-tree part readings come first; the model-specific blocks below may then
                // adjust or replace them.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

                // For these models the fuser and belt readings are turned around as 100 minus the
                // value, then checked for range.
                if (ModelMatcher.ModelEquals(printerinfo, "C830") || ModelMatcher.ModelStartsWith(printerinfo, "ES8460"))
                {
                    // Example: a fuser reading of 30 becomes 70. A reading of -1 is not changed
                    // here and is caught by the range check.
                    if (printerinfo.PartFuserKit.value >= 0)
                    {
                        printerinfo.PartFuserKit.value = 100 - printerinfo.PartFuserKit.value;
                    }
                    // Values outside 0 to 100 become -1 with the origin cleared. Example: a raw
                    // 120 turns into -20 and then -1.
                    if (printerinfo.PartFuserKit.value < 0 || printerinfo.PartFuserKit.value > 100)
                    {
                        printerinfo.PartFuserKit.value = -1;
                        printerinfo.PartFuserKit.origin = Origin.ResetOrigine();
                    }
                    if (printerinfo.PartTransfertBelt.value >= 0)
                    {
                        printerinfo.PartTransfertBelt.value = 100 - printerinfo.PartTransfertBelt.value;
                    }
                    if (printerinfo.PartTransfertBelt.value < 0 || printerinfo.PartTransfertBelt.value > 100)
                    {
                        printerinfo.PartTransfertBelt.value = -1;
                        printerinfo.PartTransfertBelt.origin = Origin.ResetOrigine();
                    }
                }
                // Models whose part levels are also read from a custom table with current and
                // maximum counters, listed as prefixes compared after upper-casing.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ES4192".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5162".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES5473".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7170".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7180".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7411".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7470".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7480".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("MB770".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("MC760".ToUpper()))
                {
                    // The first four pairs fill the four drum fields, the next pair fills the
                    // transfer belt and the last pair the fuser, whatever their variable names
                    // say.
                    string TonerBlack_Current_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.1";
                    string TonerCyan_Current_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.2";
                    string TonerMagenta_Current_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.3";
                    string TonerYellow_Current_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.3.4";
                    string TonerBlack_Max_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.1";
                    string TonerCyan_Max_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.2";
                    string TonerMagenta_Max_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.3";
                    string TonerYellow_Max_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.4.1.1.4.4";

                    string DrumBlack_Current_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.3.1";
                    string DrumBlack_Max_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.5.1.1.4.1";

                    string BeltUnit_Current_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.3.1";
                    string BeltUnit_Max_Value = "1.3.6.1.4.1.2001.1.1.1.1.100.6.1.1.4.1";


                    // The black drum is filled here only if GetPartsInformation left it at -1, and
                    // only if the current-value OID exists. The other parts below are overwritten
                    // whenever their OID exists.
                    if (printerinfo.PartDrumBlack.value == -1 && api.ExistExactOid(TonerBlack_Current_Value))
                    {
                        printerinfo.PartDrumBlack = GetPartValue(api, TonerBlack_Current_Value, TonerBlack_Max_Value, "Black drum");
                    }
                    // Color drums are read only when ColorSupport is exactly Yes, which may
                    // include a value upgraded just above.
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        if (api.ExistExactOid(TonerCyan_Current_Value))
                        {
                            printerinfo.PartDrumCyan = GetPartValue(api, TonerCyan_Current_Value, TonerCyan_Max_Value, "Cyan drum");
                        }
                        if (api.ExistExactOid(TonerMagenta_Current_Value))
                        {
                            printerinfo.PartDrumMagenta = GetPartValue(api, TonerMagenta_Current_Value, TonerMagenta_Max_Value, "Magenta drum");
                        }
                        if (api.ExistExactOid(TonerYellow_Current_Value))
                        {
                            printerinfo.PartDrumYellow = GetPartValue(api, TonerYellow_Current_Value, TonerYellow_Max_Value, "Yellow drum");
                        }
                    }
                    // The belt and fuser are read for every listed model, color or not.
                    if (api.ExistExactOid(DrumBlack_Current_Value))
                    {
                        printerinfo.PartTransfertBelt = GetPartValue(api, DrumBlack_Current_Value, DrumBlack_Max_Value, "Belt");
                    }
                    if (api.ExistExactOid(BeltUnit_Current_Value))
                    {
                        printerinfo.PartFuserKit = GetPartValue(api, BeltUnit_Current_Value, BeltUnit_Max_Value, "Fuser");
                    }
                }
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Parts", "After")); }
            }
            // Cartridge and drum identifiers are read for Supply, Parts and Full; each kind goes
            // into its own JSON root.
            if (task == Task.Supply || task == Task.Parts || task == Task.Full)
            {
                // Try to get Supply and Parts by this custom SNMP OIDs values....
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetDeviceInformation", "Before")); }
                // GetDeviceInformation empties XmlSupplies and XmlParts at its end, so the
                // serialization steps below must stay after it.
                GetDeviceInformation(api, printerinfo, task);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetDeviceInformation", "After")); }
            }

            if (task == Task.Supply || task == Task.Full)
            {
                // Serialized only when the root reports content. Otherwise XmlSupplies stays
                // empty, as GetDeviceInformation left it.
                if (jsonSupplyRoot.has_supplies == true)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlSupplies)) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Supplies", printerinfo.XmlSupplies)); }
                }
            }
            if (task == Task.Parts || task == Task.Full)
            {
                // Same rule for parts: XmlParts is written only when has_parts is true.
                if (jsonPartRoot.has_parts == true)
                {
                    printerinfo.XmlParts = jsonPartRoot.CreateString();
                    if (withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlParts)) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Parts", printerinfo.XmlParts)); }
                }
            }

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, this.logManufacturer, "Parse End")); }
            #endregion
            #endregion
        }

        /// <summary>
        /// Reads cartridge and drum identifiers stored as hex octet strings, turns them into text,
        /// and stores them as replacement entries in the supply and part roots. An entry is written
        /// only when its OID is non-empty and exists on the device. The method ends by clearing
        /// both serialized strings on printerinfo.
        /// </summary>
        private void GetDeviceInformation(IApi api, AuditInfo printerinfo, Task task)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetDeviceInformation", "Start")); }

            // Color table layout: entries .1 to .4 are used for cyan, magenta, yellow and black,
            // first for toner and then for drums.
            string TonerCyanId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.9.1";
            string TonerMagentaId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.9.2";
            string TonerYellowId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.9.3";
            string TonerBlackId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.9.4";
            string DrumCyanId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.10.1";
            string DrumMagentaId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.10.2";
            string DrumYellowId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.10.3";
            string DrumBlackId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.10.4";

            // Only an exact No switches to the mono layout, where black reads entry .1 and the
            // color OIDs are blanked. An empty ColorSupport keeps the color layout, with black at
            // entry .4.
            if (printerinfo.ColorSupport.value == "No")
            {
                TonerCyanId = "";
                TonerMagentaId = "";
                TonerYellowId = "";
                TonerBlackId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.9.1";
                DrumCyanId = "";
                DrumMagentaId = "";
                DrumYellowId = "";
                DrumBlackId = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.10.1";
            }

            String hexString;
            String charString;
            String intString;
            // The OID is checked with ExistExactOid before the hex read, so devices without this
            // table get no replacement entry at all.
            if (!String.IsNullOrEmpty(TonerCyanId) && api.ExistExactOid(TonerCyanId))
            {
                hexString = api.GetOidHexString(TonerCyanId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Cartridge Cyan", charString)); }

                intString = String.Empty;
                // Numeric text is normalised through Int32.Parse; for example, "0042" becomes
                // "42". Empty text becomes "0", and text that fails to parse, or is out of int
                // range, is stored as it is.
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonSupplyRoot.SetCyanReplacement(intString);
            }
            if (!String.IsNullOrEmpty(TonerMagentaId) && api.ExistExactOid(TonerMagentaId))
            {
                hexString = api.GetOidHexString(TonerMagentaId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Cartridge Magenta", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonSupplyRoot.SetMagentaReplacement(intString);
            }
            if (!String.IsNullOrEmpty(TonerYellowId) && api.ExistExactOid(TonerYellowId))
            {
                hexString = api.GetOidHexString(TonerYellowId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Cartridge Yellow", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonSupplyRoot.SetYellowReplacement(intString);
            }
            if (!String.IsNullOrEmpty(TonerBlackId) && api.ExistExactOid(TonerBlackId))
            {
                hexString = api.GetOidHexString(TonerBlackId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Cartridge Black", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonSupplyRoot.SetBlackReplacement(intString);
            }

            // Drum identifiers go to the part root and follow the same parse rules as the toner
            // identifiers above.
            if (!String.IsNullOrEmpty(DrumCyanId) && api.ExistExactOid(DrumCyanId))
            {
                hexString = api.GetOidHexString(DrumCyanId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Drum Cyan", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonPartRoot.SetDrumCyanReplacement(intString);
            }
            if (!String.IsNullOrEmpty(DrumMagentaId) && api.ExistExactOid(DrumMagentaId))
            {
                hexString = api.GetOidHexString(DrumMagentaId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Drum Magenta", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonPartRoot.SetDrumMagentaReplacement(intString);
            }
            if (!String.IsNullOrEmpty(DrumYellowId) && api.ExistExactOid(DrumYellowId))
            {
                hexString = api.GetOidHexString(DrumYellowId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Drum Yellow", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonPartRoot.SetDrumYellowReplacement(intString);
            }
            if (!String.IsNullOrEmpty(DrumBlackId) && api.ExistExactOid(DrumBlackId))
            {
                hexString = api.GetOidHexString(DrumBlackId);
                charString = Functions.Functions.TryToConvertHexToString(hexString);
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Drum Black", charString)); }

                intString = String.Empty;
                try { if (!String.IsNullOrEmpty(charString)) { intString = Int32.Parse(charString).ToString(); } else { intString = "0"; } }
                catch { intString = charString; }
                jsonPartRoot.SetDrumBlackReplacement(intString);
            }

            // Both strings are cleared even though this method does not serialize anything. Parse
            // rebuilds them afterwards only when the roots report content.
            printerinfo.XmlSupplies = String.Empty;
            printerinfo.XmlParts = String.Empty;

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetDeviceInformation", "End")); }
        }
        /// <summary>
        /// Returns a wear percentage computed as 100 × (1 − current / max), rounded up and floored
        /// at 0. The origin records both OIDs even when the value falls back to 0.
        /// </summary>
        private Info_Int GetPartValue(IApi api, String oidCurrent, String oidMax, String partName)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "Get Part Value", partName)); }


            // The value set in the constructor is always replaced below.
            Info_Int result = new Info_Int(0);
            int current_value = 0;
            int max_value = 0;
            int percent = 0;
            try
            {
                // Each read is wrapped separately, so an exception from either read gives 0 for
                // that value instead of aborting the part.
                current_value = api.GetOidNumber(oidCurrent, 0);
            }
            catch { current_value = 0; }
            try
            {
                max_value = api.GetOidNumber(oidMax, 0);
            }
            catch { max_value = 0; }
            try
            {
                // Example: current 2500 and max 10000 give 1 − 0.25 = 0.75, so the result is 75.
                // With max 0, the double division yields infinity or NaN, Convert.ToInt32 throws,
                // and the catch sets 0.
                percent = Convert.ToInt32(Math.Ceiling((1 - ((double)current_value / (double)max_value)) * 100));
            }
            catch { percent = 0; }
            // Example: current 12000 and max 10000 give −20, which is raised to 0. No upper bound
            // is applied.
            if (percent < 0) { percent = 0; }
            result.value = percent;
            result.origin = Origin.SetSnmpOrigin(oidCurrent, oidMax);

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, this.logManufacturer, "Get Part Value", partName, result.value)); }


            return result;
        }

        /// <summary>
        /// Finds which of the first four standard supply entries holds each color, reads each level
        /// through GetSupplyLevelOKI, and then hands all supplies to the keyword-based parser and
        /// mapper that fill jsonSupplyRoot.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetSupply", "Start")); }

            // Set when the first entry has no usage text. From then on, empty entries fall back to
            // the OidSupplyMaxCapacity OIDs.
            bool isColorBlack = false;
            string OidSupplyMaxCapacity = @"1.3.6.1.2.1.43.11.1.1.6.1.1";
            string OidSupplyMaxCapacity1 = @"1.3.6.1.2.1.43.11.1.1.6.1.2";
            string OidSupplyMaxCapacity2 = @"1.3.6.1.2.1.43.11.1.1.6.1.3";
            string OidSupplyMaxCapacity3 = @"1.3.6.1.2.1.43.11.1.1.6.1.4";
            string OidSupplyUsage = @"1.3.6.1.2.1.43.12.1.1.4.1.1";
            string OidSupplyUsage1 = @"1.3.6.1.2.1.43.12.1.1.4.1.2";
            string OidSupplyUsage2 = @"1.3.6.1.2.1.43.12.1.1.4.1.3";
            string OidSupplyUsage3 = @"1.3.6.1.2.1.43.12.1.1.4.1.4";

            string OidRemLifeBk = "";
            string OidRemLifeCy = "";
            string OidRemLifeMa = "";
            string OidRemLifeYe = "";
            string OidLevelBk = "";
            string OidLevelCy = "";
            string OidLevelMa = "";
            string OidLevelYe = "";

            // Entries 1 to 4 are read as text. The checks below decide which color each entry
            // represents.
            string OidSupplyUsageValue = api.GetOid(OidSupplyUsage);
            string OidSupplyUsageValue1 = api.GetOid(OidSupplyUsage1);
            string OidSupplyUsageValue2 = api.GetOid(OidSupplyUsage2);
            string OidSupplyUsageValue3 = api.GetOid(OidSupplyUsage3);

            // Only the first entry decides whether the fallback applies. If it has usage text,
            // later empty entries stay empty.
            if (OidSupplyUsageValue == "")
            {
                OidSupplyUsageValue = api.GetOid(OidSupplyMaxCapacity);
                isColorBlack = true;
            }
            // Entries 2 to 4 fall back only when the first entry already did.
            if (OidSupplyUsageValue1 == "")
            {
                if (isColorBlack)
                {
                    OidSupplyUsageValue1 = api.GetOid(OidSupplyMaxCapacity1);
                }
            }
            if (OidSupplyUsageValue2 == "")
            {
                if (isColorBlack)
                {
                    OidSupplyUsageValue2 = api.GetOid(OidSupplyMaxCapacity2);
                }
            }
            if (OidSupplyUsageValue3 == "")
            {
                if (isColorBlack)
                {
                    OidSupplyUsageValue3 = api.GetOid(OidSupplyMaxCapacity3);
                }
            }

            // Each entry is tested against every color. A later index that matches overwrites an
            // earlier one, so if two entries are classified as black, the higher index is used.
            // One text matching several checks gives those colors the same index.
            if (Functions.SupplyPart.BlackCheck(OidSupplyUsageValue))
            {
                OidRemLifeBk = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidLevelBk = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Functions.SupplyPart.CyanCheck(OidSupplyUsageValue))
            {
                OidRemLifeCy = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidLevelCy = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Functions.SupplyPart.MagentaCheck(OidSupplyUsageValue))
            {
                OidRemLifeMa = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidLevelMa = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (Functions.SupplyPart.YellowCheck(OidSupplyUsageValue))
            {
                OidRemLifeYe = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidLevelYe = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // Entry 2 results overwrite any match from entry 1.
            if (Functions.SupplyPart.BlackCheck(OidSupplyUsageValue1))
            {
                OidRemLifeBk = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidLevelBk = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Functions.SupplyPart.CyanCheck(OidSupplyUsageValue1))
            {
                OidRemLifeCy = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidLevelCy = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Functions.SupplyPart.MagentaCheck(OidSupplyUsageValue1))
            {
                OidRemLifeMa = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidLevelMa = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Functions.SupplyPart.YellowCheck(OidSupplyUsageValue1))
            {
                OidRemLifeYe = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                OidLevelYe = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (Functions.SupplyPart.BlackCheck(OidSupplyUsageValue2))
            {
                OidRemLifeBk = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidLevelBk = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Functions.SupplyPart.CyanCheck(OidSupplyUsageValue2))
            {
                OidRemLifeCy = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidLevelCy = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Functions.SupplyPart.MagentaCheck(OidSupplyUsageValue2))
            {
                OidRemLifeMa = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidLevelMa = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Functions.SupplyPart.YellowCheck(OidSupplyUsageValue2))
            {
                OidRemLifeYe = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                OidLevelYe = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (Functions.SupplyPart.BlackCheck(OidSupplyUsageValue3))
            {
                OidRemLifeBk = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidLevelBk = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (Functions.SupplyPart.CyanCheck(OidSupplyUsageValue3))
            {
                OidRemLifeCy = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidLevelCy = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (Functions.SupplyPart.MagentaCheck(OidSupplyUsageValue3))
            {
                OidRemLifeMa = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidLevelMa = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (Functions.SupplyPart.YellowCheck(OidSupplyUsageValue3))
            {
                OidRemLifeYe = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                OidLevelYe = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            // Fallback for black: if no entry was classified as black but the first text contains
            // TONER in any letter case, entry 1 is used.
            if (OidRemLifeBk == "" && OidLevelBk == "" && OidSupplyUsageValue.ToUpper().Contains("TONER"))
            {
                OidRemLifeBk = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                OidLevelBk = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            // The first argument is the .8 column OID, used as the denominator, and the second is
            // the .9 column OID, used as the numerator. A color that matched no entry passes two
            // empty OIDs.
            printerinfo.Black.value = GetSupplyLevelOKI(api, OidRemLifeBk, OidLevelBk, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            // The origin is recorded only for a non-negative level, and it joins the level and
            // life OIDs with a slash in a single string.
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(OidLevelBk + "/" + OidRemLifeBk);
            }

            // Color levels are read only for exactly Yes. Otherwise Cyan, Magenta and Yellow keep
            // their entry values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelOKI(api, OidRemLifeCy, OidLevelCy, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(OidLevelCy + "/" + OidRemLifeCy);
                }

                printerinfo.Magenta.value = GetSupplyLevelOKI(api, OidRemLifeMa, OidLevelMa, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(OidLevelMa + "/" + OidRemLifeMa);
                }
                printerinfo.Yellow.value = GetSupplyLevelOKI(api, OidRemLifeYe, OidLevelYe, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(OidLevelYe + "/" + OidRemLifeYe);
                }
            }

            // Keyword matching walks the three standard supply columns independently of the index
            // choice above, and its result is mapped into jsonSupplyRoot.
            var supplyParser = new SuppliesParser(TTrace, api);
            List<SupplyItem> parsedSupplies = supplyParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9");
            SuppliesMapper supplyMapper = new SuppliesMapper();
            supplyMapper.MapToJsonSupply(parsedSupplies, jsonSupplyRoot);

            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetSupply", "End")); }
        }
        /// <summary>
        /// Returns a level as 100 × current / max using integer division, or defaultValue when the
        /// device does not respond, the maximum is not positive, or a value is negative. When the
        /// raw maximum is above 100, it also stores max, current and percentage in jsonSupplyRoot
        /// under the color named by tonerType, which must be exactly black, cyan, magenta or
        /// yellow.
        /// </summary>
        private Int32 GetSupplyLevelOKI(IApi api, String maxOid, String curOid, String model, int defaultValue, String tonerType)
        {
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetSupplyLevelOKI", "Start")); }
            snmpStatus = SnmpStatus.None;
            // defaultValue is both the failure result and the read default, so a read that really
            // returns that number triggers a retry.
            Int32 result = defaultValue;
            Int32 maxValue = 0;
            Int32 curValue = 0;
            snmpStatus = SnmpStatus.None;
            // Retried once when the read equals the default. The status checked next comes from
            // whichever read ran last.
            maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (maxValue == defaultValue) { maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); }
            // Stops at once when the device is not responding, without reading the current value.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetSupplyLevelOKI", "End 1")); }
                return result;
            }
            // A maximum of 0 or below cannot serve as a denominator, so the level falls back to
            // defaultValue.
            if (maxValue > 0)
            {
                // The current value gets the same single retry and the same NotResponding exit.
                curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (curValue == defaultValue) { curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus); }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetSupplyLevelOKI", "End 2")); }
                    return result;
                }
                // Example: max 8000 and current 2000 give 200000 / 8000 = 25. Max 7 and current 3
                // give 300 / 7 = 42, truncated. A current value above the maximum gives more than
                // 100, which is kept.
                result = (100 * curValue) / maxValue;
                // A negative quotient or current value is replaced by defaultValue, and no JSON
                // entry is written for it.
                if (result < 0 || curValue < 0)
                {
                    result = defaultValue;
                }
                else if (maxValue > 100)
                {
                    // JSON entries are written only for raw maxima above 100. Smaller maxima still
                    // produce a level but leave jsonSupplyRoot untouched.
                    if (tonerType == "black")
                    {
                        jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                    }
                    if (tonerType == "cyan")
                    {
                        jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                    }
                    if (tonerType == "magenta")
                    {
                        jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                    }
                    if (tonerType == "yellow")
                    {
                        jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                    }
                }
                // A level of exactly 100 is read again once, with no NotResponding check this
                // time, and the second result replaces the first, JSON entry included.
                if (result == 100)
                {
                    maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (maxValue == defaultValue) { maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); }
                    // If the second maximum is not positive, the level falls back to defaultValue,
                    // even though the first read gave 100.
                    if (maxValue > 0)
                    {
                        curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (curValue == defaultValue) { curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus); }
                        result = (100 * curValue) / maxValue;
                        if (result < 0 || curValue < 0)
                        {
                            result = defaultValue;
                        }
                        else if (maxValue > 100)
                        {
                            if (tonerType == "black")
                            {
                                jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                            }
                            if (tonerType == "cyan")
                            {
                                jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                            }
                            if (tonerType == "magenta")
                            {
                                jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                            }
                            if (tonerType == "yellow")
                            {
                                jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), result.ToString());
                            }
                        }
                    }
                    else
                    {
                        result = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when the first maximum was 0 or below.
                result = defaultValue;
            }
            if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetSupplyLevelOKI", "End")); }
            
            return result;
        }
        /// <summary>
        /// Reads a counter stored as an octet string: the hex form is converted to text and parsed
        /// as an int. Empty text, non-numeric text or a number outside int range gives 0.
        /// </summary>
        int GetMeterFromOctetString(IApi api, String oid)
        {
            String hexString;
            String charString;
            int result = 0;
            hexString = api.GetOidHexString(oid);
            // Conversion goes through the shared hex-to-text helper, the same one used for
            // cartridge identifiers.
            charString = Functions.Functions.TryToConvertHexToString(hexString);
            try
            {
                if (!String.IsNullOrEmpty(charString))
                {
                    // Int32.Parse accepts surrounding whitespace and a leading sign under the
                    // default number style, so " 123" gives 123.
                    result = Int32.Parse(charString);
                }
                else
                {
                    result = 0;
                }
            }
            catch
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Returns the cached language code if one is set. Otherwise it queries the device and
        /// caches only a recognised language; in every other case it returns null and caches
        /// nothing, so each later call asks the device again.
        /// </summary>
        private string getFrontPanelLanguage(IApi api)
        {
            // Any value other than the sentinel comes from an earlier successful lookup on this
            // instance.
            if (frontPanelLanguage != "nolanguage")
            {
                return frontPanelLanguage;
            }

            string oid = "1.3.6.1.4.1.2001.1.1.1.1.1.2190.0";

            // The language is read as text from a single OID under the IsHandler enterprise
            // prefix.
            string language = api.GetOid(oid);

            // Only this exact upper-case text is recognised. It maps to the code "ja" and is
            // cached in the field.
            if (language == "JAPANESE")
            {
                frontPanelLanguage = "ja";
                return "ja";
            }


            // Null is handed to GetPrinterAlert and GetPrinterFrontPanel as the language argument.
            return null;
        }
        /// <summary>
        /// Sets device type and two Yes/No flags through DefinePrinter from fixed model groups.
        /// Groups are tested in order and the first match returns, so a model listed in two groups
        /// takes the earlier one. A model in no group gets no call, leaving those fields for the
        /// device-query sections in Parse.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            string[] eq_prn_col = { "C830", "C831", "C834", "C911", "C931", "Pro9431", "Pro9541" };
            string[] ct_prn_col = { "C8800" };
            string[] eq_prn_col_es = { "ES941", "ES942", "ES943" };
            // The first group mixes substring, exact and prefix matching; its models are printers
            // with both flags Yes.
            if (ModelMatcher.ModelContains(printerinfo, ct_prn_col) || ModelMatcher.ModelEquals(printerinfo, eq_prn_col) || ModelMatcher.ModelStartsWith(printerinfo, eq_prn_col_es))
            {
                api.DefinePrinter(printerinfo, "Prn", "Yes", "Yes");
                return;
            }
            string[] mf_mfp_col_es = { "ES847", "ES945", "ES946", "ES947", "MC850", "MC851", "MC853", "MC873", "MC883", "ES8460" };
            // Prefix-matched multifunction group with both flags Yes. Several of these models also
            // get the double-counting size blocks in Parse.
            if (ModelMatcher.ModelStartsWith(printerinfo, mf_mfp_col_es))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            string[] prn_mfp_col_es = { "ES7411" };
            string[] prn_mfp_col = { "C5450", "C5650" };
            // Printer group with the first flag No and the second Yes. The first list is matched
            // by prefix and the second by substring.
            if (ModelMatcher.ModelStartsWith(printerinfo, prn_mfp_col_es) || ModelMatcher.ModelContains(printerinfo, prn_mfp_col))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            string[] eq_prn_mfp = { "ES4131", "ES7131" };
            // Printer group with both flags No.
            if (ModelMatcher.ModelStartsWith(printerinfo, eq_prn_mfp))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            string[] mf_mfp_es = { "ES4192", "ES5162", "ES7170", "ES7180", "MB492", "MB770" };
            // Multifunction group with both flags No. Two of its models later have LargeSupport
            // forced to No again in the page-size section.
            if (ModelMatcher.ModelStartsWith(printerinfo, mf_mfp_es))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            string[] mf_mfp_col = { "ES5462", "ES5473", "ES7470", "ES7480", "MC573", "MC760" };
            // Last group: multifunction with the first flag No and the second Yes. A model that
            // reaches past this test gets no DefinePrinter call.
            if (ModelMatcher.ModelStartsWith(printerinfo, mf_mfp_col))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
        }
    }
}
