/*
 * Collects identity, configuration, page-counter, supply, alert, part and energy data from one
 * networked printer over SNMP, through the IApi abstraction, and writes everything into the
 * AuditInfo passed in. Parse is the entry point. It sets the fixed manufacturer fields and returns
 * early for discovery, then reads the model, serial, MAC, name, firmware and location. It then
 * branches on the Task value and on model-name matches to pick OIDs and to derive counters from
 * one another. Helper methods fill supplies, part life, device parameters, energy history and
 * duotone counters. They share the trace flag, the snmpStatus field and jsonSupplyRoot with Parse,
 * and later counter blocks overwrite earlier ones, so the order of blocks inside Parse decides the
 * final values.
 */
using System;
using System.IO;
using System.Web;
using System.Net;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Net.Http;

using System.Globalization;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Handler for one vendor family. A caller selects it through IsHandler and drives it through
    /// Parse. Each public member other than those two is either a fixed value or a field that the
    /// caller sets before parsing.
    /// </summary>
    public class Konica
    {
        #region Constructor

        /// <summary>
        /// Takes no arguments and sets nothing. TTrace has to be assigned before a run with
        /// withFullTrace set to true, because every trace call dereferences it. GetSupply also
        /// passes TTrace to the keyword-matching supplies parser whatever the trace flag is.
        /// </summary>
        public Konica() { }

        #endregion Constructor

        #region Fields

        /// <summary>
        /// Appears only as the first bracketed value in trace messages. It stays -1 unless a caller
        /// assigns it, and no logic in this class branches on it.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// Receives the out status of many GetOidNumber calls made in Parse, in the supply-level
        /// helper and in the duotone setter. The supply-level helper is the only place that reads
        /// it back, and it resets the field before its own reads, so a status left by one method is
        /// never consulted by another.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;

        /// <summary>
        /// Second bracketed value in every trace line of this class. It has no effect on parsing.
        /// </summary>
        private string logManufacturer = "Konica";

        /// <summary>
        /// Accumulates supply detail for the life of the instance. The supply-level helper records
        /// raw maximum, current and percentage values in it for each colour. GetSupply hands it to
        /// the supplies mapper twice. At the end of a supply or full run, Parse turns it into
        /// XmlSupplies, but only if has_supplies is true at that point.
        /// </summary>
        private Json.JsonSupplyRoot jsonSupplyRoot = new Json.JsonSupplyRoot();

        #endregion Fields

        #region Properties

        /// <summary>
        /// A constant of 800. Nothing from the device is consulted.
        /// </summary>
        public int Priority
        {
            get
            {
                return 800;
            }
        }

        /// <summary>
        /// Derived from the runtime type name upper-cased, so a subclass would report its own type
        /// name instead of this class's.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetType().Name.ToUpper();
            }
        }

        /// <summary>
        /// Logger used by every trace call in the class. Parse and the helpers touch it only when
        /// withFullTrace is true, except for the constructor call in GetSupply that passes it on.
        /// </summary>
        public AppTrace TTrace;

        /// <summary>
        /// Master switch for tracing. When it is false, no message is formatted and TTrace is used
        /// only by the supplies parser in GetSupply.
        /// </summary>
        public bool withFullTrace;

        #endregion Properties
        #region Public Methods

        /// <summary>
        /// Decides from the vendor string whether this class handles the device. Two family
        /// prefixes and one exact generic model string are first rewritten to the vendor name, and
        /// then a final prefix test on the upper-cased text decides. Every comparison upper-cases
        /// both sides, so case does not matter. The obj argument is never read, and a null Vendor
        /// throws on the first ToUpper. For example, mixed-case text starting with one of the
        /// family prefixes becomes the vendor name and returns true; any other text returns true
        /// only if it already starts with the vendor name.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            if (Vendor.ToUpper().StartsWith("AccurioPress".ToUpper()))
            {
                Vendor = "Konica";
            }
            if (Vendor.ToUpper().StartsWith("AccurioPrint".ToUpper()))
            {
                Vendor = "Konica";
            }
            // Unlike the two prefix tests above, this one is an exact match, so generic strings
            // with extra characters are not accepted here. Parse later maps the same generic
            // string to a concrete model name.
            if (Vendor.ToUpper() == "Generic BW 400-0i".ToUpper())
            {
                Vendor = "Konica";
            }
            // The final test is a prefix match on the upper-cased text, so any vendor text that
            // begins with the vendor name is accepted, whatever follows it.
            return Vendor.ToUpper().StartsWith("KONICA");
        }

        /// <summary>
        /// MIB: https://sourceforge.net/projects/snmp-print-mib/files/ Konica-SLP540/slp540-mib.txt/download
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string objname, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
            }
            // Every later branch tests this local Task value. Discovery returns right after the
            // static manufacturer fields below are set. For any other task, identity, firmware,
            // location, device parameters, laser, duplex, calculation method and engine count are
            // always read. Meters, Supply, Alert, Parts and Full each open their own blocks
            // further down.
            Task task = itask;

            // Raised only when the device reports the generic model string that is renamed below.
            // Later blocks test it to keep that renamed model out of enterprise counter reads,
            // even though its new name matches some model prefixes, and to apply the
            // engine-count-only layout near the end of the page-size block.
            bool bizhub_20_22 = false;

            // Manufacturer text handed to GetPrinterModel and GetSerialNumber. How those calls use
            // it is decided inside IApi.
            string manufacturerMib = "KONICA MINOLTA";

            // The manufacturer is set statically, before any SNMP read, so even a discovery run
            // that returns immediately leaves it filled with a static origin.
            printerinfo.PrinterManufacturer.value = "Konica Minolta";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

            // Records which handler identified the device. It is set before the discovery return,
            // so discovery results carry it too.
            printerinfo.IdentificationFunction = "Konica";

            // Discovery needs nothing beyond the static identification above, so no SNMP traffic
            // is generated for it in this method.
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
            // Standard Host Resources device description for the first device entry, which is the
            // usual source of the model string. GetPrinterModel writes into printerinfo rather
            // than returning a value.
            string oid_printer_model = "1.3.6.1.2.1.25.3.2.1.3.1";
            api.GetPrinterModel(oid_printer_model, "", printerinfo, manufacturerMib);
            printerinfo.PrinterModelFromMib = printerinfo.PrinterModel.value;

            // The manufacturer was just set to a non-empty constant, so this early return fires
            // only when the GetPrinterModel call emptied it and the model is empty as well. In
            // that case nothing else, not even the generic restore at the end, runs.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                }
                return;
            }

            // The exact, case-insensitive generic model string is renamed to a concrete model and
            // the flag is raised. Text with extra characters is not renamed, and the origin
            // switches to static because the value no longer comes from SNMP.
            if (printerinfo.PrinterModel.value.ToUpper() == "Generic BW 400-0i".ToUpper())
            {
                printerinfo.PrinterModel.value = "bizhub 4000i";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
                bizhub_20_22 = true;
            }
            // Assigned again after the possible rename, so PrinterModelFromMib ends up holding the
            // mapped name rather than the raw generic string.
            printerinfo.PrinterModelFromMib = printerinfo.PrinterModel.value;

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
            }
            // Serial lookup starts with an empty oid_serial and with obj on the standard Printer
            // MIB general serial number. GetSerialNumber receives both, and the way it combines
            // them is decided inside IApi.
            string oid_serial = "";
            string obj = "1.3.6.1.2.1.43.5.1.1.17.1";
            // For the listed numeric model families within the product line, both OIDs switch to
            // enterprise OIDs. Contains is used, so a colour model whose name carries the same
            // digits also switches. For example, a name containing C3300i contains 3300 and takes
            // the enterprise pair.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("BIZHUB"))
            {
                if (printerinfo.PrinterModel.value.ToUpper().Contains("3300") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("3301") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("3320") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("3602") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("3622") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("4000") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("4020") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("4402") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("4422") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("4700") ||
                    printerinfo.PrinterModel.value.ToUpper().Contains("4702"))
                {
                    oid_serial = "1.3.6.1.4.1.641.2.1.2.1.7.1";
                    obj = "1.3.6.1.4.1.18334.1.1.2.1.5.2.1.1.4.2";
                }
            }

            // The existence probe runs only when obj is still the standard serial OID, that is,
            // only when the model list above did not match. Models already switched to the
            // enterprise pair skip it.
            bool existsOid = false;
            if (obj == "1.3.6.1.2.1.43.5.1.1.17.1")
            {
                existsOid = api.ExistExactOid("1.3.6.1.4.1.641.2.1.2.1.6.1");
            }

            // If the probed OID exists, oid_serial becomes that OID and obj takes the same
            // enterprise value the model list uses. The two routes therefore differ only in
            // oid_serial.
            if (existsOid)
            {
                oid_serial = "1.3.6.1.4.1.641.2.1.2.1.6.1";
                obj = "1.3.6.1.4.1.18334.1.1.2.1.5.2.1.1.4.2";
            }

            // The serial is read once and read a second time only if the first attempt came back
            // empty. This read-then-retry pattern recurs throughout the class for values that may
            // be momentarily unavailable.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid_serial, obj, manufacturerMib);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid_serial, obj, manufacturerMib);
            }

            // Keeps only the text before the first hyphen. For example, a serial reported as
            // AB123-01 becomes AB123. If the value is null, Contains throws, and the catch only
            // logs, so the serial is left as it was.
            try
            {
                if (printerinfo.PrinterSerialNumber.value.Contains("-"))
                {
                    printerinfo.PrinterSerialNumber.value = printerinfo.PrinterSerialNumber.value.Substring(0, printerinfo.PrinterSerialNumber.value.IndexOf('-'));
                }
            }
            catch (Exception ex)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", ex.Message));
                }
            }

            // Second route, taken only when the serial is still empty and the model text begins
            // with the product-line word. It uses the standard serial OID for both arguments and
            // applies the same retry and hyphen trimming as the first route.
            if (String.IsNullOrEmpty(printerinfo.PrinterSerialNumber.value) && printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub".ToUpper()))
            {
                oid_serial = "1.3.6.1.2.1.43.5.1.1.17.1";
                obj = "1.3.6.1.2.1.43.5.1.1.17.1";
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid_serial, obj, manufacturerMib);
                if (printerinfo.PrinterSerialNumber.value.Length == 0)
                {
                    printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid_serial, obj, manufacturerMib);
                }

                try
                {
                    if (printerinfo.PrinterSerialNumber.value.Contains("-"))
                    {
                        printerinfo.PrinterSerialNumber.value = printerinfo.PrinterSerialNumber.value.Substring(0, printerinfo.PrinterSerialNumber.value.IndexOf('-'));
                    }
                }
                catch (Exception ex)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", ex.Message));
                    }
                }
            }                      

            // Last route when every previous attempt left the serial empty. A single enterprise
            // OID is read as text and handed to AnalyzeAreaContent with printerinfo. Whether that
            // fills the serial is decided inside IApi, and any exception is only logged.
            try
            {
                if (String.IsNullOrEmpty(printerinfo.PrinterSerialNumber.value))
                {
                    oid_serial = "1.3.6.1.4.1.18334.1.1.1.5.3.5.0";
                    string oid_value = api.GetOid(oid_serial);
                    api.AnalyzeAreaContent(oid_value, printerinfo);
                }
            }
            catch (System.Exception ex)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", ex.Message));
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
            // The returned object replaces MacAddress entirely. The flag and the device IP are
            // passed through, and what they select is up to IApi.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
            }
            // The name comes from a fixed OID, or from an enterprise name OID when the objname
            // argument contains the enterprise number 18334. In both cases the standard sysName is
            // passed as the generic fallback.
            string oid_printer_name = "1.3.6.1.4.1.2699.1.2.1.2.1.1.2.1";
            string oid_printer_name_generic = "1.3.6.1.2.1.1.5.0";
            if (objname.Contains("18334"))
            {
                oid_printer_name = "1.3.6.1.4.1.18334.1.1.2.1.5.7.1.1.1.12.1";
                oid_printer_name_generic = "1.3.6.1.2.1.1.5.0";
            }
            // The two trailing empty strings are passed as is. The result replaces PrinterName,
            // origin included.
            printerinfo.PrinterName = api.GetPrinterName(oid_printer_name, oid_printer_name_generic, "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
            }
            // An empty OID leaves GetInstallDate to pick its own source. It writes into
            // printerinfo instead of returning.
            string obj2 = "";
            api.GetInstallDate(obj2, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
            }
            // Same empty-OID convention as the install date. The result replaces
            // PrinterModelNumber.
            string obj3 = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(obj3);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
            }

            // Firmware : Main
            string oid_firmwareMainVersion = "";
            // The combined and generic firmware OIDs stay empty unless the fallback further down
            // fills them. The main version OID is filled only by the walk that follows.
            string oid_firmwareCombinedVersion = "";
            string oid_firmwareMainVersion_generic = "";
            // Name and version columns of one enterprise firmware table. The walk reads the name
            // column, and a matching row's OID is turned into the version OID by swapping the
            // name-column prefix for the version-column prefix. For example, a row ending in name
            // prefix plus .1 becomes version prefix plus .1.
            string oid_firmwareNameAvalue = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2";
            string oid_firmwareVersionAvalue = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3";
            // An exact, case-insensitive model match moves both columns to the same table under a
            // different enterprise subtree, keeping the row structure.
            if (string.Compare(printerinfo.PrinterModel.value, "C350", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                oid_firmwareNameAvalue = "1.3.6.1.4.1.2590.1.1.1.5.5.1.1.2";
                oid_firmwareVersionAvalue = "1.3.6.1.4.1.2590.1.1.1.5.5.1.1.3";
            }
            // Any exception in the manual walk is caught and only logged. The code after the catch
            // then reads whatever oid_firmwareMainVersion holds at that moment, possibly still
            // empty.
            try
            {
                CSnmp.IpAddress objSNMPAgent = new CSnmp.IpAddress(printerinfo.Ip);

                // The walk is done by hand with GetNext requests over a UDP target built from the
                // device IP and api's port, timeout and retry settings.
                CSnmp.UdpTarget objTarget = new CSnmp.UdpTarget((System.Net.IPAddress)objSNMPAgent, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                CSnmp.Oid rootOid = new CSnmp.Oid(oid_firmwareNameAvalue);
                // lastOid is the cursor and starts from a clone of the root. rootOid stays the
                // subtree bound that IsRootOf checks against.
                CSnmp.Oid lastOid = (CSnmp.Oid)rootOid.Clone();
                CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

                while (lastOid != null)
                {
                    // For each later request, the request id is incremented when the Pdu already
                    // carries a non-zero id.
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    // Each GetNext carries only the current cursor, so the agent answers with the
                    // single variable that follows it.
                    pdu.VbList.Clear();
                    pdu.VbList.Add(lastOid);

                    CSnmp.SnmpPacket result = api.Request(objTarget, pdu);
                    // The walk ends on any of these: no response, a non-zero error status, a reply
                    // without exactly one variable, or an SNMPv2 exception value for no such
                    // instance, no such object or end of MIB view.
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

                    if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                    {
                        lastOid = null;
                        break;
                    }

                    foreach (CSnmp.Vb vb in result.Pdu.VbList)
                    {
                        // A variable outside the name column ends the walk by clearing the cursor.
                        // Inside the column, every row advances the cursor, but only the first row
                        // whose name matches one of the listed labels, compared upper-cased, fixes
                        // the version OID. Later matches are ignored because of the empty check.
                        if (rootOid.IsRootOf(vb.Oid))
                        {
                            string value = vb.Value.ToString();
                            string oid = vb.Oid.ToString();
                            if (value.ToUpper() == "Printer".ToUpper() ||
                                value.ToUpper() == "Print engine".ToUpper() ||
                                value.ToUpper() == "base".ToUpper() ||
                                value.ToUpper() == "Main".ToUpper() ||
                                value.ToUpper() == "Controller ROM Version".ToUpper() ||
                                value.ToUpper() == "Controller".ToUpper() ||
                                value.ToUpper() == "Controller Firmware".ToUpper() ||
                                value.ToUpper() == "MFP Controller".ToUpper())
                            {
                                if (String.IsNullOrEmpty(oid_firmwareMainVersion))
                                {
                                    oid_firmwareMainVersion = oid.Replace(oid_firmwareNameAvalue, oid_firmwareVersionAvalue);
                                }
                            }

                            // Advances the cursor to the row just returned, so the next GetNext
                            // continues after it.
                            lastOid = vb.Oid;
                        }
                        else
                        {
                            lastOid = null;
                        }
                    }
                }

                objTarget.Close();
            }
            catch (Exception ex)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", ex.Message));
                }
            }
            // If the walk matched no row, the empty OID is passed to GetOid as is. Whatever text
            // comes back has newlines turned into spaces and is trimmed, and the origin records
            // the OID used.
            printerinfo.FirmwareVersion.value = api.GetOid(oid_firmwareMainVersion).Replace("\n", " ").Trim();
            printerinfo.FirmwareVersion.origin = Origin.SetSnmpOrigin(oid_firmwareMainVersion) ;

            // Fallback when the walk produced nothing usable. Fixed main and generic OIDs are
            // handed to GetFirmwareVersion, and its result replaces FirmwareVersion wholesale,
            // origin included.
            if (string.IsNullOrEmpty(printerinfo.FirmwareVersion.value))
            {
                oid_firmwareMainVersion = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1";
                oid_firmwareCombinedVersion = "";
                oid_firmwareMainVersion_generic = "1.3.6.1.4.1.2590.1.1.1.5.5.1.1.3.9";
                // One exact model gets its own main and combined-version OIDs under a different
                // enterprise subtree. The generic OID set above still applies to it.
                if (string.Compare(printerinfo.PrinterModel.value, "bizhub 20", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    oid_firmwareMainVersion = "1.3.6.1.4.1.2435.2.5.18334.1.101.11.5.5.1.1.3.1";
                    oid_firmwareCombinedVersion = "1.3.6.1.4.1.2435.2.5.18334.1.101.11.5.5.1.1.3.2";
                }
                printerinfo.FirmwareVersion = api.GetFirmwareVersion(oid_firmwareMainVersion, oid_firmwareCombinedVersion, oid_firmwareMainVersion_generic, "");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
            }
            // Standard sysLocation. The empty second argument is passed as is.
            string oid_printer_location = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(oid_printer_location, "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
            }

            // Contact is queried only when nothing filled it earlier, so a value already on
            // printerinfo, for example from the caller, is kept. The standard sysContact is used
            // with no generic fallback.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
                }
                string oid_contact = "1.3.6.1.2.1.1.4.0";
                string oid_contact_generic = "";
                printerinfo.PrinterContact = api.GetPrinterContact(oid_contact, oid_contact_generic);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
            }

            // Network support is a static Yes, since the device was reached over the network to
            // get this far.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            // Passes model-based settings to DefinePrinter before the laser, calculation-method
            // and colour blocks. Those blocks read LargeSupport and ColorSupport, and the laser
            // and colour blocks query SNMP only when the field is still empty, so this call has to
            // come first.
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            }

            // Laser
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                // Laser support is probed only when no earlier step filled it. Otherwise the
                // existing value is only logged as static.
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
                }
                string oid_markerType = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string oid_markerColourants = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string oid_markerColourantsMono = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                // Three fixed Printer MIB OIDs, for the first marker and the first two supply
                // rows, are passed together with printerinfo. How they combine into a Yes or No
                // answer is decided by GetLaserSupport.
                printerinfo.LaserSupport = api.GetLaserSupport(oid_markerType, oid_markerColourants, oid_markerColourantsMono, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
                }
            }
            else
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
                }
            }

            // Duplex
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));
            }
            // Takes no OIDs. The result replaces DuplexSupport, so any earlier value is discarded.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            }

            // Calculation method
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Calculation method"));
            }
            // PrinterSettings is built only for large-format devices whose manufacturer text still
            // equals the value set at the start, ignoring case. The enterprise OID must also exist
            // and yield zero or more; -1 is the value passed as the fallback argument.
            if (printerinfo.LargeSupport.value == "Yes" && printerinfo.PrinterManufacturer.value.ToUpper() == "Konica Minolta".ToUpper())
            {
                string obj4 = "1.3.6.1.4.1.18334.1.1.1.5.7.1.3.0";
                if (api.ExistExactOid(obj4))
                {
                    int oidNumber = api.GetOidNumber(obj4, -1);
                    if (oidNumber > -1)
                    {
                        // The JSON is assembled by string concatenation into an object holding
                        // schema_type, schema_version and a nested device_settings object with one
                        // calculation_method entry. The last entry of the nested object is written
                        // with addComa set to false.
                        string printerSettings = "";
                        printerSettings += "{";
                        printerSettings += Quaberel.DataCollectionIntelligence.Functions.JsonHelper.JsonFormat(entry: "schema_type", value: "konica minolta", addComa: true);
                        printerSettings += Quaberel.DataCollectionIntelligence.Functions.JsonHelper.JsonFormat(entry: "schema_version", value: "1.0", addComa: true);
                        printerSettings += "\"device_settings\":{";
                        // GetKMCalculationMethod maps the numeric reading to the text stored. For
                        // example, a reading of 2 is stored as whatever that method returns for 2.
                        printerSettings += Quaberel.DataCollectionIntelligence.Functions.JsonHelper.JsonFormat(entry: "calculation_method", value: Quaberel.DataCollectionIntelligence.Functions.CalculationMethodType.GetKMCalculationMethod(oidNumber), addComa: false);
                        printerSettings += "}";
                        printerSettings += "}";

                        printerinfo.PrinterSettings = printerSettings;
                    }
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Calculation method", printerinfo.PrinterSettings));
            }

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Color Support
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    // Colour support is probed over SNMP only for meter, supply or full runs, and
                    // only when DefinePrinter or an earlier step left it empty. Otherwise the
                    // existing value is only logged.
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
                    }
                    string oid_COLOR_SUPPORTED_KONICA = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string obj5 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    // The first marker's colourant OID and the second supply row are passed with
                    // printerinfo. The result replaces ColorSupport, origin included.
                    printerinfo.ColorSupport = api.GetColorSupport(oid_COLOR_SUPPORTED_KONICA, obj5, printerinfo);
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

            // Alert/Frontpanel
            if (task == Task.Alert || task == Task.Full)
            {
                // Alert and front-panel text come from fixed Printer MIB rows: the alert
                // description and the console display buffer. For one exact model the alert OID
                // gets an extra index level.
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
                }
                string oid_CONSOLE_DISPLAY_BUFFER = "1.3.6.1.2.1.43.18.1.1.8.1";
                string oid_DISPLAY_BUFFER1A = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                if (string.Compare(printerinfo.PrinterModel.value, "bizhub 20", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    oid_DISPLAY_BUFFER1A = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                    oid_CONSOLE_DISPLAY_BUFFER = "1.3.6.1.2.1.43.18.1.1.8.1.1";
                }

                // Both calls receive null as the second argument and replace Alert and FrontPanel
                // wholesale.
                printerinfo.Alert = api.GetPrinterAlert(oid_CONSOLE_DISPLAY_BUFFER, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(oid_DISPLAY_BUFFER1A, null);

                // The generic alert parser builds a JSON alert string from api with a null second
                // argument. The string is stored unchanged in JsonAlerts after the trace line.
                PrintMibAlertParser alerts = new PrintMibAlertParser(api);

                // generic
                string jsonValue = alerts.BuildJsonAlertString(api, null);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", jsonValue));
                }
                printerinfo.JsonAlerts = jsonValue;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                }
            }

            // Supply
            if (task == Task.Supply || task == Task.Full)
            {
                // snmpStatus is cleared before the supply reads. GetSupply then fills the four
                // colour levels and hands supply detail to jsonSupplyRoot.
                snmpStatus = SnmpStatus.None;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
                }
                GetSupply(api, printerinfo);
                // For one exact model the part-life reader runs after GetSupply, so a black level
                // from its private record overrides the one GetSupply set.
                if (printerinfo.PrinterModel.value.ToUpper() == "bizhub 20".ToUpper())
                {
                    GetRemainingLifeKonica(api, printerinfo);
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
                }
            }

            // Engine Count
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount"));
            }
            // Engine Count
            string oid_engineCount = "";
            // oid_engineCount starts empty and is chosen first by the enterprise number found in
            // objname, with the 2590 test overriding the 18334 test. It is then chosen by model
            // digits for the product line, unless the renamed-model flag is set. The standard
            // Printer MIB marker life count is the fallback.
            string oid_engineCount2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            if (objname.Contains("18334"))
            {
                oid_engineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0";
            }
            if (objname.Contains("2590"))
            {
                oid_engineCount = "1.3.6.1.4.1.2590.1.1.1.5.7.2.1.1.0";
            }
            // The model digits override the enterprise choice. For example, a name containing 4000
            // reads a different enterprise OID than one containing 4020, and a name containing
            // both digit runs ends on the 4020 OID because that test runs second.
            if (!bizhub_20_22 && printerinfo.PrinterModel.value.ToUpper().Contains("BIZHUB"))
            {
                if (printerinfo.PrinterModel.value.ToUpper().Contains("4000"))
                {
                    oid_engineCount = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().Contains("4020"))
                {
                    oid_engineCount = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";
                }
            }
            // The reads run in this order: chosen OID, retry on zero, fallback marker life count,
            // retry on zero. If no rule chose an OID, the empty OID is read first. The origin
            // records whichever OID supplied the last non-retry read.
            printerinfo.EngineCount.value = api.GetOidNumber(oid_engineCount, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid_engineCount);
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(oid_engineCount, 0, out snmpStatus);
            }
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(oid_engineCount2, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid_engineCount2);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(oid_engineCount2, 0, out snmpStatus);
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
            }

            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalMono"));
                }
                // Only two model rules assign an OID. For every other model the empty OID is read,
                // and TotalMono then rests on the derivations below and in the meter block.
                string totalMono_oid = "";
                if (!bizhub_20_22 && printerinfo.PrinterModel.value.ToUpper().Contains("BIZHUB"))
                {
                    if (printerinfo.PrinterModel.value.ToUpper().Contains("4000") || printerinfo.PrinterModel.value.ToUpper().Contains("4020"))
                    {
                        totalMono_oid = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";
                    }
                    // A prefix rule for one colour model replaces the digit rule above, because it
                    // runs afterwards.
                    if (ModelMatcher.ModelStartsWith(printerinfo, "bizhub C3120i"))
                    {
                        totalMono_oid = "1.3.6.1.4.1.297.1.111.1.41.1.1.2.2";
                    }
                }

                printerinfo.TotalMono.value = api.GetOidNumber(totalMono_oid, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(totalMono_oid);
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalMono_oid, 0, out snmpStatus);
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalMono", printerinfo.TotalMono.value));
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalColor"));
                }
                // Only one model prefix assigns a colour-total OID. Other models read the empty
                // OID, and their colour total comes from the derivations that follow.
                string str_totalColor = "";
                if (ModelMatcher.ModelStartsWith(printerinfo, "bizhub C3120i"))
                {
                    str_totalColor = "1.3.6.1.4.1.297.1.111.1.41.1.1.2.1";
                }

                printerinfo.TotalColor.value = api.GetOidNumber(str_totalColor, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(str_totalColor);
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(str_totalColor, 0, out snmpStatus);
                }
                // Derivation from the engine count. For colour devices with a non-zero engine
                // count, a missing mono total is filled from colour, and a missing colour total
                // from mono. Non-colour devices with a zero mono total take the whole engine count
                // as mono.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    if (printerinfo.EngineCount.value != 0)
                    {
                        if (printerinfo.TotalMono.value == 0 && printerinfo.TotalColor.value != 0)
                        {
                            // A colour total equal to the engine count is treated as mono. For
                            // example, with an engine count of 1000 and a colour total of 1000,
                            // TotalMono becomes 1000 and TotalColor becomes 0. The check that
                            // follows then computes 1000 minus 1000, which keeps colour at 0.
                            if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                            {
                                printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                                printerinfo.TotalColor.value = 0;
                            }
                            else
                            {
                                // Otherwise the mono count is the remainder. For example, an
                                // engine count of 1000 with a colour total of 300 gives a
                                // TotalMono of 700, and the origin records the subtraction.
                                printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                            }
                        }
                        // Runs after the mono fill above. With an engine count of 1000 and a mono
                        // total of 650 read from SNMP, TotalColor becomes 350.
                        if (printerinfo.TotalColor.value == 0 && printerinfo.TotalMono.value != 0)
                        {
                            printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                        }
                    }
                }
                else
                {

                    // For non-colour devices, a zero mono total takes the engine count. A mono
                    // reading that is already non-zero is kept even if it differs from the engine
                    // count.
                    if (printerinfo.TotalMono.value == 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalColor", printerinfo.TotalColor.value));
                }
            }

            // Meters
            // Print normal|Duplex ||Print Mono normal|Duplex||Print Large||
            // Copy normal|Duplex ||Copy Mono normal|Duplex||Copy Large||
            //                     Scan Mono normal|Duplex||Scan Large
            // Fax larger||  

            int tmp;
            // massiccio_others and msaiccio_othersColor hold the other-mono and other-colour
            // counts net of fax transmissions, clamped at zero. Only the colour large-format block
            // below assigns them.
            int massiccio_others = 0;
            int msaiccio_othersColor = 0;
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters", "Start"));
                }
                // Every meter OID starts empty. The branches below fill only what a model family
                // supports, and later branches assign over earlier ones, so for each variable the
                // last matching rule wins. An OID left empty is still read later and feeds
                // whatever GetOidNumber returns for it into the sums.
                string KONICA_TOTAL_PRINT_OID = "";
                string KONICA_TOTAL_COPY_OID = "";
                string totalPrintColor_oid = "";
                string totalCopyColor_oid = "";
                string str_totalScan = "";
                string str_totalScan1 = "";
                string str_totalScan2 = "";
                string str_totalScan4 = "";
                string str_totalScan5 = "";
                string str_totalScan6 = "";
                string str_totalScan7 = "";
                string str_faxCount = "";
                string totalOtherMono = "";
                string totalOtherColor = "";
                if (objname.Contains("18334"))
                {
                    // One exact model has colour support forced before any colour counter is read,
                    // so the colour-only reads below run for it.
                    if (string.Compare(printerinfo.PrinterModel.value, "bizhub C10", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetStaticOrigin();
                    }

                    // Copy-colour counter read as text. Any non-empty reply is enough to select
                    // the full layout in the first branch. The same OID is then assigned as
                    // totalCopyColor_oid.
                    string lastCopyInfoOid = api.GetOid("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1");
                    string[] softCopies = { "AccurioPrint C3070L", "bizhub C220", "bizhub C224", "bizhub C227", "bizhub C250", "bizhub C253", "bizhub C258",
                                          "bizhub C280", "bizhub C284", "bizhub C287", "bizhub C300", "bizhub C308", "bizhub C353", "bizhub C360",
                                          "bizhub C364", "bizhub C368", "bizhub C4000", "bizhub C4050", "bizhub C450", "bizhub C452", "bizhub C454",
                                          "bizhub C458", "bizhub C550", "bizhub C552", "bizhub C554", "bizhub C558", "bizhub C652", "bizhub C654",
                                          "bizhub C658", "bizhub C659", "bizhub C754", "bizhub C759", "AccurioPress C7090", "AccurioPress C12000" };
                    // First branch: a non-empty probe reply, a model-prefix match in softCopies, a
                    // model containing the given code, or an exact model match. It assigns every
                    // print, copy, colour, scan, fax and other counter OID under the 18334
                    // subtree.
                    if (lastCopyInfoOid != "" ||
                        ModelMatcher.ModelStartsWith(printerinfo, softCopies) ||
                        ModelMatcher.ModelContains(printerinfo, "C1060L") ||
                        string.Compare(printerinfo.PrinterModel.value, "bizhub C10", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                        KONICA_TOTAL_COPY_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                        totalPrintColor_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                        str_totalScan1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                        str_totalScan2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";
                        totalCopyColor_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
                        str_totalScan6 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                        str_totalScan7 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";
                        str_faxCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1";
                        str_totalScan = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1";
                        str_totalScan4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.2";
                        totalOtherMono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.12.1";
                        totalOtherColor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.11.1";
                    }
                    else if (ModelMatcher.ModelEquals(printerinfo, new String[] { "AccurioPress C3080P", "AccurioPrint C4065P" }) ||
                        ModelMatcher.ModelStartsWith(printerinfo, new String[] { "AccurioPress C4080 IC-609", "AccurioPrint C4065 IC-607" }))
                    {
                        // Second branch: production models by exact name or prefix. Only print
                        // mono, print colour and one additional colour counter are assigned, so
                        // copy, fax and scan OIDs stay empty.
                        KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                        totalPrintColor_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                        str_totalScan1 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                    }
                    else if (!bizhub_20_22)
                    {
                        // Otherwise, unless the renamed-model flag is set, an enterprise reading
                        // of exactly the text 2 selects a layout where column 1 is print mono and
                        // column 2 is print colour. Any other reply keeps column 2 as print and
                        // column 1 as copy, with scan, other-mono and fax OIDs added.
                        if (api.GetOid("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.1.1.2") == "2")
                        {
                            KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                            totalPrintColor_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                            totalOtherMono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.12.1";
                            totalOtherColor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.11.1";
                        }
                        else
                        {
                            KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                            KONICA_TOTAL_COPY_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                            str_totalScan = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1";
                            totalOtherMono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.12.1";
                            // The fax OID depends on whether the model text contains the given
                            // digits.
                            if (printerinfo.PrinterModel.value.ToUpper().Contains("4020"))
                            {
                                str_faxCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2";
                            }
                            else
                            {
                                str_faxCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1";
                                str_faxCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.10.1";
                            }
                        }
                    }
                }
                // An objname with the other enterprise number replaces the core print, copy,
                // colour and scan OIDs with the same layout under that subtree. This happens
                // after, and regardless of, the 18334 branch. Fax and other-counter OIDs chosen
                // above are left alone.
                if (objname.Contains("2590"))
                {
                    KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.1.2";
                    KONICA_TOTAL_COPY_OID = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.1.1";
                    totalPrintColor_oid = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.2.2";
                    str_totalScan1 = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.3.2";
                    str_totalScan2 = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.4.2";
                    totalCopyColor_oid = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.2.1";
                    str_totalScan6 = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.3.1";
                    str_totalScan7 = "1.3.6.1.4.1.2590.1.1.1.5.7.2.2.1.5.4.1";
                    str_totalScan = "1.3.6.1.4.1.2590.1.1.1.5.7.2.3.1.4.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().Contains("BIZHUB"))
                {
                    // A model containing these digits, other than the renamed generic one, reads
                    // print mono from the same enterprise OID used for its engine count.
                    if (printerinfo.PrinterModel.value.ToUpper().Contains("4000") && !bizhub_20_22)
                    {
                        KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";
                    }
                }
                // One exact model gets a complete private set of print, copy, fax and three scan
                // OIDs, replacing anything chosen above.
                if (string.Compare(printerinfo.PrinterModel.value, "bizhub 20", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    KONICA_TOTAL_PRINT_OID = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1";
                    KONICA_TOTAL_COPY_OID = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2";
                    str_faxCount = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3";
                    str_totalScan = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.1";
                    str_totalScan4 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.2";
                    str_totalScan5 = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.54.2.2.1.3.3";
                }
                // Per-model prefix overrides that run last, so they win over every branch above
                // for the variable they set.
                if (ModelMatcher.ModelStartsWith(printerinfo, "bizhub C3300i"))
                {
                    totalPrintColor_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                }
                if (ModelMatcher.ModelStartsWith(printerinfo, "bizhub C3301i"))
                {
                    totalPrintColor_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.6.1.3.1";
                }
                if (ModelMatcher.ModelStartsWith(printerinfo, "bizhub 300i"))
                {
                    str_totalScan4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.6.1";
                }

                // Print mono is read, then retried on zero. A negative result replaces the whole
                // field, origin included, with a fresh Info_Int, while copy and other counters
                // below only reset the value to zero.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(KONICA_TOTAL_PRINT_OID);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_PRINT_OID);
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(KONICA_TOTAL_PRINT_OID);
                }
                if (printerinfo.TotalPrintMono.value < 0)
                {
                    printerinfo.TotalPrintMono = new Info_Int();
                }

                // The colour print meter is read only for colour devices, so a device flagged No
                // keeps whatever TotalPrintColor already held.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(totalPrintColor_oid);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(totalPrintColor_oid);
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(totalPrintColor_oid);
                    }
                    if (printerinfo.TotalPrintColor.value < 0)
                    {
                        printerinfo.TotalPrintColor = new Info_Int();
                    }
                    // The two additional counters are added only when their OID was assigned and
                    // their reading is positive, and each one appends its OID to the origin. For
                    // example, 500 print colour plus readings of 20 and 0 gives 520, and the
                    // origin lists only the first additional OID.
                    if (str_totalScan1 != "")
                    {
                        tmp = api.GetOidNumber(str_totalScan1);
                        if (tmp > 0)
                        {
                            printerinfo.TotalPrintColor.value += tmp;
                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, str_totalScan1);
                        }
                    }
                    if (str_totalScan2 != "")
                    {
                        tmp = api.GetOidNumber(str_totalScan2);
                        if (tmp > 0)
                        {
                            printerinfo.TotalPrintColor.value += tmp;
                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, str_totalScan2);
                        }
                    }

                }

                // Same read, retry and clamp as print mono. A negative copy reading becomes 0 and
                // keeps its SNMP origin.
                printerinfo.TotalCopyMono.value = api.GetOidNumber(KONICA_TOTAL_COPY_OID);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_COPY_OID);
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(KONICA_TOTAL_COPY_OID);
                }
                if (printerinfo.TotalCopyMono.value < 0)
                {
                    printerinfo.TotalCopyMono.value = 0;
                }

                // The colour copy meter is read only for colour devices. Its two additional
                // counters follow the same rule as the print ones: assigned OID and positive
                // reading only.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColor_oid);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(totalCopyColor_oid);
                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColor_oid);
                    }
                    if (printerinfo.TotalCopyColor.value < 0)
                    {
                        printerinfo.TotalCopyColor = new Info_Int();
                    }
                    if (str_totalScan6 != "")
                    {
                        tmp = api.GetOidNumber(str_totalScan6);
                        if (tmp > 0)
                        {
                            printerinfo.TotalCopyColor.value += tmp;
                            printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, str_totalScan6);
                        }
                    }
                    if (str_totalScan7 != "")
                    {
                        tmp = api.GetOidNumber(str_totalScan7);
                        if (tmp > 0)
                        {
                            printerinfo.TotalCopyColor.value += tmp;
                            printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, str_totalScan7);
                        }
                    }
                }

                // The other-mono counter uses the read, retry and clamp-to-zero pattern. The
                // colour counterpart is read only for colour devices.
                printerinfo.TotalOtherMono.value = api.GetOidNumber(totalOtherMono);
                printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(totalOtherMono);
                if (printerinfo.TotalOtherMono.value == 0)
                {
                    printerinfo.TotalOtherMono.value = api.GetOidNumber(totalOtherMono);
                }
                if (printerinfo.TotalOtherMono.value < 0)
                {
                    printerinfo.TotalOtherMono.value = 0;
                }
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalOtherColor.value = api.GetOidNumber(totalOtherColor);
                    printerinfo.TotalOtherColor.origin = Origin.SetSnmpOrigin(totalOtherColor);
                    if (printerinfo.TotalOtherColor.value == 0)
                    {
                        printerinfo.TotalOtherColor.value = api.GetOidNumber(totalOtherColor);
                    }
                    if (printerinfo.TotalOtherColor.value < 0)
                    {
                        printerinfo.TotalOtherColor.value = 0;
                    }
                }

                // The fax counter is read once with no retry. A negative reading becomes 0 and its
                // origin is reset.
                printerinfo.TotalFax.value = api.GetOidNumber(str_faxCount);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(str_faxCount);

                if (printerinfo.TotalFax.value < 0)
                {
                    printerinfo.TotalFax.value = 0;
                    printerinfo.TotalFax.origin = Origin.ResetOrigine();
                }

                // Fallback when TotalColor is still zero after the engine-count derivation. It is
                // set to print plus copy plus other colour, and TotalMono is recomputed as the
                // engine count minus that sum, overriding any earlier mono total. For example, an
                // engine count of 1000 with 200, 100 and 0 gives TotalColor 300 and TotalMono 700.
                if (printerinfo.TotalColor.value == 0)
                {
                    if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0 || printerinfo.TotalOtherColor.value > 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + printerinfo.TotalOtherColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalOtherColor");

                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }

                // Fallback when TotalMono is still zero. If any tested counter is positive, it
                // becomes the sum of print, copy and other mono.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0 || printerinfo.TotalFax.value > 0 || printerinfo.TotalOtherMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalOtherMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalOtherMono");
                    }
                }

                // Scan total is the first scan counter plus the second and third when their OIDs
                // were assigned. The origin lists all three OID strings, including empty ones.
                printerinfo.TotalScan.value = api.GetOidNumber(str_totalScan);
                if (str_totalScan4 != "")
                {
                    printerinfo.TotalScan.value += api.GetOidNumber(str_totalScan4);
                }
                if (str_totalScan5 != "")
                {
                    printerinfo.TotalScan.value += api.GetOidNumber(str_totalScan5);
                }
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(str_totalScan, str_totalScan4, str_totalScan5);

                if (printerinfo.TotalFax.value < 0)
                {
                    printerinfo.TotalFax.value = 0;
                    printerinfo.TotalFax.origin = Origin.ResetOrigine();
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters", "End"));
                }

            }

            // Print-Copy
            // A4 Large: bizhub C353 -> geo-view.it/stampanti/konica-minolta-bizhub-c353/
            // Duplex: bizhub 222 -> geo-view.it/stampanti/konica-minolta-bizhub-222/
            // https://sourceforge.net/projects/snmp-print-mib/files/Konica-500i/500i-C300i-mib.txt/download

            if (task == Task.Meters || task == Task.Full)
            {
                // Page-size block. Model rules run in sequence, and each one assigns over fields
                // set by earlier rules or by the meter block, so for a model matching several
                // rules the last one decides.
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size", "Start"));
                }
                // The renamed generic model also starts with this prefix. That is why the flag
                // check below keeps it out of the enterprise reads while it still gets
                // LargeSupport set to No and TotalPrint set to the engine count.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4000".ToUpper()))
                {
                    printerinfo.LargeSupport.value = "No";
                    printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();

                    printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");

                    if (!bizhub_20_22)
                    {
                        string obj9 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.2";
                        string obj10 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.4";
                        int num = 0;
                        // Simplex is twice the reading minus the engine count, and duplex is twice
                        // the remainder. For example, an engine count of 1000 and a reading of 800
                        // give simplex 600 and duplex 400. The two always add back to the engine
                        // count, which is why TotalNormal below equals it. A non-positive reading
                        // leaves both fields as they were.
                        num = api.GetOidNumber(obj9);
                        if (num > 0)
                        {
                            printerinfo.TotalSimplex.value = num - (printerinfo.EngineCount.value - num);
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("(OID(" + obj9 + ")*2)-EngineCount");
                            printerinfo.TotalDuplex.value = (printerinfo.EngineCount.value - num) * 2;
                            printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("(EngineCount-OID(" + obj9 + "))*2");
                        }
                        num = 0;
                        // Same split applied to the print total, which was set to the engine count
                        // just above. For example, 1000 and 700 give simplex print 400 and duplex
                        // print 600.
                        num = api.GetOidNumber(obj10);
                        if (num > 0)
                        {
                            printerinfo.SimplexPrint.value = num - (printerinfo.TotalPrint.value - num);
                            printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("(OID(" + obj10 + ")*2)-TotalPrint");
                            printerinfo.DuplexPrint.value = (printerinfo.TotalPrint.value - num) * 2;
                            printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("(TotalPrint-OID(" + obj10 + "))*2");
                        }
                        // The print simplex and duplex values are copied into every per-print
                        // variant, and the total simplex and duplex values into every general
                        // variant, so all of them carry calculated origins.
                        printerinfo.PrintNormalSimplexMono.value = printerinfo.SimplexPrint.value;
                        printerinfo.PrintNormalSimplexMono.origin = Origin.SetCalcOrigin("SimplexPrint");
                        printerinfo.PrintSimplexNormal.value = printerinfo.SimplexPrint.value;
                        printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("SimplexPrint");
                        printerinfo.PrintSimplexMono.value = printerinfo.SimplexPrint.value;
                        printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("SimplexPrint");

                        printerinfo.PrintNormalDuplexMono.value = printerinfo.DuplexPrint.value;
                        printerinfo.PrintNormalDuplexMono.origin = Origin.SetCalcOrigin("DuplexPrint");
                        printerinfo.PrintDuplexNormal.value = printerinfo.DuplexPrint.value;
                        printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("DuplexPrint");
                        printerinfo.PrintDuplexMono.value = printerinfo.DuplexPrint.value;
                        printerinfo.PrintDuplexMono.origin = Origin.SetCalcOrigin("DuplexPrint");

                        printerinfo.SimplexNormal.value = printerinfo.TotalSimplex.value;
                        printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                        printerinfo.SimplexMonoNormal.value = printerinfo.TotalSimplex.value;
                        printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                        printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                        printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");

                        printerinfo.DuplexNormal.value = printerinfo.TotalDuplex.value;
                        printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                        printerinfo.DuplexMonoNormal.value = printerinfo.TotalDuplex.value;
                        printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                        printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                        printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");

                        // With the split above, both sums equal the engine count whenever the
                        // readings were positive.
                        printerinfo.TotalNormal.value = printerinfo.SimplexNormal.value + printerinfo.DuplexNormal.value;
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("SimplexNormal+DuplexNormal");
                        printerinfo.NormalMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.DuplexMonoNormal.value;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+DuplexMonoNormal");
                    }
                }
                // One exact model is treated as all mono and all normal size. TotalMono,
                // TotalNormal and NormalMono take the engine count, print fields take the mono
                // print total, and copy fields take the mono copy total.
                if (string.Compare(printerinfo.PrinterModel.value, "bizhub 20", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.value = printerinfo.EngineCount.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalPrint.value = printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalCopy.value = printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                }

                // When this enterprise duplex counter exists, it replaces TotalDuplex, using read,
                // retry on zero and clamp at zero. Simplex is then the engine count minus duplex,
                // for example 1000 minus 300 gives 700, but only while the engine count is the
                // larger of the two.
                string str_duplex = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";
                if (api.ExistExactOid(str_duplex))
                {
                    printerinfo.TotalDuplex.value = api.GetOidNumber(str_duplex);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(str_duplex);
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(str_duplex);
                    }
                    if (printerinfo.TotalDuplex.value < 0)
                    {
                        printerinfo.TotalDuplex.value = 0;
                    }
                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }
                }

                // bizhub 4020
                if (string.Compare(printerinfo.PrinterModel.value, "bizhub 4020", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(printerinfo.PrinterModel.value, "bizhub 42", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    string.Compare(printerinfo.PrinterModel.value, "bizhub 552", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // Three exact models map simplex and duplex to mono and set the print and copy
                    // totals from the mono counters. TotalMono becomes the engine count,
                    // overriding any earlier derivation.
                    printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");

                }
                // Mono models by prefix. Duplex and simplex values are spread over every normal
                // and mono variant, print and copy totals come from the mono counters, TotalColor
                // is zeroed, and TotalMono, TotalNormal and NormalMono all take the engine count.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4050".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4052".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4422".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4750".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4752".ToUpper()))
                {
                    printerinfo.DuplexNormal.value = printerinfo.DuplexMonoNormal.value = printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");


                    printerinfo.SimplexNormal.value = printerinfo.SimplexMonoNormal.value = printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");

                    printerinfo.TotalPrint.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");

                    printerinfo.TotalCopy.value = printerinfo.CopyMonoNormal.value = printerinfo.NormalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");

                    printerinfo.TotalColor.value = 0;

                    printerinfo.TotalMono.value = printerinfo.TotalNormal.value = printerinfo.NormalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                }

                // Colour models without large format: one exact name and five prefixes. Every
                // total is recomputed from the print, copy, fax and other counters. For example,
                // print 400 mono and 300 colour, copy 100 mono and 50 colour, fax 20, other colour
                // 10 and an engine count of 1000 give NormalMono 520, NormalColor 350, TotalColor
                // 360 and TotalMono 640.
                if (string.Compare(printerinfo.PrinterModel.value, "bizhub C10", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C3320".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C3350".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C3351".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C3850".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C3851".ToUpper()))
                {
                    printerinfo.DuplexNormal.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.SimplexNormal.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                    printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");
                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + printerinfo.TotalOtherColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalOtherColor");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                }
                // A3 Large: bizhub 958 -> https://www.geo-view.it/stampanti/konica-minolta-bizhub-958
                // Duplex: bizhub 958 -> https://www.geo-view.it/stampanti/konica-minolta-bizhub-958
                string[] arrayModelsLevel0A = new string[] { "bizhub 222", "bizhub 223", "bizhub 224", "bizhub 227", "bizhub 283", "bizhub 284", "bizhub 287", "bizhub 301", "bizhub 308", "bizhub 364", "bizhub 367", "bizhub 368", "bizhub 458", "bizhub 558", "bizhub 658", "bizhub 758", "bizhub 450i", "bizhub 958" };
                // Mono large-format models by prefix. Common values are set first, then large
                // counts are read from two enterprise columns, normal counts are the totals minus
                // large, and the size totals are filled only where they are still zero.
                if (ModelMatcher.ModelStartsWith(printerinfo, arrayModelsLevel0A))
                {
                    string KONICA_TOTAL_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string KONICA_TOTAL_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string KONICA_TOTAL_FAX_TRANSMISSION_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.14.1";

                    // update common values
                    printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    // Same common assignments as in other blocks. They are repeated here so these
                    // models do not depend on an earlier rule having matched.
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");

                    // PrintMonoLarge comes from the column ending in 7.1.2 and CopyMonoLarge from
                    // the one ending in 7.1.1. Each is read once more when the first reading is
                    // zero.
                    printerinfo.PrintMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_MONO_PRINT_OID);
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_MONO_PRINT_OID);
                    if (printerinfo.PrintMonoLarge.value == 0)
                    {
                        printerinfo.PrintMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_MONO_PRINT_OID);
                    }
                    printerinfo.CopyMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_LARGE_PRINT_OID);
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_LARGE_PRINT_OID);
                    if (printerinfo.CopyMonoLarge.value == 0)
                    {
                        printerinfo.CopyMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_LARGE_PRINT_OID);
                    }

                    // Normal equals total minus large. For example, a mono print total of 1000
                    // with 100 large gives 900 normal. A large count above the total would produce
                    // a negative normal count, because nothing clamps it here.
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge");

                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal");
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge");

                    // Correct TotalOtherMono
                    int tmpTotalOtherMono = printerinfo.TotalOtherMono.value;
                    // Fax transmissions are subtracted from the other-mono count only when both
                    // are positive. Both values are then clamped at zero, and the net value feeds
                    // NormalMono while the fax count feeds LargeMono. For example, 50 other and 20
                    // fax give 30 normal other and 20 large.
                    int tmpTotalFaxTransmission = api.GetOidNumber(KONICA_TOTAL_FAX_TRANSMISSION_OID);
                    if (tmpTotalFaxTransmission > 0 && tmpTotalOtherMono > 0)
                    {
                        tmpTotalOtherMono -= tmpTotalFaxTransmission;
                    }
                    if (tmpTotalFaxTransmission < 0)
                    {
                        tmpTotalFaxTransmission = 0;
                    }
                    if (tmpTotalOtherMono < 0)
                    {
                        tmpTotalOtherMono = 0;
                    }

                    // These fills apply only to fields still at zero, so a value set by an earlier
                    // rule, such as the exact-model engine-count mapping, is kept.
                    if (printerinfo.NormalMono.value == 0)
                    {
                        printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + tmpTotalOtherMono;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalOtherMono");
                    }
                    if (printerinfo.LargeMono.value == 0)
                    {
                        printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + tmpTotalFaxTransmission;
                        printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+OID(" + KONICA_TOTAL_FAX_TRANSMISSION_OID + ")");
                    }
                    if (printerinfo.TotalNormal.value == 0)
                    {
                        printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                    }
                    if (printerinfo.TotalLarge.value == 0)
                    {
                        printerinfo.TotalLarge.value = printerinfo.LargeMono.value;
                        printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");
                    }
                }
                // A3 Large: bizhub 300i -> https://www.geo-view.it/stampanti/konica-minolta-bizhub-300i/
                // Duplex: bizhub 300i -> https://www.geo-view.it/stampanti/konica-minolta-bizhub-300i/
                string[] arrayModelsLevel0B = new string[] { "bizhub 300i" };
                // One mono model prefix reads the same two large columns but leaves the normal
                // print and copy counts as they were. Fax transmissions here only add to LargeMono
                // and are not subtracted from the other-mono count.
                if (ModelMatcher.ModelStartsWith(printerinfo, arrayModelsLevel0B))
                {
                    string KONICA_TOTAL_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string KONICA_TOTAL_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string KONICA_TOTAL_FAX_TRANSMISSION_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.14.1";

                    // update common values
                    printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");

                    printerinfo.PrintMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_MONO_PRINT_OID);
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_MONO_PRINT_OID);
                    if (printerinfo.PrintMonoLarge.value == 0)
                    {
                        printerinfo.PrintMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_MONO_PRINT_OID);
                    }
                    printerinfo.CopyMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_LARGE_PRINT_OID);
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_LARGE_PRINT_OID);
                    if (printerinfo.CopyMonoLarge.value == 0)
                    {
                        printerinfo.CopyMonoLarge.value = api.GetOidNumber(KONICA_TOTAL_LARGE_PRINT_OID);
                    }

                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge");

                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge");

                    // Correct TotalOtherMono
                    int tmpTotalFaxTransmission = api.GetOidNumber(KONICA_TOTAL_FAX_TRANSMISSION_OID);
                    // The fax count is clamped at zero before it is added to the large mono total.
                    if (tmpTotalFaxTransmission < 0)
                    {
                        tmpTotalFaxTransmission = 0;
                    }

                    if (printerinfo.LargeMono.value == 0)
                    {
                        printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + tmpTotalFaxTransmission;
                        printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+OID(" + KONICA_TOTAL_FAX_TRANSMISSION_OID + ")");
                    }
                    if (printerinfo.TotalLarge.value == 0)
                    {
                        printerinfo.TotalLarge.value = printerinfo.LargeMono.value;
                        printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");
                    }
                }
                // A3 Large: bizhub C353 -> https://www.geo-view.it/stampanti/konica-minolta-bizhub-c353
                // Duplex: bizhub 222 -> https://www.geo-view.it/stampanti/konica-minolta-bizhub-222
                string[] arrayModelsLevel0C = new string[] { "AccurioPress C2060", "AccurioPress C4070", "AccurioPrint C3070", "AccurioPress C12000", "AccurioPrint C4065", "bizhub C220", "bizhub C224", "bizhub C227", "bizhub C250", "bizhub C253", "bizhub C258", "bizhub C280", "bizhub C284", "bizhub C287", "bizhub C300", "bizhub C301", "bizhub C308", "bizhub C353", "bizhub C360", "bizhub C364", "bizhub C368", "bizhub C4050", "bizhub C450", "bizhub C452", "bizhub C454", "bizhub C458", "bizhub C550", "bizhub C552", "bizhub C554", "bizhub C558", "bizhub C652", "bizhub C654", "bizhub C658", "bizhub C659", "bizhub C754", "bizhub C759", "bizhub PRO C1060L", "bizhub C650i", "bizhub C257i" };
                // Colour large-format models by prefix. Mono and colour fax counts are read and
                // clamped first. Then each large counter is a sum of the readings that are zero or
                // more from its columns, and every total is rebuilt from them, overwriting earlier
                // values.
                if (ModelMatcher.ModelStartsWith(printerinfo, arrayModelsLevel0C))
                {
                    string KONICA_TOTAL_BLACK_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string KONICA_TOTAL_BLACK_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string KONICA_TOTAL_COLOR_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1";
                    string KONICA_TOTAL_OTHER_COLOR_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                    string KONICA_TOTAL_PRINTER_MONO_COLOR_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1";
                    string KONICA_TOTAL_COLOR_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                    string KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";
                    string KONICA_TOTAL_MONO_FAX_TRANSMISSION_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.14.1";
                    string KONICA_TOTAL_COLOR_FAX_TRANSMISSION_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.13.1";

                    tmp = api.GetOidNumber(KONICA_TOTAL_MONO_FAX_TRANSMISSION_OID);
                    int tmpColor = api.GetOidNumber(KONICA_TOTAL_COLOR_FAX_TRANSMISSION_OID);
                    if (tmp < 0)
                    {
                        tmp = 0;
                    }
                    if (tmpColor < 0)
                    {
                        tmpColor = 0;
                    }

                    int tmp2 = 0;

                    // PrintMonoLarge
                    printerinfo.PrintMonoLarge.value = 0;
                    // Each large field is zeroed and then adds only non-negative readings, so a
                    // missing column contributes nothing instead of a negative value.
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_BLACK_MONO_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.PrintMonoLarge.value += tmp2;
                    }
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_BLACK_MONO_PRINT_OID);

                    // PrintColorLarge
                    printerinfo.PrintColorLarge.value = 0;
                    // Colour print large is the sum of two columns, and colour copy large below is
                    // the sum of three. The origin lists every column read, including any that
                    // contributed nothing.
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_COLOR_MONO_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.PrintColorLarge.value += tmp2;
                    }
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.PrintColorLarge.value += tmp2;
                    }
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_COLOR_MONO_PRINT_OID, KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID);

                    // CopyMonoLarge
                    printerinfo.CopyMonoLarge.value = 0;
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_BLACK_LARGE_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.CopyMonoLarge.value += tmp2;
                    }
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_BLACK_LARGE_PRINT_OID);

                    // CopyColorLarge
                    printerinfo.CopyColorLarge.value = 0;
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_COLOR_LARGE_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.CopyColorLarge.value += tmp2;
                    }
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_OTHER_COLOR_LARGE_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.CopyColorLarge.value += tmp2;
                    }
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_PRINTER_MONO_COLOR_LARGE_PRINT_OID);
                    if (tmp2 >= 0)
                    {
                        printerinfo.CopyColorLarge.value += tmp2;
                    }
                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_COLOR_LARGE_PRINT_OID, KONICA_TOTAL_OTHER_COLOR_LARGE_PRINT_OID, KONICA_TOTAL_PRINTER_MONO_COLOR_LARGE_PRINT_OID);

                    // set total meters
                    massiccio_others = printerinfo.TotalOtherMono.value - tmp;
                    // Other-mono net of mono fax, clamped at zero. The colour counterpart uses the
                    // colour fax count.
                    if (massiccio_others < 0)
                    {
                        massiccio_others = 0;
                    }

                    msaiccio_othersColor = printerinfo.TotalOtherColor.value - tmpColor;
                    if (msaiccio_othersColor < 0)
                    {
                        msaiccio_othersColor = 0;
                    }

                    // Normal counts are the totals minus the large counts, and each size total is
                    // mono plus colour. TotalColor adds the clamped net other-colour count back to
                    // colour fax. For example, 30 other and 10 fax give 20 plus 10, which is 30,
                    // while 5 other and 10 fax give 0 plus 10, which is 10. TotalMono is the
                    // engine count minus TotalColor.
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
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
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + massiccio_others;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalOtherMono-OID(" + KONICA_TOTAL_MONO_FAX_TRANSMISSION_OID + ")");
                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + msaiccio_othersColor;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal+TotalOtherColor-OID(" + KONICA_TOTAL_COLOR_FAX_TRANSMISSION_OID + ")");
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + tmp;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+OID(" + KONICA_TOTAL_MONO_FAX_TRANSMISSION_OID + ")");
                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value + tmpColor;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge+OID(" + KONICA_TOTAL_COLOR_FAX_TRANSMISSION_OID + ")");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + msaiccio_othersColor + tmpColor;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalOtherColor");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                }
                // A3 Large: AccurioPrint C4065P -> https://www.geo-view.it/stampanti/konica-minolta-accurioprint-c4065p
                // A3 Large: AccurioPrint C3080P -> https://www.geo-view.it/stampanti/konica-minolta-accurioprint-c3080p
                // Duplex: AccurioPrint C4065P -> https://www.geo-view.it/stampanti/konica-minolta-accurioprint-c4065p
                // Duplex: AccurioPrint C3080P -> https://www.geo-view.it/stampanti/konica-minolta-accurioprint-c3080p
                // AccurioPress C4080 IC-609/AccurioPrint C4065 IC-607 don't show on geo-view.it
                if (ModelMatcher.ModelEquals(printerinfo, "AccurioPress C3080P") || ModelMatcher.ModelStartsWith(printerinfo, new String[] { "AccurioPress C4080 IC-609", "AccurioPrint C4065 IC-607", "AccurioPress C7090" }))
                {
                    // Production models by exact name or prefix. Their large counters sit in
                    // shifted columns compared with the block above, and for two prefixes one
                    // colour column is swapped before reading.
                    string KONICA_TOTAL_PRINTER_MONO_COLOR_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string KONICA_TOTAL_OTHER_COLOR_LARGE_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                    string KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";

                    if (ModelMatcher.ModelStartsWith(printerinfo, new String[] { "AccurioPress C4080 IC-609", "AccurioPrint C4065 IC-607" }))
                    {
                        KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2";
                    }

                    int tmp2 = 0;

                    // PrintMonoLarge = 
                    printerinfo.PrintMonoLarge.value = 0;
                    // Same zero-then-add-non-negative pattern as the block above, applied to one
                    // mono and two colour columns.
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_PRINTER_MONO_COLOR_LARGE_PRINT_OID);       // Monochrome Print - Color
                    if (tmp2 >= 0)
                    {
                        printerinfo.PrintMonoLarge.value += tmp2;
                    }
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_PRINTER_MONO_COLOR_LARGE_PRINT_OID);

                    // PrintColorLarge = 
                    printerinfo.PrintColorLarge.value = 0;
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_OTHER_COLOR_LARGE_PRINT_OID);               // Monochrome Print (Single Color) - Other Color
                    if (tmp2 >= 0)
                    {
                        printerinfo.PrintColorLarge.value += tmp2;
                    }
                    tmp2 = api.GetOidNumber(KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID);        // Monochrome Print - Color
                    if (tmp2 >= 0)
                    {
                        printerinfo.PrintColorLarge.value += tmp2;
                    }
                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(KONICA_TOTAL_OTHER_COLOR_LARGE_PRINT_OID, KONICA_TOTAL_PRINTER_MONO_COLOR_MONO_PRINT_OID);

                    // Print-only totals. TotalMono and TotalColor take the print mono and print
                    // colour totals directly, so copy counters do not enter the colour split for
                    // these models.
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");
                    printerinfo.NormalPrint.value = printerinfo.TotalPrint.value - printerinfo.LargePrint.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint-LargePrint");
                    printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor");
                }
                // Konica bizhub 3320/3622/4020/4422 A3 without large print function (Catalog: Large=no)
                // Konica bizhub 4020 A4 without large print function (Catalog: Large=no)
                // Konica bizhub 4000P A3 Monochrome with large print function (Catalog - https://www.konicaminolta.it/it-it/business-solutions/download/attachment/8178)
                // Konica bizhub 3300P A3 Monochrome with large print function (Catalog - https://www.konicaminolta.it/it-it/search#q=bizhub%203300p&t=Default&sort=%40datecreated%20descending&f:@asset_type=%22Brochures%22)
                // Konica bizhub 4700P A3 Monochrome with large print function (Catalog - https://www.konicaminolta.it/it-it/search#q=bizhub%204700p&t=Default&sort=%40datecreated%20descending&f:@asset_type=%22Brochures%22)
                // Konica bizhub 4702P A3 Monochrome with large print function (Catalog - https://www.konicaminolta.it/it-it/search#q=bizhub%204702p&t=Default&sort=%40datecreated%20descending&f:@asset_type=%22Brochures%22)
                // Konica bizhub 4422P A3 Monochrome with large print function
                // Konica bizhub 3602P A3 Monochrome with large print function
                if (bizhub_20_22 ||
                    ModelMatcher.ModelStartsWith(printerinfo, new String[] { "bizhub 3300P", "bizhub 3301P", "bizhub 3602P", "bizhub 4000P", "bizhub 4402P", "bizhub 4700P", "bizhub 4702P" }))
                {
                    // For the renamed generic model, every mono and normal total, TotalPrintMono
                    // included, is replaced by the engine count. The listed mono prefixes keep
                    // their TotalMono and TotalPrintMono, which the A4 large-count method called
                    // at the end of this block can replace.
                    if (bizhub_20_22)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value = printerinfo.NormalMono.value = printerinfo.TotalNormal.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.EngineCount.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                    }
                    else
                    {
                        printerinfo.NormalMono.value = printerinfo.TotalNormal.value = printerinfo.PrintMonoNormal.value = printerinfo.NormalPrint.value = printerinfo.EngineCount.value;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("EngineCount");
                        printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                    }

                    // Total simplex and duplex are spread over every general and per-print simplex
                    // and duplex field, so all of them equal the two totals for these models.
                    printerinfo.SimplexMono.value = printerinfo.SimplexMonoNormal.value = printerinfo.SimplexNormal.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");

                    printerinfo.DuplexMono.value = printerinfo.DuplexMonoNormal.value = printerinfo.DuplexNormal.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");

                    printerinfo.PrintNormalSimplexMono.value = printerinfo.PrintSimplexNormal.value = printerinfo.PrintSimplexMono.value = printerinfo.SimplexPrint.value = printerinfo.TotalSimplex.value;
                    printerinfo.PrintNormalSimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("TotalSimplex");

                    printerinfo.PrintNormalDuplexMono.value = printerinfo.PrintDuplexNormal.value = printerinfo.PrintDuplexMono.value = printerinfo.DuplexPrint.value = printerinfo.TotalDuplex.value;
                    printerinfo.PrintNormalDuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.PrintDuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                    printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("TotalDuplex");
                }
                // Konica bizhub C3300i / C3301i / C4000 do not have Copy/Normal Color, Copy Normal/Mono object and Normal Mono/Color, Normal Mono/Normal, Normal Mono/Single color, Normal Mono/Mono object
                // A3 Large: Duplex and Total are coerent, don't change, but NormalMono/SimplexMono/DuplexMono and TotalNormal/TotalSimplex/TotalDuplex and TotalMono are coerent (NOT Normal + Large!!!)
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "bizhub C3300", "bizhub C3301", "bizhub C4000" }))
                {
                    // Normal counts equal the print totals. Copy counters are not added for these
                    // prefixes, and the simplex and duplex normal fields take the totals.
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+TotalPrintColor");
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    printerinfo.TotalNormal.value = printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.SimplexNormal.value = printerinfo.TotalSimplex.value;
                    printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("TotalSimplex");
                    printerinfo.DuplexNormal.value = printerinfo.TotalDuplex.value;
                    printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalDuplex");
                }

                // Konica bizhub C3120i are coherent engine +1 ==> A4=35/A3=10, Duplex=1; Engine=A4+A3; Color 1 = Color Semple (like C30)
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "bizhub C3120i" }))
                {
                    // TotalNormal takes the engine count, and the normal mono and colour counts
                    // take the mono and colour totals derived earlier in the meter block.
                    printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
                    printerinfo.NormalMono.value = printerinfo.TotalMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalNormal");
                    printerinfo.NormalColor.value = printerinfo.TotalColor.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("TotalColor");
                }

                // Runs last in the page-size block, so for its exact model names its mono and
                // large totals override everything set above.
                ManageA4LexmarkBasedWithLargeCountModels(printerinfo, api);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size", "End"));
                }
            }

            // Device type
            if (task == Task.Meters || task == Task.Full)
            {
                // Device type is queried over SNMP only when DefinePrinter or an earlier step left
                // it empty. The Host Resources device table and an enterprise model-number OID are
                // passed with printerinfo.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
                    }
                    string oid_printer_types = "1.3.6.1.2.1.25.3.2.1";
                    string oid_model_number = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(oid_printer_types, oid_model_number, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                    }
                }
            }

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Force color supply
                if (task == Task.Supply || task == Task.Full)
                {
                    // For supply or full runs, any positive cyan, magenta or yellow level marks
                    // the device as colour when ColorSupport is No or empty. A positive colour
                    // total does the same. This comes after the colour meters were read, so it
                    // changes only the flag and does not trigger those reads.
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
            // Last fallback for meter and full runs. A zero print or copy total becomes the sum of
            // its mono and colour parts.
            if ((task == Task.Meters || task == Task.Full))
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
            }
            // Eco Counter
            if (task == Task.Meters || task == Task.Full)
            {
                // The eco counter field is reset and rebuilt as the sum of two sibling OIDs, but
                // only when the first one exists. The second is read without its own existence
                // check.
                if (api.ExistExactOid("1.3.6.1.4.1.18334.1.1.1.5.7.2.100.1.3.2.1"))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Marianne"));
                    }
                    printerinfo.Marianne.value = 0;
                    printerinfo.Marianne.value += api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.100.1.3.2.1"); // Max speed
                    printerinfo.Marianne.value += api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.100.1.3.3.1"); // Reduced speed
                    printerinfo.Marianne.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.18334.1.1.1.5.7.2.100.1.3.2.1", "1.3.6.1.4.1.18334.1.1.1.5.7.2.100.1.3.3.1");
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Marianne", printerinfo.Marianne.value));
                    }
                }

                // The monthly energy history is read only when the first month's row exists, and
                // the serialised XML is stored as EcoCounter.
                if (api.ExistExactOid("1.3.6.1.4.1.18334.1.1.1.5.7.5.2.1.4.1")) // OID gets "Historical Info of Power Supply and CO2"
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetEcoCounters", "Before"));
                    }
                    printerinfo.EcoCounter = GetEcoCounters(api, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetEcoCounters", "After"));
                    }
                }

                // Konica Duotone
                if (IsDuotoneSupported(printerinfo))
                {
                    // Reads the duotone counters for any model accepted by the family-word test.
                    // Their OIDs are the same ones the meter block adds to the colour print and
                    // copy totals.
                    SetKonicaDuotoneCounters(api, printerinfo);
                }
            }

            // PARTS
            if (task == Task.Parts || task == Task.Full)
            {
                // Parts come from the standard Printer MIB supply description, maximum-capacity
                // and level columns. For one exact model, the part-life reader then overrides the
                // drum, fuser, laser-group and black values it finds in its private record.
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
                }
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                if (printerinfo.PrinterModel.value.ToUpper() == "bizhub 20".ToUpper())
                {
                    GetRemainingLifeKonica(api, printerinfo);
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // Each test upper-cases both sides and matches by prefix, so any model beginning
                // with one of these names sets applyCalcArray. The flag is only ever set to true
                // here and never cleared in this method.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 227".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 283".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 284".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 287".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 308".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 364".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 367".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 368".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 458".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 558".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 658".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 758".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 958".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4020".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C220".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C224".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C250".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C253".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C284".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C300".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C308".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C364".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C368".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub C360".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
            }

            // JSON SUPPLIES XML
            if (task == Task.Supply || task == Task.Full)
            {
                // XmlSupplies is filled only when the supply root reports it has supplies. The
                // name says XML, but the content is whatever CreateString produces from
                // jsonSupplyRoot.
                if (this.jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = this.jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                    }
                }
            }

            // Runs for every task except discovery and the early return on an empty manufacturer
            // and model, after all device-specific values are set.
            GenericInformationRestorer.RestoreGenericInformation(printerinfo);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
            }
        }

        /// <summary>
        /// Needed because for these Model TotalMono=0, EngineCount is OK, all others can be 0 or odd value (not congruent)
        /// </summary>
        private void ManageA4LexmarkBasedWithLargeCountModels(AuditInfo printerinfo, IApi api)
        {
            // Two exact-match model lists. Prefix matching is not used here, so a name with a
            // suffix that the prefix-based mono block in Parse caught is left alone by this
            // method.
            string[] A4LexmarkBasedWithLargeCountA = new string[] { "bizhub 3300P", "bizhub 3301P", "bizhub 3602P", "bizhub 4000P", "bizhub 4402P", "bizhub 4700P", "bizhub 4702P" };
            string[] A4LexmarkBasedWithLargeCountB = new string[] { "bizhub 3320", "bizhub 3622", "bizhub 4020", "bizhub 4422" };
            // Any model in neither list returns with printerinfo unchanged.
            if (!(ModelMatcher.ModelEquals(printerinfo, A4LexmarkBasedWithLargeCountA) || ModelMatcher.ModelEquals(printerinfo, A4LexmarkBasedWithLargeCountB)))
            {
                return;
            }
            // For list B, the mono total is the print mono total plus the copy mono total.
            if (ModelMatcher.ModelEquals(printerinfo, A4LexmarkBasedWithLargeCountB))
            {
                printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
            }
            if (ModelMatcher.ModelEquals(printerinfo, A4LexmarkBasedWithLargeCountA))
            {
                // For list A, the mono total is read from one enterprise OID and copied into
                // TotalPrintMono, replacing the engine-count-based values set earlier in Parse.
                printerinfo.TotalMono.value = api.GetOidNumber("1.3.6.1.4.1.641.6.4.2.1.1.4.1.1");
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.641.6.4.2.1.1.4.1.1");
                printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
            }
            // Both lists then make the normal counts equal to the mono total and read the large
            // total from one enterprise OID. The large total is mirrored into LargeMono without
            // checking it against the mono total.
            printerinfo.NormalMono.value = printerinfo.TotalMono.value;
            printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");
            printerinfo.TotalNormal.value = printerinfo.TotalMono.value;
            printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalMono");
            printerinfo.TotalLarge.value = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.2.0");
            printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.2.0");
            printerinfo.LargeMono.value = printerinfo.TotalLarge.value;
            printerinfo.LargeMono.origin = Origin.SetCalcOrigin("TotalLarge");
        }

        /// <summary>
        /// Reads twelve rows of six enterprise columns, where row i fills month i from January to
        /// December. Each reading is converted to a double, with the first four columns divided by
        /// 10 and the last two by 100, so a reading of 1234 becomes 123.4 or 12.34. The filled
        /// EcoData is returned as single-line XML. Empty, -1 or unparsable readings become 0.
        /// </summary>
        public string GetEcoCounters(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetEcoCounters", "Start"));
            }

            EcoData ecoData = new EcoData();
            // Each pattern takes the month index as its last arc through string.Format, so month 3
            // of the first column is the pattern with .3 appended.
            string oid_1 = "1.3.6.1.4.1.18334.1.1.1.5.7.5.2.1.4.{0}";
            string oid_2 = "1.3.6.1.4.1.18334.1.1.1.5.7.5.2.1.5.{0}";
            string oid_3 = "1.3.6.1.4.1.18334.1.1.1.5.7.5.2.1.6.{0}";
            string oid_4 = "1.3.6.1.4.1.18334.1.1.1.5.7.5.2.1.3.{0}";
            string oid_5 = "1.3.6.1.4.1.18334.1.1.1.5.7.5.1.1.3.{0}";
            string oid_6 = "1.3.6.1.4.1.18334.1.1.1.5.7.5.1.1.5.{0}";

            string tmpValue_HexString_1 = "";
            string tmpValue_HexString_2 = "";
            string tmpValue_HexString_3 = "";
            string tmpValue_HexString_4 = "";
            string tmpValue_HexString_5 = "";
            string tmpValue_HexString_6 = "";
            double tmpValue_1 = 0;
            double tmpValue_2 = 0;
            double tmpValue_3 = 0;
            double tmpValue_4 = 0;
            double tmpValue_5 = 0;
            double tmpValue_6 = 0;

            // Locals are reset at the top of every pass, so a failed read never carries the
            // previous month's value into the next month.
            for (int i = 1; i < 13; i++)
            {
                tmpValue_HexString_1 = "";
                tmpValue_HexString_2 = "";
                tmpValue_HexString_3 = "";
                tmpValue_HexString_4 = "";
                tmpValue_HexString_5 = "";
                tmpValue_HexString_6 = "";
                tmpValue_1 = 0;
                tmpValue_2 = 0;
                tmpValue_3 = 0;
                tmpValue_4 = 0;
                tmpValue_5 = 0;
                tmpValue_6 = 0;
                // The readings are fetched as hex strings but parsed below as decimal text.
                tmpValue_HexString_1 = api.GetOidHexString(string.Format(oid_1, i));
                tmpValue_HexString_2 = api.GetOidHexString(string.Format(oid_2, i));
                tmpValue_HexString_3 = api.GetOidHexString(string.Format(oid_3, i));
                tmpValue_HexString_4 = api.GetOidHexString(string.Format(oid_4, i));
                tmpValue_HexString_5 = api.GetOidHexString(string.Format(oid_5, i));
                tmpValue_HexString_6 = api.GetOidHexString(string.Format(oid_6, i));
                tmpValue_1 = ConvertStringToDouble(tmpValue_HexString_1, 10);
                tmpValue_2 = ConvertStringToDouble(tmpValue_HexString_2, 10);
                tmpValue_3 = ConvertStringToDouble(tmpValue_HexString_3, 10);
                tmpValue_4 = ConvertStringToDouble(tmpValue_HexString_4, 10);
                tmpValue_5 = ConvertStringToDouble(tmpValue_HexString_5, 100);
                tmpValue_6 = ConvertStringToDouble(tmpValue_HexString_6, 100);
                // The switch routes the six values to the month matching the loop index. The loop
                // bounds keep i between 1 and 12, so every pass lands in exactly one case.
                switch (i)
                {
                    case 1:
                        {
                            ecoData.January.ConnexionElectrique = tmpValue_1;
                            ecoData.January.ModeVeille = tmpValue_2;
                            ecoData.January.ModeEco = tmpValue_3;
                            ecoData.January.ModeWork = tmpValue_4;
                            ecoData.January.Consommation = tmpValue_5;
                            ecoData.January.CO2 = tmpValue_6;
                            break;
                        }
                    case 2:
                        {
                            ecoData.February.ConnexionElectrique = tmpValue_1;
                            ecoData.February.ModeVeille = tmpValue_2;
                            ecoData.February.ModeEco = tmpValue_3;
                            ecoData.February.ModeWork = tmpValue_4;
                            ecoData.February.Consommation = tmpValue_5;
                            ecoData.February.CO2 = tmpValue_6;
                            break;
                        }
                    case 3:
                        {
                            ecoData.March.ConnexionElectrique = tmpValue_1;
                            ecoData.March.ModeVeille = tmpValue_2;
                            ecoData.March.ModeEco = tmpValue_3;
                            ecoData.March.ModeWork = tmpValue_4;
                            ecoData.March.Consommation = tmpValue_5;
                            ecoData.March.CO2 = tmpValue_6;
                            break;
                        }
                    case 4:
                        {
                            ecoData.April.ConnexionElectrique = tmpValue_1;
                            ecoData.April.ModeVeille = tmpValue_2;
                            ecoData.April.ModeEco = tmpValue_3;
                            ecoData.April.ModeWork = tmpValue_4;
                            ecoData.April.Consommation = tmpValue_5;
                            ecoData.April.CO2 = tmpValue_6;
                            break;
                        }
                    case 5:
                        {
                            ecoData.May.ConnexionElectrique = tmpValue_1;
                            ecoData.May.ModeVeille = tmpValue_2;
                            ecoData.May.ModeEco = tmpValue_3;
                            ecoData.May.ModeWork = tmpValue_4;
                            ecoData.May.Consommation = tmpValue_5;
                            ecoData.May.CO2 = tmpValue_6;
                            break;
                        }
                    case 6:
                        {
                            ecoData.June.ConnexionElectrique = tmpValue_1;
                            ecoData.June.ModeVeille = tmpValue_2;
                            ecoData.June.ModeEco = tmpValue_3;
                            ecoData.June.ModeWork = tmpValue_4;
                            ecoData.June.Consommation = tmpValue_5;
                            ecoData.June.CO2 = tmpValue_6;
                            break;
                        }
                    case 7:
                        {
                            ecoData.July.ConnexionElectrique = tmpValue_1;
                            ecoData.July.ModeVeille = tmpValue_2;
                            ecoData.July.ModeEco = tmpValue_3;
                            ecoData.July.ModeWork = tmpValue_4;
                            ecoData.July.Consommation = tmpValue_5;
                            ecoData.July.CO2 = tmpValue_6;
                            break;
                        }
                    case 8:
                        {
                            ecoData.August.ConnexionElectrique = tmpValue_1;
                            ecoData.August.ModeVeille = tmpValue_2;
                            ecoData.August.ModeEco = tmpValue_3;
                            ecoData.August.ModeWork = tmpValue_4;
                            ecoData.August.Consommation = tmpValue_5;
                            ecoData.August.CO2 = tmpValue_6;
                            break;
                        }
                    case 9:
                        {
                            ecoData.September.ConnexionElectrique = tmpValue_1;
                            ecoData.September.ModeVeille = tmpValue_2;
                            ecoData.September.ModeEco = tmpValue_3;
                            ecoData.September.ModeWork = tmpValue_4;
                            ecoData.September.Consommation = tmpValue_5;
                            ecoData.September.CO2 = tmpValue_6;
                            break;
                        }
                    case 10:
                        {
                            ecoData.October.ConnexionElectrique = tmpValue_1;
                            ecoData.October.ModeVeille = tmpValue_2;
                            ecoData.October.ModeEco = tmpValue_3;
                            ecoData.October.ModeWork = tmpValue_4;
                            ecoData.October.Consommation = tmpValue_5;
                            ecoData.October.CO2 = tmpValue_6;
                            break;
                        }
                    case 11:
                        {
                            ecoData.November.ConnexionElectrique = tmpValue_1;
                            ecoData.November.ModeVeille = tmpValue_2;
                            ecoData.November.ModeEco = tmpValue_3;
                            ecoData.November.ModeWork = tmpValue_4;
                            ecoData.November.Consommation = tmpValue_5;
                            ecoData.November.CO2 = tmpValue_6;
                            break;
                        }
                    case 12:
                        {
                            ecoData.December.ConnexionElectrique = tmpValue_1;
                            ecoData.December.ModeVeille = tmpValue_2;
                            ecoData.December.ModeEco = tmpValue_3;
                            ecoData.December.ModeWork = tmpValue_4;
                            ecoData.December.Consommation = tmpValue_5;
                            ecoData.December.CO2 = tmpValue_6;
                            break;
                        }
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetEcoCounters", "End"));
            }
            string supplies = SerializeSupplies(ecoData);
            return (supplies);
        }

        /// <summary>
        /// Parses with en-US culture and NumberStyles.Any, so a dot is the decimal point and a
        /// comma a group separator. For example, 1,234.5 divided by 10 gives 123.45. Null, empty,
        /// the exact text -1 and unparsable input all return 0, and the empty catch turns any other
        /// exception into 0 as well.
        /// </summary>
        private double ConvertStringToDouble(string p, int Divide)
        {
            double result = 0;
            bool convertOk = true;

            try
            {
                if (!String.IsNullOrEmpty(p) && p != "-1")
                {
                    convertOk = double.TryParse(p, NumberStyles.Any, new CultureInfo("en-US"), out result);
                    if (convertOk)
                    {
                        result = result / Divide;
                    }
                    else
                    {
                        result = 0;
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        ///  Get Supply for Konica Printers
        ///  All Konica supply is calculated using current supply/ available count
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }
            // Picks one of four routes to fill the colour levels by model text: production models,
            // one mono production prefix, four mono models with a percentage OID, and a generic
            // route through the supply-level helper. For every model it then hands private-OID
            // supplies and keyword-matched standard supplies to the supplies mapper.
            bool checkOidType = false;
            // Standard Printer MIB supply descriptions for rows 1 to 4, followed by the marker
            // colourant values for colourants 1 to 4.
            string max_supply_str = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string max_supply_str2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string max_supply_str3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string max_supply_str4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            string max_supply_curvalue = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string max_supply_curvalue2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string max_supply_curvalue3 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string max_supply_curvalue4 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            string tokamax_black = "";
            string tonercurrent_black = "";
            string tokamax_cyan = "";
            string tonercurrent_cyan = "";
            string tokamax_magenta = "";
            string tonercurrent_magenta = "";
            string tokamax_yellow = "";
            string tonercurrent_yellow = "";

            string tokamax_blackDC = "";
            string tokamax_cyanDC = "";
            string tokamax_magentaDC = "";
            string tokamax_yellowDC = "";

            // Colourant values are read first as descriptions. Only the generic route tests them,
            // and it may replace them with supply descriptions.
            string oid_description = api.GetOid(max_supply_curvalue);
            string oid_description2 = api.GetOid(max_supply_curvalue2);
            string oid_description3 = api.GetOid(max_supply_curvalue3);
            string oid_description4 = api.GetOid(max_supply_curvalue4);

            string[] modelToTest1 = { "bizhub PRESS C1060", "bizhub PRESS C1070", "bizhub PRESS C1085", "bizhub PRESS C1100", "bizhub PRESS C71hc", "AccurioPress C2060", "AccurioPress C2070", "AccurioPress C3070", "AccurioPress C3080", "AccurioPress C4070", "AccurioPress C4080", "AccurioPress C6085", "AccurioPress C6100", "AccurioPress C7090", "AccurioPress C7100", "AccurioPress C73hc", "AccurioPress C83hc", "AccurioPress C12000", "AccurioPress C14000" };
            string[] modelToTest2 = { "AccurioPrint C4065" };
            // Production models by prefix, plus one model by exact name, scan up to thirty rows of
            // the supply description column. Each colour named in a description maps to the level
            // column with the same row index.
            if (Quaberel.DataCollectionIntelligence.Manufacturers.Services.ModelMatcher.ModelStartsWith(printerinfo, modelToTest1) ||
                Quaberel.DataCollectionIntelligence.Manufacturers.Services.ModelMatcher.ModelEquals(printerinfo, modelToTest2))
            {
                string max_supply_oid_prefix = "1.3.6.1.2.1.43.11.1.1.6.1";
                string cur_supply_oid_prefix = "1.3.6.1.2.1.43.11.1.1.9.1";
                string max_supply_oid = "";
                string supply_descr = "";
                try
                {
                    for (int i = 1; i <= 30; i++)
                    {
                        max_supply_oid = $"{max_supply_oid_prefix}.{i}";
                        // The scan stops at the first missing row, so a gap in the table hides
                        // every row after it.
                        if (!api.ExistExactOid(max_supply_oid))
                        {
                            break;
                        }

                        supply_descr = api.GetOid(max_supply_oid);

                        // A description mentioning toner and detail fills the primary OID for each
                        // colour it names, and one mentioning toner alone fills the fallback OID.
                        // For example, a toner detail row 3 naming cyan sets the cyan primary to
                        // the level column .3. Later rows override earlier ones for the same
                        // colour.
                        if (supply_descr.ToUpper().Contains("Toner".ToUpper()) && supply_descr.ToUpper().Contains("detail".ToUpper()))
                        {
                            if (supply_descr.ToUpper().Contains("Black".ToUpper()))
                            {
                                tokamax_black = $"{cur_supply_oid_prefix}.{i}";
                            }
                            if (supply_descr.ToUpper().Contains("Cyan".ToUpper()))
                            {
                                tokamax_cyan = $"{cur_supply_oid_prefix}.{i}";
                            }
                            if (supply_descr.ToUpper().Contains("Magenta".ToUpper()))
                            {
                                tokamax_magenta = $"{cur_supply_oid_prefix}.{i}";
                            }
                            if (supply_descr.ToUpper().Contains("Yellow".ToUpper()))
                            {
                                tokamax_yellow = $"{cur_supply_oid_prefix}.{i}";
                            }
                        }
                        else if (supply_descr.ToUpper().Contains("Toner".ToUpper()))
                        {
                            if (supply_descr.ToUpper().Contains("Black".ToUpper()))
                            {
                                tokamax_blackDC = $"{cur_supply_oid_prefix}.{i}";
                            }
                            if (supply_descr.ToUpper().Contains("Cyan".ToUpper()))
                            {
                                tokamax_cyanDC = $"{cur_supply_oid_prefix}.{i}";
                            }
                            if (supply_descr.ToUpper().Contains("Magenta".ToUpper()))
                            {
                                tokamax_magentaDC = $"{cur_supply_oid_prefix}.{i}";
                            }
                            if (supply_descr.ToUpper().Contains("Yellow".ToUpper()))
                            {
                                tokamax_yellowDC = $"{cur_supply_oid_prefix}.{i}";
                            }
                        }
                    }

                    // Black
                    printerinfo.Black.value = api.GetOidNumber(tokamax_black);
                    // Levels are read straight from the level column, without dividing by a
                    // maximum. An OID string left empty is passed as is, and the origin is set
                    // only for readings of zero or more.
                    if (printerinfo.Black.value >= 0)
                    {
                        printerinfo.Black.origin = Origin.SetSnmpOrigin(tokamax_black);
                    }

                    // Cyan
                    printerinfo.Cyan.value = api.GetOidNumber(tokamax_cyan);
                    if (printerinfo.Cyan.value >= 0)
                    {
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(tokamax_cyan);
                    }

                    // Magenta
                    printerinfo.Magenta.value = api.GetOidNumber(tokamax_magenta);
                    if (printerinfo.Magenta.value >= 0)
                    {
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(tokamax_magenta);
                    }

                    // Yellow
                    printerinfo.Yellow.value = api.GetOidNumber(tokamax_yellow);
                    if (printerinfo.Yellow.value >= 0)
                    {
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(tokamax_yellow);
                    }

                    // The fallback rows are read only when all four primary readings equal -2. If
                    // just one colour reads -2, it keeps that value.
                    if (printerinfo.Black.value == -2 &&
                        printerinfo.Cyan.value == -2 &&
                        printerinfo.Magenta.value == -2 &&
                        printerinfo.Yellow.value == -2)
                    {
                        // Black
                        printerinfo.Black.value = api.GetOidNumber(tokamax_blackDC);
                        if (printerinfo.Black.value >= 0)
                        {
                            printerinfo.Black.origin = Origin.SetSnmpOrigin(tokamax_blackDC);
                        }

                        // Cyan
                        printerinfo.Cyan.value = api.GetOidNumber(tokamax_cyanDC);
                        if (printerinfo.Cyan.value >= 0)
                        {
                            printerinfo.Cyan.origin = Origin.SetSnmpOrigin(tokamax_cyanDC);
                        }

                        // Magenta
                        printerinfo.Magenta.value = api.GetOidNumber(tokamax_magentaDC);
                        if (printerinfo.Magenta.value >= 0)
                        {
                            printerinfo.Magenta.origin = Origin.SetSnmpOrigin(tokamax_magentaDC);
                        }

                        // Yellow
                        printerinfo.Yellow.value = api.GetOidNumber(tokamax_yellowDC);
                        if (printerinfo.Yellow.value >= 0)
                        {
                            printerinfo.Yellow.origin = Origin.SetSnmpOrigin(tokamax_yellowDC);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", ex.Message));
                    }
                }
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub PRO 1100".ToUpper()))
            {
                // Single-colour route with exact descriptions. The detail row sets the black
                // primary OID and the plain row the black fallback; cyan, magenta and yellow are
                // never assigned in this route, so they keep their previous values.
                int tonerCount = 1;
                string max_supply_oid_prefix = "1.3.6.1.2.1.43.11.1.1.6.1";
                string cur_supply_oid_prefix = "1.3.6.1.2.1.43.11.1.1.9.1";
                string max_supply_oid = "";
                string each_supply_descr = "";
                try
                {
                    // The loop runs over rows 1 to 30 and stops early at the first missing row,
                    // like the prefix-based loop above.
                    do
                    {
                        max_supply_oid = $"{max_supply_oid_prefix}.{tonerCount}";
                        if (!api.ExistExactOid(max_supply_oid))
                        {
                            break;
                        }

                        each_supply_descr = api.GetOid(max_supply_oid);
                        if (each_supply_descr.ToUpper() == "Toner bottle detail".ToUpper())
                        {
                            tokamax_black = $"{cur_supply_oid_prefix}.{tonerCount}";
                            tokamax_cyan = "";
                            tokamax_magenta = "";
                            tokamax_yellow = "";
                        }
                        else if (each_supply_descr.ToUpper() == "Toner bottle".ToUpper())
                        {
                            tokamax_blackDC = $"{cur_supply_oid_prefix}.{tonerCount}";
                            tokamax_cyanDC = "";
                            tokamax_magentaDC = "";
                            tokamax_yellowDC = "";
                        }
                        tonerCount++;
                    } while (tonerCount <= 30);

                    // Black
                    printerinfo.Black.value = api.GetOidNumber(tokamax_black);
                    if (printerinfo.Black.value >= 0)
                    {
                        printerinfo.Black.origin = Origin.SetSnmpOrigin(tokamax_black);
                    }

                    // The fallback row is read only when the primary black reading is exactly -2.
                    if (printerinfo.Black.value == -2)
                    {
                        printerinfo.Black.value = api.GetOidNumber(tokamax_blackDC);
                        if (printerinfo.Black.value >= 0)
                        {
                            printerinfo.Black.origin = Origin.SetSnmpOrigin(tokamax_blackDC);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", ex.Message));
                    }
                }
            }
            else if ((printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4000i".ToUpper())) ||
                    (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4020i".ToUpper())) ||
                    (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 5000i".ToUpper())) ||
                    (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 5020i".ToUpper())))
            {
                // Four mono models read black as a ready percentage from one enterprise OID, with
                // -1 as the fallback argument. A reading of -1, 0 or 100 is read once more.
                max_supply_curvalue = "1.3.6.1.4.1.18334.1.1.1.5.7.4.4.1.3.1";
                printerinfo.Black.value = api.GetOidNumber(max_supply_curvalue, -1);
                if (printerinfo.Black.value == -1 || printerinfo.Black.value == 0 || printerinfo.Black.value == 100)
                {
                    printerinfo.Black.value = api.GetOidNumber(max_supply_curvalue, -1);
                }
                // Only values from 0 to 100 are kept. Anything else, such as 150, replaces Black
                // with a new Info_Int built with -1.
                if (printerinfo.Black.value >= 0 && printerinfo.Black.value <= 100)
                {
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(max_supply_curvalue);
                }
                else
                {
                    printerinfo.Black = new Info_Int(-1);
                }
            }
            else
            {
                // For these mono model prefixes, the supply description column replaces the
                // colourant readings as the text to test.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 3602P".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 3622".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4402P".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4422".ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 4702P".ToUpper()))
                {
                    oid_description = api.GetOid(max_supply_str);
                    oid_description2 = api.GetOid(max_supply_str2);
                    oid_description3 = api.GetOid(max_supply_str3);
                    oid_description4 = api.GetOid(max_supply_str4);
                }

                // An empty first description switches to the description column for row 1 and,
                // through checkOidType, also for rows 2 to 4 whose reading was empty. An empty
                // later row alone does not trigger this switch.
                if (oid_description == "")
                {
                    oid_description = api.GetOid(max_supply_str);
                    checkOidType = true;
                }
                if (oid_description2 == "")
                {
                    if (checkOidType)
                    {
                        oid_description2 = api.GetOid(max_supply_str2);
                    }
                }
                if (oid_description3 == "")
                {
                    if (checkOidType)
                    {
                        oid_description3 = api.GetOid(max_supply_str3);
                    }
                }
                if (oid_description4 == "")
                {
                    if (checkOidType)
                    {
                        oid_description4 = api.GetOid(max_supply_str4);
                    }
                }

                // Every description is tested for every colour with the same row's maximum and
                // level columns. Later rows override earlier ones, so if rows 1 and 3 both pass
                // the black test, black uses row 3.
                if (Functions.SupplyPart.BlackCheck(oid_description))
                {
                    tokamax_black = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    tonercurrent_black = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (Functions.SupplyPart.CyanCheck(oid_description))
                {
                    tokamax_cyan = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    tonercurrent_cyan = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (Functions.SupplyPart.MagentaCheck(oid_description))
                {
                    tokamax_magenta = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    tonercurrent_magenta = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (Functions.SupplyPart.YellowCheck(oid_description))
                {
                    tokamax_yellow = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    tonercurrent_yellow = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (Functions.SupplyPart.BlackCheck(oid_description2))
                {
                    tokamax_black = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    tonercurrent_black = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (Functions.SupplyPart.CyanCheck(oid_description2))
                {
                    tokamax_cyan = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    tonercurrent_cyan = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (Functions.SupplyPart.MagentaCheck(oid_description2))
                {
                    tokamax_magenta = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    tonercurrent_magenta = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (Functions.SupplyPart.YellowCheck(oid_description2))
                {
                    tokamax_yellow = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    tonercurrent_yellow = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (Functions.SupplyPart.BlackCheck(oid_description3))
                {
                    tokamax_black = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    tonercurrent_black = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (Functions.SupplyPart.CyanCheck(oid_description3))
                {
                    tokamax_cyan = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    tonercurrent_cyan = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (Functions.SupplyPart.MagentaCheck(oid_description3))
                {
                    tokamax_magenta = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    tonercurrent_magenta = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (Functions.SupplyPart.YellowCheck(oid_description3))
                {
                    tokamax_yellow = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    tonercurrent_yellow = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (Functions.SupplyPart.BlackCheck(oid_description4))
                {
                    tokamax_black = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    tonercurrent_black = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                if (Functions.SupplyPart.CyanCheck(oid_description4))
                {
                    tokamax_cyan = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    tonercurrent_cyan = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                if (Functions.SupplyPart.MagentaCheck(oid_description4))
                {
                    tokamax_magenta = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    tonercurrent_magenta = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                if (Functions.SupplyPart.YellowCheck(oid_description4))
                {
                    tokamax_yellow = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    tonercurrent_yellow = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                // A first description containing TONER that matched no black test still maps row 1
                // to black, so single-supply devices with unrecognised wording still get a black
                // level.
                if (tokamax_black == "" && tonercurrent_black == "" && oid_description.ToUpper().Contains("TONER"))
                {
                    tokamax_black = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    tonercurrent_black = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }

                // The level is a percentage computed by the supply-level helper from maximum and
                // level readings, with printerinfo.defaultValue as the fallback. The origin joins
                // both OIDs with a slash when the result is zero or more.
                printerinfo.Black.value = GetSupplyLevelKonica(api, tokamax_black, tonercurrent_black, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
                if (printerinfo.Black.value >= 0)
                {
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(tonercurrent_black + "/" + tokamax_black);
                }

                // Cyan, magenta and yellow are computed only for colour devices. For mono devices
                // they keep whatever they held before.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.Cyan.value = GetSupplyLevelKonica(api, tokamax_cyan, tonercurrent_cyan, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                    if (printerinfo.Cyan.value >= 0)
                    {
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(tonercurrent_cyan + "/" + tokamax_cyan);
                    }

                    printerinfo.Magenta.value = GetSupplyLevelKonica(api, tokamax_magenta, tonercurrent_magenta, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                    if (printerinfo.Magenta.value >= 0)
                    {
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(tonercurrent_magenta + "/" + tokamax_magenta);
                    }

                    printerinfo.Yellow.value = GetSupplyLevelKonica(api, tokamax_yellow, tonercurrent_yellow, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                    if (printerinfo.Yellow.value >= 0)
                    {
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(tonercurrent_yellow + "/" + tokamax_yellow);
                    }
                }
            }

            // KONICA_MINOLTA_CONTROLLER_PARTS
            Quaberel.DataCollectionIntelligence.Manufacturers.Services.SuppliesMapper suppliesMapper = new Quaberel.DataCollectionIntelligence.Manufacturers.Services.SuppliesMapper();
            // Runs after every route. The private-OID supplies and then the keyword-matched
            // standard supply rows are each handed to MapToJsonSupply with the same
            // jsonSupplyRoot. The list variable is reused for the second result.
            Quaberel.DataCollectionIntelligence.Manufacturers.Services.KonicaSuppliesParser konicaSuppliesParser = new Quaberel.DataCollectionIntelligence.Manufacturers.Services.KonicaSuppliesParser(api);
            List<Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem> konicaSupplies = konicaSuppliesParser.GetSuppliesInfoFromKonicaPrivateOids(printerinfo);
            suppliesMapper.MapToJsonSupply(konicaSupplies, this.jsonSupplyRoot);
            Quaberel.DataCollectionIntelligence.Manufacturers.Services.SuppliesParser suppliesParser = new Quaberel.DataCollectionIntelligence.Manufacturers.Services.SuppliesParser(TTrace, api);
            konicaSupplies = suppliesParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9", null, null, null, null, null, null, null, null);
            suppliesMapper.MapToJsonSupply(konicaSupplies, this.jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }

        /// <summary>
        /// Function to calculate supply level of a toner for Konica
        /// Check if given oids are available, request the values by the oids and calculate apply
        /// </summary>
        private int GetSupplyLevelKonica(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            // Returns defaultValue when the device stops responding on either read. With a
            // positive maximum, the level is the integer percentage 100 times current divided by
            // maximum, for example 3500 of 7000 gives 50. With a zero or negative maximum, the
            // current reading is mapped by status, as the inline comments show.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelKonica", "Start"));
            }
            snmpStatus = SnmpStatus.None;
            int value = defaultValue;
            int maxStatus = 0;
            int curStatus = 0;
            // A reading equal to defaultValue is read once more. Only the status of the last read
            // decides whether the method gives up.
            maxStatus = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (maxStatus == defaultValue)
            {
                maxStatus = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelKonica", "End 1"));
                }
                return value;
            }
            curStatus = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            if (curStatus == defaultValue)
            {
                curStatus = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            }
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelKonica", "End 2"));
                }
                return value;
            }
            // The maximum is positive inside this branch, so neither division can be by zero.
            if (maxStatus > 0)
            {
                value = (100 * curStatus) / maxStatus;
                // A negative percentage or current reading falls back to defaultValue. Integer
                // division truncates, so 1 of 3 gives 33.
                if (value < 0 || curStatus < 0)
                {
                    value = defaultValue;
                }
                else if (maxStatus > 100)
                {
                    // Raw maximum, current and percentage are recorded in jsonSupplyRoot only when
                    // the maximum exceeds 100, and only for the colour named by tonerType.
                    if (tonerType == "black")
                    {
                        this.jsonSupplyRoot.SetBlackTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                    }
                    if (tonerType == "cyan")
                    {
                        this.jsonSupplyRoot.SetCyanTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                    }
                    if (tonerType == "magenta")
                    {
                        this.jsonSupplyRoot.SetMagentaTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                    }
                    if (tonerType == "yellow")
                    {
                        this.jsonSupplyRoot.SetYellowTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                    }
                }

                // A computed 100 triggers a fresh current reading and a recomputation with the
                // same maximum. The second result is not checked for 100 again.
                if (value == 100) // check again
                {
                    curStatus = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                    if (curStatus == defaultValue)
                    {
                        curStatus = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                    }
                    value = (100 * curStatus) / maxStatus;
                    if (value < 0 || curStatus < 0)
                    {
                        value = defaultValue;
                    }
                    else if (maxStatus > 100)
                    {
                        if (tonerType == "black")
                        {
                            this.jsonSupplyRoot.SetBlackTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            this.jsonSupplyRoot.SetCyanTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            this.jsonSupplyRoot.SetMagentaTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            this.jsonSupplyRoot.SetYellowTonelLevel(maxStatus.ToString(), curStatus.ToString(), value.ToString());
                        }
                    }
                }
            }
            else
            {
                // These status checks run on the final current reading. At most one of them
                // applies; otherwise defaultValue stands.
                value = defaultValue;
                if (curStatus == -3) // unknown
                {
                    value = 100;
                }
                if (curStatus == 1) // other
                {
                    value = 5;
                }
                if (curStatus == 0) // no toner
                {
                    value = 0;
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelKonica", "End"));
            }
            return value;
        }

        /// <summary>
        ///  Gets Remaining Life of Konica C3350 (Konica Minolta bizhub 20) using their OID private workaround.
        ///  Fill DrumFuser, FuserKit and GroupLaser parameters with the correct value
        /// </summary>
        private void GetRemainingLifeKonica(IApi api, AuditInfo printerinfo)
        {
            // Parses one private hex-string reading as a sequence of 14-character records. The
            // first two characters are a code, characters 6 to 13 are a hex value, and characters
            // 2 to 5 are not read. Each known code's value is divided by 100 with integer
            // division, so a value field of 00002710, which is 10000, becomes 100. Unknown codes
            // are skipped.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetRemainingLifeKonica", "Start"));
            }
            string oid = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.8.0";
            // An empty reply is read once more. If it is still empty, the method returns without
            // touching any field.
            string tmpDecString = api.GetOidHexString(oid);
            if (String.IsNullOrEmpty(tmpDecString))
            {
                tmpDecString = api.GetOidHexString(oid);
            }
            if (String.IsNullOrEmpty(tmpDecString))
            {
                return;
            }
            int i = 0;
            string tmpPartCode = "";
            string tmpStr = "";
            string tmpPartLife = "";
            int tmpPartLifeInt = -1;

            // Spaces are removed so that every offset below counts hex digits only.
            tmpDecString = tmpDecString.Replace(" ", "");
            // The loop ends at a record starting with FF. It also ends when Substring runs past
            // the end of the text, because the outer catch turns that into a break. A trailing
            // partial record is therefore ignored.
            while (true)
            {
                tmpPartCode = "";
                try
                {
                    if (tmpDecString.Substring(i, 2) == "FF") // No More OIDs
                    {
                        break;
                    }
                    tmpPartCode = tmpDecString.Substring(i, 14);
                    tmpStr = "";
                    tmpStr = tmpPartCode.Substring(6, 8);// Get Percentage Value
                    tmpPartLife = tmpPartCode.Substring(0, 2); // Code
                    i += 14;
                    // Each case parses its value separately. A malformed value leaves that field
                    // unchanged without stopping the loop, because the inner catch is empty.
                    switch (tmpPartLife)
                    {
                        case "41":// DrumBlack
                            {
                                try
                                {
                                    tmpPartLifeInt = int.Parse(tmpStr, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    tmpPartLifeInt = tmpPartLifeInt / 100;
                                    printerinfo.PartDrumBlack.value = tmpPartLifeInt;
                                    printerinfo.PartDrumBlack.origin = Origin.SetSnmpOrigin(oid);
                                }
                                catch
                                {
                                }
                                break;
                            }
                        case "6A":// Fuser Kit
                            {
                                try
                                {
                                    tmpPartLifeInt = int.Parse(tmpStr, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    tmpPartLifeInt = tmpPartLifeInt / 100;
                                    printerinfo.PartFuserKit.value = tmpPartLifeInt;
                                    printerinfo.PartFuserKit.origin = Origin.SetSnmpOrigin(oid);
                                }
                                catch
                                {
                                }
                                break;
                            }
                        case "6B": //Group Laser
                            {
                                try
                                {
                                    tmpPartLifeInt = int.Parse(tmpStr, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    tmpPartLifeInt = tmpPartLifeInt / 100;
                                    printerinfo.PartGroupLaser.value = tmpPartLifeInt;
                                    printerinfo.PartGroupLaser.origin = Origin.SetSnmpOrigin(oid);
                                }
                                catch
                                {
                                }
                                break;
                            }
                        case "6F": // Black
                            {
                                try
                                {
                                    tmpPartLifeInt = int.Parse(tmpStr, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    tmpPartLifeInt = tmpPartLifeInt / 100;
                                    printerinfo.Black.value = tmpPartLifeInt;
                                    printerinfo.Black.origin = Origin.SetSnmpOrigin(oid);
                                }
                                catch
                                {
                                }
                                break;
                            }
                    }
                }
                catch
                {
                    break;
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetRemainingLifeKonica", "End"));
            }
        }

        /// <summary>
        /// Serialises the EcoData with XmlSerializer. Namespace declarations, the XML declaration
        /// and indentation are omitted, and any remaining line breaks are stripped, so the result
        /// fits on one line.
        /// </summary>
        private string SerializeSupplies(EcoData ecoData)
        {
            XmlSerializerNamespaces xns = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace stops XmlSerializer from adding its
            // default xmlns attributes to the root element.
            xns.Add(String.Empty, String.Empty);
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(ecoData.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.NewLineChars = "";
            settings.OmitXmlDeclaration = true;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    xs.Serialize(writer, ecoData, xns);
                    return sw.ToString().Replace(Environment.NewLine, "").Replace("\n\r", "").Replace("\n", "");
                }
            }
        }

        /// <summary>
        /// Matches the model against ordered rules and calls DefinePrinter once for the first
        /// match, then returns. Order matters because lists share prefixes: a name present in both
        /// models08 and models09 gets the models08 call. Models matching nothing leave the fields
        /// for the SNMP checks in Parse.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            #region ModelMatcher.ModelEquals
            // The exact match comes first, so the prefix rule after it only catches longer names
            // that start with the same text. That prefix rule passes empty strings for the first
            // two settings.
            if (ModelMatcher.ModelEquals(printerinfo, "bizhub 20"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            #endregion ModelMatcher.ModelEquals

            #region ModelMatcher.ModelStartsWith
            if (ModelMatcher.ModelStartsWith(printerinfo, "bizhub 20"))
            {
                api.DefinePrinter(printerinfo, "", "", "No");
                return;
            }
            // Prefix lists, each with fixed settings for DefinePrinter. A model string that starts
            // with any entry takes that list's call.
            string[] models07 = new String[] { "bizhub 42", "bizhub 222", "bizhub 223", "bizhub 224", "bizhub 227", "bizhub 283", "bizhub 284", "bizhub 287", "bizhub 300i", "bizhub 301", "bizhub 308", "bizhub 364", "bizhub 367", "bizhub 368", "bizhub 450i", "bizhub 458", "bizhub 552", "bizhub 558", "bizhub 658", "bizhub 758", "bizhub 958", "bizhub PRO 1100" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models07))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            string[] models08 = new String[] { "AccurioPress C2070P", "AccurioPress C3080P", "AccurioPress C3070P", "AccurioPrint C4065P", "bizhub PRESS C71hc", "bizhub PRESS C1070P", "AccurioPress C83hc", "AccurioPress C73hc", "AccurioPrint C2060L", "AccurioPrint C3070L" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models08))
            {
                api.DefinePrinter(printerinfo, "Prn", "Yes", "Yes");
                return;
            }
            string[] models09 = new String[] { "AccurioPress C4080", "AccurioPress C2060", "AccurioPress C2070", "AccurioPress C3070", "AccurioPress C4070", "AccurioPress C3080", "AccurioPress C6085", "AccurioPress C6100", "AccurioPrint C3070L", "AccurioPrint C4065", "bizhub C220", "bizhub C224", "bizhub C227", "bizhub C250", "bizhub C253", "bizhub C257i", "bizhub C258", "bizhub C280", "bizhub C284", "bizhub C287", "bizhub C300", "bizhub C301", "bizhub C308", "bizhub C360", "bizhub C364", "bizhub C368", "bizhub C450", "bizhub C452", "bizhub C454", "bizhub C458", "bizhub C550", "bizhub C552", "bizhub C554", "bizhub C558", "bizhub C650i", "bizhub C652", "bizhub C654", "bizhub C658", "bizhub C659", "bizhub C754", "bizhub C759", "AccurioPress C7090", "AccurioPress C7100", "AccurioPress C12000", "AccurioPress C14000", "bizhub PRESS C1060", "bizhub PRESS C1070", "bizhub PRESS C1100", "bizhub PRESS C1085", "bizhub PRO C1060L" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models09))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            string[] models10 = new String[] { "bizhub C10", "bizhub C3320", "bizhub C3350", "bizhub C3351", "bizhub C353", "bizhub C3850", "bizhub C3851", "bizhub C4050" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models10))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            string[] models11 = new String[] { "bizhub 3320", "bizhub 3622", "bizhub 4020", "bizhub 4050", "bizhub 4052", "bizhub 4422", "bizhub 4750", "bizhub 4752", "bizhub 5000", "bizhub 5020" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models11))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 958".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            string[] models12 = new String[] { "bizhub C4000", "bizhub C3300", "bizhub C10P" };
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub 758".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            if (ModelMatcher.ModelStartsWith(printerinfo, models12))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            // This list's prefixes also cover the name produced by the generic-model rename in
            // Parse, so that device takes this call.
            string[] models13 = new String[] { "bizhub 3300P", "bizhub 3301P", "bizhub 4000", "bizhub 4000P", "bizhub 4402P", "bizhub 4700P", "bizhub 4702P", "bizhub 3602P" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models13))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }

            string[] models18 = { "bizhub PRO C1060", "bizhub PRO C1070" };
            if (ModelMatcher.ModelStartsWith(printerinfo, models18))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("bizhub PRO C1070".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "", "Yes", "Yes");
                return;
            }

            #endregion ModelMatcher.ModelStartsWith
        }

        /// <summary>
        /// True for any model text containing the family word, as ModelContains decides. The
        /// duotone counters are therefore read for every model of the product line, whatever its
        /// colour support.
        /// </summary>
        private bool IsDuotoneSupported(AuditInfo printerinfo)
        {
            return ModelMatcher.ModelContains(printerinfo, "bizhub");
        }

        /// <summary>
        /// Reads the print and copy duotone counters with -1 as the fallback argument. The total is
        /// their sum only when both are above -1; otherwise it stays -1 with a calculated origin of
        /// -1. For example, 120 and 30 give 150, while 120 and -1 give -1.
        /// </summary>
        private void SetKonicaDuotoneCounters(IApi api, AuditInfo printerinfo)
        {
            string konicaTotalPrintDuotone_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";
            string konicaTotalCopyDuotone_oid = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";

            // Each call also overwrites the shared snmpStatus field, which no code in this method
            // reads afterwards.
            printerinfo.KonicaTotalPrintDuotone.value = api.GetOidNumber(konicaTotalPrintDuotone_oid, -1, out snmpStatus);
            printerinfo.KonicaTotalPrintDuotone.origin = Origin.SetSnmpOrigin(konicaTotalPrintDuotone_oid);
            printerinfo.KonicaTotalCopyDuotone.value = api.GetOidNumber(konicaTotalCopyDuotone_oid, -1, out snmpStatus);
            printerinfo.KonicaTotalCopyDuotone.origin = Origin.SetSnmpOrigin(konicaTotalCopyDuotone_oid);
            printerinfo.KonicaTotalDuotone.value = -1;
            printerinfo.KonicaTotalDuotone.origin = Origin.SetCalcOrigin("-1");
            if (printerinfo.KonicaTotalPrintDuotone.value > -1 && printerinfo.KonicaTotalCopyDuotone.value > -1)
            {
                printerinfo.KonicaTotalDuotone.value = printerinfo.KonicaTotalPrintDuotone.value + printerinfo.KonicaTotalCopyDuotone.value;
                printerinfo.KonicaTotalDuotone.origin = Origin.SetCalcOrigin("KonicaTotalPrintDuotone + KonicaTotalCopyDuotone");
            }
        }
        #endregion Public Methods
    }
}
