/*
 * Picks a vendor-specific reader for the device at printerip, runs it, and returns an AuditInfo
 * describing that device. GetOid first copies connection settings into the shared snmpCollector.
 * It then builds a vendor string from a hex-encoded device-ID value or, when no token matches
 * there, from sysDescr, and keeps the raw text in ManufacturerFromMib. A chain of string and
 * sysObjectID-prefix rules rewrites that vendor string, rejects hosts that do not look like
 * printers, and then runs the first matching reader in a fixed order, with a catch-all reader as
 * the fallback. Each reader's Parse fills the same AuditInfo, and EpureStructurePrinter then runs
 * on it. Exceptions inside the main try block are logged through TTrace rather than thrown.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers;
using Quaberel.DataCollectionIntelligence.Snmp;
using Newtonsoft.Json.Linq;

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public partial class API : IApi
    {
        /// <summary>
        /// Récupère les OID spécifiques du constructeur
        /// </summary>
        /// <returns></returns>
        public AuditInfo GetOid()
        {
            // Copies the address, port, task, analysis flag, parameters and SNMP settings into the
            // shared snmpCollector before any query is sent. This happens on every call, so values
            // changed on this API between scans also reach the collector. These assignments and
            // the provider registration run before the try block, so an exception thrown here, for
            // instance from a null snmpCollector, reaches the caller instead of being logged.
            snmpCollector.printerip = this.printerip;
            snmpCollector.printerPort = this.printerPort;
            snmpCollector.task = this.task;
            snmpCollector.G_bAccountPartsAnalyse = this.G_bAccountPartsAnalyse;
            snmpCollector.param = this.param;
            snmpCollector.SnmpInformation = this.SnmpInformation;

            // inf is the only result object. Its Ip is set before validation, and every return
            // below, early or late, hands back this same instance with whatever fields were filled
            // so far, never null. Callers tell a rejected host from an audited one by the fields
            // left empty, such as PrinterManufacturer.value.
            AuditInfo inf = new AuditInfo();
            inf.Ip = printerip;
            // Registers the code-pages provider, which makes legacy code-page encodings available
            // to Encoding.GetEncoding for the whole process. It is done here, ahead of the first
            // byte-to-text decoding below.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                // IPAddress.TryParse returns false for null and for anything that is not an
                // address literal, including host names, because it does no name lookup. In that
                // case inf comes back with only Ip set and no SNMP request is sent.
                IPAddress t;
                if (!IPAddress.TryParse(printerip, out t))
                {
                    return inf;
                }
                // s carries the vendor text through the rest of the method. It starts as the
                // decoded device-ID value or sysDescr, may then be replaced by a short vendor
                // name, and finally decides which reader runs.
                string s = "";
                // MIB-II sysObjectID. Its value is itself an OID; it is read later into
                // oid_printerprivate and compared against enterprise prefixes to route devices
                // whose description does not name a vendor.
                string oid_printermodel = "1.3.6.1.2.1.1.2.0";
                // Root of the Printer MIB general group. Only its existence is tested, through
                // ExistOid, to decide whether the host counts as a printer at all.
                string oid_printerserial = "1.3.6.1.2.1.43.5";

                // The value at this OID is fetched as a hex string, converted to bytes by
                // HexStringToByteArray, and decoded to text by ByteArrayToString. Each newline is
                // then replaced with a space, so the token tests below see a single line. Every
                // trace call in this method is guarded by withTrace, so the format strings are
                // built only when tracing is on. ipIndex prefixes each entry so that interleaved
                // scans of several hosts can be told apart in the log.
                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetOidHexString", "1.3.6.1.4.1.11.2.3.9.1.1.7.0", "Before"));

                // Appel SNMP oid manufacturer décodage HEX ASCII
                s = Functions.Functions.ByteArrayToString(Functions.Functions.HexStringToByteArray(GetOidHexString("1.3.6.1.4.1.11.2.3.9.1.1.7.0"), true)).Replace("\n", " ");

                // The decoded text is logged before any rewrite, so the log shows exactly what the
                // device returned at this OID.
                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - Result [{4}]", ipIndex, "GetOidHexString", "1.3.6.1.4.1.11.2.3.9.1.1.7.0", "After", s));

                // Both sides are compared in upper case, so the two manufacturer tokens match
                // whatever case the device uses. A hit replaces s with a fixed model string and
                // skips the sysDescr read entirely. That string later passes the not-a-printer
                // check through its own Contains clause, even without the Printer MIB. It is then
                // routed by the StartsWith test on its first two letters, unless an earlier
                // branch's sysObjectID prefix clause matches the device first.
                if (s.ToUpper().Contains("MFG:HP;") || s.ToUpper().Contains("MFG:HEWLETT-PACKARD;"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "HP"));
                    s = "HP ETHERNET MULTI-ENVIRONMENT";
                }
                else
                {
                    // Without either token, s falls back to sysDescr, again with newlines replaced
                    // by spaces. From here on, the MFG: token tests below run against sysDescr
                    // text, so they match only when sysDescr itself is written in that key:value
                    // style.
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetOid", "1.3.6.1.2.1.1.1.0", "Before"));
                    s = GetOid("1.3.6.1.2.1.1.1.0").Replace("\n", " ");

                    string scfdfds = snmpCollector.GetOid("1.3.6.1.2.1.1.1.0");

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - Result [{4}]", ipIndex, "GetOid", "1.3.6.1.2.1.1.1.0", "After", s));
                }

                // ManufacturerFromMib keeps the text as read, before the vendor rewrites below.
                // The stored value therefore shows the device's own wording even when routing
                // later uses a short substituted name.
                inf.ManufacturerFromMib = s;

                // A host is treated as having no manufacturer if its text is empty, contains
                // either of the two fixed substrings, or starts with either of the two listed
                // prefixes. Such hosts are returned before sysObjectID is even read. Unlike the
                // rules below, these comparisons are case-sensitive, so a description starting
                // with the first prefix in lower case passes through.
                if (s.Contains("HP-UX") || s.Contains("Dell Out-of-band SNMP Agent") || s == "" || s.StartsWith("Hardware:") || s.StartsWith("IBM PowerPC"))
                {
                    // An empty PrinterManufacturer.value is the marker this method leaves on a
                    // host it rejects, here and at the not-a-printer check further down.
                    inf.PrinterManufacturer.value = "";
                    if (withTrace) TTrace.Log(TTraceLevel.WARN, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Stop", "No manufacturer"));
                    return inf;
                }

                // Vendor rewrites begin here. Each test runs on the current s, and no short name
                // assigned by one rule matches a later pattern, so only the first applicable rule
                // in this order takes effect. ToUpper is applied to both sides, so the model
                // literal written in lower case by a device still matches.
                if (s.ToUpper().Contains("RUNNER ADVANCE C9070".ToUpper()))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Canon"));
                    s = "Canon";
                }
                // Five model names are matched anywhere in the text with Contains, so leading
                // vendor words or trailing firmware details do not prevent a match. Any of them
                // sends the device to the reader picked by the short name assigned here.
                if (s.ToUpper().Contains("imagePRESS C650".ToUpper()) || s.ToUpper().Contains("imagePRESS C700".ToUpper()) || s.ToUpper().Contains("imagePRESS C710".ToUpper())
                    || s.ToUpper().Contains("imagePRESS C10000".ToUpper()) || s.ToUpper().Contains("imagePRESS C10010".ToUpper()))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "OCE"));
                    s = "OCE";
                }
                // This rule and the next use StartsWith, so the series name must open the text; a
                // description that only mentions it further in is left unchanged. Both rules
                // assign the same short name, which later routes through the StartsWith branch on
                // that word.
                if (s.ToUpper().StartsWith("AccurioPress".ToUpper()))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Konica"));
                    s = "Konica";
                }
                if (s.ToUpper().StartsWith("AccurioPrint".ToUpper()))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Konica"));
                    s = "Konica";
                }
                // Device-ID style tokens: this one must open the text, while the next one uses
                // Contains and may appear anywhere, for example after a leading MDL field. The
                // literal here is uppercased before comparison, so its mixed case in the source
                // makes no difference.
                if (s.ToUpper().StartsWith("MFG:Sharp;".ToUpper()))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Sharp"));
                    s = "Sharp";
                }
                if (s.ToUpper().Contains("MFG:PANTUM;"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Pantum"));
                    s = "Pantum";
                }
                // The assigned two-letter name is matched later by a StartsWith test on the same
                // letters. That test sits near the end of the chain, so any earlier branch whose
                // test also fits this device runs instead.
                if (s.ToUpper().StartsWith("MFG:GG IMAGE;".ToUpper()))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "G&G"));
                    s = "GG";
                }

                // Appel SNMP oid privé
                string oid_printerprivate = string.Empty;

                // sysObjectID is read after the rewrites and before the not-a-printer check. It
                // feeds the prefix rules of the dispatch chain and is passed unchanged to
                // whichever reader's Parse runs.
                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetOid", oid_printermodel, "Before"));
                oid_printerprivate = GetOid(oid_printermodel);
                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - Result [{4}]", ipIndex, "GetOid", oid_printermodel, "After", oid_printerprivate));

                // A null or empty answer triggers exactly one more identical request. If the retry
                // is still empty, every prefix test below is false and routing depends on s alone.
                // A null answer would make those StartsWith calls throw, ending the scan in the
                // outer catch.
                if (string.IsNullOrEmpty(oid_printerprivate))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetOid", oid_printermodel, "Before"));
                    oid_printerprivate = GetOid(oid_printermodel);
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - Result [{4}]", ipIndex, "GetOid", oid_printermodel, "After", oid_printerprivate));
                }

                // A fixed private OID is read only after ExistExactOid reports it present. When
                // its value equals the expected literal, ignoring case, s is overwritten after all
                // earlier rewrites. This identification therefore replaces whatever the
                // description said, and the device is later sent to the StartsWith branch for the
                // new name.
                string oid_test_sato = "1.3.6.1.4.1.1536.1.3.5.4.3.0";
                if (ExistExactOid(oid_test_sato))
                {
                    string sContenu = GetOid(oid_test_sato);

                    // Comparison is whole-string equality after uppercasing, so the literal in any
                    // case matches, but a value with extra characters around it does not.
                    if (sContenu.ToUpper() == "SATO-PRINTER".ToUpper())
                    {
                        s = "Sato";
                    }
                }

                // NetworkSupport is set before the not-a-printer check, so a host rejected there
                // still comes back marked as network-capable. The same two fields are assigned
                // again after that check.
                inf.NetworkSupport.value = "Yes";
                inf.NetworkSupport.origin = Origin.SetStaticOrigin();


                // Exact-equality list, case-insensitive; only the first entry is a prefix test.
                // For example, 'generic 28c-1' uppercases to 'GENERIC 28C-1' and matches, while
                // 'Generic 28C-1 PS' does not, because equality leaves no room for a suffix. The
                // list holds sixteen exact names besides that prefix. A match replaces s with a
                // vendor name routed by the StartsWith branch for that name.
                if (s.ToUpper().StartsWith("C MF310P".ToUpper()) ||
                    s.ToUpper() == "Generic 20C-4".ToUpper() ||
                    s.ToUpper() == "Generic 22C-1".ToUpper() ||
                    s.ToUpper() == "Generic 22C-6e".ToUpper() ||
                    s.ToUpper() == "Generic 22C-8".ToUpper() ||
                    s.ToUpper() == "Generic 25C-0i".ToUpper() ||
                    s.ToUpper() == "Generic 28C-1".ToUpper() ||
                    s.ToUpper() == "Generic 28C-6".ToUpper() ||
                    s.ToUpper() == "Generic 28C-8".ToUpper() ||
                    s.ToUpper() == "Generic 30C-0i".ToUpper() ||
                    s.ToUpper() == "Generic 35C-4".ToUpper() ||
                    s.ToUpper() == "Generic 36C-0i".ToUpper() ||
                    s.ToUpper() == "Generic 36C-6e".ToUpper() ||
                    s.ToUpper() == "Generic 45C-0i".ToUpper() ||
                    s.ToUpper() == "Generic 45C-5".ToUpper() ||
                    s.ToUpper() == "Generic 45C-6".ToUpper() ||
                    s.ToUpper() == "Generic 45C-6e".ToUpper())
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Olivetti"));
                    s = "Olivetti";
                }

                // Twenty exact names, compared the same way as in the previous list. None of them
                // appears in that list, so the two rules never compete for the same text, and a
                // name rewritten there cannot match here.
                if (s.ToUpper() == "BW LP3300-1".ToUpper() ||
                     s.ToUpper() == "BW LP330P-2".ToUpper() ||
                     s.ToUpper() == "BW LP360P-3".ToUpper() ||
                     s.ToUpper() == "BW LP4000-1".ToUpper() ||
                     s.ToUpper() == "BW LP440P-3".ToUpper() ||
                     s.ToUpper() == "BW LP4700-1".ToUpper() ||
                     s.ToUpper() == "BW LP470P-3".ToUpper() ||
                     s.ToUpper() == "BW MF332-1".ToUpper() ||
                     s.ToUpper() == "BW MF362-3".ToUpper() ||
                     s.ToUpper() == "BW MF402-1".ToUpper() ||
                     s.ToUpper() == "BW MF442-3".ToUpper() ||
                     s.ToUpper() == "Generic 25C-4".ToUpper() ||
                     s.ToUpper() == "Generic 28BW-3".ToUpper() ||
                     s.ToUpper() == "Generic 28BW-4".ToUpper() ||
                     s.ToUpper() == "Generic 42BW-2".ToUpper() ||
                     s.ToUpper() == "Generic 95BW-2".ToUpper() ||
                     s.ToUpper() == "Generic BW 402-0i".ToUpper() ||
                     s.ToUpper() == "Generic BW 500-0i".ToUpper() ||
                     s.ToUpper() == "Generic C332-0i".ToUpper() ||
                     s.ToUpper() == "Generic C335-0i".ToUpper())
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Develop"));
                    s = "Develop";
                }

                // A single model name is rewritten to a two-word vendor name. Its uppercase form
                // begins with the word tested by a later StartsWith branch, which is how this
                // device reaches that reader.
                if (s.ToUpper() == "Generic BW 400-0i".ToUpper())
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Force Vendor", "Konica Minolta"));
                    s = "Konica Minolta";
                }

                // DateTime.Now is local time. LastCheck is stamped before the not-a-printer test,
                // so hosts rejected there carry it too, while hosts rejected by the earlier checks
                // do not.
                inf.LastCheck = DateTime.Now;

                // The host goes on to a reader if any one of three conditions holds:
                // Functions.Manufacturers.Check returns true for s and the given name, the Printer
                // MIB subtree exists, or s contains the fixed model string set when the device-ID
                // token matched. Otherwise PrinterManufacturer.value is cleared and inf is
                // returned before any reader runs.
                bool bExistPartPrint = ExistOid(oid_printerserial);

                //Si le fabricant n'est pas HP et que la MIB imprimante n'existe pas, l'équipement n'est pas une imprimante
                if (!Functions.Manufacturers.Check(s, "HP") && !ExistOid(oid_printerserial) && !s.ToUpper().Contains("HP ETHERNET MULTI-ENVIRONMENT"))
                {
                    inf.PrinterManufacturer.value = "";
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Stop", "No manufacturer"));
                    return inf;
                }

                inf.NetworkSupport.value = "Yes";
                inf.NetworkSupport.origin = Origin.SetStaticOrigin();

                // Dispatch chain: the first branch whose test passes builds its reader, runs Parse
                // and EpureStructurePrinter, and returns, so the order of these blocks is itself
                // part of the routing rules. This first branch needs s to equal the bare word, in
                // any case. Names with a model suffix were either rewritten above, or fail this
                // equality and fall through to later tests or the catch-all reader.
                if (s.ToUpper() == "Generic".ToUpper())
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Generic"));
                    // Each reader receives this API's trace sink, trace flag and ipIndex before
                    // Parse, so its log lines carry the same host index as the lines written here.
                    Manufacturers.Generic mf = new Manufacturers.Generic();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    // Parse and EpureStructurePrinter sit in separate try blocks. An exception
                    // from Parse is logged as a parse error, and EpureStructurePrinter still runs
                    // on whatever Parse had put into inf before the branch returns.
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        // Parse receives this API for further SNMP queries, the task, the possibly
                        // rewritten vendor text s, the sysObjectID value and inf. Any value it
                        // returns is ignored, and inf is handed back afterwards.
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        // EpureStructurePrinter runs on the same inf after Parse. A failure here
                        // is logged as an erase error and does not prevent the return.
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    // EndCollect is called on the shared collector after both steps, whether or
                    // not they threw, just before the return.
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Matched by name only, with StartsWith on the uppercased text. This includes
                // values of s produced by the sixteen-name rewrite above.
                if (s.ToUpper().StartsWith("OLIVETTI"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Olivetti"));
                    Manufacturers.Olivetti mf = new Manufacturers.Olivetti();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }


                // Matches on the name, or on a sysObjectID under the given enterprise prefix as
                // long as s does not start with the excluded word. Devices excluded that way fall
                // through to the later branch whose StartsWith test names that word. The trailing
                // dot in each prefix stops, for example, 1.3.6.1.4.1.11290.1 from matching the
                // 1.3.6.1.4.1.1129. prefix.
                if (s.ToUpper().StartsWith("TOSHIBA") || (oid_printerprivate.StartsWith("1.3.6.1.4.1.1129.") && !s.ToUpper().StartsWith("OKI")))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Toshiba"));
                    Manufacturers.Toshiba mf = new Manufacturers.Toshiba();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Toshiba"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }
                // UTAX strings share the Jalrovik reader, as does any device whose enterprise OID
                // falls under the prefix tested here.
                if (s.ToUpper().StartsWith("JALROVIK") || oid_printerprivate.StartsWith("1.3.6.1.4.1.1347.") || s.ToUpper().StartsWith("UTAX"))
                {
                    // Whichever of the three clauses matched, Parse receives s unchanged, so the
                    // reader sees the original description text rather than a normalised name.
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Jalrovik"));
                    Manufacturers.Jalrovik mf = new Manufacturers.Jalrovik();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Four clauses, three name prefixes and one enterprise prefix, and any one of them
                // is enough. Because this test comes after the branches above, a device that also
                // matches one of their clauses is handled by the earlier reader.
                if (s.ToUpper().StartsWith("RICOH") || s.ToUpper().StartsWith("LANIER") || oid_printerprivate.StartsWith("1.3.6.1.4.1.367.") || s.ToUpper().StartsWith("RFG"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Ricoh"));
                    Manufacturers.Ricoh mf = new Manufacturers.Ricoh();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only. Text containing the fixed agent substring was already rejected
                // near the top, so an s starting with this word here comes from some other
                // description.
                if (s.ToUpper().StartsWith("DELL"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Dell"));
                    Manufacturers.Dell mf = new Manufacturers.Dell();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name or enterprise prefix. The prefix ends in a dot, so only OIDs strictly below
                // that enterprise number qualify.
                if (s.ToUpper().StartsWith("LEXMARK") || oid_printerprivate.StartsWith("1.3.6.1.4.1.641."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Lexmark"));
                    Manufacturers.Lexmark mf = new Manufacturers.Lexmark();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Catches the bare short name set by the device-ID token rewrite, any description
                // beginning with that name, and any sysObjectID under the enterprise prefix.
                if (s.ToUpper().StartsWith("SHARP") || oid_printerprivate.StartsWith("1.3.6.1.4.1.2385."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Sharp"));
                    Manufacturers.Sharp mf = new Manufacturers.Sharp();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only. It is reached by descriptions beginning with this word, by the
                // short name assigned for the two press series, and by the two-word name assigned
                // to one exact model above.
                if (s.ToUpper().StartsWith("KONICA"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Konica"));
                    Manufacturers.Konica mf = new Manufacturers.Konica();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // The enterprise-prefix clause is skipped when s starts with the two letters of
                // the fixed model string. A device that reported the first device-ID token is
                // therefore not taken here through its sysObjectID, and continues to the branch
                // for those letters.
                if (s.ToUpper().StartsWith("BROTHER") || (oid_printerprivate.StartsWith("1.3.6.1.4.1.2435.") && !s.ToUpper().StartsWith("HP")))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Brother"));
                    Manufacturers.Brother mf = new Manufacturers.Brother();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Same exclusion as the previous branch: the prefix clause alone is not enough
                // when s begins with those two letters.
                if (s.ToUpper().StartsWith("SAMSUNG") || (oid_printerprivate.StartsWith("1.3.6.1.4.1.236.") && !s.ToUpper().StartsWith("HP")))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Samsung"));
                    Manufacturers.Samsung mf = new Manufacturers.Samsung();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name or prefix, but the prefix clause is dropped when the text contains
                // 'Attached to' in any case. Such devices continue down the chain and, unless a
                // later test matches, reach the catch-all reader. Devices that the earlier prefix
                // branch turned away because of their leading word end up here through the name
                // test.
                if (s.ToUpper().StartsWith("OKI") || (oid_printerprivate.StartsWith("1.3.6.1.4.1.2001.") && !s.ToUpper().Contains("Attached to".ToUpper())))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "OKI"));
                    Manufacturers.OKI mf = new Manufacturers.OKI();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only. It is reached by descriptions starting with these letters and by
                // the short name set for the five press models near the top.
                if (s.ToUpper().StartsWith("OCE"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "OCE"));
                    Manufacturers.OCE mf = new Manufacturers.OCE();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only. Text starting with the excluded prefix checked near the top
                // never gets this far, so only other descriptions beginning with these letters
                // reach this reader.
                if (s.ToUpper().StartsWith("IBM"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "IBM"));
                    Manufacturers.IBM mf = new Manufacturers.IBM();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name or enterprise prefix, either one enough, with the same trailing-dot rule as
                // the other prefixes.
                if (s.ToUpper().StartsWith("EPSON") || oid_printerprivate.StartsWith("1.3.6.1.4.1.1248."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Epson"));
                    Manufacturers.Epson mf = new Manufacturers.Epson();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only, with no sysObjectID clause. A device whose description omits the
                // name goes to the catch-all reader unless another branch matches it.
                if (s.ToUpper().StartsWith("PANASONIC"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Panasonic"));
                    Manufacturers.Panasonic mf = new Manufacturers.Panasonic();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only, so the same limitation as the previous branch applies.
                if (s.ToUpper().StartsWith("MONARCH"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Monarch"));
                    Manufacturers.Monarch mf = new Manufacturers.Monarch();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name or enterprise prefix; because this branch comes late, a device must first
                // have failed every earlier test to reach it.
                if (s.ToUpper().StartsWith("ELITE") || oid_printerprivate.StartsWith("1.3.6.1.4.1.4903."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Elite"));
                    Manufacturers.Elite mf = new Manufacturers.Elite();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only. It is placed ahead of the fixed-model branch below, so a
                // description starting with this word is handled here even if its sysObjectID
                // falls under that branch's prefix.
                if (s.ToUpper().StartsWith("FIERY"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Fiery"));
                    Manufacturers.Fiery mf = new Manufacturers.Fiery();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Reached both by descriptions starting with this word and by the override set
                // from the private OID probe earlier.
                if (s.ToUpper().StartsWith("SATO"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Sato"));
                    Manufacturers.Sato mf = new Manufacturers.Sato();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Reached by the fixed model string assigned when the first device-ID tokens
                // matched, by any description starting with these two letters, and by sysObjectID
                // values starting with the given prefix. This prefix has no trailing dot, so the
                // comparison is purely on the characters written. Every name and prefix clause
                // above has already been tried by the time this test runs.
                if (s.ToUpper().StartsWith("HP") || oid_printerprivate.StartsWith("1.3.6.1.4.1.11.2.3.9.1"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "HP"));
                    Manufacturers.HP mf = new Manufacturers.HP();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name or enterprise prefix. The short name forced for one model near the top
                // arrives here, unless an earlier prefix clause has already matched that device's
                // sysObjectID.
                if (s.ToUpper().StartsWith("CANON") || oid_printerprivate.StartsWith("1.3.6.1.4.1.1602."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Canon"));
                    Manufacturers.Canon mf = new Manufacturers.Canon();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Must stay ahead of the next branch. Every text passing this StartsWith also
                // passes the next branch's shorter name prefix, so swapping the two would send
                // these devices to the other reader.
                if (s.ToUpper().StartsWith("FUJIFILM"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "FujiFilm"));
                    Manufacturers.FujiFilm mf = new Manufacturers.FujiFilm();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Three clauses. The shorter name prefix catches any text starting with those four
                // letters that the previous branch did not take.
                if (s.ToUpper().StartsWith("XEROX") || s.ToUpper().StartsWith("FUJI") || oid_printerprivate.StartsWith("1.3.6.1.4.1.253."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Xerox"));
                    Manufacturers.Xerox mf = new Manufacturers.Xerox();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test, or a sysObjectID under a longer and more specific prefix than the
                // others. Names from the twenty-entry exact list above arrive here through the
                // short name assigned there.
                if (s.ToUpper().StartsWith("DEVELOP") || oid_printerprivate.StartsWith("1.3.6.1.4.1.18334.1.2.1.2.1."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Develop"));
                    Manufacturers.Develop mf = new Manufacturers.Develop();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Unlike every other branch, both conditions are required here: a description
                // starting with the given word and a sysObjectID under the given prefix. A host
                // matching only one of them falls through to later tests or the catch-all reader.
                if ( s.ToUpper().StartsWith("LINUX") && oid_printerprivate.StartsWith("1.3.6.1.4.1.8072."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Riso"));
                    Manufacturers.Riso mf = new Manufacturers.Riso();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name or enterprise prefix, either one enough.
                if (s.ToUpper().StartsWith("ZEBRA") || oid_printerprivate.StartsWith("1.3.6.1.4.1.10642."))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Zebra"));
                    Manufacturers.Zebra mf = new Manufacturers.Zebra();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only. It is reached by the short name set when the device-ID token
                // matched near the top, or by a description beginning with that name.
                if (s.ToUpper().StartsWith("PANTUM"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Pantum"));
                    Manufacturers.Pantum mf = new Manufacturers.Pantum();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    snmpCollector.EndCollect();
                    return inf;
                }

                // Name test only; the steps inside mirror the other branches up to the end-of-scan
                // log entry and the return.
                if (s.ToUpper().StartsWith("KATUN"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Katun"));
                    Manufacturers.Katun mf = new Manufacturers.Katun();
                    mf.TTrace = this.TTrace;
                    mf.withFullTrace = withTrace;
                    mf.ipIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    return inf;
                }

                // Matches the two-letter short name assigned by the device-ID rewrite, and any
                // other text starting with those letters.
                if (s.ToUpper().StartsWith("GG"))
                {
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "G&G"));
                    Manufacturers.GG mf = new Manufacturers.GG();
                    mf.TTrace = this.TTrace;
                    // This reader's trace flag and index are set through properties whose names
                    // begin with a capital letter, unlike the fields set on the other readers.
                    mf.WithFullTrace = withTrace;
                    mf.IpIndex = ipIndex;

                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                    try
                    {
                        mf.Parse(this, task, s, oid_printerprivate, inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                    }
                    try
                    {
                        EpureStructurePrinter(inf);
                    }
                    catch (Exception ex)
                    {
                        if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                    }
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                    return inf;
                }

                //Pour tous les autres constructeurs
                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Vendor", "Other"));
                // Catch-all: every host that passed the not-a-printer check but matched none of
                // the branches above is audited by this reader. It goes through the same Parse,
                // EpureStructurePrinter and EndCollect steps.
                Manufacturers.Anyone mfAny = new Manufacturers.Anyone();
                mfAny.TTrace = this.TTrace;
                mfAny.withFullTrace = withTrace;
                mfAny.ipIndex = ipIndex;

                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "Start Scan"));
                try
                {
                    mfAny.Parse(this, task, s, oid_printerprivate, inf);
                }
                catch (Exception ex)
                {
                    if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Parse error", ex.Message));
                }
                try
                {
                    EpureStructurePrinter(inf);
                }
                catch (Exception ex)
                {
                    if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "Erase error", ex.Message));
                }
                if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End Scan"));
                snmpCollector.EndCollect();
                return inf;
            }
            catch (Exception ex)
            {
                // Any exception from the SNMP reads, the rewrites, reader construction or
                // EndCollect lands here. The full exception text, stack trace included, is logged,
                // and control drops to the abnormal-end return with inf as filled so far.
                if (withTrace) TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}]", ipIndex, ex.ToString()));
            }

            // Reached only through the catch above, since every path through the try block ends in
            // a return.
            if (withTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}]", ipIndex, "End abnormal scan"));
            return inf;
        }
    }
}
