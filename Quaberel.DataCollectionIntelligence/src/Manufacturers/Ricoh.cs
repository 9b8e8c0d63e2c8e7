/*
 * Collects identity, capability flags, alerts, toner levels, page counters and part states for one
 * networked device and writes them into an AuditInfo, mostly through SNMP reads on IApi with a few
 * device web pages as fallbacks. Parse drives every phase: the model string read first selects
 * OIDs through ordered if-blocks where later matches overwrite earlier ones, and the Task value
 * decides which phases run. Counter OIDs come either from those blocks or from a GetNext walk that
 * matches counter labels. GetSupply, GetSupplyLevelRicoh, AnalyzeRicohErrorCodes and GetRicoh fill
 * their own fields and share snmpStatus, jsonSupplyRoot and the cached panel language.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    using Functions;
    using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
    using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
    using Quaberel.DataCollectionIntelligence.PrintMib.Services;
    using Models;
    using PrintMib.Services;
    using Snmp;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using CSnmp;

    /// <summary>
    /// Holds the state for scanning one device. The caller sets the public trace fields and
    /// ipIndex; the private fields are shared by the methods below. jsonSupplyRoot and
    /// frontPanelLanguage are initialised only when an instance is created, so an instance reused
    /// for a second Parse call carries the supply items and cached language from the first call
    /// into the second.
    /// </summary>
    public class Ricoh
    {
        /// <summary>
        /// Trace sink for every log call in the class. It is only dereferenced behind a
        /// withFullTrace check, so it may stay unassigned while tracing is off.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Master switch for diagnostics. It gates every TTrace.Log call and also the raw HTML
        /// files that GetRicoh writes under pathLogFiles, so with it false this class produces no
        /// trace or file output at all.
        /// </summary>
        public bool withFullTrace;

        /// <summary>
        /// Folder for the HTML dumps, built from the directory of the executing assembly. TrimEnd
        /// drops a trailing backslash first, so a directory returned with or without a final
        /// separator gives the same folder path with a single backslash before Traces.
        /// </summary>
        private string pathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";

        /// <summary>
        /// Printed as the first field of every trace line and used nowhere else; it stays -1 until
        /// the caller assigns an index.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// Receives the out status of the GetOidNumber overloads that take one. Each such call
        /// overwrites it, Parse resets it before the supply and meter phases, and
        /// GetSupplyLevelRicoh checks it for SnmpStatus.NotResponding to stop early with the
        /// default level.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Second field of every trace line, identifying this handler in mixed logs.
        /// </summary>
        private string logManufacturer = "Ricoh";
        /// <summary>
        /// Supply accumulator shared by three methods: GetSupplyLevelRicoh writes raw maximum,
        /// current and level triples into it, the mapper at the end of GetSupply adds
        /// keyword-matched items, and Parse serializes it into XmlSupplies only when has_supplies
        /// is set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
        /// <summary>
        /// Used only when the panel language is ja, to obtain the charset that
        /// AnalyzeRicohErrorCodes needs to decode error text bytes.
        /// </summary>
        private LanguageHelper languageHelper = new LanguageHelper();
        /// <summary>
        /// Sentinel meaning that no language is cached yet. getFrontPanelLanguage replaces it only
        /// with ja, so for every other panel language the field keeps this value and each call
        /// reads the device again.
        /// </summary>
        private string frontPanelLanguage = "nolanguage";

        /// <summary>
        /// Fixed ranking value of 400; it does not depend on the device or on any state in this
        /// class.
        /// </summary>
        public int Priority
        {
            get { return 400; }
        }

        /// <summary>
        /// Derived from the runtime type, so the result is the class name in upper case; a subclass
        /// would report its own name instead.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetType().Name.ToUpper();
            }
        }

        /// <summary>
        /// Accepts a device when the upper-cased vendor string starts with any of the three
        /// accepted brand prefixes, or when obj starts with the 1.3.6.1.4.1.367. prefix. The
        /// trailing dot stops a longer enterprise number that merely begins with the same digits
        /// from matching. obj is compared as is, without case folding. Because Vendor.ToUpper runs
        /// first, a null Vendor throws instead of returning false.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            return Vendor.ToUpper().StartsWith("RICOH") || Vendor.ToUpper().StartsWith("LANIER") || obj.StartsWith("1.3.6.1.4.1.367.") || Vendor.ToUpper().StartsWith("RFG");
        }

        /// <summary>
        /// Fills printerinfo in a fixed order: identity fields, device definition, task-gated
        /// colour, alert and supply reads, then counters, parts and error codes. Later steps
        /// consume values set by earlier ones; the model string picks nearly every OID below, and
        /// ColorSupport set by DefineDeviceParameters or GetSupply decides whether colour fallbacks
        /// run, so moving a step can change results for many models.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {

            // Every trace call in Parse repeats this guard so that formatting costs nothing when
            // tracing is off.
            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Parse Start"));

            Task itaskLocal = itask;
            // Brand tag passed to the model and serial lookups. It only changes for the alternate
            // brand handled just below; the RFG prefix keeps the default tag.
            string vendorIdentifier = "RICOH";
            // Manufacturer and identification function are set statically before any read, so even
            // a discovery pass that returns a few lines later reports them.
            printerinfo.PrinterManufacturer.value = "Ricoh";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Ricoh";

            // The alternate brand overwrites all three identity values assigned above, each with a
            // static origin.
            if (vendor.ToUpper().StartsWith("LANIER"))
            {
                vendorIdentifier = "LANIER";
                printerinfo.PrinterManufacturer.value = "Lanier";
                printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
                printerinfo.IdentificationFunction = "Lanier";
            }

            // Discovery needs only the identity fields set above, so it stops here before any SNMP
            // lookup of model, serial or counters.
            if (itaskLocal == Task.Discovery)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Discovery Parse End"));
                return;
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Model"));

            // The model OID defaults to the vendor subtree; the alternate brand and the RFG prefix
            // both read the 1.3.6.1.2.1.25 path instead.
            string SOmodel = "1.3.6.1.4.1.367.3.2.1.1.1.1.0";

            if (vendor.ToUpper().StartsWith("LANIER")) { SOmodel = "1.3.6.1.2.1.25.3.2.1.3.1"; }
            if (vendor.ToUpper().StartsWith("RFG")) { SOmodel = "1.3.6.1.2.1.25.3.2.1.3.1"; }

            // GetPrinterModel receives printerinfo and fills the model itself rather than
            // returning a value; the empty second argument is passed through unchanged.
            api.GetPrinterModel(SOmodel, "", printerinfo, vendorIdentifier);

            // Fallback when the first lookup left the model empty: the 1.3.6.1.2.1.25 path is
            // tried. For the alternate brand and the RFG prefix this repeats the very same OID,
            // acting as a plain retry.
            if (printerinfo.PrinterModel.value.Length == 0)
            {
                SOmodel = "1.3.6.1.2.1.25.3.2.1.3.1";
                api.GetPrinterModel(SOmodel, "", printerinfo, vendorIdentifier);
            }

            // Parse stops early only when manufacturer and model are both empty. The manufacturer
            // was given a non-empty static value above, so this branch is reached only if the
            // model lookup emptied it as well.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Parse End"));
                return;
            }

            // For the RFG prefix the text RFG is removed from the manufacturer and the remainder
            // trimmed; a value of RFG followed by a space and a name becomes just the name. A
            // manufacturer without that text passes through unchanged.
            if (vendor.ToUpper().StartsWith("RFG")) { printerinfo.PrinterManufacturer.value = printerinfo.PrinterManufacturer.value.Replace("RFG", "").Trim(); }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Model", printerinfo.PrinterModel.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Serial"));

            // The serial OID defaults to a vendor scalar with no chain OID. RFG devices switch to
            // the 1.3.6.1.2.1.43.5.1.1.17 path plus a chain OID from another 1.3.6.1.4.1 subtree,
            // and the model check right after can override both again.
            string serialNumber = "1.3.6.1.4.1.367.3.2.1.2.1.4.0";
            string chainOid = "";
            if (vendor.ToUpper().StartsWith("RFG"))
            {
                serialNumber = "1.3.6.1.2.1.43.5.1.1.17";
                chainOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.1.0";
            }

            // This override is keyed on the model prefix alone, so a device with that model uses
            // this OID pair even when the vendor string is not RFG.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 230".ToUpper())) { serialNumber = "1.3.6.1.2.1.43.5.1.1.17.1"; chainOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.1.0"; }

            printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialNumber, chainOid, vendorIdentifier);
            // A single identical retry is made when the first read returns an empty value; there
            // is no further fallback, so a second empty read leaves the serial empty.
            if (printerinfo.PrinterSerialNumber.value.Length == 0) { printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialNumber, chainOid, vendorIdentifier); }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "MacAddress"));

            // The MAC lookup is delegated entirely to the api, passing the device IP from
            // printerinfo.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "MacAddress", printerinfo.MacAddress.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "PrinterName"));

            // The printer-name OID pair starts with vendor defaults. Each block below may replace
            // it, and because the blocks run in order the last matching block wins; for instance,
            // a model matching an entry of models1 and a longer entry of models3 ends with the
            // models3 pair.
            string printernameOid = "1.3.6.1.4.1.367.3.2.1.7.2.3.8.0";
            string printernameChainOid = "1.3.6.1.4.1.367.3.2.1.7.3.5.1.1.2.1.1";

            // Models containing SP together with one of the listed C-series fragments only get a
            // different chain OID; the primary OID stays at its default unless a later block
            // changes it.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("SP"))
            {
                if (printerinfo.PrinterModel.value.ToUpper().Contains("C232") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("C242") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("C250") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("C252") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("C260") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("C261") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("C262"))
                { printernameChainOid = "1.3.6.1.4.1.367.3.2.1.6.1.1.7.1"; }
            }

            // MFP SP
            string[] models1 = { "Aficio SP 3510", "SP 310D", "SP 310S", "SP 330S", "SP 3710", "SP 377SF", "M 320", "P 310", "P 311", "P C300W", "P C311W" };

            // Changes both the primary OID and the chain for the models1 prefixes. Since it runs
            // after the SP check, a model matching both keeps this pair.
            if (ModelMatcher.ModelStartsWith(printerinfo, models1))
            {
                printernameOid = "1.3.6.1.4.1.367.3.2.1.6.1.1.7.1";
                printernameChainOid = "1.3.6.1.4.1.367.3.2.1.7.3.5.1.1.3.1";
            }

            // For the RFG prefix only the primary OID moves to 1.3.6.1.2.1.1.5.0; whatever chain
            // OID was chosen above stays in place.
            if (vendor.ToUpper().StartsWith("RFG")) { printernameOid = "1.3.6.1.2.1.1.5.0"; }

            // Printers and Mfp
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio 2060".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio 3025".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 201".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 2000".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 2510".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 2550".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 2851".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 2852".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 3010".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 4000".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 4001".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 4002".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 5001".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 7001".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP 7502".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C2000".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C2050".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C2051".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C2500".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C2800".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C3001".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C3501".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C4000".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C4501".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C5501".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio MP C6501".ToUpper()) ||
                printerinfo.PrinterModel.value.ToUpper().Contains("MP C3003")
                )
            {
                // For the long prefix list above, and for any model containing the single fragment
                // tested last, only a primary OID is used and the chain slot is cleared.
                printernameOid = "1.3.6.1.4.1.367.3.2.1.7.3.5.1.1.3.1.1";
                printernameChainOid = "";
            }

            // models8210 overrides any pair chosen above for its two prefixes, using two separate
            // rows of the same vendor table.
            string[] models8210 = { "IM C4510", "IM C2010"};
            if (ModelMatcher.ModelStartsWith(printerinfo, models8210))
            {
                printernameOid = "1.3.6.1.4.1.367.3.2.1.7.3.5.1.1.2.3.1";
                printernameChainOid = "1.3.6.1.4.1.367.3.2.1.7.3.5.1.1.3.3.1";
            }


            // models3 points the primary and chain at the same OID, so the fallback chain repeats
            // the first read.
            string[] models3 = { "Aficio 2020", "Aficio 2022", "Aficio 2027", "IM C3010", "M 320F"};
            if (ModelMatcher.ModelStartsWith(printerinfo, models3))
            {
                printernameOid = "1.3.6.1.4.1.367.3.2.1.6.1.1.7.1";
                printernameChainOid = "1.3.6.1.4.1.367.3.2.1.6.1.1.7.1";
            }

            // Final override, keyed on the model prefix alone, so for this model it beats every
            // block above, including the RFG one.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 230".ToUpper()))
            {
                printernameOid = "1.3.6.1.2.1.1.5.0";
                printernameChainOid = "1.3.6.1.4.1.2435.2.4.4.1240.1.5.1.4.1";
            }

            // When the lookup yields null or empty text, a second call keeps the primary OID and
            // only swaps the chain to the OID that the long prefix list above uses as its primary;
            // there is no third attempt.
            printerinfo.PrinterName = api.GetPrinterName(printernameOid, printernameChainOid, "", "");
            if (String.IsNullOrEmpty(printerinfo.PrinterName.value))
            {
                printernameChainOid = "1.3.6.1.4.1.367.3.2.1.7.3.5.1.1.3.1.1";
                printerinfo.PrinterName = api.GetPrinterName(printernameOid, printernameChainOid, "", "");
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "PrinterName", printerinfo.PrinterName.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "InstallDate"));

            string installDateOid = "";
            api.GetInstallDate(installDateOid, printerinfo);

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "InstallDate", printerinfo.InstallDate.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Part number"));

            string partOid = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(partOid);

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Firmware"));

            // Firmware takes a primary and an optional second OID. RFG devices move the primary to
            // the 1.3.6.1.2.1.43 path, and only the model check on the next line sets a second
            // OID.
            string firmwareOid = "1.3.6.1.4.1.367.3.2.1.1.1.2.0";
            string firmwareOid2 = "";
            if (vendor.ToUpper().StartsWith("RFG")) { firmwareOid = "1.3.6.1.2.1.43.15.1.1.3.1.1"; }
            // Placed after the RFG check, so for this model prefix its OID pair wins whatever the
            // vendor prefix.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 230".ToUpper())) { firmwareOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.17.0"; firmwareOid2 = "1.3.6.1.2.1.43.15.1.1.3.1.1"; }

            // The two empty arguments are passed through unchanged; only the primary and optional
            // second OID come from this method.
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmwareOid, "", firmwareOid2, "");

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Location"));

            string printerlocationOid = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(printerlocationOid, "");

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Location", printerinfo.PrinterLocation.value));

            // Contact is read over SNMP only when nothing has filled it yet, so a contact set
            // before Parse was called is kept as is.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Contact"));

                string printerContactOid = "1.3.6.1.2.1.1.4.0";
                string chainOid1 = "";
                printerinfo.PrinterContact = api.GetPrinterContact(printerContactOid, chainOid1);

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Contact", printerinfo.PrinterContact.value));
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Define printer"));

            // NetworkSupport is fixed to Yes. DefineDeviceParameters then sets device type and two
            // Yes/No flags from fixed model lists; the laser, colour and device-type checks below
            // treat a non-empty value as already known and skip their own probes.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", this.ipIndex, this.logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));

            // LaserSupport is probed over SNMP only when DefineDeviceParameters or an earlier step
            // left it empty; otherwise the existing value is only traced with a static label.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Laser"));

                string chainOid1 = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string chainOid2 = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string chainOid3 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                // The three chain OIDs and printerinfo are handed to GetLaserSupport, which
                // returns the complete field including its origin.
                printerinfo.LaserSupport = api.GetLaserSupport(chainOid1, chainOid2, chainOid3, printerinfo);

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Laser", printerinfo.LaserSupport.value));
            }
            else
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Duplex"));

            // Duplex capability is read for every task that got past the model check, including
            // tasks that never collect counters.
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Duplex", printerinfo.DuplexSupport.value));

            // Colour capability is probed only for Meters, Supply and Full tasks and only when
            // still empty. Alert and Parts tasks leave ColorSupport as DefineDeviceParameters set
            // it, and the checks after the counters can still raise it to Yes.
            if (itaskLocal == Task.Meters || itaskLocal == Task.Supply || itaskLocal == Task.Full)
            {

                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Color"));

                    string chainOid1 = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string chainOid2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(chainOid1, chainOid2, printerinfo);

                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Color", printerinfo.ColorSupport.value));
                }
                else
                {
                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
                }

            }

            // Alert collection for Alert and Full tasks: the alert and front-panel tables are read
            // with the panel language and trimmed, and a JSON alert string is built separately.
            // AnalyzeRicohErrorCodes later appends vendor error texts to the same Alert value.
            if (itaskLocal == Task.Alert || itaskLocal == Task.Full)
            {

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Alert/FrontPanel"));

                string alertRootOid = "1.3.6.1.2.1.43.18.1.1.8.1";
                string frontPanelRootOid = "1.3.6.1.2.1.43.16.5.1.2.1.1";

                // RFG devices read their alert text from a table in another 1.3.6.1.4.1 subtree;
                // the front-panel root is the same for every vendor prefix.
                if (vendor.ToUpper().StartsWith("RFG")) { alertRootOid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.51.2.1.2.1"; }

                // getFrontPanelLanguage is called once for each read. Once the first call has
                // cached ja, the second returns it without another SNMP request; for any other
                // language both calls query the device and pass null.
                printerinfo.Alert = api.GetPrinterAlert(alertRootOid, getFrontPanelLanguage(api));
                printerinfo.Alert.value = printerinfo.Alert.value.Trim();

                printerinfo.FrontPanel = api.GetPrinterFrontPanel(frontPanelRootOid, getFrontPanelLanguage(api));
                printerinfo.FrontPanel.value = printerinfo.FrontPanel.value.Trim();

                // Json Alerts
                PrintMibAlertParser alertsParser = new PrintMibAlertParser(api);
                // The JSON alert string is built independently of the Alert and FrontPanel texts
                // above and stored on printerinfo as returned.
                string jsonAlerts = alertsParser.BuildJsonAlertString(api, null);
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Json alerts", jsonAlerts));
                printerinfo.JsonAlerts = jsonAlerts;

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", this.ipIndex, this.logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
            }

            ///////////////////////////////////////////////////////////////////

            if (itaskLocal == Task.Supply || itaskLocal == Task.Full)
            {

                // Reset so that the status left by the alert reads does not leak into the supply
                // phase.
                snmpStatus = SnmpStatus.None;

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Supply"));

                // GetSupply fills the four toner levels, may raise ColorSupport to Yes, and feeds
                // jsonSupplyRoot, which is serialized near the end of Parse.
                GetSupply(api, printerinfo);

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", this.ipIndex, this.logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));

            }

            ////////////////////////////////////////////////////////////////////////////////


            List<string> engineCountOidList = new List<string>();
            // Each list collects every walked OID whose label belongs to one counter family. Later
            // the list is read in order and the first counter above 0 wins, so a device that
            // reports the same label on several rows still yields one value, taken from the
            // earliest non-zero row.
            List<string> totalMonoList = new List<string>();
            List<string> totalColorList = new List<string>();
            List<string> copierPageCountMonoList2 = new List<string>();
            List<string> copierPageCountColorList2 = new List<string>();
            List<string> printerPageCountMonoList2 = new List<string>();
            List<string> printerPageCountColorList2 = new List<string>();
            List<string> faxPageCountMonoList2 = new List<string>();
            List<string> faxPageCountMonoList3 = new List<string>();
            List<string> printerPageCountFullColorList2 = new List<string>();
            List<string> printerPageCountBiColorList2 = new List<string>();
            List<string> copierPageCountFullColorList2 = new List<string>();
            List<string> copierPageCountBiColorList2 = new List<string>();

            // Default engine counter OIDs: a vendor counter row first and a 1.3.6.1.2.1.43 counter
            // second. The second is read only when the first, or every walked machine-total row,
            // gives 0.
            string engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
            string engineCountOid2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            // Counter OID slots start empty. A model block below or the label walk fills the ones
            // that apply; the reads later in Parse use whatever each slot holds.
            string totalPrintPagesString0 = "";
            string totalCopyPagesString0 = "";
            string totalMonoString = "";
            string totalColorString = "";
            string printerPageCountBiColor = "";
            string copierPageCountMonoString2 = "";
            string copierPageCountColorString3 = "";
            string copierPageCountColorString4 = "";
            string copierPageCountColorString5 = "";
            string copierPageCountMonoString1 = "";
            string copierPageCountColorString1 = "";
            string copierPageCountColorString2 = "";
            string printerPageCountMonoString1 = "";
            string printerPageCountColorString1 = "";
            string printerPageCountColorString2 = "";
            string faxPageCountString = "";
            string scanPageCountColorString0 = "";
            string scanPageCountMonoString0 = "";
            string developPageCountMono = "";
            string developPageCountColor = "";
            string copierColorCoverageMono = "";
            string copierColorCoverageColor = "";
            string copierColorCoverageColor2 = "";
            string largePprintCount = "";
            string duplexCount = "";

            // Simplex and duplex slots by paper size and colour kind, filled only by the walk from
            // the labels starting with Total:; each keeps its first match and ignores later rows
            // with the same label.
            string simplexMonoNormal = "";
            string simplexMonoLarge = "";
            string simplexColorNormal = "";
            string simplexColorLarge = "";
            string simplexColorNormalBi = "";
            string simplexColorLargeBi = "";
            string simplexColorNormalFull = "";
            string simplexColorLargeFull = "";
            string duplexMonoNormal = "";
            string duplexMonoLarge = "";
            string duplexColorNormal = "";
            string duplexColorLarge = "";
            string duplexColorNormalBi = "";
            string duplexColorLargeBi = "";
            string duplexColorNormalFull = "";
            string duplexColorLargeFull = "";

            // Printer per-size slots; the numeric suffixes only distinguish the variables, and
            // each slot is tied to exactly one Printer: or Print.: label in the walk.
            string printerPageCount02 = "";
            string printerPageCount03 = "";
            string printerPageCount13 = "";
            string printerPageCount15 = "";
            string printerPageCount16 = "";
            string printerPageCount17 = "";
            string printerPageCount18 = "";
            string printerPageCount19 = "";
            string printerPageCount70 = "";
            string printerPageCount71 = "";
            string printerPageCount106 = "";
            string printerPageCount107 = "";
            string printerPageCount108 = "";
            string printerPageCount109 = "";
            string printerPageCount110 = "";
            string printerPageCount111 = "";

            // Copier per-size slots, paired with the Copier: labels in the walk in the same
            // first-match way as the printer slots.
            string copierPageCount1 = "";
            string copierPageCount0 = "";
            string copierPageCount5 = "";
            string copierPageCount4 = "";
            string copierPageCount9 = "";
            string copierPageCount8 = "";
            string copierPageCount13 = "";
            string copierPageCount12 = "";
            string copierPageCount37 = "";
            string copierPageCount36 = "";
            string copierPageCount39 = "";
            string copierPageCount38 = "";
            string copierPageCount41 = "";
            string copierPageCount42 = "";
            string copierPageCount43 = "";
            string copierPageCount46 = "";

            // The walk reads text labels under meterOID and turns each label OID into its value
            // OID by replacing the meterOID prefix with replaceOID; for example
            // 1.3.6.1.4.1.367.3.2.1.2.19.5.1.5.7 becomes 1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.7. Only
            // the column changes, the row index is kept.
            string meterOID = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.5";
            string replaceOID = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9";

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters", "Start"));

            // Set by every model block below. When true, the label walk is skipped and only the
            // fixed OIDs chosen by those blocks are read.
            bool defaultOIDs = false;

            // RFG devices read the engine count from a 1.3.6.1.2.1.43 counter, and a model
            // containing the SP1210 fragment also uses that counter for total mono and print mono.
            if (vendor.ToUpper().StartsWith("RFG"))
            {
                defaultOIDs = true;
                engineCountOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                if (printerinfo.PrinterModel.value.ToUpper().Contains("SP1210"))
                {
                    totalMonoString = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                    printerPageCountMonoString1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                }
            }

            // The model blocks run in order and later ones overwrite earlier assignments. A slot
            // that no matching block touches keeps its empty default, and the walk does not run to
            // fill it because defaultOIDs is set.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio SP 3510".ToUpper()))
            {
                defaultOIDs = true;
                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
            }

            // Uses a contains match instead of a prefix match, so the fragment may appear anywhere
            // in the model string.
            if (ModelMatcher.ModelContains(printerinfo, "P 3710DN"))
            {
                defaultOIDs = true;
                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
            }

            // The two total slots are emptied explicitly; for this model the mono and colour
            // totals are then derived from the print, copy and fax counters in the sums further
            // down.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio SP C232".ToUpper()))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                totalColorString = "";
                totalMonoString = "";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.2.0";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.4.0";
            }

            // Here the colour total reads row .2 and the mono total row .3 of the vendor counter
            // table, while the print and copy splits and their totals come from other rows of the
            // same table.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio SP C242".ToUpper()))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.11";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.8";
            }

            // Reads a 1.3.6.1.2.1.43 counter first and keeps a counter from another 1.3.6.1.4.1
            // subtree as engineCountOid2, which is read only when the first gives 0. The duplex
            // slot uses the same other subtree.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 230D") || printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 310D"))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                engineCountOid2 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1";
                totalMonoString = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                printerPageCountMonoString1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                duplexCount = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3";
            }

            // duplexCount is cleared here; in the Meters block an empty duplexCount is later
            // replaced with a vendor default row, read only if TotalDuplex is still 0.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 330D"))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                engineCountOid2 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                duplexCount = "";
            }

            // A model starting with an entry of models4 may also match the single-prefix check
            // that follows later; in that case the later block replaces the print and copy slots
            // while the engine and fax slots from here stay.
            string[] models4 = { "SP 330S", "SP 3710SF", "SP 377SF", "M 320F" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models4))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                engineCountOid2 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                faxPageCountString = "1.3.6.1.4.1.367.3.2.1.2.19.3.0";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.2.0";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.4.0";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
            }

            // Same print and copy rows as the longer-prefix block above, but without the total
            // print and copy slots, so those totals are derived later from the splits.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP C232"))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.1.0";
                totalColorString = "";
                totalMonoString = "";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
            }

            // Same row layout as the longer-prefix block above, again without the total print and
            // copy slots.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP C242"))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.11";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.9";
            }

            // This block and the next three assign identical OIDs. They differ from the block
            // above only in the copy rows and in adding a duplex row.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP C250"))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12";
                duplexCount = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17";
            }

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP C252"))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12";
                duplexCount = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17";
            }

            string[] models5 = { "SP C260", "SP C261", "SP C262" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models5))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12";
                duplexCount = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17";
            }

            string[] models6 = { "M C25", "M C2000" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models6))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.6";
                printerPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.5";
                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.4";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.15";
                copierPageCountColorString1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.13";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.12";
                duplexCount = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17";
            }

            // Only engine and the two totals are set. In the Meters block this model's print
            // totals are later copied from EngineCount, TotalMono and TotalColor, replacing any
            // value read for them.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P C3000".ToUpper()))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
            }

            // Runs after models4, so a model that starts with a models4 entry and with this prefix
            // gets the print and copy slots set here, each total and its mono split reading the
            // same scalar.
            if (ModelMatcher.ModelStartsWith(printerinfo, "M 320"))
            {
                defaultOIDs = true;

                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.2.0";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.2.0";
                totalCopyPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.4.0";
                copierPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.4.0";
            }

            // The nested check adds a total mono slot only for the second prefix of models7; the
            // first prefix has its totals derived later.
            string[] models7 = { "P 310", "P 311" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models7))
            {
                defaultOIDs = true;

                totalPrintPagesString0 = "1.3.6.1.4.1.367.3.2.1.2.19.2.0";
                printerPageCountMonoString1 = "1.3.6.1.4.1.367.3.2.1.2.19.2.0";
                if (ModelMatcher.ModelStartsWith(printerinfo, "P 311")) { totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.2.0"; }
            }

            // Engine and totals as in the colour blocks above, plus the same duplex row; print and
            // copy splits stay empty.
            string[] models8 = { "P C300W", "P C311W" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models8))
            {
                defaultOIDs = true;

                engineCountOid = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.1";
                totalColorString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                totalMonoString = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                duplexCount = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.17";
            }

            // The label walk runs only when no model block matched. It issues GetNext requests
            // from meterOID and, for each returned varbind still under that root, compares the
            // text label with known strings in several spellings, recording the rewritten value
            // OID. Any failure, including a thrown exception, ends the walk with whatever was
            // collected so far.
            if (!defaultOIDs)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters loop", "Start"));
                try
                {
                    // The device address comes from printerinfo.Ip and is converted for the UDP
                    // target on the next line.
                    IpAddress ip = new IpAddress(printerinfo.Ip);

                    // The target uses the api's port, timeout and retry settings, so the walk
                    // follows the same configuration as the api's own reads.
                    UdpTarget target = new UdpTarget((IPAddress)ip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                    Oid rootOid = new Oid(meterOID);
                    // Walk cursor. It is cloned so that advancing it never alters rootOid, which
                    // the IsRootOf checks still need.
                    Oid wlkOid = (Oid)rootOid.Clone();

                    // A single GetNext PDU is reused for the whole walk; its varbind list is
                    // cleared and refilled with the cursor on each pass.
                    Pdu pdu = new Pdu(PduType.GetNext);
                    while (wlkOid != null)
                    {

                        // The request id is bumped only once it is non-zero, so each later request
                        // carries a new id; a zero id is left as is.
                        if (pdu.RequestId != 0)
                        {
                            pdu.RequestId += 1;
                        }
                        /* Clear Vb's  */
                        pdu.VbList.Clear();
                        /* Add one object to the VB list. */
                        pdu.VbList.Add(wlkOid);

                        if (this.withFullTrace)
                            TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters loop", wlkOid.ToString()));

                        // The request goes through the api rather than directly through the
                        // target, and the result is cast to SnmpPacket.
                        SnmpPacket result = (SnmpPacket)api.Request(target, pdu);

                        // Each of these checks ends the walk: no reply, an error status from the
                        // agent, a reply without exactly one varbind, or a no-such or end-of-view
                        // marker.
                        if (result == null)
                        {
                            wlkOid = null;
                            break;
                        }
                        // ErrorStatus other then 0 is an error returned by 
                        // the Agent - see SnmpConstants for error definitions
                        if (result.Pdu.ErrorStatus != 0)
                        {
                            wlkOid = null;
                            break;
                        }
                        if ( result.Pdu.VbList.Count != 1) {
                            wlkOid = null;
                            break;
                        }
                        // Checking the value type catches both missing rows and the end of the
                        // agent's view, so the walk stops instead of reading a marker as a label.
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) || result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) || result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            wlkOid = null;
                            break;
                        }

                        // The reply holds exactly one varbind at this point, so this loop body
                        // runs once per request.
                        foreach (Vb v in result.Pdu.VbList)
                        {
                            // A varbind outside rootOid means GetNext has left the label column;
                            // the cursor is cleared and the while loop ends after this pass.
                            if (rootOid.IsRootOf(v.Oid))
                            {
                                // The label text and its OID drive every comparison below; the
                                // value OID is always obtained with the same prefix replacement.
                                string retVal = v.Value.ToString();
                                string retOid = v.Oid.ToString();

                                // Machine-total labels in three spellings are collected into a
                                // list; later each is tried in walk order until one reads above 0.
                                if (retVal.ToUpper() == "Counter: Machine Total".ToUpper() || retVal.ToUpper() == "Counter:Machine Total".ToUpper() || retVal.ToUpper() == "Compteur : Total machine".ToUpper())
                                {
                                    engineCountOidList.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // For one model prefix only, the black-and-white and full-colour
                                // labels set the two total slots and the economy-colour label sets
                                // the bi-colour slot; that model's colour total later adds the
                                // last two.
                                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AficioSG3110".ToUpper()))
                                {
                                    if (retVal.ToUpper() == "Counter: Black & White".ToUpper())
                                    {
                                        totalMonoString = retOid.Replace(meterOID, replaceOID);
                                    }

                                    if (retVal.ToUpper() == "Counter: Full Color".ToUpper())
                                    {
                                        totalColorString = retOid.Replace(meterOID, replaceOID);
                                    }

                                    if (retVal.ToUpper() == "Counter: Economy Color".ToUpper())
                                    {
                                        printerPageCountBiColor = retOid.Replace(meterOID, replaceOID);
                                    }
                                }

                                // Print and copy totals are single slots, so when several rows
                                // match, the last row walked wins.
                                if (retVal.ToUpper() == "Counter:Print:Total".ToUpper() || retVal.ToUpper() == "Counter: Printer Total".ToUpper())
                                {
                                    totalPrintPagesString0 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Counter:Copy:Total".ToUpper() || retVal.ToUpper() == "Counter: Copier Total".ToUpper())
                                {
                                    totalCopyPagesString0 = retOid.Replace(meterOID, replaceOID);
                                }

                                // Total-prints labels go to lists instead, so the earliest row
                                // with a non-zero counter is used later rather than the last.
                                if (retVal.ToUpper() == "Total Prints: Black & White".ToUpper())
                                {
                                    totalMonoList.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                if (retVal.ToUpper() == "Total Prints: Color".ToUpper())
                                {
                                    totalColorList.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // Six spellings of the black-and-white print label, in English and
                                // French, all feed the same list, and every match is kept.
                                if (retVal.ToUpper() == "Counter:Print:Black & White".ToUpper() || retVal.ToUpper() == "Printer Black & White".ToUpper() || retVal.ToUpper() == "Counter: Printer Black & White".ToUpper() || retVal.ToUpper() == "Printer: Black & White".ToUpper() || retVal.ToUpper() == "Compteur : Impression : N&B".ToUpper() || retVal.ToUpper() == "Compteur : Impr. Noir et Blanc".ToUpper())
                                {
                                    printerPageCountMonoList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // Five spellings of the black-and-white copy label feed the copy
                                // mono list in the same way.
                                if (retVal.ToUpper() == "Counter:Copy:Black & White".ToUpper() || retVal.ToUpper() == "Counter: Copier Black & White".ToUpper() || retVal.ToUpper() == "Copier: Black & White".ToUpper() || retVal.ToUpper() == "Compteur : Copieur N&B".ToUpper() || retVal.ToUpper() == "Compteur : Copie : N&B".ToUpper())
                                {
                                    copierPageCountMonoList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // Colour labels with this exact text go to lists; when a list
                                // stays empty, the full-colour and two-colour lists below are
                                // summed instead.
                                if (retVal.ToUpper() == "Printer: Color".ToUpper())
                                {
                                    printerPageCountColorList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                if (retVal.ToUpper() == "Copier: Color".ToUpper())
                                {
                                    copierPageCountColorList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // Full-colour and two-colour print rows are kept apart so the
                                // colour print total can add the first non-zero row of each.
                                if (retVal.ToUpper() == "Counter:Print:Full Color".ToUpper())
                                {
                                    printerPageCountFullColorList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // Two-colour rows for printing only; copy rows use the separate
                                // labels tested below.
                                if (retVal.ToUpper() == "Counter:Print:Single/Two-col.".ToUpper())
                                {
                                    printerPageCountBiColorList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                if (retVal.ToUpper() == "Counter:Copy:Full Color".ToUpper())
                                {
                                    copierPageCountFullColorList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                if (retVal.ToUpper() == "Counter:Copy:Single/Two-color".ToUpper())
                                {
                                    copierPageCountBiColorList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // The fax and scan checks use case-sensitive Contains, unlike the
                                // upper-cased equality tests above, so longer labels that include
                                // these phrases also match; for the single slots the last matching
                                // row wins.
                                if (retVal.Contains("Counter:Fax:Total") || retVal.Contains("Counter:FAX:Total") || retVal.Contains("Counter: FAX Total") || retVal.Contains("Compteur : Fax : Total"))
                                {
                                    faxPageCountString = retOid.Replace(meterOID, replaceOID);
                                }

                                // Fax mono rows go to a list; it is read only when the fax total
                                // slot gives 0.
                                if (retVal.Contains("Counter:FAX:Black & White") || retVal.Contains("Fax: Black & White"))
                                {
                                    faxPageCountMonoList2.Add(retOid.Replace(meterOID, replaceOID));
                                }

                                // Exact, case-sensitive comparison against three spellings; only
                                // the first matching row is kept, so later rows with the same
                                // label cannot replace it.
                                if (retVal == "Development: Color" || retVal == "Développement : Couleur" || retVal == "DÃ©veloppement : Couleur")
                                {
                                    if (developPageCountColor == "")
                                    {
                                        developPageCountColor = retOid.Replace(meterOID, replaceOID);
                                    }
                                }

                                if (retVal == "Development: Black & White" || retVal == "Développement : Noir & Blanc" || retVal == "DÃ©veloppement : Noir & Blanc")
                                {
                                    if (developPageCountMono == "")
                                    {
                                        developPageCountMono = retOid.Replace(meterOID, replaceOID);
                                    }
                                }

                                // The first storage-related row wins for
                                // copierPageCountMonoString2, whose value is later added onto
                                // TotalCopyMono.
                                if (retVal.Contains("From Storage: Black & White") || retVal.Contains("Total Jobs: Storage Application") || retVal.Contains("Depuis sauvegarde : N&B") || retVal.Contains("Total travaux : Application stockage"))
                                {
                                    if (copierPageCountMonoString2.Length == 0)
                                    {
                                        copierPageCountMonoString2 = retOid.Replace(meterOID, replaceOID);
                                    }
                                }

                                // Storage colour rows fill three separate slots, which are summed
                                // into TotalCopyColor only when the colour-list paths give 0.
                                if (retVal.Contains("From Storage: Single Color") || retVal.Contains("Depuis sauvegarde : Couleur utilisateur"))
                                {
                                    copierPageCountColorString3 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.Contains("From Storage: Two-color") || retVal.Contains("Depuis sauvegarde : Bichromie"))
                                {
                                    copierPageCountColorString4 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.Contains("From Storage: Full Color") || retVal.Contains("Depuis sauvegarde : Pleine couleur"))
                                {
                                    copierPageCountColorString5 = retOid.Replace(meterOID, replaceOID);
                                }

                                // The second Send: Scanner test repeats the first; any one of the
                                // phrases sets the colour scan slot, and TotalScan later adds it
                                // to the mono scan slot.
                                if (retVal.Contains("Counter:Transmission:Color Scan") || retVal.Contains("Send: Scanner: Full Color") || retVal.Contains("Compteur : Transmission : Scan Couleur") || retVal.Contains("Send: Scanner: Full Color"))
                                {
                                    scanPageCountColorString0 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.Contains("Counter:Transmission:B&W Scan") || retVal.Contains("Send: Scanner: Black & White") || retVal.Contains("Compteur : Transmission : Scan N&B") || retVal.Contains("Send: Scanner: Black & White"))
                                {
                                    scanPageCountMonoString0 = retOid.Replace(meterOID, replaceOID);
                                }

                                // Large-paper prints go to one slot read into TotalLarge; the
                                // roll-up later replaces TotalLarge only when that read gives 0.
                                if (retVal.Contains("Large Paper Prints: >=A3,DLT"))
                                {
                                    largePprintCount = retOid.Replace(meterOID, replaceOID);
                                }

                                // A walked duplex-sides row replaces any duplex slot set earlier.
                                // It is read as is, not doubled, unlike the per-size duplex
                                // counters further down.
                                if (retVal.Contains("No. of Printed Sides in Duplex"))
                                {
                                    duplexCount = retOid.Replace(meterOID, replaceOID);
                                }

                                // From here each size and colour label fills its own slot only
                                // while that slot is still empty, so the first matching row wins.
                                // The labels ending in >=A3,DLT and <A3,DLT always go to separate
                                // slots of the same colour and side mode.
                                if (retVal.ToUpper() == "Copier:B&W:Simplex>=A3,DLT".ToUpper() && copierPageCount0.Length == 0)
                                {
                                    copierPageCount0 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:B&W:Simplex<A3,DLT".ToUpper() && copierPageCount1.Length == 0)
                                {
                                    copierPageCount1 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:B&W:Duplex>=A3,DLT".ToUpper() && copierPageCount36.Length == 0)
                                {
                                    copierPageCount36 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:B&W:Duplex<A3,DLT".ToUpper() && copierPageCount37.Length == 0)
                                {
                                    copierPageCount37 = retOid.Replace(meterOID, replaceOID);
                                }

                                // Single-colour copy rows; their values are added together with
                                // the two-colour and full-colour rows into the copy colour fields
                                // later.
                                if (retVal.ToUpper() == "Copier:Sing Clr:Simplex>=A3,DLT".ToUpper() && copierPageCount4.Length == 0)
                                {
                                    copierPageCount4 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Sing Clr:Simplex<A3,DLT".ToUpper() && copierPageCount5.Length == 0)
                                {
                                    copierPageCount5 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Sing Clr:Duplex>=A3,DLT".ToUpper() && copierPageCount38.Length == 0)
                                {
                                    copierPageCount38 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Sing Clr:Duplex<A3,DLT".ToUpper() && copierPageCount39.Length == 0)
                                {
                                    copierPageCount39 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Two-clr:Simplex>=A3,DLT".ToUpper() && copierPageCount8.Length == 0)
                                {
                                    copierPageCount8 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Two-color:Simplex<A3,DLT".ToUpper() && copierPageCount9.Length == 0)
                                {
                                    copierPageCount9 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Two-color:Duplex>=A3,DLT".ToUpper() && copierPageCount42.Length == 0)
                                {
                                    copierPageCount42 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Two-color:Duplex<A3,DLT".ToUpper() && copierPageCount41.Length == 0)
                                {
                                    copierPageCount41 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Full Clr:Simplex>=A3,DLT".ToUpper() && copierPageCount12.Length == 0)
                                {
                                    copierPageCount12 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Full Clr:Simplex<A3,DLT".ToUpper() && copierPageCount13.Length == 0)
                                {
                                    copierPageCount13 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Full Clr:Duplex>=A3,DLT".ToUpper() && copierPageCount46.Length == 0)
                                {
                                    copierPageCount46 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Copier:Full Clr:Duplex<A3,DLT".ToUpper() && copierPageCount43.Length == 0)
                                {
                                    copierPageCount43 = retOid.Replace(meterOID, replaceOID);
                                }

                                // The printer slots test string.IsNullOrEmpty rather than Length,
                                // but follow the same first-match rule.
                                if (retVal.ToUpper() == "Printer:B&W:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount03))
                                {
                                    printerPageCount03 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Printer:B&W:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount02))
                                {
                                    printerPageCount02 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Printer:B&W:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount71))
                                {
                                    printerPageCount71 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Printer:B&W:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount70))
                                {
                                    printerPageCount70 = retOid.Replace(meterOID, replaceOID);
                                }

                                // Print labels begin with Print.: while copy labels begin with
                                // Copier:, so the two families never compete for a slot.
                                if (retVal.ToUpper() == "Print.:Sing Clr:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount15))
                                {
                                    printerPageCount15 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Sing Clr:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount13))
                                {
                                    printerPageCount13 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Sing Clr:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount107))
                                {
                                    printerPageCount107 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Sing Clr:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount106))
                                {
                                    printerPageCount106 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Two-clr:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount17))
                                {
                                    printerPageCount17 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Two-color:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount16))
                                {
                                    printerPageCount16 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Two-color:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount109))
                                {
                                    printerPageCount109 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Two-color:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount108))
                                {
                                    printerPageCount108 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Full Clr:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount19))
                                {
                                    printerPageCount19 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Full Clr:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount18))
                                {
                                    printerPageCount18 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Full Clr:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount111))
                                {
                                    printerPageCount111 = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Print.:Full Clr:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(printerPageCount110))
                                {
                                    printerPageCount110 = retOid.Replace(meterOID, replaceOID);
                                }

                                // The Total: labels feed the machine-wide simplex and duplex
                                // slots, which later fill the SimplexNormal, DuplexLarge and
                                // related fields.
                                if (retVal.ToUpper() == "Total: B&W: Simplex >=A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexMonoLarge))
                                {
                                    simplexMonoLarge = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total: B&W: Simplex <A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexMonoNormal))
                                {
                                    simplexMonoNormal = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total: B&W: Duplex >=A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexMonoLarge))
                                {
                                    duplexMonoLarge = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total: B&W: Duplex <A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexMonoNormal))
                                {
                                    duplexMonoNormal = retOid.Replace(meterOID, replaceOID);
                                }

                                // Single-colour, two-colour and full-colour totals land in
                                // separate slots and are summed into one colour field per size and
                                // side mode.
                                if (retVal.ToUpper() == "Total: Sing Clr:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexColorLarge))
                                {
                                    simplexColorLarge = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total: Sing Clr:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexColorNormal))
                                {
                                    simplexColorNormal = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total: Sing Clr:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexColorLarge))
                                {
                                    duplexColorLarge = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total: Sing Clr:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexColorNormal))
                                {
                                    duplexColorNormal = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:Two-color:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexColorLargeBi))
                                {
                                    simplexColorLargeBi = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:Two-color:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexColorNormalBi))
                                {
                                    simplexColorNormalBi = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:Two-color:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexColorLargeBi))
                                {
                                    duplexColorLargeBi = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:Two-color:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexColorNormalBi))
                                {
                                    duplexColorNormalBi = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:FullColor:Simplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexColorLargeFull))
                                {
                                    simplexColorLargeFull = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:FullColor:Simplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(simplexColorNormalFull))
                                {
                                    simplexColorNormalFull = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:FullColor:Duplex>=A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexColorLargeFull))
                                {
                                    duplexColorLargeFull = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Total:FullColor:Duplex<A3,DLT".ToUpper() && string.IsNullOrEmpty(duplexColorNormalFull))
                                {
                                    duplexColorNormalFull = retOid.Replace(meterOID, replaceOID);
                                }

                                // The three coverage rows are stored last match wins and read into
                                // RicohColor1, RicohColor2 and RicohColor3 in the Meters block.
                                if (retVal.ToUpper() == "Color Coverage & Distribution 1".ToUpper())
                                {
                                    copierColorCoverageMono = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Color Coverage & Distribution 2".ToUpper())
                                {
                                    copierColorCoverageColor = retOid.Replace(meterOID, replaceOID);
                                }

                                if (retVal.ToUpper() == "Color Coverage & Distribution 3".ToUpper())
                                {
                                    copierColorCoverageColor2 = retOid.Replace(meterOID, replaceOID);
                                }

                                // Advances the cursor to the OID just returned, so the next
                                // GetNext continues after this row.
                                wlkOid = v.Oid;
                            }
                            else
                            {
                                // we have finished the walk so set OID to null to break out of
                                // outer while loop
                                wlkOid = null;
                            }

                        } // end foreach

                    }  // end outter while
                    target.Close();

                }
                catch (Exception e)
                {
                    // Errors during the walk are swallowed after tracing; slots and lists filled
                    // before the failure are still read below.
                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.ERROR, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters loop", e.Message));
                }

                // This end marker is traced whether the walk finished normally or through the
                // catch.
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters loop", "End"));
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters query", "Start"));

            // The engine count is read for every task that got past the model check, while the
            // other counters below are read only for Meters and Full tasks.
            snmpStatus = SnmpStatus.None;
            // With no walked machine-total rows, the fixed OID is read with one retry on 0.
            // Otherwise the walked rows are tried in order and the first above 0 is kept; rows
            // reading 0 and then 48213 give 48213 with the second row as origin.
            if (engineCountOidList.Count == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineCountOid, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engineCountOid);
                if (printerinfo.EngineCount.value == 0) { printerinfo.EngineCount.value = api.GetOidNumber(engineCountOid, 0, out snmpStatus); }
            }
            else
            {
                foreach (string i in engineCountOidList)
                {
                    // The origin is set before the test, so when every row reads 0 it names the
                    // last row tried.
                    printerinfo.EngineCount.value = api.GetOidNumber(i, 0, out snmpStatus);
                    printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(i);
                    if (printerinfo.EngineCount.value > 0) { break; }
                }
            }

            // Final fallback to engineCountOid2, again with one retry. Its origin replaces the one
            // set above even if this read also gives 0.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineCountOid2, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engineCountOid2);
                if (printerinfo.EngineCount.value == 0) { printerinfo.EngineCount.value = api.GetOidNumber(engineCountOid2, 0, out snmpStatus); }
            }

            // Per-function counters are read only for Meters and Full tasks; the engine count
            // above is the only counter read for other tasks.
            if (itaskLocal == Task.Meters || itaskLocal == Task.Full)
            {
                // With no walked rows, the fixed total mono slot is read with one retry. With
                // rows, the first above 0 wins, and unlike the engine loop the origin is set only
                // for that row.
                if (totalMonoList.Count == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalMonoString, 0, out snmpStatus);
                    printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(totalMonoString);
                    if (printerinfo.TotalMono.value == 0) { printerinfo.TotalMono.value = api.GetOidNumber(totalMonoString, 0, out snmpStatus); }
                }
                else
                {
                    foreach (string i in totalMonoList)
                    {
                        printerinfo.TotalMono.value = api.GetOidNumber(i, 0, out snmpStatus);
                        if (printerinfo.TotalMono.value > 0) { printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(i); break; }
                    }
                }

                // For this model prefix the colour total is the full-colour slot plus the
                // economy-colour slot, re-summed once if the first sum is 0; 3000 and 450 give
                // 3450 with both OIDs in the origin.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AficioSG3110".ToUpper()))
                {
                    printerinfo.TotalColor.value = 0;
                    printerinfo.TotalColor.value += api.GetOidNumber(totalColorString, 0, out snmpStatus);
                    printerinfo.TotalColor.value += api.GetOidNumber(printerPageCountBiColor, 0, out snmpStatus);
                    printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(totalColorString, printerPageCountBiColor);
                    if (printerinfo.TotalColor.value == 0)
                    {
                        printerinfo.TotalColor.value += api.GetOidNumber(totalColorString, 0, out snmpStatus);
                        printerinfo.TotalColor.value += api.GetOidNumber(printerPageCountBiColor, 0, out snmpStatus);
                    }
                }
                else
                {
                    // Otherwise the fixed colour slot is read with one retry. The bi-colour slot
                    // is added only when it reads above 0, and its OID is then appended to the
                    // origin.
                    if (totalColorList.Count == 0)
                    {
                        printerinfo.TotalColor.value = api.GetOidNumber(totalColorString, 0, out snmpStatus);
                        printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(totalColorString);
                        if (printerinfo.TotalColor.value == 0) { printerinfo.TotalColor.value = api.GetOidNumber(totalColorString, 0, out snmpStatus); }

                        // The bi-colour slot is filled only by the walk for one model prefix, so
                        // on other devices this read uses whatever the slot holds.
                        int num2 = api.GetOidNumber(printerPageCountBiColor, 0, out snmpStatus);
                        if (num2 == 0) { num2 = api.GetOidNumber(printerPageCountBiColor, 0, out snmpStatus); }

                        if (num2 > 0)
                        {
                            printerinfo.TotalColor.value += num2;
                            printerinfo.TotalColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalColor.origin, printerPageCountBiColor);
                        }
                    }
                    else
                    {
                        foreach (string i in totalColorList)
                        {
                            printerinfo.TotalColor.value = api.GetOidNumber(i, 0, out snmpStatus);
                            if (printerinfo.TotalColor.value > 0) { printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(i); break; }
                        }
                    }
                }

                // TotalCopy and TotalPrint use the single-argument GetOidNumber overload, which
                // leaves snmpStatus untouched, and each gets one retry on 0.
                printerinfo.TotalCopy.value = api.GetOidNumber(totalCopyPagesString0);
                printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin(totalCopyPagesString0);
                if (printerinfo.TotalCopy.value == 0) { printerinfo.TotalCopy.value = api.GetOidNumber(totalCopyPagesString0); }

                printerinfo.TotalPrint.value = api.GetOidNumber(totalPrintPagesString0);
                printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin(totalPrintPagesString0);
                if (printerinfo.TotalPrint.value == 0) { printerinfo.TotalPrint.value = api.GetOidNumber(totalPrintPagesString0); }

                // Print mono follows the same pattern as total mono: a fixed slot with one retry,
                // or the first walked row above 0.
                if (printerPageCountMonoList2.Count == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(printerPageCountMonoString1);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(printerPageCountMonoString1);
                    if (printerinfo.TotalPrintMono.value == 0) { printerinfo.TotalPrintMono.value = api.GetOidNumber(printerPageCountMonoString1); }
                }
                else
                {
                    foreach (string i in printerPageCountMonoList2)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(i);
                        if (printerinfo.TotalPrintMono.value > 0) { printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(i); break; }
                    }
                }

                // Copy mono follows the same pattern over the copy mono list.
                if (copierPageCountMonoList2.Count == 0)
                {
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(copierPageCountMonoString1);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(copierPageCountMonoString1);
                    if (printerinfo.TotalCopyMono.value == 0) { printerinfo.TotalCopyMono.value = api.GetOidNumber(copierPageCountMonoString1); }
                }
                else
                {
                    foreach (string i in copierPageCountMonoList2)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(i);
                        if (printerinfo.TotalCopyMono.value > 0) { printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(i); break; }
                    }
                }

                // The storage counter found by the walk is always added onto TotalCopyMono,
                // whichever path set it; 1200 copies plus 80 from storage give 1280, and the
                // storage OID is appended to the origin.
                printerinfo.TotalCopyMono.value += api.GetOidNumber(copierPageCountMonoString2);
                printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, copierPageCountMonoString2);

                // Colour print: the print-colour list wins if the walk filled it. Otherwise the
                // first non-zero full-colour row and the first non-zero two-colour row are added,
                // 900 plus 120 giving 1020.
                if (printerPageCountColorList2.Count > 0)
                {
                    foreach (string i in printerPageCountColorList2)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(i);
                        if (printerinfo.TotalPrintColor.value > 0) { printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(i); break; }
                    }
                }
                else
                {
                    int num1 = 0;
                    int num2 = 0;
                    string testoid1 = "";
                    string testoid2 = "";
                    printerinfo.TotalPrintColor.value = 0;
                    foreach (string i in printerPageCountFullColorList2)
                    {
                        num1 = api.GetOidNumber(i);
                        if (num1 > 0)
                        {
                            testoid1 = i;
                            break;
                        }
                    }
                    foreach (string i in printerPageCountBiColorList2)
                    {
                        num2 = api.GetOidNumber(i);
                        if (num2 > 0)
                        {
                            testoid2 = i;
                            break;
                        }
                    }
                    // If neither list has a row above 0, the sum is 0 and the fixed-slot fallback
                    // below runs.
                    printerinfo.TotalPrintColor.value = num1 + num2;
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(testoid1, testoid2);
                }

                // The fixed-slot fallback sums the two print-colour slots, with one retry of both
                // reads when the sum is 0.
                if (printerinfo.TotalPrintColor.value == 0)
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(printerPageCountColorString1);
                    printerinfo.TotalPrintColor.value += api.GetOidNumber(printerPageCountColorString2);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(printerPageCountColorString1, printerPageCountColorString2);
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(printerPageCountColorString1);
                        printerinfo.TotalPrintColor.value += api.GetOidNumber(printerPageCountColorString2);
                    }
                }

                // The same pattern for copies, except that these loops record each OID before
                // reading it, so when every row reads 0 the origin names the last rows tried.
                if (copierPageCountColorList2.Count > 0)
                {
                    foreach (string i in copierPageCountColorList2)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(i);
                        if (printerinfo.TotalCopyColor.value > 0) { printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(i); break; }
                    }
                }
                else
                {
                    int num1 = 0;
                    int num2 = 0;
                    string testoid1 = "";
                    string testoid2 = "";
                    printerinfo.TotalCopyColor.value = 0;
                    foreach (string i in copierPageCountFullColorList2)
                    {
                        testoid1 = i;
                        num1 = api.GetOidNumber(i);
                        if (num1 > 0) break;
                    }
                    foreach (string i in copierPageCountBiColorList2)
                    {
                        testoid2 = i;
                        num2 = api.GetOidNumber(i);
                        if (num2 > 0) break;
                    }
                    printerinfo.TotalCopyColor.value = num1 + num2;
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(testoid1, testoid2);
                }
                // The copy colour fallback sums five slots, the fixed copy colour slots plus the
                // three storage colour slots from the walk, and retries the whole sum once if it
                // is 0.
                if (printerinfo.TotalCopyColor.value == 0)
                {
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(copierPageCountColorString1);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString2);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString3);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString4);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString5);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(copierPageCountColorString1, copierPageCountColorString2, copierPageCountColorString3, copierPageCountColorString4, copierPageCountColorString5);
                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(copierPageCountColorString1);
                        printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString2);
                        printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString3);
                        printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString4);
                        printerinfo.TotalCopyColor.value += api.GetOidNumber(copierPageCountColorString5);
                    }
                }

                // TotalPrint and TotalCopy are derived only when the direct read gave 0, so a
                // device-reported total always wins; a print total of 0 with mono 5000 and colour
                // 700 becomes 5700 with a calc origin.
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintColor.value + printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalPrintMono");
                }

                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyColor.value + printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyColor+TotalCopyMono");
                }

                // If the fax total slot reads 0, the first non-zero rows of the two fax lists are
                // summed instead, and their OIDs become the origin.
                printerinfo.TotalFax.value = api.GetOidNumber(faxPageCountString);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxPageCountString);
                if (printerinfo.TotalFax.value == 0)
                {
                    int num1 = 0;
                    int num2 = 0;
                    string testoid1 = "";
                    string testoid2 = "";
                    foreach (string i in faxPageCountMonoList2)
                    {
                        testoid1 = i;
                        num1 = api.GetOidNumber(i);
                        if (num1 > 0) break;
                    }
                    foreach (string i in faxPageCountMonoList3)
                    {
                        testoid2 = i;
                        num2 = api.GetOidNumber(i);
                        if (num2 > 0) break;
                    }
                    printerinfo.TotalFax.value = num1 + num2;
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(testoid1, testoid2);
                }

                // Development and coverage counters are each read once with one retry on 0. The
                // origin is set even when the value stays 0.
                printerinfo.RicohDevMono.value = api.GetOidNumber(developPageCountMono);
                if (printerinfo.RicohDevMono.value == 0) { printerinfo.RicohDevMono.value = api.GetOidNumber(developPageCountMono); }
                printerinfo.RicohDevMono.origin = Origin.SetSnmpOrigin(developPageCountMono);

                printerinfo.RicohDevColor.value = api.GetOidNumber(developPageCountColor);
                if (printerinfo.RicohDevColor.value == 0) { printerinfo.RicohDevColor.value = api.GetOidNumber(developPageCountColor); }
                printerinfo.RicohDevColor.origin = Origin.SetSnmpOrigin(developPageCountColor);

                printerinfo.RicohColor1.value = api.GetOidNumber(copierColorCoverageMono);
                if (printerinfo.RicohColor1.value == 0) { printerinfo.RicohColor1.value = api.GetOidNumber(copierColorCoverageMono); }
                printerinfo.RicohColor1.origin = Origin.SetSnmpOrigin(copierColorCoverageMono);

                printerinfo.RicohColor2.value = api.GetOidNumber(copierColorCoverageColor);
                if (printerinfo.RicohColor2.value == 0) { printerinfo.RicohColor2.value = api.GetOidNumber(copierColorCoverageColor); }
                printerinfo.RicohColor2.origin = Origin.SetSnmpOrigin(copierColorCoverageColor);

                printerinfo.RicohColor3.value = api.GetOidNumber(copierColorCoverageColor2);
                if (printerinfo.RicohColor3.value == 0) { printerinfo.RicohColor3.value = api.GetOidNumber(copierColorCoverageColor2); }
                printerinfo.RicohColor3.origin = Origin.SetSnmpOrigin(copierColorCoverageColor2);

                // Mono and colour totals are derived from the splits only when still 0. Fax counts
                // toward mono only: copy 1200, print 3400 and fax 60 give 4660.
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = printerinfo.TotalCopyMono.value + printerinfo.TotalPrintMono.value + printerinfo.TotalFax.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalPrintMono+TotalFax");
                }

                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.TotalCopyColor.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalCopyColor+TotalPrintColor");
                }

                // TotalLarge is read from the walked large-paper slot; the machine-total roll-up
                // later replaces it only when this read gives 0.
                printerinfo.TotalLarge.value = api.GetOidNumber(largePprintCount);
                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(largePprintCount);

                // TotalDuplex uses the duplex slot from a model block or the walk; if it reads 0,
                // the Meters block below retries with a vendor default row.
                printerinfo.TotalDuplex.value = api.GetOidNumber(duplexCount);
                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(duplexCount);

                // The scan total adds the colour and mono scan rows. GetRicoh's counter page later
                // fills it only while it is 0, whereas its unification-counter page overwrites it.
                printerinfo.TotalScan.value = api.GetOidNumber(scanPageCountColorString0);
                printerinfo.TotalScan.value += api.GetOidNumber(scanPageCountMonoString0);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(scanPageCountColorString0, scanPageCountMonoString0);

                bool gotPrintGfmsmicrCount = true;

                // Per-size print counters: mono slots assign, colour slots add, so each colour
                // field accumulates its single, two-colour and full-colour rows onto the value it
                // already held.
                if (!string.IsNullOrEmpty(printerPageCount02))
                {
                    printerinfo.PrintNormalSimplexMono.value = api.GetOidNumber(printerPageCount02);
                    printerinfo.PrintNormalSimplexMono.origin = Origin.SetSnmpOrigin(printerPageCount02);
                }

                if (!string.IsNullOrEmpty(printerPageCount13))
                {
                    printerinfo.PrintNormalSimplexColor.value += api.GetOidNumber(printerPageCount13);
                    printerinfo.PrintNormalSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintNormalSimplexColor.origin, printerPageCount13);
                }

                if (!string.IsNullOrEmpty(printerPageCount16))
                {
                    printerinfo.PrintNormalSimplexColor.value += api.GetOidNumber(printerPageCount16);
                    printerinfo.PrintNormalSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintNormalSimplexColor.origin, printerPageCount16);
                }

                if (!string.IsNullOrEmpty(printerPageCount18))
                {
                    printerinfo.PrintNormalSimplexColor.value += api.GetOidNumber(printerPageCount18);
                    printerinfo.PrintNormalSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintNormalSimplexColor.origin, printerPageCount18);
                }

                if (!string.IsNullOrEmpty(printerPageCount03))
                {
                    printerinfo.PrintLargeSimplexMono.value = api.GetOidNumber(printerPageCount03);
                    printerinfo.PrintLargeSimplexMono.origin = Origin.SetSnmpOrigin(printerPageCount03);
                }

                if (!string.IsNullOrEmpty(printerPageCount15))
                {
                    printerinfo.PrintLargeSimplexColor.value += api.GetOidNumber(printerPageCount15);
                    printerinfo.PrintLargeSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintLargeSimplexColor.origin, printerPageCount15);
                }

                if (!string.IsNullOrEmpty(printerPageCount17))
                {
                    printerinfo.PrintLargeSimplexColor.value += api.GetOidNumber(printerPageCount17);
                    printerinfo.PrintLargeSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintLargeSimplexColor.origin, printerPageCount17);
                }

                if (!string.IsNullOrEmpty(printerPageCount19))
                {
                    printerinfo.PrintLargeSimplexColor.value += api.GetOidNumber(printerPageCount19);
                    printerinfo.PrintLargeSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintLargeSimplexColor.origin, printerPageCount19);
                }

                // Duplex rows are doubled before being stored; a row reading 1500 contributes 3000
                // to PrintNormalDuplexMono.
                if (!string.IsNullOrEmpty(printerPageCount70))
                {
                    printerinfo.PrintNormalDuplexMono.value = api.GetOidNumber(printerPageCount70) * 2;
                    printerinfo.PrintNormalDuplexMono.origin = Origin.SetSnmpOrigin(printerPageCount70);
                }

                if (!string.IsNullOrEmpty(printerPageCount106))
                {
                    printerinfo.PrintNormalDuplexColor.value += api.GetOidNumber(printerPageCount106) * 2;
                    printerinfo.PrintNormalDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintNormalDuplexColor.origin, printerPageCount106);
                }

                if (!string.IsNullOrEmpty(printerPageCount108))
                {
                    printerinfo.PrintNormalDuplexColor.value += api.GetOidNumber(printerPageCount108) * 2;
                    printerinfo.PrintNormalDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintNormalDuplexColor.origin, printerPageCount108);
                }

                if (!string.IsNullOrEmpty(printerPageCount110))
                {
                    printerinfo.PrintNormalDuplexColor.value += api.GetOidNumber(printerPageCount110) * 2;
                    printerinfo.PrintNormalDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintNormalDuplexColor.origin, printerPageCount110);
                }

                if (!string.IsNullOrEmpty(printerPageCount71))
                {
                    printerinfo.PrintLargeDuplexMono.value = api.GetOidNumber(printerPageCount71) * 2;
                    printerinfo.PrintLargeDuplexMono.origin = Origin.SetSnmpOrigin(printerPageCount71);
                }

                if (!string.IsNullOrEmpty(printerPageCount107))
                {
                    printerinfo.PrintLargeDuplexColor.value += api.GetOidNumber(printerPageCount107) * 2;
                    printerinfo.PrintLargeDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintLargeDuplexColor.origin, printerPageCount107);
                }

                if (!string.IsNullOrEmpty(printerPageCount109))
                {
                    printerinfo.PrintLargeDuplexColor.value += api.GetOidNumber(printerPageCount109) * 2;
                    printerinfo.PrintLargeDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintLargeDuplexColor.origin, printerPageCount109);
                }

                if (!string.IsNullOrEmpty(printerPageCount111))
                {
                    printerinfo.PrintLargeDuplexColor.value += api.GetOidNumber(printerPageCount111) * 2;
                    printerinfo.PrintLargeDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.PrintLargeDuplexColor.origin, printerPageCount111);
                }

                // Roll-up of the print splits. Each aggregate is filled only while still 0, and
                // the order matters: NormalPrint and LargePrint use the mono and colour per-size
                // fields computed a few lines earlier.
                if (gotPrintGfmsmicrCount)
                {
                    // Example: normal-size simplex mono 4000 and colour 600 give
                    // PrintSimplexNormal 4600, unless the field already held a non-zero value.
                    if (printerinfo.PrintSimplexNormal.value == 0) { printerinfo.PrintSimplexNormal.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalSimplexColor.value; printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalSimplexColor"); }
                    if (printerinfo.PrintSimplexLarge.value == 0) { printerinfo.PrintSimplexLarge.value = printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeSimplexColor.value; printerinfo.PrintSimplexLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexMono+PrintLargeSimplexColor"); }
                    if (printerinfo.PrintDuplexNormal.value == 0) { printerinfo.PrintDuplexNormal.value = printerinfo.PrintNormalDuplexMono.value + printerinfo.PrintNormalDuplexColor.value; printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("PrintNormalDuplexMono+PrintNormalDuplexColor"); }
                    if (printerinfo.PrintDuplexLarge.value == 0) { printerinfo.PrintDuplexLarge.value = printerinfo.PrintLargeDuplexMono.value + printerinfo.PrintLargeDuplexColor.value; printerinfo.PrintDuplexLarge.origin = Origin.SetCalcOrigin("PrintLargeDuplexMono+PrintLargeDuplexColor"); }
                    if (printerinfo.PrintMonoNormal.value == 0) { printerinfo.PrintMonoNormal.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalDuplexMono.value; printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalDuplexMono"); }
                    if (printerinfo.PrintColorNormal.value == 0) { printerinfo.PrintColorNormal.value = printerinfo.PrintNormalSimplexColor.value + printerinfo.PrintNormalDuplexColor.value; printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+PrintNormalDuplexColor"); }
                    if (printerinfo.PrintMonoLarge.value == 0) { printerinfo.PrintMonoLarge.value = printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeDuplexMono.value; printerinfo.PrintMonoLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexMono+PrintLargeDuplexMono"); }
                    if (printerinfo.PrintColorLarge.value == 0) { printerinfo.PrintColorLarge.value = printerinfo.PrintLargeSimplexColor.value + printerinfo.PrintLargeDuplexColor.value; printerinfo.PrintColorLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexColor+PrintLargeDuplexColor"); }
                    if (printerinfo.NormalPrint.value == 0) { printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value; printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal"); }
                    if (printerinfo.LargePrint.value == 0) { printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value; printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge"); }
                }

                // Copier per-size counters follow the print pattern: mono slots assign, colour
                // slots accumulate.
                if (!string.IsNullOrEmpty(copierPageCount1))
                {
                    printerinfo.CopyNormalSimplexMono.value = api.GetOidNumber(copierPageCount1);
                    printerinfo.CopyNormalSimplexMono.origin = Origin.SetSnmpOrigin(copierPageCount1);
                }

                if (!string.IsNullOrEmpty(copierPageCount5))
                {
                    printerinfo.CopyNormalSimplexColor.value += api.GetOidNumber(copierPageCount5);
                    printerinfo.CopyNormalSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyNormalSimplexColor.origin, copierPageCount5);
                }

                if (!string.IsNullOrEmpty(copierPageCount9))
                {
                    printerinfo.CopyNormalSimplexColor.value += api.GetOidNumber(copierPageCount9);
                    printerinfo.CopyNormalSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyNormalSimplexColor.origin, copierPageCount9);
                }

                if (!string.IsNullOrEmpty(copierPageCount13))
                {
                    printerinfo.CopyNormalSimplexColor.value += api.GetOidNumber(copierPageCount13);
                    printerinfo.CopyNormalSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyNormalSimplexColor.origin, copierPageCount13);
                }

                if (!string.IsNullOrEmpty(copierPageCount0))
                {
                    printerinfo.CopyLargeSimplexMono.value = api.GetOidNumber(copierPageCount0);
                    printerinfo.CopyLargeSimplexMono.origin = Origin.SetSnmpOrigin(copierPageCount0);
                }

                if (!string.IsNullOrEmpty(copierPageCount4))
                {
                    printerinfo.CopyLargeSimplexColor.value += api.GetOidNumber(copierPageCount4);
                    printerinfo.CopyLargeSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyLargeSimplexColor.origin, copierPageCount4);
                }

                if (!string.IsNullOrEmpty(copierPageCount8)) { printerinfo.CopyLargeSimplexColor.value += api.GetOidNumber(copierPageCount8); printerinfo.CopyLargeSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyLargeSimplexColor.origin, copierPageCount8); }
                if (!string.IsNullOrEmpty(copierPageCount12)) { printerinfo.CopyLargeSimplexColor.value += api.GetOidNumber(copierPageCount12); printerinfo.CopyLargeSimplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyLargeSimplexColor.origin, copierPageCount12); }

                // Copy duplex rows are doubled in the same way as print duplex rows, both for mono
                // and for each colour kind.
                if (!string.IsNullOrEmpty(copierPageCount37))
                {
                    printerinfo.CopyNormalDuplexMono.value = api.GetOidNumber(copierPageCount37) * 2;
                    printerinfo.CopyNormalDuplexMono.origin = Origin.SetSnmpOrigin(copierPageCount37);
                }

                if (!string.IsNullOrEmpty(copierPageCount39)) { printerinfo.CopyNormalDuplexColor.value += api.GetOidNumber(copierPageCount39) * 2; printerinfo.CopyNormalDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyNormalDuplexColor.origin, copierPageCount39); }
                if (!string.IsNullOrEmpty(copierPageCount41)) { printerinfo.CopyNormalDuplexColor.value += api.GetOidNumber(copierPageCount41) * 2; printerinfo.CopyNormalDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyNormalDuplexColor.origin, copierPageCount41); }
                if (!string.IsNullOrEmpty(copierPageCount43)) { printerinfo.CopyNormalDuplexColor.value += api.GetOidNumber(copierPageCount43) * 2; printerinfo.CopyNormalDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyNormalDuplexColor.origin, copierPageCount43); }
                if (!string.IsNullOrEmpty(copierPageCount36)) { printerinfo.CopyLargeDuplexMono.value = api.GetOidNumber(copierPageCount36) * 2; printerinfo.CopyLargeDuplexMono.origin = Origin.SetSnmpOrigin(copierPageCount36); }
                if (!string.IsNullOrEmpty(copierPageCount38)) { printerinfo.CopyLargeDuplexColor.value += api.GetOidNumber(copierPageCount38) * 2; printerinfo.CopyLargeDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyLargeDuplexColor.origin, copierPageCount38); }
                if (!string.IsNullOrEmpty(copierPageCount42)) { printerinfo.CopyLargeDuplexColor.value += api.GetOidNumber(copierPageCount42) * 2; printerinfo.CopyLargeDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyLargeDuplexColor.origin, copierPageCount42); }
                if (!string.IsNullOrEmpty(copierPageCount46)) { printerinfo.CopyLargeDuplexColor.value += api.GetOidNumber(copierPageCount46) * 2; printerinfo.CopyLargeDuplexColor.origin = Origin.AddSnmpOrigin(printerinfo.CopyLargeDuplexColor.origin, copierPageCount46); }

                // Roll-up of the copy splits, in the same dependency order as the print roll-up.
                if (gotPrintGfmsmicrCount)
                {
                    if (printerinfo.CopySimplexNormal.value == 0) { printerinfo.CopySimplexNormal.value = printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalSimplexColor.value; printerinfo.CopySimplexNormal.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyNormalSimplexColor"); }
                    if (printerinfo.CopySimplexLarge.value == 0) { printerinfo.CopySimplexLarge.value = printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeSimplexColor.value; printerinfo.CopySimplexLarge.origin = Origin.SetCalcOrigin("CopyLargeSimplexMono+CopyLargeSimplexColor"); }
                    if (printerinfo.CopyDuplexNormal.value == 0) { printerinfo.CopyDuplexNormal.value = printerinfo.CopyNormalDuplexMono.value + printerinfo.CopyNormalDuplexColor.value; printerinfo.CopyDuplexNormal.origin = Origin.SetCalcOrigin("CopyNormalDuplexMono+CopyNormalDuplexColor"); }
                    if (printerinfo.CopyDuplexLarge.value == 0) { printerinfo.CopyDuplexLarge.value = printerinfo.CopyLargeDuplexMono.value + printerinfo.CopyLargeDuplexColor.value; printerinfo.CopyDuplexLarge.origin = Origin.SetCalcOrigin("CopyLargeDuplexMono+CopyLargeDuplexColor"); }
                    if (printerinfo.CopyMonoNormal.value == 0) { printerinfo.CopyMonoNormal.value = printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalDuplexMono.value; printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyNormalDuplexMono"); }
                    if (printerinfo.CopyColorNormal.value == 0) { printerinfo.CopyColorNormal.value = printerinfo.CopyNormalSimplexColor.value + printerinfo.CopyNormalDuplexColor.value; printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("CopyNormalSimplexColor+CopyNormalDuplexColor"); }
                    if (printerinfo.CopyMonoLarge.value == 0) { printerinfo.CopyMonoLarge.value = printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeDuplexMono.value; printerinfo.CopyMonoLarge.origin = Origin.SetCalcOrigin("CopyLargeSimplexMono+CopyLargeDuplexMono"); }
                    if (printerinfo.CopyColorLarge.value == 0) { printerinfo.CopyColorLarge.value = printerinfo.CopyLargeSimplexColor.value + printerinfo.CopyLargeDuplexColor.value; printerinfo.CopyColorLarge.origin = Origin.SetCalcOrigin("CopyLargeSimplexColor+CopyLargeDuplexColor"); }
                    if (printerinfo.NormalCopy.value == 0) { printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value; printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal"); }
                    if (printerinfo.LargeCopy.value == 0) { printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value; printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge"); }
                }

                // Machine-wide simplex and duplex counters from the Total: labels; mono assigns,
                // colour kinds accumulate.
                if (!string.IsNullOrEmpty(simplexMonoNormal))
                {
                    printerinfo.SimplexMonoNormal.value = api.GetOidNumber(simplexMonoNormal);
                    printerinfo.SimplexMonoNormal.origin = Origin.SetSnmpOrigin(simplexMonoNormal);
                }

                if (!string.IsNullOrEmpty(simplexColorNormal)) { printerinfo.SimplexColorNormal.value += api.GetOidNumber(simplexColorNormal); printerinfo.SimplexColorNormal.origin = Origin.AddSnmpOrigin(printerinfo.SimplexColorNormal.origin, simplexColorNormal); }
                if (!string.IsNullOrEmpty(simplexColorNormalBi)) { printerinfo.SimplexColorNormal.value += api.GetOidNumber(simplexColorNormalBi); printerinfo.SimplexColorNormal.origin = Origin.AddSnmpOrigin(printerinfo.SimplexColorNormal.origin, simplexColorNormalBi); }
                if (!string.IsNullOrEmpty(simplexColorNormalFull)) { printerinfo.SimplexColorNormal.value += api.GetOidNumber(simplexColorNormalFull); printerinfo.SimplexColorNormal.origin = Origin.AddSnmpOrigin(printerinfo.SimplexColorNormal.origin, simplexColorNormalFull); }

                if (!string.IsNullOrEmpty(simplexMonoLarge))
                {
                    printerinfo.SimplexMonoLarge.value = api.GetOidNumber(simplexMonoLarge);
                    printerinfo.SimplexMonoLarge.origin = Origin.SetSnmpOrigin(simplexMonoLarge);
                }
                if (!string.IsNullOrEmpty(simplexColorLarge)) { printerinfo.SimplexColorLarge.value += api.GetOidNumber(simplexColorLarge); printerinfo.SimplexColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.SimplexColorLarge.origin, simplexColorLarge); }
                if (!string.IsNullOrEmpty(simplexColorLargeBi)) { printerinfo.SimplexColorLarge.value += api.GetOidNumber(simplexColorLargeBi); printerinfo.SimplexColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.SimplexColorLarge.origin, simplexColorLargeBi); }
                if (!string.IsNullOrEmpty(simplexColorLargeFull)) { printerinfo.SimplexColorLarge.value += api.GetOidNumber(simplexColorLargeFull); printerinfo.SimplexColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.SimplexColorLarge.origin, simplexColorLargeFull); }

                // Machine-wide duplex rows are doubled too; a reading of 250 stores 500.
                if (!string.IsNullOrEmpty(duplexMonoNormal))
                {
                    printerinfo.DuplexMonoNormal.value = api.GetOidNumber(duplexMonoNormal) * 2;
                    printerinfo.DuplexMonoNormal.origin = Origin.SetSnmpOrigin(duplexMonoNormal);
                }

                if (!string.IsNullOrEmpty(duplexColorNormal))
                {
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(duplexColorNormal) * 2;
                    printerinfo.DuplexColorNormal.origin = Origin.AddSnmpOrigin(printerinfo.DuplexColorNormal.origin, duplexColorNormal);
                }

                if (!string.IsNullOrEmpty(duplexColorNormalBi))
                {
                    printerinfo.DuplexColorNormal.value += api.GetOidNumber(duplexColorNormalBi) * 2;
                    printerinfo.DuplexColorNormal.origin = Origin.AddSnmpOrigin(printerinfo.DuplexColorNormal.origin, duplexColorNormalBi);
                }

                if (!string.IsNullOrEmpty(duplexColorNormalFull)) { printerinfo.DuplexColorNormal.value += api.GetOidNumber(duplexColorNormalFull) * 2; printerinfo.DuplexColorNormal.origin = Origin.AddSnmpOrigin(printerinfo.DuplexColorNormal.origin, duplexColorNormalFull); }

                if (!string.IsNullOrEmpty(duplexMonoLarge))
                {
                    printerinfo.DuplexMonoLarge.value = api.GetOidNumber(duplexMonoLarge) * 2;
                    printerinfo.DuplexMonoLarge.origin = Origin.SetSnmpOrigin(duplexMonoLarge);
                }

                if (!string.IsNullOrEmpty(duplexColorLarge))
                {
                    printerinfo.DuplexColorLarge.value += api.GetOidNumber(duplexColorLarge) * 2;
                    printerinfo.DuplexColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.DuplexColorLarge.origin, duplexColorLarge);
                }

                if (!string.IsNullOrEmpty(duplexColorLargeBi))
                {
                    printerinfo.DuplexColorLarge.value += api.GetOidNumber(duplexColorLargeBi) * 2;
                    printerinfo.DuplexColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.DuplexColorLarge.origin, duplexColorLargeBi);
                }

                if (!string.IsNullOrEmpty(duplexColorLargeFull))
                {
                    printerinfo.DuplexColorLarge.value += api.GetOidNumber(duplexColorLargeFull) * 2;
                    printerinfo.DuplexColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.DuplexColorLarge.origin, duplexColorLargeFull);
                }

                // The same roll-up for machine totals; TotalLarge is only derived here when the
                // walked large-paper row gave 0.
                if (gotPrintGfmsmicrCount)
                {
                    if (printerinfo.SimplexNormal.value == 0) { printerinfo.SimplexNormal.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexColorNormal.value; printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("SimplexMonoNormal+SimplexColorNormal"); }
                    if (printerinfo.SimplexLarge.value == 0) { printerinfo.SimplexLarge.value = printerinfo.SimplexMonoLarge.value + printerinfo.SimplexColorLarge.value; printerinfo.SimplexLarge.origin = Origin.SetCalcOrigin("SimplexMonoLarge+SimplexColorLarge"); }
                    if (printerinfo.DuplexNormal.value == 0) { printerinfo.DuplexNormal.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexColorNormal.value; printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("DuplexMonoNormal+DuplexColorNormal"); }
                    if (printerinfo.DuplexLarge.value == 0) { printerinfo.DuplexLarge.value = printerinfo.DuplexMonoLarge.value + printerinfo.DuplexColorLarge.value; printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin("DuplexMonoLarge+DuplexColorLarge"); }
                    if (printerinfo.NormalMono.value == 0) { printerinfo.NormalMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.DuplexMonoNormal.value; printerinfo.NormalMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+DuplexMonoNormal"); }
                    if (printerinfo.NormalColor.value == 0) { printerinfo.NormalColor.value = printerinfo.SimplexColorNormal.value + printerinfo.DuplexColorNormal.value; printerinfo.NormalColor.origin = Origin.SetCalcOrigin("SimplexColorNormal+DuplexColorNormal"); }
                    if (printerinfo.LargeMono.value == 0) { printerinfo.LargeMono.value = printerinfo.SimplexMonoLarge.value + printerinfo.DuplexMonoLarge.value; printerinfo.LargeMono.origin = Origin.SetCalcOrigin("TotalLargeSimplexMono+TotalLargeDuplexMono"); }
                    if (printerinfo.LargeColor.value == 0) { printerinfo.LargeColor.value = printerinfo.SimplexColorLarge.value + printerinfo.DuplexColorLarge.value; printerinfo.LargeColor.origin = Origin.SetCalcOrigin("TotalLargeSimplexColor+TotalLargeDuplexColor"); }
                    if (printerinfo.TotalNormal.value == 0) { printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value; printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor"); }
                    if (printerinfo.TotalLarge.value == 0) { printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value; printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor"); }
                }

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters query", "Start"));
                // get ricoh tables
                string[] models9 = { "C250", "C252", "C260", "C261", "C262", "3710SF", "377SF" };
                // GetRicoh's counter page (type 0) is fetched for models containing SP plus a
                // models9 fragment, or any models10 fragment; it only fills TotalScan and TotalFax
                // while they are 0.
                string[] models10 = { "M 320" };

                if ((ModelMatcher.ModelContains(printerinfo, "SP") && ModelMatcher.ModelContains(printerinfo, models9)) || ModelMatcher.ModelContains(printerinfo, models10))
                {
                    GetRicoh(api, printerinfo, 0);
                }

                // The type 4 page parses the scanner-send counts and overwrites TotalScan whenever
                // the pattern matches.
                if (ModelMatcher.ModelContains(printerinfo, "MP 161"))
                {
                    GetRicoh(api, printerinfo, 4);
                }

                // The type 2 page estimates the black level from filled and empty box characters;
                // it acts only while Black is -1 or defaultValue.
                if( vendor.ToUpper().StartsWith("RFG") && printerinfo.PrinterModel.value.ToUpper().Contains("SP1210")) { GetRicoh(api, printerinfo, 2); }

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters", "End"));
            }

            // LargeSupport defaults to Yes when still empty and is then forced to No for models11.
            // In that case only the value changes, so the origin stays the one it had before.
            if (itaskLocal == Task.Meters || itaskLocal == Task.Full)
            {
                // LargeSupport
                if (string.IsNullOrEmpty(printerinfo.LargeSupport.value))
                {
                    printerinfo.LargeSupport.value = "Yes";
                    printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                }

                string[] models11 = { "M 320", "P 310" };
                if (ModelMatcher.ModelStartsWith(printerinfo, models11))
                {
                    printerinfo.LargeSupport.value = "No";
                }

                // An empty duplexCount falls back to a vendor default row, which is read only if
                // TotalDuplex is still 0.
                if (duplexCount.Length == 0) { duplexCount = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.70"; }

                if (printerinfo.TotalDuplex.value == 0)
                {
                    printerinfo.TotalDuplex.value = api.GetOidNumber(duplexCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(duplexCount);
                }

                // For this model prefix the print totals are copied from the engine, mono and
                // colour totals, replacing any values read or derived earlier.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P C3000".ToUpper()))
                {
                    printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");

                    printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");

                    printerinfo.TotalPrintColor.value = printerinfo.TotalColor.value;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("TotalColor");
                }

                // For this prefix the three duplex values are doubled when above 0 and
                // applyCalcArray is set. The null-conditional access makes a missing field count
                // as not above 0.
                if (ModelMatcher.ModelStartsWith(printerinfo, "Pro 8300"))
                {
                    if (printerinfo.TotalDuplex?.value > 0) { printerinfo.TotalDuplex.value = printerinfo.TotalDuplex.value * 2; }
                    if (printerinfo.DuplexMono?.value > 0) { printerinfo.DuplexMono.value = printerinfo.DuplexMono.value * 2; }
                    if (printerinfo.DuplexColor?.value > 0) { printerinfo.DuplexColor.value = printerinfo.DuplexColor.value * 2; }
                    printerinfo.applyCalcArray = true;
                }
            }

            if (itaskLocal == Task.Meters || itaskLocal == Task.Full)
            {
                // The device type is probed over SNMP only when DefineDeviceParameters left it
                // empty.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "DeviceType"));

                    string chainOid1 = "1.3.6.1.2.1.25.3.2.1";
                    string chainOid2 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";

                    printerinfo.DeviceType = api.GetDeviceType(chainOid1, chainOid2, printerinfo);

                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                }

            }

            // ColorSupport is only raised to Yes, never lowered: any colour toner above 0 on
            // Supply and Full tasks, or any TotalColor above 0, turns a No or empty value into
            // Yes, with a calc origin naming the reason.
            if (itaskLocal == Task.Meters || itaskLocal == Task.Supply || itaskLocal == Task.Full)
            {
                if (itaskLocal == Task.Supply || itaskLocal == Task.Full)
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

            // Second pass of derived totals, after GetRicoh and the model copies above may have
            // changed the inputs; each still fires only when its total is 0.
            if (itaskLocal == Task.Meters || itaskLocal == Task.Full)
            {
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

                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                }

                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                }
            }

            // A device typed Plt reads one extra vendor counter into PlotterSquareFeet, for any
            // task past the model check.
            if (printerinfo.DeviceType.value == "Plt")
            {
                string plotterOID = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.37";
                printerinfo.PlotterSquareFeet.value = api.GetOidNumber(plotterOID, 0, out snmpStatus);
            }

            // Parts collection for Parts and Full tasks: the api reads the supply columns first,
            // and for the listed models the main status page then sets any part still at -1.
            if (itaskLocal == Task.Parts || itaskLocal == Task.Full)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Parts", "Before"));
                string varbindBase = "1.3.6.1.2.1.43.11.1.1.6.1";
                string currentCapacityBase = "1.3.6.1.2.1.43.11.1.1.8.1";
                string maxCapacityBase = "1.3.6.1.2.1.43.11.1.1.9.1";
                api.GetPartsInformation(printerinfo, varbindBase, currentCapacityBase, maxCapacityBase);

                // Models containing SP and one of the listed C-series fragments fetch the main
                // page (type 1); the checks that follow may fetch it again for other prefixes.
                if (printerinfo.PrinterModel.value.ToUpper().Contains("SP"))
                {
                    if (printerinfo.PrinterModel.value.ToUpper().Contains("C250") ||
                        printerinfo.PrinterModel.value.ToUpper().Contains("C252") ||
                        printerinfo.PrinterModel.value.ToUpper().Contains("C260") ||
                        printerinfo.PrinterModel.value.ToUpper().Contains("C261") ||
                        printerinfo.PrinterModel.value.ToUpper().Contains("C262")
                        )
                    { GetRicoh(api, printerinfo, 1); }
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Aficio SP 3510".ToUpper()))
                {
                    GetRicoh(api, printerinfo, 1);
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 3710SF")
                    || printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 377SF"))
                {
                    GetRicoh(api, printerinfo, 1);
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("SP 310D"))
                {
                    GetRicoh(api, printerinfo, 1);
                }

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Parts", "After"));
            }

            // Vendor error tables are analysed after the alert text was collected, so their texts
            // are appended to it.
            if (itaskLocal == Task.Alert || itaskLocal == Task.Full)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", "Before"));

                AnalyzeRicohErrorCodes(api, printerinfo);

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", "After"));
            }

            if (itaskLocal == Task.Meters || itaskLocal == Task.Full)
            {
                // For devices without large-format support, every normal-size field still at 0 is
                // copied from the matching size-independent total; NormalPrint 0 with TotalPrint
                // 8200 becomes 8200.
                if (printerinfo.LargeSupport.value == "No")
                {
                    if (printerinfo.PrintNormalSimplexMono.value == 0) { printerinfo.PrintNormalSimplexMono.value = printerinfo.PrintSimplexMono.value; printerinfo.PrintNormalSimplexMono.origin = Origin.SetCalcOrigin("PrintSimplexMono"); }
                    if (printerinfo.PrintNormalSimplexColor.value == 0) { printerinfo.PrintNormalSimplexColor.value = printerinfo.PrintSimplexColor.value; printerinfo.PrintNormalSimplexColor.origin = Origin.SetCalcOrigin("PrintSimplexColor"); }
                    if (printerinfo.PrintSimplexNormal.value == 0) { printerinfo.PrintSimplexNormal.value = printerinfo.SimplexPrint.value; printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("SimplexPrint"); }
                    if (printerinfo.PrintNormalDuplexMono.value == 0) { printerinfo.PrintNormalDuplexMono.value = printerinfo.PrintDuplexMono.value; printerinfo.PrintNormalDuplexMono.origin = Origin.SetCalcOrigin("PrintDuplexMono"); }
                    if (printerinfo.PrintNormalDuplexColor.value == 0) { printerinfo.PrintNormalDuplexColor.value = printerinfo.PrintDuplexColor.value; printerinfo.PrintNormalDuplexColor.origin = Origin.SetCalcOrigin("PrintDuplexColor"); }
                    if (printerinfo.PrintDuplexNormal.value == 0) { printerinfo.PrintDuplexNormal.value = printerinfo.DuplexPrint.value; printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("DuplexPrint"); }
                    if (printerinfo.PrintMonoNormal.value == 0) { printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value; printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono"); }
                    if (printerinfo.PrintColorNormal.value == 0) { printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value; printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor"); }
                    if (printerinfo.NormalPrint.value == 0) { printerinfo.NormalPrint.value = printerinfo.TotalPrint.value; printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint"); }

                    if (printerinfo.CopyNormalSimplexMono.value == 0) { printerinfo.CopyNormalSimplexMono.value = printerinfo.CopySimplexMono.value; printerinfo.CopyNormalSimplexMono.origin = Origin.SetCalcOrigin("CopySimplexMono"); }
                    if (printerinfo.CopyNormalSimplexColor.value == 0) { printerinfo.CopyNormalSimplexColor.value = printerinfo.CopySimplexColor.value; printerinfo.CopyNormalSimplexColor.origin = Origin.SetCalcOrigin("CopySimplexColor"); }
                    if (printerinfo.CopySimplexNormal.value == 0) { printerinfo.CopySimplexNormal.value = printerinfo.SimplexCopy.value; printerinfo.CopySimplexNormal.origin = Origin.SetCalcOrigin("SimplexCopy"); }
                    if (printerinfo.CopyNormalDuplexMono.value == 0) { printerinfo.CopyNormalDuplexMono.value = printerinfo.CopyDuplexMono.value; printerinfo.CopyNormalDuplexMono.origin = Origin.SetCalcOrigin("CopyDuplexMono"); }
                    if (printerinfo.CopyNormalDuplexColor.value == 0) { printerinfo.CopyNormalDuplexColor.value = printerinfo.CopyDuplexColor.value; printerinfo.CopyNormalDuplexColor.origin = Origin.SetCalcOrigin("CopyDuplexColor"); }
                    if (printerinfo.CopyDuplexNormal.value == 0) { printerinfo.CopyDuplexNormal.value = printerinfo.DuplexCopy.value; printerinfo.CopyDuplexNormal.origin = Origin.SetCalcOrigin("DuplexCopy"); }
                    if (printerinfo.CopyMonoNormal.value == 0) { printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value; printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono"); }
                    if (printerinfo.CopyColorNormal.value == 0) { printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value; printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor"); }
                    if (printerinfo.NormalCopy.value == 0) { printerinfo.NormalCopy.value = printerinfo.TotalCopy.value; printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy"); }

                    if (printerinfo.SimplexMonoNormal.value == 0) { printerinfo.SimplexMonoNormal.value = printerinfo.SimplexMono.value; printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("SimplexMono"); }
                    if (printerinfo.SimplexColorNormal.value == 0) { printerinfo.SimplexColorNormal.value = printerinfo.SimplexColor.value; printerinfo.SimplexColorNormal.origin = Origin.SetCalcOrigin("SimplexColor"); }
                    if (printerinfo.SimplexNormal.value == 0) { printerinfo.SimplexNormal.value = printerinfo.TotalSimplex.value; printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex"); }
                    if (printerinfo.DuplexMonoNormal.value == 0) { printerinfo.DuplexMonoNormal.value = printerinfo.DuplexMono.value; printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("DuplexMono"); }
                    if (printerinfo.DuplexColorNormal.value == 0) { printerinfo.DuplexColorNormal.value = printerinfo.DuplexColor.value; printerinfo.DuplexColorNormal.origin = Origin.SetCalcOrigin("DuplexColor"); }
                    if (printerinfo.DuplexNormal.value == 0) { printerinfo.DuplexNormal.value = printerinfo.TotalDuplex.value; printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex"); }
                    if (printerinfo.NormalMono.value == 0) { printerinfo.NormalMono.value = printerinfo.TotalMono.value; printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono"); }
                    if (printerinfo.NormalColor.value == 0) { printerinfo.NormalColor.value = printerinfo.TotalColor.value; printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor"); }

                    // TotalNormal falls back to EngineCount as the last resort.
                    if (printerinfo.TotalNormal.value == 0) { printerinfo.TotalNormal.value = printerinfo.EngineCount.value; printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount"); }
                }

            }


            // XmlSupplies is written only when jsonSupplyRoot reports supplies; otherwise any
            // value printerinfo already held is left unchanged.
            if (itaskLocal == Task.Supply || itaskLocal == Task.Full)
            {
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (this.withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlSupplies))
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Supplies", printerinfo.XmlSupplies));
                }
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, "Parse End"));
        }

        /// <summary>
        /// Reads the four toner levels and adds supply items to jsonSupplyRoot. An exact-model
        /// shortcut may return early; otherwise level OIDs are chosen by matching supply
        /// descriptions, levels are read with retries and sentinel remapping, and web or percentage
        /// fallbacks cover levels still negative. ColorSupport may be raised to Yes along the way.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupply", "Start"));

            // The exact-model shortcut reads four rows of the 1.3.6.1.2.1.43.11.1.1.9.1 column and
            // accepts them only if every one exceeds defaultValue; if any does not, the general
            // path below runs.
            if (ModelMatcher.ModelEquals(printerinfo, "IM C4510"))
            {
                string blackOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                string cyanOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                string magentaOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                string yellowOid = "1.3.6.1.2.1.43.11.1.1.9.1.5";
                int mB = api.GetOidNumber(blackOid, printerinfo.defaultValue, out snmpStatus);
                int mC = api.GetOidNumber(cyanOid, printerinfo.defaultValue, out snmpStatus);
                int mY = api.GetOidNumber(yellowOid, printerinfo.defaultValue, out snmpStatus);
                int mM = api.GetOidNumber(magentaOid, printerinfo.defaultValue, out snmpStatus);
                // All four must pass together, so one unreadable colour sends the device down the
                // general path, which rereads every level.
                if (mB > printerinfo.defaultValue && mC > printerinfo.defaultValue && mM > printerinfo.defaultValue && mY > printerinfo.defaultValue)
                {
                    printerinfo.Black.value = mB;
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(blackOid);
                    printerinfo.Cyan.value = mC;
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(cyanOid);
                    printerinfo.Yellow.value = mY;
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(yellowOid);
                    printerinfo.Magenta.value = mM;
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(magentaOid); 

                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupply", "End"));

                    // Returning here also skips the keyword mapping at the end, so this call adds
                    // nothing to jsonSupplyRoot.
                    return;
                }
            }

            // Compaseve Suply Set 1
            string blackBaseOID = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.2.1";
            // The four vendor description rows are read to learn which colour sits in each slot.
            string cyanBaseOID = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.2.2";
            string magentaBaseOID = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.2.3";
            string yellowBaseOID = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.2.4";

            // Compasnemt Supply Set 2
            string blackBaseOID2 = "";
            string cyanBaseOID2 = "";
            string magentaBaseOID2 = "";
            string yellowBaseOID2 = "";

            // Level OIDs stay empty until a description below matches a colour.
            string supplyOID_Black = "";
            string supplyOID_Yellow = "";
            string supplyOID_Magenta = "";
            string supplyOID_Cyan = "";

            // Each colour first reads a description from the second set and falls back to the
            // first set only when that result is an empty string.
            string blackOID = api.GetOid(blackBaseOID2);
            if (blackOID == "") { blackOID = api.GetOid(blackBaseOID); }

            string cyanOID = api.GetOid(cyanBaseOID2);
            if (cyanOID == "") { cyanOID = api.GetOid(cyanBaseOID); }

            string magentaOID = api.GetOid(magentaBaseOID2);
            if (magentaOID == "") { magentaOID = api.GetOid(magentaBaseOID); }

            string yellowOID = api.GetOid(yellowBaseOID2);
            if (yellowOID == "") { yellowOID = api.GetOid(yellowBaseOID); }

            // Every description is tested against all four colour checks, so slot order does not
            // fix the colour: if slot 3's description passes CyanCheck, cyan reads level row .5.3.
            // Later slots overwrite earlier matches, and only slot 1 also treats a description
            // containing TONER as black.
            if (SupplyPart.BlackCheck(blackOID) || blackOID.ToUpper().Contains("TONER")) { supplyOID_Black = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1"; }
            if (SupplyPart.CyanCheck(blackOID)) { supplyOID_Cyan = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1"; }
            if (SupplyPart.MagentaCheck(blackOID)) { supplyOID_Magenta = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1"; }
            if (SupplyPart.YellowCheck(blackOID)) { supplyOID_Yellow = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1"; }

            if (SupplyPart.BlackCheck(cyanOID)) { supplyOID_Black = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2"; }
            if (SupplyPart.CyanCheck(cyanOID)) { supplyOID_Cyan = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2"; }
            if (SupplyPart.MagentaCheck(cyanOID)) { supplyOID_Magenta = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2"; }
            if (SupplyPart.YellowCheck(cyanOID)) { supplyOID_Yellow = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.2"; }

            if (SupplyPart.BlackCheck(magentaOID)) { supplyOID_Black = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3"; }
            if (SupplyPart.CyanCheck(magentaOID)) { supplyOID_Cyan = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3"; }
            if (SupplyPart.MagentaCheck(magentaOID)) { supplyOID_Magenta = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3"; }
            if (SupplyPart.YellowCheck(magentaOID)) { supplyOID_Yellow = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.3"; }

            if (SupplyPart.BlackCheck(yellowOID)) { supplyOID_Black = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4"; }
            if (SupplyPart.CyanCheck(yellowOID)) { supplyOID_Cyan = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4"; }
            if (SupplyPart.MagentaCheck(yellowOID)) { supplyOID_Magenta = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4"; }
            if (SupplyPart.YellowCheck(yellowOID)) { supplyOID_Yellow = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.4"; }

            // For this model the four level OIDs are fixed to rows of the
            // 1.3.6.1.2.1.43.11.1.1.9.1 column, replacing whatever the descriptions chose.
            string[] models = { "P C311w" };
            if (ModelMatcher.ModelContains(printerinfo, models))
            {
                supplyOID_Black = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                supplyOID_Yellow = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                supplyOID_Magenta = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                supplyOID_Cyan = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            // Finding any colour level OID counts as proof of colour; ColorSupport only moves from
            // No or empty to Yes.
            if (supplyOID_Yellow != "" || supplyOID_Magenta != "" || supplyOID_Cyan != "")
            {
                if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport.value = "Yes";
                    printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                }
            }

            // If no description matched black, two more vendor description rows are tried; then a
            // model containing the listed fragment switches black to a standard level row
            // regardless of the descriptions.
            if (String.IsNullOrEmpty(supplyOID_Black))
            {
                blackOID = api.GetOid("1.3.6.1.4.1.367.3.2.1.2.24.1.1.2.1");
                if (blackOID == "") { blackOID = api.GetOid("1.3.6.1.4.1.367.3.2.1.2.24.1.1.3.1"); }
                if (SupplyPart.BlackCheck(blackOID)) { supplyOID_Black = "1.3.6.1.4.1.367.3.2.1.2.24.1.1.5.1"; }

                if (ModelMatcher.ModelContains(printerinfo, "SP 230"))
                {
                    supplyOID_Black = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            /////////////////////////////////////////////

            printerinfo.Black.value = api.GetOidNumber(supplyOID_Black, printerinfo.defaultValue, out snmpStatus);
            // The origin is set from the chosen OID before the value is checked, so it records
            // where the read was attempted even when the value is later remapped.
            printerinfo.Black.origin = Origin.SetSnmpOrigin(supplyOID_Black);

            // A reading of 0, 100 or defaultValue triggers one identical retry, and whatever the
            // retry returns is kept.
            if (printerinfo.Black.value == 0 || printerinfo.Black.value == 100 || printerinfo.Black.value == printerinfo.defaultValue)
            {
                printerinfo.Black.value = api.GetOidNumber(supplyOID_Black, printerinfo.defaultValue, out snmpStatus);
            }

            // Negative sentinel readings are remapped: -100 becomes 5, -3 becomes 100 and -2
            // becomes defaultValue. Any other negative value stays and can trigger the web
            // fallback below.
            if (printerinfo.Black.value == -100) { printerinfo.Black.value = 5; }
            if (printerinfo.Black.value == -3) { printerinfo.Black.value = 100; }
            if (printerinfo.Black.value == -2) { printerinfo.Black.value = printerinfo.defaultValue; }

            // Yellow, magenta and cyan repeat the black sequence exactly: read, one retry on 0,
            // 100 or defaultValue, then the same sentinel remapping.
            printerinfo.Yellow.value = api.GetOidNumber(supplyOID_Yellow, printerinfo.defaultValue, out snmpStatus);
            printerinfo.Yellow.origin = Origin.SetSnmpOrigin(supplyOID_Yellow);

            if (printerinfo.Yellow.value == 0 || printerinfo.Yellow.value == 100 || printerinfo.Yellow.value == printerinfo.defaultValue)
            {
                printerinfo.Yellow.value = api.GetOidNumber(supplyOID_Yellow, printerinfo.defaultValue, out snmpStatus);
            }

            if (printerinfo.Yellow.value == -100) { printerinfo.Yellow.value = 5; }
            if (printerinfo.Yellow.value == -3) { printerinfo.Yellow.value = 100; }
            if (printerinfo.Yellow.value == -2) { printerinfo.Yellow.value = printerinfo.defaultValue; }

            printerinfo.Magenta.value = api.GetOidNumber(supplyOID_Magenta, printerinfo.defaultValue, out snmpStatus);
            printerinfo.Magenta.origin = Origin.SetSnmpOrigin(supplyOID_Magenta);

            if (printerinfo.Magenta.value == 0 || printerinfo.Magenta.value == 100 || printerinfo.Magenta.value == printerinfo.defaultValue)
            {
                printerinfo.Magenta.value = api.GetOidNumber(supplyOID_Magenta, printerinfo.defaultValue, out snmpStatus);
            }

            if (printerinfo.Magenta.value == -100) { printerinfo.Magenta.value = 5; }
            if (printerinfo.Magenta.value == -3) { printerinfo.Magenta.value = 100; }
            if (printerinfo.Magenta.value == -2) { printerinfo.Magenta.value = printerinfo.defaultValue; }

            printerinfo.Cyan.value = api.GetOidNumber(supplyOID_Cyan, printerinfo.defaultValue, out snmpStatus);
            printerinfo.Cyan.origin = Origin.SetSnmpOrigin(supplyOID_Cyan);

            if (printerinfo.Cyan.value == 0 || printerinfo.Cyan.value == 100 || printerinfo.Cyan.value == printerinfo.defaultValue)
            {
                printerinfo.Cyan.value = api.GetOidNumber(supplyOID_Cyan, printerinfo.defaultValue, out snmpStatus);
            }

            if (printerinfo.Cyan.value == -100) { printerinfo.Cyan.value = 5; }
            if (printerinfo.Cyan.value == -3) { printerinfo.Cyan.value = 100; }
            if (printerinfo.Cyan.value == -2) { printerinfo.Cyan.value = printerinfo.defaultValue; }

            // The web page fallback (type 3) runs when black is still negative, or when any colour
            // is negative on a device marked colour-capable; it only fills levels that are still
            // below 0.
            if ((printerinfo.Black.value < 0) || ((printerinfo.Yellow.value < 0 || printerinfo.Magenta.value < 0 || printerinfo.Cyan.value < 0) && printerinfo.ColorSupport.value == "Yes"))
            {
                GetRicoh(api, printerinfo, 3); // Ricoh Cgi Supply
            }

            // For models containing either fragment, a black level still negative is recomputed
            // from maximum and current values through GetSupplyLevelRicoh.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("MP 2501") || printerinfo.PrinterModel.value.ToUpper().Contains("SP 230"))
            {
                if ((printerinfo.Black.value < 0))
                {
                    string curoid, maxoid = string.Empty;

                    maxoid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    curoid = "1.3.6.1.2.1.43.11.1.1.9.1.1";

                    // The black toner type makes GetSupplyLevelRicoh record its raw values through
                    // the black setter of jsonSupplyRoot.
                    printerinfo.Black.value = GetSupplyLevelRicoh(api, maxoid, curoid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");

                    if (printerinfo.Black.value >= 0)
                    {
                        // The origin is updated only when the computed level is 0 or more, so a
                        // failed computation keeps the earlier origin.
                        printerinfo.Black.origin = Origin.SetSnmpOrigin(curoid + "/" + maxoid);
                    }
                }
            }

            // Keyword matching over three columns under 1.3.6.1.2.1.43.11.1.1 produces supply
            // items; the eight null arguments are passed through unchanged.
            var supplied = new SuppliesParser(this.TTrace, api);
            var items = supplied.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8",
                "1.3.6.1.2.1.43.11.1.1.9",                
                null, null, null, null, null, null, null, null);

            // The mapper writes the matched items into the shared jsonSupplyRoot, which Parse
            // serializes near its end.
            var mapper = new SuppliesMapper();
            mapper.MapToJsonSupply(items, jsonSupplyRoot);

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupply", "End"));
        }

        /// <summary>
        /// Computes level as 100 * current / max in integer arithmetic; current 1500 of max 6000
        /// gives 25. Each read is retried once when it equals defaultValue. NotResponding returns
        /// defaultValue at once, and a max of 0 or less or a negative current or level also gives
        /// defaultValue. A level of exactly 100 triggers a full re-read, and raw values reach
        /// jsonSupplyRoot only when max exceeds 100.
        /// </summary>
        private int GetSupplyLevelRicoh(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
            {
            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupplyLevelRicoh", "Start"));

            snmpStatus = SnmpStatus.None;
            int level = defaultValue;
            int max = 0;
            int current = 0;
            snmpStatus = SnmpStatus.None;
            // The maximum is read first, because a non-positive maximum means no level can be
            // computed and current is then never read.
            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);

            if (max == defaultValue)
            {
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }

            // A non-responding device ends the method before any division, returning defaultValue.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupplyLevelRicoh", "End 1"));
                return level;
            }

            if (max > 0)
            {
                current = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

                if (current == defaultValue)
                {
                    current = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }

                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupplyLevelRicoh", "End 2"));
                    return level;
                }

                // Integer division truncates: current 999 of max 1000 gives 99, not 99.9.
                level = (100 * current) / max;

                // A negative current or result means the device gave no usable reading, so
                // defaultValue is returned instead.
                if (level < 0 || current < 0)
                {
                    level = defaultValue;
                }
                else
                {
                    // Raw triples are recorded only when max exceeds 100, so a maximum of 100 or
                    // less adds nothing to the JSON; the tonerType string selects one of four
                    // setters, and any other text selects none.
                    if (max > 100)
                    {
                        if (tonerType == "black") { jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                        if (tonerType == "cyan") { jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                        if (tonerType == "magenta") { jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                        if (tonerType == "yellow") { jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                    }
                }

                ////////////////////////////////////////////////////////////////////////////////
                if ( level == 100)
                {
                    // A level of exactly 100 is re-read once, maximum and current both, and
                    // recomputed the same way; a maximum of 0 or less on this second read gives
                    // defaultValue.
                    max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (max == defaultValue)
                    {
                        max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }

                    if (max > 0)
                    {
                        current = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

                        if (current == defaultValue)
                        {
                            current = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }

                        level = (100 * current) / max;

                        if (level < 0 || current < 0)
                        {
                            level = defaultValue;
                        }
                        else
                        {
                            if (max > 100)
                            {
                                if (tonerType == "black") { jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                                if (tonerType == "cyan") { jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                                if (tonerType == "magenta") { jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
                                if (tonerType == "yellow") { jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), current.ToString(), level.ToString()); }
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

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetSupplyLevelRicoh", "End"));

            return level;
        }

        /// <summary>
        /// Walks four vendor error tables in turn. Each call names a column whose rows locate
        /// entries and two parallel columns holding the code and its text; every result is appended
        /// to printerinfo.Alert.
        /// </summary>
        private void AnalyzeRicohErrorCodes(IApi api, AuditInfo printerinfo)
        {

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", "Before"));
            // The calls share printerinfo.Alert, so a code already appended by an earlier table
            // counts as present when a later table checks for it.
            AnalyzeRicohErrorCodes(api, printerinfo, "1.3.6.1.4.1.367.3.2.1.2.16.30.2.1.2.5", "1.3.6.1.4.1.367.3.2.1.2.16.30.2.1.6.5", "1.3.6.1.4.1.367.3.2.1.2.16.30.2.1.8.5");
            AnalyzeRicohErrorCodes(api, printerinfo, "1.3.6.1.4.1.367.3.2.1.2.21.4.2.1.2.1", "1.3.6.1.4.1.367.3.2.1.2.21.4.2.1.6.1", "1.3.6.1.4.1.367.3.2.1.2.21.4.2.1.8.1");
            AnalyzeRicohErrorCodes(api, printerinfo, "1.3.6.1.4.1.367.3.2.1.2.22.4.2.1.2.4", "1.3.6.1.4.1.367.3.2.1.2.22.4.2.1.6.4", "1.3.6.1.4.1.367.3.2.1.2.22.4.2.1.8.4");
            AnalyzeRicohErrorCodes(api, printerinfo, "1.3.6.1.4.1.367.3.2.1.2.23.4.2.1.2.3", "1.3.6.1.4.1.367.3.2.1.2.23.4.2.1.6.3", "1.3.6.1.4.1.367.3.2.1.2.23.4.2.1.8.3");

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", "After"));
        }

        /// <summary>
        /// Walks searchOID with GetNext. For each row, the row OID is rewritten into the code and
        /// text columns by prefix replacement, so searchOID followed by .7 becomes replaceOid1
        /// followed by .7. Text is appended only when the code is non-empty and not already present
        /// in Alert as {code} or (code).
        /// </summary>
        private void AnalyzeRicohErrorCodes(IApi api, AuditInfo printerinfo, string searchOID, string replaceOid1, string replaceOid2)
        {

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", "Start"));

            string summaryErrorCode = "";
            string summaryErrorCode1 = "";
            string summaryErrorCode2 = "";
            string tempAlert = "";

            try
            {
                IpAddress ip = new IpAddress(printerinfo.Ip);

                // The target uses the api's port, timeout and retries, as in the meter walk.
                UdpTarget target = new UdpTarget((IPAddress)ip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                Oid rootOid = new Oid(searchOID);
                // The cursor is cloned so that rootOid stays fixed for the IsRootOf test.
                Oid wlkOid = (Oid)rootOid.Clone();

                Pdu pdu = new Pdu(PduType.GetNext);
                while (wlkOid != null)
                {

                    // The request id is bumped once it is non-zero, exactly as in the meter walk.
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }
                    /* Clear Vb's  */
                    pdu.VbList.Clear();
                    /* Add one object to the VB list. */
                    pdu.VbList.Add(wlkOid);

                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", wlkOid.ToString()));

                    SnmpPacket result = (SnmpPacket)api.Request(target, pdu);

                    // The walk stops on no reply, an agent error, a reply without exactly one
                    // varbind, or a no-such or end-of-view marker.
                    if (result == null)
                    {
                        wlkOid = null;
                        break;
                    }
                    // ErrorStatus other then 0 is an error returned by 
                    // the Agent - see SnmpConstants for error definitions
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        // agent reported an error with the request
                        wlkOid = null;
                        break;
                    }
                    if (result.Pdu.VbList.Count != 1)
                    {
                        wlkOid = null;
                        break;
                    }

                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) || result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) || result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        wlkOid = null;
                        break;
                    }

                    foreach (Vb v in result.Pdu.VbList)
                    {
                        // Only rows under searchOID are processed; the first row outside it ends
                        // the walk.
                        if (rootOid.IsRootOf(v.Oid))
                        {
                            try
                            {
                                summaryErrorCode = "";
                                summaryErrorCode1 = "";
                                summaryErrorCode2 = "";
                                tempAlert = "";

                                // Each row's temporary values are reset first, so nothing from the
                                // previous row leaks into this one.
                                summaryErrorCode = v.Oid.ToString().Replace(searchOID, replaceOid1);
                                summaryErrorCode1 = api.GetOid(summaryErrorCode);
                                // The duplicate check looks for the code wrapped in braces or
                                // parentheses anywhere in the Alert text gathered so far.
                                if (!string.IsNullOrEmpty(summaryErrorCode1) && !printerinfo.Alert.value.Contains("{" + summaryErrorCode1 + "}") && !printerinfo.Alert.value.Contains("(" + summaryErrorCode1 + ")"))
                                {
                                    summaryErrorCode = v.Oid.ToString().Replace(searchOID, replaceOid2);
                                    summaryErrorCode2 = api.GetOid(summaryErrorCode);
                                    if (!string.IsNullOrEmpty(summaryErrorCode2))
                                    {
                                        string frontPanelLanguage = getFrontPanelLanguage(api);

                                        // On a panel that reports ja, the text is re-read as raw
                                        // hex and decoded with the panel charset from
                                        // LanguageHelper, replacing the string GetOid returned.
                                        if (frontPanelLanguage == "ja")
                                        {
                                            byte[] bytes = Functions.HexStringToByteArray(api.GetOidHexString(summaryErrorCode), true);
                                            summaryErrorCode2 = Functions.ByteArrayToStringWithSpecificEncoding(bytes, languageHelper.getPanelCharset(api, frontPanelLanguage));
                                        }

                                        // Appended with a space-dash-space separator unless Alert
                                        // is empty; A followed by B gives A - B. Only the text is
                                        // appended, not the code.
                                        printerinfo.Alert.value += (printerinfo.Alert.value.Length == 0 ? "" : " - ") + summaryErrorCode2;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // The cursor advances even when the row's reads threw, so one bad row
                            // does not stop the walk.
                            wlkOid = v.Oid;
                        }
                        else
                        {
                            // we have finished the walk so set OID to null to break out of
                            // outer while loop
                            wlkOid = null;
                        }
                    } // end foreach
                } // end outter while

                target.Close();

            }
            catch (Exception e)
            {
                // Any failure outside the row handling is traced and swallowed; texts appended
                // before it stay in Alert.
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", e.Message));
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "AnalyzeRicohErrorCodes", "End"));
        }

        /// <summary>
        /// Fetches one device web page chosen by typePage, strips its markup, and fills printerinfo
        /// fields that the SNMP reads left unset, marking each with an HTML origin that names the
        /// page path. Types 0 to 4 select the counter, main, printer configuration, top and
        /// unification counter pages. Every failure, including parse errors, is caught and only
        /// traced.
        /// </summary>
        private void GetRicoh(IApi api, AuditInfo auditinfo, int typePage = 0)
        {

            try
            {
                string s1, s3 = string.Empty;
                string lang = string.Empty;

                // Only these five values map to a page path; any other typePage leaves the path
                // empty.
                switch (typePage)
                {
                    case 0: // counter
                        lang = "/counter.asp?Lang=en-us";
                        break;
                    case 1: // main
                        lang = "/main.asp?Lang=en-us";
                        break;
                    case 2: // printer/configu.html
                        lang = "/printer/configu.html";
                        break;
                    case 3:
                        lang = "/web/guest/en/websys/webArch/topPage.cgi";
                        break;
                    case 4: // MP 161
                        lang = "/web/guest/en/websys/status/getUnificationCounter.cgi";
                        break;
                }


                // An unknown typePage returns here, before any trace or HTTP request.
                if (String.IsNullOrEmpty(lang)) { return; }

                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetRicoh", "Start"));

                // get root webpage
                
                s1 = api.GetHTTPURI("", lang, 65001);

                // With tracing on, the raw page is saved under pathLogFiles with the device IP and
                // a timestamp in the file name; a null page is saved as an empty file.
                if (this.withFullTrace)
                    System.IO.File.WriteAllText(pathLogFiles + "\\Ricoh-" + auditinfo.Ip.ToString() + "-HTTP-GetRicoh-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", s1 == null ? "" : s1);

                // A null page means there is nothing to parse, so the method returns after tracing
                // the end marker.
                if (s1 == null)
                {
                    if (this.withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetRicoh", "End"));
                    return;
                }
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetRicoh", Environment.NewLine + s1));

                // The stripped text is used for the tab-separated pages; types 3 and 4 parse the
                // raw HTML in s1 instead, because they look for attributes and tags.
                s3 = api.StripHTML(s1);

                ////////////////////////////// Aficio counter page

                if (typePage == 0)
                {
                    // Splitting from Scanner on tabs puts the label at index 0 and the first count
                    // at index 2, so only the first count after the label is used, not the later
                    // colour count.
                    if (auditinfo.TotalScan.value == 0 && s3.Contains("Scanner"))
                    {
                        // 00:Scanner	[Black &amp; White]	50343656	[Color]	408	[]	
                        string tempstr1 = s3.Substring(s3.IndexOf("Scanner"));
                        // At least three fields are required before index 2 is read; a non-numeric
                        // field makes Int32.Parse throw, and the inner catch leaves TotalScan as
                        // it was.
                        string[] tempArray = tempstr1.Split('\t');
                        if (tempArray.Length >= 3)
                        {
                            try
                            {
                                auditinfo.TotalScan.value = Int32.Parse(tempArray[2]);
                                auditinfo.TotalScan.origin = Origin.SetHtmlOrigin(lang);
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The fax count sits right after the label at index 1; requiring a tab after
                    // Fax skips labels that merely begin with Fax.
                    if (auditinfo.TotalFax.value == 0 && s3.Contains("Fax\t"))
                    {
                        string tempstr1 = s3.Substring(s3.IndexOf("Fax\t"));
                        string[] tempArray = tempstr1.Split('\t');
                        if (tempArray.Length >= 2)
                        {
                            try
                            {
                                auditinfo.TotalFax.value = Int32.Parse(tempArray[1]);
                                auditinfo.TotalFax.origin = Origin.SetHtmlOrigin(lang);
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                ////////////////////////////// Product details Part 1

                if (typePage == 1)
                {
                    // The status text of the current part is reused from one block to the next;
                    // each block assigns it before reading.
                    string tempstravn = "";

                    // Each part is updated only while its value is still -1. The fifth tab field
                    // is compared to Status OK without regard to case, giving 100 on a match and 5
                    // for any other text.
                    if (auditinfo.PartWastBlack.value == -1 && s3.Contains("Waste Toner Bottle"))
                    {
                        // 00:Waste Toner Bottle	4.3.7.2	[Cartridge/Tray]	Document Server 1	Status OK	 	
                        string tempstr1 = s3.Substring(s3.IndexOf("Waste Toner Bottle"));
                        string[] tempArray = tempstr1.Split('\t');
                        if (tempArray.Length >= 5)
                        {
                            try
                            {
                                tempstravn = tempArray[4].Trim();
                                if (tempstravn.ToUpper() == "Status OK".ToUpper())
                                {
                                    auditinfo.PartWastBlack.value = 100;
                                    auditinfo.PartWastBlack.origin = Origin.SetHtmlOrigin(lang);
                                }
                                else
                                {
                                    auditinfo.PartWastBlack.value = 5;
                                    auditinfo.PartWastBlack.origin = Origin.SetHtmlOrigin(lang);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The same fifth-field rule as the waste bottle applies to the transfer unit.
                    if (auditinfo.PartTransferKit.value == -1 && s3.Contains("Intermediate Transfer Unit"))
                    {
                        // 00:Intermediate Transfer Unit	21.1.2.8	[Peripherals]	Intermediate Transfer Unit	Machine health is OK.		
                        string tempstr1 = s3.Substring(s3.IndexOf("Intermediate Transfer Unit"));
                        string[] tempArray = tempstr1.Split('\t');
                        if (tempArray.Length >= 5)
                        {
                            try
                            {
                                tempstravn = tempArray[4].Trim();
                                if (tempstravn.ToUpper() == "Status OK".ToUpper())
                                {
                                    auditinfo.PartTransferKit.value = 100;
                                    auditinfo.PartTransferKit.origin = Origin.SetHtmlOrigin(lang);
                                }
                                else
                                {
                                    auditinfo.PartTransferKit.value = 5;
                                    auditinfo.PartTransferKit.origin = Origin.SetHtmlOrigin(lang);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The same rule again for the fusing unit, keyed on its first occurrence in
                    // the stripped text.
                    if (auditinfo.PartFuserKit.value == -1 && s3.Contains("Fusing Unit"))
                    {
                        // 00:Fusing Unit	3.5.1.2	[Peripherals]	Fusing Unit	Machine health is OK.		
                        string tempstr1 = s3.Substring(s3.IndexOf("Fusing Unit"));
                        string[] tempArray = tempstr1.Split('\t');
                        if (tempArray.Length >= 5)
                        {
                            try
                            {
                                tempstravn = tempArray[4].Trim();
                                if (tempstravn.ToUpper() == "Status OK".ToUpper())
                                {
                                    auditinfo.PartFuserKit.value = 100;
                                    auditinfo.PartFuserKit.origin = Origin.SetHtmlOrigin(lang);
                                }
                                else
                                {
                                    auditinfo.PartFuserKit.value = 5;
                                    auditinfo.PartFuserKit.origin = Origin.SetHtmlOrigin(lang);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The same rule for the transfer roller.
                    if (auditinfo.PartTransfertRoller.value == -1 && s3.Contains("Transfer Roller"))
                    {
                        // 00:Transfer Roller	4.1.2.8	[Peripherals]	Transfer Roller	Machine health is OK.		
                        string tempstr1 = s3.Substring(s3.IndexOf("Transfer Roller"));
                        string[] tempArray = tempstr1.Split('\t');
                        if (tempArray.Length >= 5)
                        {
                            try
                            {
                                tempstravn = tempArray[4].Trim();
                                if (tempstravn.ToUpper() == "Status OK".ToUpper())
                                {
                                    auditinfo.PartTransfertRoller.value = 100;
                                    auditinfo.PartTransfertRoller.origin = Origin.SetHtmlOrigin(lang);
                                }
                                else
                                {
                                    auditinfo.PartTransfertRoller.value = 5;
                                    auditinfo.PartTransfertRoller.origin = Origin.SetHtmlOrigin(lang);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                }

                ////////////////////////////// Product details Part 2

                if (typePage == 2)
                {
                    // Black is estimated only while it is -1 or defaultValue; a level already read
                    // over SNMP is never replaced from this page.
                    if (auditinfo.Black.value == -1 || auditinfo.Black.value == auditinfo.defaultValue)
                    {
                        if (s3.Contains("*Toner"))
                        {

                            string tempstr1 = s3.Substring(s3.IndexOf("*Toner"));
                            // Each Substring drops everything up to and including the next
                            // carriage return, so the two lines skip past the *Toner marker line
                            // and the one after it.
                            if (tempstr1.Contains("\r")) { tempstr1 = tempstr1.Substring(tempstr1.IndexOf('\r') + 1); }
                            if (tempstr1.Contains("\r")) { tempstr1 = tempstr1.Substring(tempstr1.IndexOf('\r') + 1); }

                            string[] tempArray = tempstr1.Split('\t');
                            // The gauge is expected in the second tab field of the remaining text.
                            if (tempArray.Length >= 2)
                            {
                                // ✗ 0x2717 □ 25a1 /  25a0

                                int blanks = GetNumberOccurence(tempArray[1], @"&#x25a1");
                                int fulls = GetNumberOccurence(tempArray[1], @"&#x25a0");
                                // Only a total of exactly 10 boxes is trusted, at 10 per full box;
                                // 7 full and 3 empty give 70, while any other box count leaves
                                // Black unchanged.
                                if (blanks + fulls == 10 )
                                {
                                    auditinfo.Black.value = fulls * 10;
                                    auditinfo.Black.origin = Origin.SetHtmlOrigin(lang);
                                }
                            }
                        }
                    }
                }

                ////////////////////////////// Toner levels

                if (typePage == 3)
                {
                    // Bar layout: for the first four bars in page order, mapped to black, cyan,
                    // magenta and yellow, the first attribute value after width is parsed and
                    // divided by 1.6 with truncation, so 160 gives 100 and 80 gives 50. A colour
                    // is set only while its level is below 0 and the parsed value is above 0.
                    if (s1.Contains("class=\"bar\""))
                    {

                        for (int i = 0; i < 4; i++)
                        {
                            // Each pass cuts s1 at the next bar and then at its width attribute,
                            // so the following pass finds the next bar on the page.
                            s1 = s1.Substring(s1.IndexOf("class=\"bar\""));
                            if (s1.Length > 0)
                            {
                                s1 = s1.Substring(s1.IndexOf("width"));
                                if (s1.Length > 0)
                                {
                                    s3 = s1;
                                    // Group 2 captures a quoted value after =; an unquoted match
                                    // leaves group 2 empty, Int32.Parse then throws, and the inner
                                    // catch skips that colour.
                                    var regex = new Regex(@"=(?:(['""])(.*?)\1|.*)");
                                    foreach (Match m in regex.Matches(s3))
                                    {
                                        switch (i)
                                        {
                                            case 0:
                                                // Only a level still below 0 is replaced, so web
                                                // values never override a reading GetSupply already
                                                // made.
                                                if (auditinfo.Black.value < 0)
                                                {
                                                    try
                                                    {
                                                        if (Int32.Parse(m.Groups[2].Value) > 0)
                                                        {
                                                            auditinfo.Black.value = (int)(Int32.Parse(m.Groups[2].Value) / 1.6);
                                                            auditinfo.Black.origin = Origin.SetHtmlOrigin(lang);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                break;
                                            case 1:
                                                if (auditinfo.Cyan.value < 0)
                                                {
                                                    try
                                                    {
                                                        if (Int32.Parse(m.Groups[2].Value) > 0)
                                                        {
                                                            auditinfo.Cyan.value = (int)(Int32.Parse(m.Groups[2].Value) / 1.6);
                                                            auditinfo.Cyan.origin = Origin.SetHtmlOrigin(lang);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                break;
                                            case 2:
                                                if (auditinfo.Magenta.value < 0)
                                                {
                                                    try
                                                    {
                                                        if (Int32.Parse(m.Groups[2].Value) > 0)
                                                        {
                                                            auditinfo.Magenta.value = (int)(Int32.Parse(m.Groups[2].Value) / 1.6);
                                                            auditinfo.Magenta.origin = Origin.SetHtmlOrigin(lang);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                break;
                                            case 3:
                                                if (auditinfo.Yellow.value < 0)
                                                {
                                                    try
                                                    {
                                                        if (Int32.Parse(m.Groups[2].Value) > 0)
                                                        {
                                                            auditinfo.Yellow.value = (int)(Int32.Parse(m.Groups[2].Value) / 1.6);
                                                            auditinfo.Yellow.origin = Origin.SetHtmlOrigin(lang);
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                break;
                                        }
                                        // The break leaves the match loop, so only the first regex
                                        // match in each bar is used.
                                        break;
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Icon fallback: each toner image occurrence counts for 20, so three black
                        // icons give 60. It runs only when at least one of the five icon names
                        // appears, and colours are set only on colour-capable devices.
                        int numBlack = GetNumberOccurence(s1, "deviceStTonerB.gif");
                        int numCyan = GetNumberOccurence(s1, "deviceStTonerC.gif");
                        int numMagenta = GetNumberOccurence(s1, "deviceStTonerM.gif");
                        int numYellow = GetNumberOccurence(s1, "deviceStTonerY.gif");
                        int numUnknown = GetNumberOccurence(s1, "deviceStTonerU.gif");
                        if (numBlack != 0 || numCyan != 0 || numMagenta != 0 || numYellow != 0 || numUnknown != 0)
                        {
                            if (auditinfo.Black.value < 0)
                            {
                                auditinfo.Black.value = numBlack * 20;
                                auditinfo.Black.origin = Origin.SetHtmlOrigin(lang);
                            }
                            if (auditinfo.Cyan.value < 0 && auditinfo.ColorSupport.value == "Yes")
                            {
                                auditinfo.Cyan.value = numCyan * 20;
                                auditinfo.Cyan.origin = Origin.SetHtmlOrigin(lang);
                            }
                            if (auditinfo.Magenta.value < 0 && auditinfo.ColorSupport.value == "Yes")
                            {
                                auditinfo.Magenta.value = numMagenta * 20;
                                auditinfo.Magenta.origin = Origin.SetHtmlOrigin(lang);
                            }
                            if (auditinfo.Yellow.value < 0 && auditinfo.ColorSupport.value == "Yes")
                            {
                                auditinfo.Yellow.value = numYellow * 20;
                                auditinfo.Yellow.origin = Origin.SetHtmlOrigin(lang);
                            }
                        }
                    }
                }

                ////////////////////////////// Meters

                if (typePage == 4)
                {
                    if (!String.IsNullOrEmpty(s1))
                    {
                        // Captures the black-and-white scanner-send count and, when present, the
                        // colour count, adding both: 1200 and 300 give 1500. The greedy .* takes
                        // the last matching cells after the label, and without Singleline the
                        // whole match must lie on one line of the page.
                        string pattern = ">Scanner Send<.*>Black &amp; White<\\/td><td nowrap>:<\\/td><td nowrap>(\\d*)(?:.*>Color<\\/td><td nowrap>:<\\/td><td nowrap>(\\d*))?";
                        Match match = Regex.Match(s1, pattern);
                        // Group 1 must have matched before parsing; the optional group 2 is added
                        // only when it matched too.
                        if (match.Success && match.Groups.Count > 1 && match.Groups[1].Success)
                        {
                            auditinfo.TotalScan.value = Int32.Parse(match.Groups[1].Value);

                            if (match.Groups.Count > 2 && match.Groups[2].Success)
                            {
                                auditinfo.TotalScan.value += Int32.Parse(match.Groups[2].Value);
                            }
                            auditinfo.TotalScan.origin = Origin.SetHtmlOrigin(lang);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                if (this.withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetRicoh", e.Message));
            }

            if (this.withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetRicoh", "End"));
            return;
        }

        /// <summary>
        /// Counts non-overlapping occurrences by restarting each search just past the previous hit;
        /// searching aa in aaaa finds 2, not 3. string.IndexOf with a string argument uses
        /// culture-sensitive comparison.
        /// </summary>
        private int GetNumberOccurence(string sString, string sWord)
        {
            // count number of occerances
            int occurance = 0;
            int iPosi = 0;

            iPosi = sString.IndexOf(sWord);
            // The loop ends when IndexOf returns -1, so a word that never occurs gives 0.
            for (; iPosi != -1; iPosi = sString.IndexOf(sWord, iPosi + sWord.Length))
            {
                occurance += 1;
            }
            return occurance;
        }

        /// <summary>
        /// Returns the cached language when one was stored. Otherwise it reads the panel language
        /// over SNMP and caches and returns it only when it is ja; any other reply returns null and
        /// is not cached, so each later call queries the device again.
        /// </summary>
        private string getFrontPanelLanguage(IApi api)
        {
            if (this.frontPanelLanguage != "nolanguage")
            {
                return this.frontPanelLanguage;
            }
            else
            {
                string languageOS = "1.3.6.1.4.1.367.3.2.1.1.1.8.0";
                string str_panelLanguage = api.GetOid(languageOS);

                if (str_panelLanguage == "ja")
                {
                    this.frontPanelLanguage = "ja";
                    return str_panelLanguage;
                }
            }
            // Reached for every language other than ja, which callers then pass on as null.
            return null;
        }

        /// <summary>
        /// Sets device type and two Yes/No flags from fixed model-prefix lists, checked in order
        /// and stopping at the first match. A model in no list is left untouched, so Parse's SNMP
        /// probes for laser, colour and device type decide those fields instead.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // Order matters where prefixes overlap: a model that starts with an entry of an
            // earlier list never reaches a later one.
            string[] models1 = { "SP 230D", "SP 310D", "SP 330D", "SP 3710DN" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models1))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }

            // Same type code as models1 but with the second flag set to Yes.
            string[] models2 = { "P C300", "SP C261D", "SP C262D", "SP C361D" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models2))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }

            string[] models3 = { "Aficio SP 3510", "SP 230S", "SP 310S", "SP 330S", "SP 3710SF", "SP 377SF", "M 320F"};
            if (ModelMatcher.ModelStartsWith(printerinfo, models3))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }

            // models4 includes prefixes also used by the counter blocks in Parse, so those models
            // get both fixed counter OIDs and a fixed device definition.
            string[] models4 = { "M C25", "MP C307", "SP C232", "SP C242", "SP C250", "SP C252", "SP C260SF", "SP C261SF", "SP C262SF", "SP C361SF", "AficioSG3110" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models4))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            
            // These models get Yes for the first flag and No for the second.
            string[] models5 = { "Aficio 2060", "Aficio 2510", "Aficio 2851", "Aficio 2852", "Aficio 3010", "Aficio 3025", "Aficio 3030", "Aficio MP 2000", "Aficio MP 2510", "Aficio MP 2550", "Aficio MP 2851", "Aficio MP 2852", "Aficio MP 3010", "Aficio MP 4000", "Aficio MP 4001", "Aficio MP 4002", "Pro 8300", "Pro 8310", "Pro 8320" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models5))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            
            // A few entries here are bare fragments without a series prefix, and ModelStartsWith
            // still requires the model to begin with them.
            string[] models6 = { "C3002", "C3003", "C3004", "Aficio MP C2000", "Aficio MP C2050", "Aficio MP C2051", "Aficio MP C2500", "Aficio MP C2550", "Aficio MP C2551", "Aficio MP C3000", "Aficio MP C3001", "Aficio MP C3002", "Aficio MP C3502", "Aficio MP C4502", "Aficio MP C6501", "IM C2000", "IM C2010"};
            if (ModelMatcher.ModelStartsWith(printerinfo, models6))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }

            // The plotter entry passes an empty first flag; Parse later reads PlotterSquareFeet
            // for devices whose DeviceType is Plt.
            string[] models7 = { "Aficio MPW5100en" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models7))
            {
                api.DefinePrinter(printerinfo, "Plt", "", "Yes");
                return;
            }
        }
    }
}
