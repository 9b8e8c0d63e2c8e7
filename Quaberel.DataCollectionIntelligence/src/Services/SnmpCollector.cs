/*
 * Reads values from one SNMP agent at printerip and printerPort and turns them into strings,
 * numbers, byte arrays or existence flags for the code that calls it. Every network request goes
 * through CallRequester to the injected ISnmpRequester, which also hands each outgoing PDU to the
 * telemetry logger when caching and telemetry are both on. Values from single Get reads, from the
 * list loader and from the bulk subtree loader land in the SNMPValues dictionary when withCache is
 * set, keyed by the oid string. Callers must assign printerip and SnmpInformation, and TTrace
 * whenever withTrace is true, before any read. EndCollect should run once collection is over so
 * the logger can sort and summarise the oids it recorded.
 */
using System.Globalization;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Models;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Services
{
    /// <summary>
    /// Per-target settings live in public properties rather than call arguments, so one instance is
    /// set up for one agent and then queried many times. Most readers catch their own failures and
    /// fall back to an empty string, zero, false, null or a caller default instead of throwing.
    /// </summary>
    public class SnmpCollector : ISnmpCollector
    {
        /// <summary>
        /// Performs the actual SNMP exchange; this class only builds PDUs and interprets what the
        /// requester returns, treating a null return as no answer.
        /// </summary>
        private readonly ISnmpRequester snmpRequester;
        /// <summary>
        /// Defaults to 161, the standard SNMP agent port; every UdpTarget built in this class uses
        /// this value.
        /// </summary>
        public int printerPort { get; set; } = 161;
        public int AuditTotalVbGottenFromCache = 0;
        /// <summary>
        /// When true, readers write entry, result and failure lines through TTrace, so TTrace has
        /// to be assigned before this is switched on.
        /// </summary>
        public bool withTrace { get; set; }
        /// <summary>
        /// Gates both writes into SNMPValues and every call on snmpCollectorLogger; when false,
        /// replies still reach the caller but are neither cached nor counted.
        /// </summary>
        public bool withCache { get; set; }
        /// <summary>
        /// Appears only as a tag in trace lines to tell targets apart; it has no effect on the
        /// requests themselves.
        /// </summary>
        public int ipIndex { get; set; }
        /// <summary>
        /// Parsed into an IpAddress afresh on each read, so changing it sends the next read to a
        /// different agent; in most readers an unparsable value ends in that reader's catch block.
        /// </summary>
        public string printerip { get; set; }
        public Functions.Task task { get; set; }
        public bool G_bAccountPartsAnalyse { get; set; }
        /// <summary>
        /// Passed unchanged to the requester on every call.
        /// </summary>
        public AgentParameters param { get; set; }
        /// <summary>
        /// Supplies the timeout and retry count for every UdpTarget built here.
        /// </summary>
        public SnmpParameters SnmpInformation { get; set; }
        // TELEMETRY ADDITIONS
        public SnmpCollectorLogger snmpCollectorLogger { get; set; }
        /// <summary>
        /// Consulted only by CallRequester, and only together with withCache, to decide whether an
        /// outgoing PDU is handed to the logger.
        /// </summary>
        public bool withTelemetry = true;

        /// <summary>
        /// Replies keyed by Oid.ToString(); within this class entries arrive only through
        /// SetVbInCache, and reading the same oid again replaces the earlier entry instead of
        /// adding a second one.
        /// </summary>
        public Dictionary<string, Vb> SNMPValues = new Dictionary<string, CSnmp.Vb>();

        /// <summary>
        /// Each collector gets its own telemetry logger here; the property can be replaced later,
        /// and the requester is the one dependency needed up front.
        /// </summary>
        public SnmpCollector(ISnmpRequester snmpRequester)
        {
            this.snmpRequester = snmpRequester;
            snmpCollectorLogger = new SnmpCollectorLogger();
        }

        /// <summary>
        /// Returns the dictionary instance itself, so the caller sees later cache updates and any
        /// change it makes alters this collector's cache.
        /// </summary>
        public Dictionary<string, Vb> GetSnmpValues()
        {
            return SNMPValues;
        }

        /// <summary>
        /// Trace sink for every log line; it is touched only when withTrace is true, but several of
        /// those calls sit outside try blocks, so a missing TTrace with tracing on throws to the
        /// caller.
        /// </summary>
        public AppTrace TTrace { get; set; }

        /// <summary>
        /// Send the request through the requester, collecting telemetry when enabled
        /// </summary>
        /// <param name="snmpInformation"></param>
        /// <param name="param"></param>
        /// <param name="localtarget"></param>
        /// <param name="pdu"></param>
        /// <returns></returns>
        private SnmpPacket CallRequester(SnmpParameters snmpInformation, AgentParameters param, UdpTarget localtarget,
            Pdu pdu)
        {
            // TELEMETRY ADDITIONS
            if (withCache && withTelemetry)
            {
                // The PDU reaches the logger before it is sent, so telemetry counts every attempt,
                // including ones that time out or fail.
                snmpCollectorLogger.Collect(pdu);
            }
            
            // Every request in this class passes through this one call; the rest of the code
            // treats a null return as the agent giving no usable answer.
            return snmpRequester.Request(SnmpInformation, param, localtarget, pdu, false);
        }

        /// <summary>
        /// View If I have a Vb for the Oid on Cache and Return it if it exists
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        private Vb GetVbFromCache(string oid)
        {
            Vb vb = null;
            // A hit requires caching to be on and the exact oid string to be a key; it is counted
            // in telemetry and returned without any network traffic. A miss returns null, so a
            // caller has to fall back to a live read itself.
            if (withCache && SNMPValues.TryGetValue(oid, out vb))
            {
                // TELEMETRY ADDITIONS
                snmpCollectorLogger.CountRequestReadFromCache();
                return vb;
            }
            return null;
        }

        /// <summary>
        /// Set a Vb into SNMPValues, replace it if needed
        /// </summary>
        /// <param name="vb"></param>
        private void SetVbInCache(Vb vb)
        {
            // With caching off the Vb is simply dropped; a null Vb from a failed or missing read
            // is ignored, so absent oids never show up in the dictionary.
            if (withCache)
            {
                if (vb != null)
                {
                    // Removing first lets Add act as a replace; Add alone throws on a key that is
                    // already present.
                    SNMPValues.Remove(vb.Oid.ToString());
                    SNMPValues.Add(vb.Oid.ToString(), vb);
                }
            }
        }

        /// <summary>
        /// Get the Object value with SNMP request
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="currentMethodName"></param>
        /// <param name="snmpStatus"></param>
        /// <returns></returns>
        private Vb GetVbFromOidAndSetSnmpStatus(string oid, string currentMethodName, out SnmpStatus snmpStatus)
        {
            // Reads one oid with a Get and reports through snmpStatus why a value may be missing:
            // None for an empty oid, ExistOid for a usable value, NotExist for an absence marker
            // or for an error reply carrying a Null value, ResultNull for no reply or any other
            // error reply, and NotResponding when an exception is thrown. It always goes to the
            // network; the cache is only written afterwards.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{currentMethodName}] - [{oid}]");

            Vb vb = null;
            // None survives only on the empty-oid path; every other path overwrites it.
            snmpStatus = SnmpStatus.None;
            try
            {
                // An empty oid sends nothing and returns before the cache write at the end,
                // leaving vb null.
                if (oid == "")
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.INFO,
                            $"[{ipIndex}] - [{currentMethodName}] - [{"null"}]");
                    return vb;

                }
                // A fresh target is built for each read, with the timeout and retries taken from
                // SnmpInformation.
                IpAddress addr = new IpAddress(printerip);
                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Pdu pdu = new Pdu(PduType.Get);
                pdu.VbList.Add(oid);
                // The single-binding Get is what lets the checks below read VbList[0] as the
                // answer.
                SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                if (result != null)
                {
                    if (result.Pdu.ErrorStatus == 0)
                    {
                        // Even with ErrorStatus 0 the agent can report absence by returning one of
                        // these marker types in place of a value; those become NotExist and leave
                        // vb null.
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN,
                                    $"[{ipIndex}] - [{currentMethodName}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                            snmpStatus = SnmpStatus.NotExist;
                        }
                        else
                        {
                            vb = result.Pdu.VbList[0];
                            snmpStatus = SnmpStatus.ExistOid;
                        }
                    }
                    else
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{currentMethodName}] - [{result.Pdu.ErrorStatus}]");

                        // On an error reply a Null value is taken to mean the oid does not exist;
                        // any other value type is grouped under ResultNull.
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(Null))
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN,
                                    $"[{ipIndex}] - [{currentMethodName}] - [{"Not Exist"}]");
                            snmpStatus = SnmpStatus.NotExist;
                        }
                        else
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN,
                                    $"[{ipIndex}] - [{currentMethodName}] - [{"Result Null"}]");
                            snmpStatus = SnmpStatus.ResultNull;
                        }
                    }
                }
                else
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.WARN,
                            $"[{ipIndex}] - [{currentMethodName}] - [{"Result=null"}]");
                    snmpStatus = SnmpStatus.ResultNull;
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{currentMethodName}] - [{er.ToString()}]");
                // Any exception, such as a bad printerip or a failure inside the requester, is
                // reported as NotResponding and leaves vb null.
                snmpStatus = SnmpStatus.NotResponding;
            }
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{currentMethodName}] - [{vb}]");

            // Only a successful read reaches the cache, because SetVbInCache ignores null.
            SetVbInCache(vb);
            
            return vb;
        }

        /// <summary>
        /// Get the Object value with SNMP request
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="currentMethodName"></param>
        /// <returns></returns>
        private Vb GetVbFromOid(string oid, string currentMethodName)
        {
            // Same Get as the status-reporting variant, but callers see only the Vb or null: an
            // empty oid, no reply, an error reply, an absence marker and an exception all collapse
            // into null.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                        $"[{ipIndex}] - [{currentMethodName}] - [{oid}]");

            // TELEMETRY ADDITIONS
            if (withCache)
            {
                // The oid is recorded before the empty check, so an empty oid still appears in the
                // telemetry list.
                snmpCollectorLogger.AddRequestedOid(oid);
            }

            Vb vb = null;

            try
            {
                if (oid == "")
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.INFO,
                            $"[{ipIndex}] - [{currentMethodName}] - [{"null"}]");
                    return vb;
                }

                IpAddress addr = new IpAddress(printerip);

                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Pdu pdu = new Pdu(PduType.Get);
                pdu.VbList.Add(oid);
                // Unlike the status variant, nothing here tells the caller whether the agent
                // answered, which is why the string and number wrappers fall back to defaults.
                SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                if (result != null)
                {
                    if (result.Pdu.ErrorStatus == 0)
                    {
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN,
                                    $"[{ipIndex}] - [{currentMethodName}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                            // Absence markers are not returned as values, so the wrappers built on
                            // this method see null and use their defaults.
                            vb = null;
                        }
                        else
                        {
                            vb = result.Pdu.VbList[0];
                        }
                    }
                    else
                    {
                        // An error reply leaves vb null; only the trace line records the error
                        // status.
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{currentMethodName}] - [{result.Pdu.ErrorStatus}]");
                    }
                }
                else
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.WARN,
                            $"[{ipIndex}] - [{currentMethodName}] - [{"Result=null"}]");
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{currentMethodName}] - [{er.ToString()}]");
            }
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{currentMethodName}] - [{vb}]");

            // Caching follows the same rule as the status variant: only a non-null result is
            // stored.
            SetVbInCache(vb);

            return vb;
        }

        /// <summary>
        /// Get children of a root oid
        /// </summary>
        /// <param name="rootOid"></param>
        /// <returns></returns>
        public List<Vb> GetOidChildren(string rootOid)
        {
            // Walks the subtree under rootOid with one GetNext per child through GetNextOid and
            // returns the Vbs in the order the agent gives them; none of them are written to the
            // cache.
            List<Vb> oidList = new List<Vb>();
            // The address and target are created before the try, so a bad printerip or missing
            // SnmpInformation escapes to the caller instead of yielding an empty list; the using
            // block disposes the target on every path out.
            IpAddress addr = new IpAddress(printerip);
            using (UdpTarget target = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                       SnmpInformation.retries))
            {
                try
                {
                    Oid root = new Oid(rootOid);
                    Oid currentOid = (Oid)root.Clone();

                    Vb vb = GetNextOid(target, root, currentOid);
                    while (vb != null)
                    {
                        oidList.Add(vb);
                        // Each request starts from the last oid returned, which is how GetNext
                        // moves forward through the tree.
                        currentOid = vb.Oid;
                        vb = GetNextOid(target, root, currentOid);
                    }
                }
                catch (Exception er)
                {
                    // A failure partway through keeps the children gathered so far, which are
                    // returned below.
                    if (withTrace)
                        TTrace.Log(TTraceLevel.ERROR,
                            $"[{printerip}] - [{"GetOidChildren"}] - [{er}]");
                }
            }

            return oidList;
        }

        /// <summary>
        /// Get the specified OID value
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        private string GetOidCommonAsString(string oid, string currentMethodName)
        {
            // An empty string stands for every failure GetVbFromOid can have, so callers cannot
            // tell a missing oid from a value whose text is empty.
            Vb vb = GetVbFromOid(oid, currentMethodName);
            if (vb != null)
                return vb.Value.ToString();

            return "";
        }

        // TELEMETRY ADDITIONS
        public string GetOid(string oid)
        {
            // Missing or failed oids come back as an empty string; a successful read is cached
            // when caching is on.
            return GetOidCommonAsString(oid, "GetOid");
        }

        public string GetOid(string oid, string defaultValue, out SnmpStatus snmpStatus)
        {
            // Returns defaultValue for every status except ExistOid, which guarantees vb is
            // non-null when Value is read below.
            Vb vb = GetVbFromOidAndSetSnmpStatus(oid, "GetOid", out snmpStatus);
            if (!snmpStatus.Equals(SnmpStatus.ExistOid))
                return defaultValue;
            return vb.Value.ToString();
        }

        public byte[] GetOidByte(string oid)
        {
            // The value text is parsed as hexadecimal into a uint and returned as its four bytes
            // in machine byte order. Example: "1A" gives 26, which on a little-endian host is 1A
            // 00 00 00; empty text, text that is not hex or more than eight hex digits gives null.
            string res = GetOidCommonAsString(oid, "GetOidByte");
            uint s;
            if (uint.TryParse(res, NumberStyles.AllowHexSpecifier, null, out s))
            {
                return BitConverter.GetBytes(s);
            }

            return null;
        }

        /// <summary>
        /// Get the next value of an oid
        /// Usually used after a request to get the first information of an oid
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public string GetNextOidHexString(string oid)
        {
            // Sends one GetNext from oid and returns the value that follows if it lies under oid,
            // as space-separated hex bytes for octet strings and as plain text for other types;
            // every other outcome yields an empty string.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{oid}]");

            string szValue = "";
            if (oid == "")
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.INFO,
                        $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{szValue}]");
                return szValue;
            }

            try
            {
                IpAddress addr = new IpAddress(printerip);

                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);

                Oid oidRoot = new Oid(oid);
                Oid oidCurrent = (Oid)oidRoot.Clone();

                Pdu pdu = new Pdu(PduType.GetNext);


                // Every path through the body sets oidCurrent to null, so this loop sends exactly
                // one request.
                while (oidCurrent != null)
                {
                    // Once the Pdu carries a nonzero RequestId it is bumped before each further
                    // send, so repeated requests on the same Pdu do not share one id.
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    // Clearing and refilling the binding list makes the request carry only the oid
                    // to continue from.
                    pdu.VbList.Clear();
                    pdu.VbList.Add(oidCurrent);

                    // The same target and Pdu are reused for every pass, so only the binding list
                    // and RequestId change between sends.
                    SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                    if (result == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{"Result=null"}]");
                        oidCurrent = null;
                        break;
                    }

                    // An error reply ends the read with an empty string; the status number appears
                    // only in the trace.
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{result.Pdu.ErrorStatus}]");
                        oidCurrent = null;
                        break;
                    }

                    // A one-binding GetNext should get exactly one binding back; anything else
                    // ends the read with an empty result.
                    if (result.Pdu.VbList.Count != 1)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{"VbList"}] - [{result.Pdu.VbList.Count}]");
                        oidCurrent = null;
                        break;
                    }

                    // Absence markers here usually mean the walk ran off the end of the agent's
                    // tree.
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                        oidCurrent = null;
                        break;
                    }

                    foreach (Vb vb in result.Pdu.VbList)
                    {
                        // GetNext returns the next oid in the whole tree, which may belong to
                        // another branch, so the returned oid must still sit under the requested
                        // one to count.
                        if (oidRoot.IsRootOf(vb.Oid))
                        {
                            if (result.Pdu.VbList[0].Value.Type != AsnType.OCTETSTRING)
                            {
                                szValue = result.Pdu.VbList[0].Value.ToString();
                            }
                            else
                            {
                                // Octet strings are rendered as hex bytes separated by spaces, the
                                // same form the integer hex-to-float converter below accepts.
                                szValue = ((OctetString)result.Pdu.VbList[0].Value).ToHexString(" ");
                            }

                            oidCurrent = null;
                            break;
                        }
                        else
                        {
                            oidCurrent = null;
                        }
                    }
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetNextOidHexString"}] - [{szValue}]");
            return szValue;
        }

        /// <summary>
        /// Check if an SubOid exist
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public bool GetSubOid(string oid)
        {
            // Walks the subtree under oid with GetNext and returns true as soon as any value's
            // text contains, ignoring case, fax, mfp, copier or scan; it returns false when the
            // walk leaves the subtree, fails or runs out without a match.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetSubOid"}] - [{oid}]");

            bool bValue = false;
            if (oid == "")
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.INFO,
                        $"[{ipIndex}] - [{"GetSubOid"}] - [{bValue}]");
                return bValue;
            }

            try
            {
                IpAddress addr = new IpAddress(printerip);

                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);

                Oid oidRoot = new Oid(oid);
                Oid oidCurrent = (Oid)oidRoot.Clone();

                Pdu pdu = new Pdu(PduType.GetNext);


                while (oidCurrent != null)
                {
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    pdu.VbList.Clear();
                    pdu.VbList.Add(oidCurrent);

                    // One request is sent per child, so the cost grows with the number of entries
                    // checked before a match.
                    SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                    if (result == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetSubOid"}] - [{"Result=null"}]");
                        oidCurrent = null;
                        break;
                    }

                    if (result.Pdu.ErrorStatus != 0)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"GetSubOid"}] - [{result.Pdu.ErrorStatus}]");
                        oidCurrent = null;
                        break;
                    }

                    // A reply with other than one binding ends the walk with false.
                    if (result.Pdu.VbList.Count != 1)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetSubOid"}] - [{"VbList"}] - [{result.Pdu.VbList.Count}]");
                        oidCurrent = null;
                        break;
                    }

                    // Reaching the end of the agent's tree ends the walk without a match.
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetSubOid"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                        oidCurrent = null;
                        break;
                    }

                    foreach (Vb vb in result.Pdu.VbList)
                    {
                        if (oidRoot.IsRootOf(vb.Oid))
                        {
                            // Example: "Color MFP Scanner" lowercases to text containing both mfp
                            // and scan, so the walk ends with true; "Laser Printer" matches none
                            // of the four words, so the walk moves on from that oid.
                            if (vb.Value.ToString().ToLower().Contains("fax") || vb.Value.ToString().ToLower().Contains("mfp") || vb.Value.ToString().ToLower().Contains("copier") || vb.Value.ToString().ToLower().Contains("scan"))
                            {
                                oidCurrent = null;
                                bValue = true;
                                break;
                            }
                            else
                            {
                                // If the returned Oid compares equal with == to the one just sent,
                                // the walk stops rather than sending the same request again;
                                // otherwise it continues from the returned oid.
                                if (oidCurrent == vb.Oid)
                                    oidCurrent = null;
                                else
                                    oidCurrent = vb.Oid;
                            }
                        }
                        else
                        {
                            // Leaving the subtree ends the walk, and bValue stays false unless a
                            // match was found earlier.
                            oidCurrent = null;
                        }
                    }
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetSubOid"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetSubOid"}] - [{bValue}]");
            return bValue;
        }

        /// <summary>
        /// Get the specified OID value
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public int GetOidNumber(string oid, int defaultValue, out SnmpStatus snmpStatus)
        {
            // Returns defaultValue unless the Get reports ExistOid; the value text is then parsed
            // with Convert.ToInt32, and a parse failure or overflow also leaves defaultValue, only
            // traced.
            int iValue = defaultValue;
            Vb vb = GetVbFromOidAndSetSnmpStatus(oid, "GetOidNumber", out snmpStatus);
            if (!snmpStatus.Equals(SnmpStatus.ExistOid))
                return defaultValue;

            try
            {
                // Example: a Counter32 reading of 3000000000 exceeds int.MaxValue, the conversion
                // throws, and the method returns defaultValue.
                iValue = Convert.ToInt32(vb.Value.ToString());
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetOidNumber"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidNumber"}] - [{iValue}]");
            return iValue;
        }

        /// <summary>
        /// Get the specified OID value
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public int GetOidNumber(string oid)
        {
            // Zero is both the fallback and a possible real reading, so callers of this overload
            // cannot tell a missing oid from a value of 0.
            int iValue = 0;
            Vb vb = GetVbFromOid(oid, "GetOidNumber");
            // The empty-text check returns 0 before Convert.ToInt32 would throw a FormatException
            // on an empty string.
            if (vb == null || string.IsNullOrEmpty(vb.Value.ToString()))
                return iValue;

            try
            {
                iValue = Convert.ToInt32(vb.Value.ToString());
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetOidNumber"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidNumber"}] - [{iValue}]");
            return iValue;
        }

        /// <summary>
        /// Get Numeric value from SNMP-OID for HP
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public int GetOidNumberForHP(string oid, bool authorizeGaugeType = false)
        {
            // Reads one oid and turns it into an int according to its ASN.1 type: INTEGER and
            // COUNTER32, plus GAUGE32 when authorizeGaugeType is true, are parsed directly; octet
            // strings are decoded as a four-byte float and rounded; other types, absence markers,
            // error replies and missing replies give 0. This path neither caches the reply nor
            // records the oid in the requested-oid list.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{oid}]");

            int _snmpIntValue = 0;

            try
            {
                if (oid == "")
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.INFO,
                            $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{_snmpIntValue}]");
                    return _snmpIntValue;
                }

                IpAddress addr = new IpAddress(printerip);
                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Pdu pdu = new Pdu(PduType.Get);
                pdu.VbList.Add(oid);
                SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                if (result != null)
                {
                    if (result.Pdu.ErrorStatus == 0)
                    {
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN,
                                    $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                            _snmpIntValue = 0;
                        }
                        else
                        {
                            byte result_pdu_VbList_0_Value_Type = result.Pdu.VbList[0].Value.Type;
                            // The accepted list starts with two types and grows by one only when
                            // gauges are allowed, so a GAUGE32 value without that flag falls
                            // through to the octet-string test and ends as 0.
                            byte[] snmpIntType = { AsnType.INTEGER, AsnType.COUNTER32 };
                            if (authorizeGaugeType)
                            {
                                Array.Resize(ref snmpIntType, snmpIntType.Length + 1);
                                snmpIntType[snmpIntType.Length - 1] = AsnType.GAUGE32;
                            }

                            if (Array.IndexOf(snmpIntType, result_pdu_VbList_0_Value_Type) != -1)
                            {
                                // A Counter32 above int.MaxValue makes this conversion throw; the
                                // catch then returns 0, since the assignment never completes.
                                _snmpIntValue = Convert.ToInt32(result.Pdu.VbList[0].Value.ToString());
                            }
                            else
                            {
                                if (result.Pdu.VbList[0].Value.Type == AsnType.OCTETSTRING)
                                {
                                    // Example: the bytes 41 42 00 00 become the text "41 42 00
                                    // 00", which the converter reads as the float 12.125 and
                                    // rounds to 12.
                                    _snmpIntValue =
                                        ConvertHexaToDecimalForHp(((OctetString)result.Pdu.VbList[0].Value)
                                            .ToHexString(" "));
                                }
                                else
                                {
                                    _snmpIntValue = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{result.Pdu.ErrorStatus}]");
                    }
                }
                else
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.WARN,
                            $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{"Result=null"}]");
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidNumberForHP"}] - [{_snmpIntValue}]");

            return _snmpIntValue;
        }

        /// <summary>
        /// Get Numeric value from SNMP-OID for HP
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public double GetOidDoubleForHP(string oid)
        {
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{oid}]");
            // Like the integer variant but keeps fractions: INTEGER and COUNTER32 are parsed with
            // United States English number rules, octet strings go to the double converter as
            // their ToString() text, and other types, absence markers, error replies and no reply
            // give 0. There is no GAUGE32 branch here, so gauges also give 0, and the reply is not
            // cached.
            double _snmpIntValue = 0;

            try
            {
                if (oid == "")
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.INFO,
                            $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{_snmpIntValue}]");
                    return _snmpIntValue;
                }

                IpAddress addr = new IpAddress(printerip);
                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Pdu pdu = new Pdu(PduType.Get);
                pdu.VbList.Add(oid);
                SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                if (result != null)
                {
                    if (result.Pdu.ErrorStatus == 0)
                    {
                        if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN,
                                    $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                            _snmpIntValue = 0;
                        }
                        else if (result.Pdu.VbList[0].Value.Type == AsnType.INTEGER ||
                                 result.Pdu.VbList[0].Value.Type == AsnType.COUNTER32)
                        {
                            _snmpIntValue =
                                Convert.ToDouble(result.Pdu.VbList[0].Value.ToString(),
                                    new CultureInfo(1033)); //1033 United States English
                        }
                        else if (result.Pdu.VbList[0].Value.Type == AsnType.OCTETSTRING)
                        {
                            // The converter first tries this text as a plain decimal number and
                            // only falls back to float decoding when that fails.
                            _snmpIntValue = ConvertHexaToDoubleForHp(result.Pdu.VbList[0].Value.ToString());
                        }
                        else
                        {
                            _snmpIntValue = 0;
                        }
                    }
                    else
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{result.Pdu.ErrorStatus}]");
                    }
                }
                else
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.WARN,
                            $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{"Result=null"}]");
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidDoubleForHP"}] - [{_snmpIntValue}]");
            return _snmpIntValue;
        }

        /// <summary>
        /// Get the specified OID value
        /// </summary>
        /// <param name="oid"></param>
        /// <param name="iDefaultValue"></param>
        /// <returns></returns>
        public int GetOidNumber(string oid, int iDefaultValue)
        {
            // Null-conditional access covers a null Vb and a null Value alike, so missing, empty
            // or unread values return iDefaultValue; a parse failure also returns it, since iValue
            // changes only on success.
            int iValue = iDefaultValue;
            Vb vb = GetVbFromOid(oid, "GetOidNumber");
            if (string.IsNullOrEmpty(vb?.Value?.ToString()))
                return iValue;

            try
            {
                iValue = Convert.ToInt32(vb.Value.ToString());
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetOidNumber"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetOidNumber"}] - [{iValue}]");
            return iValue;
        }


        /// <summary>
        /// Get the hexadecimal string value of the specified OID
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public string GetOidHexString(string oid)
        {
            // Octet strings come back as space-separated hex pairs, other types as their
            // ToString() text and a failed read as an empty string; the read goes through
            // GetVbFromOid, so it is cached when caching is on.
            string szValue = "";
            Vb vb = GetVbFromOid(oid, "GetOidHexString");
            if (vb == null)
                return szValue;
            if (vb.Value.Type != AsnType.OCTETSTRING)
            {
                szValue = vb.Value.ToString();
            }
            else
            {
                szValue = ((OctetString)vb.Value).ToHexString(" ");
            }

            return szValue;
        }

        /// <summary>
        /// Get the next value of an oid
        /// Usually used after a request to get the first information of an oid
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public int GetNextOidNumber(string oid)
        {
            // Walks the subtree under oid with GetNext and returns the sum of every child's value
            // parsed as an int, not the first value. Example: children holding 3, 5 and 7 give 15;
            // an empty subtree or a failure on the first request gives 0.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{oid}]");

            int iValue = 0;
            if (oid == "")
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.INFO,
                        $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{iValue}]");
                return iValue;
            }

            try
            {
                IpAddress addr = new IpAddress(printerip);

                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Oid root = new Oid(oid);
                Oid currentOid = (Oid)root.Clone();

                Pdu pdu = new Pdu(PduType.GetNext);

                // The walk continues while each reply stays inside the subtree, one request per
                // child.
                while (currentOid != null)
                {
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    pdu.VbList.Clear();
                    pdu.VbList.Add(currentOid);

                    SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                    if (result == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{"Result=null"}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.ErrorStatus != 0)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{result.Pdu.ErrorStatus}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.VbList.Count != 1)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{"VbList"}] - [{result.Pdu.VbList.Count}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                        currentOid = null;
                        break;
                    }

                    foreach (Vb vb in result.Pdu.VbList)
                    {
                        if (root.IsRootOf(vb.Oid))
                        {
                            // A non-numeric child makes this throw; the catch below then returns
                            // the sum gathered so far, because iValue already holds it.
                            iValue += Convert.ToInt32(result.Pdu.VbList[0].Value.ToString());
                            // Continuing from the returned oid moves the walk to the next child;
                            // the first oid outside the subtree sets currentOid to null and ends
                            // the loop.
                            currentOid = vb.Oid;
                        }
                        else
                        {
                            currentOid = null;
                        }
                    }
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{er.ToString()}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"GetNextOidNumber"}] - [{iValue}]");
            return iValue;
        }

        /// <summary>
        /// Check if an oid exists. (if there is at least one OID sub level
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public bool ExistOid(string oid)
        {
            // True when the first oid after oid in GetNext order lies under it, that is when oid
            // has at least one descendant; both branches of the inner check stop the loop, so one
            // request is sent.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ExistOid"}] - [{oid}]");

            bool bExist = false;
            if (oid == "")
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.INFO,
                        $"[{ipIndex}] - [{"ExistOid"}] - [{bExist}]");
                return bExist;
            }

            try
            {
                IpAddress addr = new IpAddress(printerip);
                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Oid root = new Oid(oid);
                Oid currentOid = (Oid)root.Clone();
                // GetNext, not Get, is what lets a branch oid with no value of its own still count
                // as existing through its children.
                Pdu pdu = new Pdu(PduType.GetNext);
                while (currentOid != null)
                {
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    pdu.VbList.Clear();
                    pdu.VbList.Add(currentOid);
                    SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                    if (result == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"ExistOid"}] - [{"Result=null"}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.ErrorStatus != 0)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"ExistOid"}] - [{result.Pdu.ErrorStatus}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.VbList.Count != 1)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"ExistOid"}] - [{"VbList"}] - [{result.Pdu.VbList.Count}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"ExistOid"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                        currentOid = null;
                        break;
                    }

                    foreach (Vb vb in result.Pdu.VbList)
                    {
                        // Only the first returned binding is examined, since both branches break
                        // out of the foreach.
                        if (root.IsRootOf(vb.Oid))
                        {
                            bExist = true;
                            currentOid = null;
                            break;
                        }
                        else
                        {
                            currentOid = null;
                            break;
                        }
                    }
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"ExistOid"}] - [{er.Message}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ExistOid"}] - [{bExist}]");
            return bExist;
        }

        /// <summary>
        /// Check if an oid exists. (if the oid exists exactly, not oid sub levels
        /// </summary>
        /// <param name="oid"></param>
        /// <returns></returns>
        public bool ExistExactOid(string oid)
        {
            // Uses a Get rather than GetNext, so it asks for exactly this oid; true when the reply
            // has no error, carries no absence marker and its oid passes IsRootOf against the
            // requested oid. As in ExistOid, the loop sends a single request.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ExistExactOid"}] - [{oid}]");

            bool bExist = false;
            if (oid == "")
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.INFO,
                        $"[{ipIndex}] - [{"ExistExactOid"}] - [{bExist}]");
                return bExist;
            }

            try
            {
                IpAddress addr = new IpAddress(printerip);

                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);
                Oid root = new Oid(oid);
                Oid currentOid = (Oid)root.Clone();
                // Because this is a Get, a branch oid that has children but no value of its own
                // comes back with an absence marker and yields false.
                Pdu pdu = new Pdu(PduType.Get);
                while (currentOid != null)
                {
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }

                    pdu.VbList.Clear();
                    pdu.VbList.Add(currentOid);
                    SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);
                    if (result == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"ExistExactOid"}] - [{"Result=null"}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.ErrorStatus != 0)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR,
                                $"[{ipIndex}] - [{"ExistExactOid"}] - [{result.Pdu.ErrorStatus}]");
                        currentOid = null;
                        break;
                    }

                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN,
                                $"[{ipIndex}] - [{"ExistExactOid"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                        currentOid = null;
                        break;
                    }

                    foreach (Vb vb in result.Pdu.VbList)
                    {
                        if (root.IsRootOf(vb.Oid))
                        {
                            bExist = true;
                            currentOid = null;
                            break;
                        }
                        else
                        {
                            currentOid = null;
                            break;
                        }
                    }
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"ExistExactOid"}] - [{er.Message}]");
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ExistExactOid"}] - [{bExist}]");
            return bExist;
        }

        /// <summary>
        /// Convert and Hexa Value to a double value.
        /// For a 2 decimal value the snmp return an octet code based on Ascii to float conversion, and then need to be decoded.
        /// </summary>
        /// <param name="sColorAccent"></param>
        /// <returns></returns>
        private int ConvertHexaToDecimalForHp(string sColorAccent)
        {
            // Reinterprets four bytes as an IEEE 754 single-precision float and rounds it to the
            // nearest int, halves away from zero. Input longer than four characters is taken as
            // hex text with its spaces dropped; input of up to four characters is taken as raw
            // bytes, one per character, and turned into hex text first. Any parse failure returns
            // 0.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ConvertHexaToDecimalForHp"}] - [{"Start"}] - [{sColorAccent}]");
            int iResult = 0;

            try
            {
                // The UTF-8 to Latin-1 round trip and the per-byte char cast turn each
                // byte back into one char. The length check that follows therefore counts bytes,
                // not UTF-16 units.
                byte[] utf8String = System.Text.Encoding.UTF8.GetBytes(sColorAccent);
                byte[] asciiBytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8,
                    System.Text.Encoding.GetEncoding("ISO-8859-1"), utf8String);
                sColorAccent = string.Empty;
                foreach (byte asciiByte in asciiBytes)
                {
                    sColorAccent += (char)asciiByte;
                }

                // Example of the short path: "AB" pads to 'A', 'B' and two NUL characters, whose
                // codes 0x41, 0x42, 0 and 0 are written as two hex digits each, giving "41420000".
                if (sColorAccent.Length <= 4)
                {
                    string _result1 = sColorAccent.PadRight(4, '\0');
                    string _result2 = string.Empty;
                    char[] _result1_CharArray = _result1.ToCharArray();
                    foreach (var _result1_CharArra in _result1_CharArray)
                    {
                        _result2 += string.Format("{0:X}", Convert.ToInt32(_result1_CharArra)).PadLeft(2, '0');
                    }

                    sColorAccent = _result2.PadRight(8, '0');
                }
                else
                {
                    // Example of the long path: "41 42 00 00" becomes "41420000"; more than eight
                    // hex digits overflow uint.Parse and land in the catch, returning 0.
                    sColorAccent = sColorAccent.Replace(" ", "");
                }

                uint num = uint.Parse(sColorAccent, System.Globalization.NumberStyles.AllowHexSpecifier);
                // GetBytes and ToSingle both use the machine's byte order, so the float receives
                // exactly the bit pattern of num: 0x41420000 has exponent 130 and fraction
                // 0x420000, giving 1.515625 × 8 = 12.125.
                byte[] floatVals = BitConverter.GetBytes(num);
                float f = BitConverter.ToSingle(floatVals, 0);
                // 12.125 rounds to 12, and with AwayFromZero a value of 2.5 rounds to 3 rather
                // than to the even 2.
                iResult = (int)Math.Round(f, 0, MidpointRounding.AwayFromZero);
            }
            catch (Exception e)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"ConvertHexaToDecimalForHp"}] - [{e.Message}]");
                iResult = 0;
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ConvertHexaToDecimalForHp"}] - [{"End"}] - [{iResult}]");
            return iResult;
        }

        /// <summary>
        /// Convert to double.
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        public double ConvertHexaToDoubleForHp(string inputString)
        {
            // Produces a double from either a decimal string or a four-byte float encoding, using
            // the same byte handling as the integer converter above but without rounding; a
            // failure of both attempts returns 0.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ConvertHexaToDoubleForHp"}] - [{"Start"}] - [{inputString}]");
            double result = 0;

            //Try to convert casting directly
            try
            {
                // Example: "12.5" returns 12.5 here at once. Text made only of decimal digits,
                // such as "41420000", is also taken as that decimal number and never reaches the
                // float decoding below.
                result = Convert.ToDouble(inputString, new CultureInfo(1033)); //1033 United States English
                return result;
            }
            catch
            {
            }

            //Try to convert casting from float to double
            try
            {
                byte[] utf8String = System.Text.Encoding.UTF8.GetBytes(inputString);
                byte[] asciiBytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8,
                    System.Text.Encoding.GetEncoding("ISO-8859-1"), utf8String);
                inputString = string.Empty;
                foreach (byte asciiByte in asciiBytes)
                {
                    inputString += (char)asciiByte;
                }

                // Short input is raw bytes: "AB" produces the same 0x41420000 pattern and returns
                // 12.125 without rounding.
                if (inputString.Length <= 4)
                {
                    string _result1 = inputString.PadRight(4, '\0');
                    string _result2 = string.Empty;
                    char[] _result1_CharArray = _result1.ToCharArray();
                    foreach (var _result1_CharArra in _result1_CharArray)
                    {
                        _result2 += string.Format("{0:X}", Convert.ToInt32(_result1_CharArra)).PadLeft(2, '0');
                    }

                    inputString = _result2.PadRight(8, '0');
                }
                else
                {
                    inputString = inputString.Replace(" ", "");
                }

                uint num = uint.Parse(inputString, System.Globalization.NumberStyles.AllowHexSpecifier);
                byte[] floatVals = BitConverter.GetBytes(num);
                // Widening a float to double is exact, so 12.125 stays 12.125.
                result = BitConverter.ToSingle(floatVals, 0);
            }
            catch (Exception e)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{"ConvertHexaToDoubleForHp"}] - [{e.Message}]");
                result = 0;
            }

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{"ConvertHexaToDoubleForHp"}] - [{"End"}] - [{result}]");
            return result;
        }

        /// <summary>
        /// Put a list of OID in SnmpValues
        /// </summary>
        /// <param name="oidList"></param>
        public void PutOidListIntoCache(List<string> oidList)
        {
            // Fetches the listed oids in batches of up to 32 bindings per request and caches every
            // answer whose oid string is in the list and carries no absence marker; the values are
            // only stored, not returned.
            string _szMethodName = "PutOidListIntoCache";

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{_szMethodName}] - [{oidList.Count}]");

            try
            {
                if (oidList == null)
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.INFO,
                            $"[{ipIndex}] - [{_szMethodName}] - [{"null"}]");
                }

                IpAddress addr = new IpAddress(printerip);
                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);

                // One Pdu is reused for every batch; its binding list is cleared after each send.
                Pdu pdu = Pdu.GetPdu();

                // numLoopCount counts bindings in the current batch and increment counts oids seen
                // overall. With 70 oids, requests go out after oid 32, after oid 64 (the counter
                // is reset to 0 and back to 1 for oid 33) and after oid 70, where increment equals
                // the count: batches of 32, 32 and 6. An empty list sends nothing.
                int iMaxLoop = 32;
                int numLoop = oidList.Count;
                int numLoopCount = 1;
                int increment = 1;

                foreach (string Oid in oidList)
                {
                    pdu.VbList.Add(Oid);

                    if (numLoopCount == iMaxLoop || increment == numLoop)
                    {
                        SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);

                        // A missing reply or a nonzero error status drops the whole batch; the
                        // loop goes on with the next one.
                        if (result != null && result.Pdu.ErrorStatus == 0)
                        {
                            foreach (Vb vb in result.Pdu.VbList)
                            {
                                // Contains compares oid strings exactly, so an answer whose
                                // Oid.ToString() differs from the text in the list is not cached.
                                if (!(vb.Value.GetType() == typeof(NoSuchInstance)) &&
                                    !(vb.Value.GetType() == typeof(NoSuchObject)) &&
                                    !(vb.Value.GetType() == typeof(EndOfMibView)) &&
                                    oidList.Contains(vb.Oid.ToString()))
                                {
                                    // SetVbInCache stores nothing when withCache is false, so this
                                    // method has no lasting effect with caching off.
                                    SetVbInCache(vb);
                                }
                            }
                        }

                        numLoopCount = 0;
                        pdu.VbList.Clear();
                    }

                    numLoopCount++;
                    increment++;
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{_szMethodName}] - [{er.ToString()}]");
            }
        }

        /// <summary>
        /// Put in cache all the Oid and Children from a root Oid
        /// </summary>
        /// <param name="rootOid"></param>
        public void PutOidSubTreeIntoCache(string rootOid)
        {
            // Walks the subtree under rootOid with GetBulk requests of up to 128 repetitions and
            // caches each in-subtree value; each reply's last oid becomes the start of the next
            // request. The walk ends at the first absence marker, the first oid outside the
            // subtree, an error status, an SNMPv1 reply or no reply.
            string _szMethodName = "PutOidTreeIntoCache";

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO,
                    $"[{ipIndex}] - [{_szMethodName}] - [{rootOid}]");

            try
            {
                if (rootOid == "")
                {
                    if (withTrace)
                        TTrace.Log(TTraceLevel.INFO,
                            $"[{ipIndex}] - [{_szMethodName}] - [{"null"}]");
                }

                const int SNMP_BULK_MAX_REPETITIONS = 128; // THIS PARAMETER IS USED IS ALL COMMERCIAL REQUEST.
                if (withCache)
                {
                    // The repetition count is stored in the logger next to the bulk request count
                    // kept below.
                    snmpCollectorLogger.BulkMaxRepetitions =
                        SNMP_BULK_MAX_REPETITIONS;
                }

                IpAddress addr = new IpAddress(printerip);

                UdpTarget localtarget = new UdpTarget((System.Net.IPAddress)addr, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);

                Oid root = new Oid(rootOid);
                Oid next = (Oid)root.Clone();

                // With NonRepeaters 0 every binding repeats, so the single start oid can yield up
                // to 128 successive oids per reply.
                Pdu pdu = Pdu.GetBulkPdu();
                pdu.MaxRepetitions = SNMP_BULK_MAX_REPETITIONS;
                pdu.NonRepeaters = 0;
                pdu.VbList.Add(rootOid);

                while (next != null)
                {
                    SnmpPacket result = CallRequester(SnmpInformation, param, localtarget, pdu);

                    // TELEMETRY ADDITIONS
                    if (withCache)
                    {
                        // Counted before the reply is checked, so a request that gets no answer is
                        // counted too.
                        snmpCollectorLogger.CountBulkRequestDone();
                    } // Count your request

                    if (result != null)
                    {
                        // GetBulk does not exist in SNMPv1, so a version 1 reply, like any error
                        // status, ends the walk with whatever is already cached.
                        if (result.Version == SnmpVersion.Ver1 || result.Pdu.ErrorStatus != 0)
                        {
                            break;
                        }
                        else
                        {
                            // emulate a Get-Next-Request 
                            foreach (Vb v in result.Pdu.VbList)
                            {
                                // next takes each oid before it is checked, so after a reply that
                                // stays fully inside the subtree it holds the oid to resume from.
                                next = (Oid)v.Oid.Clone();
                                if (root.IsRootOf(v.Oid))
                                {
                                    if (!(v.Value.GetType() == typeof(NoSuchInstance)) &&
                                        !(v.Value.GetType() == typeof(NoSuchObject)) &&
                                        !(v.Value.GetType() == typeof(EndOfMibView)))
                                    {
                                        SetVbInCache(v); //  add valid var to result-list
                                    }
                                    else
                                    {
                                        next = null; //  No such instance reached
                                        break;
                                    }
                                }
                                else
                                {
                                    next = null; // Not in tree anymore
                                    break;
                                }
                            }

                            // Example: with 300 in-subtree values, replies carry 128 and 128
                            // values, then 44 values followed by an oid outside the root; that oid
                            // sets next to null and the loop ends after the third request.
                            if (root.IsRootOf(next))
                            {
                                // The request is rebuilt around next so the following GetBulk
                                // continues right after the last cached oid.
                                pdu.VbList.Clear();
                                pdu.VbList.Add(next);
                                pdu.NonRepeaters = 0;
                                pdu.MaxRepetitions =
                                    SNMP_BULK_MAX_REPETITIONS;
                            }
                        }
                    }
                    else break; // no reply (timeout): the walk ends with what is cached
                }

                localtarget.Close();
            }
            catch (Exception er)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{ipIndex}] - [{_szMethodName}] - [{er.ToString()}]");
            }
        }

        /// <summary>
        /// Finishes telemetry for a collection run: when caching is on it has the logger sort the
        /// recorded oids and work out the most used oid nodes; it sends no request and leaves the
        /// cache as it is.
        /// </summary>
        public void EndCollect()
        // TELEMETRY ADDITIONS
        {
            if (withCache)
            {
                snmpCollectorLogger.SortRequestedOids();
                snmpCollectorLogger.GetMostUsedsOidNodes();
            }
        }

        #region Private Method

        /// <summary>
        /// Sends one GetNext for currentOid on the caller's target and returns the single binding
        /// that follows if it lies under rootOid. No reply, an error status, a binding count other
        /// than one, an absence marker or an oid outside the root each return null, which is the
        /// stop signal GetOidChildren relies on.
        /// </summary>
        private Vb GetNextOid(UdpTarget target, Oid rootOid, Oid currentOid)
        {
            SnmpPacket result;

            // A new Pdu is built for each call, so nothing from the previous step is carried over
            // apart from the target.
            Pdu pdu = new Pdu(PduType.GetNext);
            pdu.VbList.Clear();
            pdu.VbList.Add(currentOid);
            result = CallRequester(SnmpInformation, param, target, pdu);
            if (result == null)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.WARN,
                        $"[{printerip}] - [{"GetNextOid"}] - [{"Result=null"}]");
                return null;
            }

            if (result.Pdu.ErrorStatus != 0)
            {
                // The error status is traced as the library's message text rather than the raw
                // number.
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR,
                        $"[{printerip}] - [{"GetNextOid"}] - [{SnmpError.ErrorMessage(result.Pdu.ErrorStatus)}]");
                return null;
            }

            if (result.Pdu.VbList.Count != 1)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.WARN,
                        $"[{printerip}] - [{"GetNextOid"}] - [{"VbList"}] - [{result.Pdu.VbList.Count}]");
                return null;
            }

            if (result.Pdu.VbList[0].Value is NoSuchInstance ||
                result.Pdu.VbList[0].Value is NoSuchObject ||
                result.Pdu.VbList[0].Value is EndOfMibView)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.WARN,
                        $"[{printerip}] - [{"GetNextOid"}] - [{result.Pdu.VbList[0].Value.GetType().ToString()}]");
                return null;
            }

            // The root check comes last, so a valid value from a neighbouring branch still ends
            // the walk.
            if (!rootOid.IsRootOf(result.Pdu.VbList[0].Oid))
                return null;

            return result.Pdu.VbList[0];
        }

        #endregion //Private Method
    }
}
