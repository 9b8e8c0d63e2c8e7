/*
 * Provides a device-facing helper set: plain and TLS HTTP GETs through httpRequester, process-wide
 * TLS and certificate-callback switches, a raw UDP send-and-receive helper with two fixed-offset
 * reply parsers, SNMP lookups of the device's MAC address, and text cleanup for control characters
 * and HTML. Requests go to the shared printerip; ipIndex and host appear only in trace lines, and
 * all tracing is gated by withTrace. SSLStatusOn and SSLStatusOff change ServicePointManager
 * settings, which are static and so touch the whole process rather than this instance. The public
 * GetMacAddress first walks the interface table and falls back to reading fixed per-interface OIDs
 * when the walk yields nothing.
 */
#region

using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Exceptions;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using System.Text;
using Microsoft.Extensions.DependencyInjection;

#endregion

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public partial class API : IApi
    {
        /// <summary>
        /// Builds a copy keeping only characters whose code is above 31, so ASCII control
        /// characters such as tab, CR and LF are dropped while DEL and non-ASCII characters stay.
        /// Example: "a|b\r\n" gives "a-b". A null argument throws at ToCharArray.
        /// </summary>
        public string RemoveControlCharacters(string oldFieldValue)
        {
            string newStr = "";
            char[] newCharArray = oldFieldValue.ToCharArray();
            for (int index = 0; index < oldFieldValue.Length; index++)
            {
                if (newCharArray[index] > 31)
                {
                    // A pipe is replaced by a hyphen rather than dropped, so field text never
                    // carries a '|' into the output.
                    if (newCharArray[index] == '|')
                        newStr += "-";
                    else
                        newStr += newCharArray[index];
                }
            }
            return newStr;
        }

        /// <summary>
        /// Decodes as ASCII, so any byte above 127 comes back as '?'. Null and zero-length arrays
        /// both yield an empty string.
        /// </summary>
        public string ByteArrayToString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return string.Empty;

            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// Fetches a resource over plain HTTP from the device at printerip; the host argument only
        /// labels trace lines. It returns the response content, or an empty string when the
        /// requester throws QuaberelHttpRequestException. Other exception types propagate to the
        /// caller. The encoding argument (code page 65001, UTF-8, by default) is handed to the
        /// requester unchanged.
        /// </summary>
        public string GetHTTPURI(string host, string url, int encoding = 65001)
        {
            
            // url may be null here, since the ?. operator then yields null and the concatenation
            // treats it as empty.
            if (withTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", host, nameof(GetHTTPURI), "https://" + host + "/" + url?.TrimStart('/'));

            QuaberelHttpResponseMessage? response;
            try
            {
                // The target is the instance's printerip, not the host parameter.
                response = this.httpRequester.Get( printerip, url, encoding);
            }
            catch (QuaberelHttpRequestException ex)
            {
                // Detailed exception output is written only when tracing is on, but the method
                // returns "" either way.
                if (withTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, "[{0}] - [{1}] - Exception: {2}", host, nameof(GetHTTPURI), ex);
                    // The two inner-exception checks are independent, and each adds its own WARN
                    // entry with type-specific details.
                    if (ex.InnerException is WebException webException)
                    {
                        LogWebExceptionOnHttpCalls(webException, nameof(GetHTTPURI), host, url);
                    }
                    if (ex.InnerException is IOException ioException)
                    {
                        LogIOExceptionOnHttpCalls(ioException, nameof(GetHTTPURI), host, url);
                    }
                }
                return "";
            }

            // The body is logged on a new line after the header fields, and only when it is
            // non-null.
            if (response.Content != null && withTrace)
                TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", host, nameof(GetHTTPURI), url,
                    Environment.NewLine + response.Content);

            // A null Content is passed back as null, unlike the failure path, which returns an
            // empty string.
            return response.Content;
        }

        /// <summary>
        /// Assembles a multi-line WARN message from the exception's fields. It also appends the
        /// current ServicePointManager.SecurityProtocol flags, so the log shows which protocol
        /// versions were enabled when the call failed.
        /// </summary>
        private void LogWebExceptionOnHttpCalls(WebException e, string callingMethod, string host, string url)
        {
            string outMsg = "";

            outMsg += Environment.NewLine + "WebException";
            outMsg += Environment.NewLine + "Message: " + e.Message;
            outMsg += Environment.NewLine + "Source: " + e.Source;
            if (e.InnerException != null) outMsg += Environment.NewLine + "InnerException: " + e.InnerException.Message;
            // Response is null when no response arrived, so that line is omitted from the message.
            if (e.Response != null) outMsg += Environment.NewLine + "Status: " + e.Response.ToString();
            outMsg += Environment.NewLine + "Response: " + e.Status.ToString();
            outMsg += Environment.NewLine + "Tls version currently used: " +
                      ServicePointManager.SecurityProtocol.ToString();

            TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}] - [{3}]", host, callingMethod, url, outMsg);
        }

        /// <summary>
        /// Uses the same layout as the WebException logger but has no status lines, since
        /// IOException carries no response.
        /// </summary>
        private void LogIOExceptionOnHttpCalls(IOException e, string callingMethod, string host, string url)
        {
            string outMsg = "";

            outMsg += Environment.NewLine + "IOException";
            outMsg += Environment.NewLine + "Message: " + e.Message;
            if (e.InnerException != null) outMsg += Environment.NewLine + "InnerException: " + e.InnerException.Message;
            outMsg += Environment.NewLine + "Source: " + e.Source;
            outMsg += Environment.NewLine + "Tls version currently used: " +
                      ServicePointManager.SecurityProtocol.ToString();

            TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}] - [{3}]", host, callingMethod, url, outMsg);
        }

        /// <summary>
        /// Sets ServicePointManager to the system default and then ORs in each listed protocol in
        /// its own try block. If the runtime rejects one value, only a warning is traced, the
        /// earlier flags stay in place, and the remaining protocols are still tried. It then
        /// installs a certificate callback. Because these are static settings, they affect every
        /// later connection in the process that uses them.
        /// </summary>
        public void SSLStatusOn()
        {
            if (withTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, nameof(SSLStatusOn), "Start");

            try
            {
                // This is a plain assignment, so it replaces whatever flags were set before. The
                // following steps use |= to add to it.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            }
            catch (Exception ex)
            {
                if (withTrace) TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex, "Add SystemDefault failed", ex.Message);
            }

            try
            {
                // Each |= adds one flag to the accumulated value. When the setter throws, the
                // property keeps its previous value.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Ssl3;
            }
            catch (Exception ex)
            {
                if (withTrace) TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex, "Add SSL3 failed", ex.Message);
            }

            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls;
            }
            catch (Exception ex)
            {
                if (withTrace) TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex, "Add TLS failed", ex.Message);
            }

            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
            }
            catch (Exception ex)
            {
                if (withTrace) TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex, "Add TLS1.1 failed", ex.Message);
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (Exception ex)
            {
                if (withTrace) TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex, "Add TLS1.2 failed", ex.Message);
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls13;
            }
            catch (Exception ex)
            {
                if (withTrace)
                    TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex, "Add TLS1.3 failed", ex.Message);
            }

            // The callback forwards to ValidateServerCertificate, which returns true for any
            // certificate and any policy error. While it is set, certificate problems do not fail
            // handshakes that go through ServicePointManager.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                (sender, cert, chain, error) => ValidateServerCertificate(sender, cert, chain, error));

            if (withTrace)
                TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(SSLStatusOn), "End",
                    ServicePointManager.SecurityProtocol.ToString());
        }

        /// <summary>
        /// Only removes the certificate callback. The SecurityProtocol flags set by SSLStatusOn
        /// remain as they are.
        /// </summary>
        public void SSLStatusOff()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
        }

        /// <summary>
        /// Ignores all of its arguments and returns true.
        /// </summary>
        private bool ValidateServerCertificate(
            object sender,
            X509Certificate cert,
            X509Chain chain,
            SslPolicyErrors error)
        {
            return true;
        }

        
        /// <summary>
        /// Mirrors GetHTTPURI but calls GetWithSSL on the requester. It has the same result rules:
        /// "" on QuaberelHttpRequestException, otherwise the content, which may be null.
        /// </summary>
        public string GetHTTPSURI(string host, string url, int encoding = 65001)
        {

            if (withTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", host, nameof(GetHTTPSURI), "https://" + host + "/" + url?.TrimStart('/'));

            QuaberelHttpResponseMessage? response;
            try
            {
                // As in the plain variant, the request goes to printerip rather than host.
                response =  this.httpRequester.GetWithSSL(printerip, url, encoding);
            }
            catch (QuaberelHttpRequestException ex)
            {
                if (withTrace)
                {
                    TTrace.Log(TTraceLevel.ERROR, "[{0}] - [{1}] - Exception: {2}", url, nameof(GetHTTPURI), ex);
                    if (ex.InnerException is WebException webException)
                    {
                        LogWebExceptionOnHttpCalls(webException, nameof(GetHTTPURI), host, url);
                    }
                    if (ex.InnerException is IOException ioException)
                    {
                        LogIOExceptionOnHttpCalls(ioException, nameof(GetHTTPURI), host, url);
                    }
                }
                return "";
            }

            if (response.Content != null && withTrace)
                TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", host, nameof(GetHTTPURI), url,
                    Environment.NewLine + response.Content);

            return response.Content;
        }

        /// <summary>
        /// Binds a UdpClient to local port srcPort, sends data to printerip:dstPort and waits for
        /// one datagram. Both timeouts are twice SnmpInformation.timeout, and Socket timeouts are
        /// in milliseconds, so 1000 gives 2000 ms. A timeout, a port already in use or any other
        /// failure returns null. The using block closes the socket in every case.
        /// </summary>
        private byte[] SendUdp(int srcPort, int dstPort, byte[] data)
        {
            byte[] result = null;

            try
            {
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, srcPort);
                using (UdpClient c = new UdpClient(srcPort))
                {
                    c.Client.SendTimeout = SnmpInformation.timeout * 2;
                    c.Client.ReceiveTimeout = SnmpInformation.timeout * 2;
                    c.Send(data, data.Length, printerip, dstPort);
                    // Receive overwrites ep with the sender's endpoint. The reply's source is not
                    // checked against printerip.
                    result = c.Receive(ref ep);
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Reads the byte at index 9 as a length and decodes that many bytes, starting at index 20,
        /// as ASCII. Example: data[9] = 5 decodes data[20..24]. Null data, or a length running past
        /// the array, ends in the catch and returns an empty string.
        /// </summary>
        private string ExtractAnwser01(byte[] data)
        {
            string result = string.Empty;

            try
            {
                int len = data[9];
                byte[] buffer = new byte[len];
                Array.Copy(data, 20, buffer, 0, len);
                result = Encoding.ASCII.GetString(buffer);
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Takes the same first step, copying data[9] bytes from index 20 into buffer. Inside
        /// buffer it reads a second length at index 11 and decodes that many bytes from index 12.
        /// Example: data[9] = 30 and buffer[11] = 8 decode data[32..39]. Returns empty when data
        /// has at most 9 bytes, when buffer has at most 11, or on any out-of-range copy.
        /// </summary>
        private string ExtractAnwser02(byte[] data)
        {
            string result = string.Empty;

            try
            {
                if (data.Length > 9)
                {
                    int len = data[9];
                    byte[] buffer = new byte[len];
                    Array.Copy(data, 20, buffer, 0, len);

                    if (buffer.Length > 11)
                    {
                        len = buffer[11];
                        byte[] field2 = new byte[len];
                        Array.Copy(buffer, 12, field2, 0, len);
                        result = Encoding.ASCII.GetString(field2);
                    }
                }
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Combines the two lookups. Method1 runs first, and Method2 runs only when Method1 returns
        /// a null or empty value. An all-zero or all-FF colon-separated result is then blanked and
        /// its origin reset, so callers get an empty value rather than a placeholder address. The
        /// optional parameters are passed to Method1 only.
        /// </summary>
        public Info_String GetMacAddress(bool shouldTryTomatchIpToInterfaceMac = false, string ip = null)
        {
            if (withTrace) TTrace.Log(TTraceLevel.DEBUG, "[{0}] - [{1}] - [{2}]", ipIndex, nameof(GetMacAddress), "Start");

            // The fresh instance is replaced at once by Method1's result.
            Info_String result = new Info_String();

            result = GetMacAddressMethod1(shouldTryTomatchIpToInterfaceMac, ip);

            if (string.IsNullOrEmpty(result.value))
            {
                result = GetMacAddressMethod2();
            }

            // The comparison is exact, so only the uppercase colon forms are caught here. Method2
            // has already turned spaces into colons, and Method1 did the same for the address it
            // picked.
            if (result.value == "00:00:00:00:00:00" || result.value == "FF:FF:FF:FF:FF:FF")
            {
                result.value = string.Empty;
                result.origin = Origin.ResetOrigine();
            }

            if (withTrace) TTrace.Log(TTraceLevel.DEBUG, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(GetMacAddress), "End",
                result.value);

            return result;
        }

        /// <summary>
        /// Reads ifPhysAddress (1.3.6.1.2.1.2.2.1.6) for interface indexes 1 to 4 in turn, then the
        /// airport OID. Each step runs only while the value so far is empty or all zeros. objectId
        /// tracks which OID produced the final value. If every read fails, the last read's value is
        /// returned and the origin points at the airport OID.
        /// </summary>
        private Info_String GetMacAddressMethod2()
        {
            if (withTrace) TTrace.Log(TTraceLevel.DEBUG, "[{0}] - [{1}] - [{2}]", ipIndex, nameof(GetMacAddressMethod2), "Start");

            Info_String result = new Info_String();

            string oid_001 = "1.3.6.1.2.1.2.2.1.6.1";
            string oid_002 = "1.3.6.1.2.1.2.2.1.6.2";
            string oid_003 = "1.3.6.1.2.1.2.2.1.6.3";
            string oid_004 = "1.3.6.1.2.1.2.2.1.6.4";
            // This OID lies under the ifIndex column (1.3.6.1.2.1.2.2.1.1) of the interface table,
            // not under ifPhysAddress.
            string airport = "1.3.6.1.2.1.2.2.1.1.3";

            string objectId = "";
            string value = "";

            objectId = oid_001;
            value = GetOidHexString(oid_001);

            // Zero checks cover both the colon and the space separated forms, because conversion
            // to colons happens only at the end.
            if (value.Length == 0 || value == "00:00:00:00:00:00" || value == "00 00 00 00 00 00")
            {
                objectId = oid_002;
                value = GetOidHexString(oid_002);
            }

            if (value.Length == 0 || value == "00:00:00:00:00:00" || value == "00 00 00 00 00 00")
            {
                objectId = oid_003;
                value = GetOidHexString(oid_003);
            }

            if (value.Length == 0 || value == "00:00:00:00:00:00" || value == "00 00 00 00 00 00")
            {
                objectId = oid_004;
                value = GetOidHexString(oid_004);
            }

            if (value.Length == 0 || value == "00:00:00:00:00:00" || value == "00 00 00 00 00 00")
            {
                objectId = airport;
                value = GetOidHexString(airport);
            }

            // Example: "00 1B 2C 3D 4E 5F" becomes "00:1B:2C:3D:4E:5F".
            value = value.Replace(' ', ':');

            result.value = value;
            result.origin = Origin.SetSnmpOrigin(objectId);

            if (withTrace) TTrace.Log(TTraceLevel.DEBUG, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(GetMacAddressMethod2), "End",
                result.value);

            return result;
        }

        /// <summary>
        /// Walks the ifIndex column with GetNext requests, one index per round trip. For each
        /// interface whose ifType is in the accepted set, it reads ifPhysAddress and keeps the
        /// candidate that sorts lowest by string.Compare. When matching is requested and an
        /// interface's index equals the one the IP table gives for ip, that interface's address
        /// wins immediately. An exception ends the walk but keeps the best candidate found so far.
        /// </summary>
        private Info_String GetMacAddressMethod1(bool shouldTryTomatchIpToInterfaceMac = false, string ip = null)
        {
            if (withTrace) TTrace.Log(TTraceLevel.DEBUG, "[{0}] - [{1}] - [{2}]", ipIndex, nameof(GetMacAddressMethod1), "Start");

            Info_String result = new Info_String();
            MAC bestMAC = new MAC();

            try
            {
                // The target takes its port from printerPort and its timeout and retry count from
                // the shared SnmpInformation settings.
                CSnmp.IpAddress agent = new CSnmp.IpAddress(printerip);
                CSnmp.UdpTarget target = new CSnmp.UdpTarget((IPAddress)agent, printerPort, SnmpInformation.timeout,
                    SnmpInformation.retries);

                string currentOID = "1.3.6.1.2.1.2.2.1.1";
                CSnmp.Oid rootOID = new CSnmp.Oid(currentOID); // Get Interfaces objects
                // The clone advances through the walk, while rootOID stays fixed as the subtree
                // boundary tested by IsRootOf.
                CSnmp.Oid lastOID = (CSnmp.Oid)rootOID.Clone();

                // A single PDU is reused for every request. Its variable list is cleared and
                // refilled on each pass.
                CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

                while (lastOID != null)
                {
                    // A nonzero request id is incremented so each round trip carries a new id,
                    // while an id of zero is left unchanged.
                    if (pdu.RequestId != 0)
                        pdu.RequestId += 1;

                    // Clear Oids from the last loop
                    pdu.VbList.Clear();
                    // Initialize Oid list
                    pdu.VbList.Add(lastOID);

                    CSnmp.SnmpPacket result2 = Request(target, pdu);

                    // SnmpPacket will be null when the request timeouts
                    if (result2 == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex,
                                nameof(GetMacAddressMethod1), "Result=null");
                        lastOID = null;
                        break;
                    }
                    // ErrorStatus other then 0 is an error returned by the Agent
                    else if (result2.Pdu.ErrorStatus != 0)
                    {
                        // agent reported an error with the request
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR, "[{0}] - [{1}] - [{2}]", ipIndex,
                                nameof(GetMacAddressMethod1), result2.Pdu.ErrorStatus);
                        lastOID = null;
                        break;
                    }
                    else
                    {
                        // Any count other than one ends the walk, because the loop sends one OID
                        // per request and expects exactly one binding back.
                        if (result2.Pdu.VbList.Count != 1)
                        {
                            // We asked for one object identifier but we got more...
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex,
                                    nameof(GetMacAddressMethod1), "VbList", result2.Pdu.VbList.Count);
                            lastOID = null;
                            break;
                        }

                        // These three value types mark the end of data for a GetNext walk, so the
                        // loop stops without reading the value as an index.
                        if (result2.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
                            result2.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
                            result2.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                        {
                            if (withTrace)
                                TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}]", ipIndex,
                                    nameof(GetMacAddressMethod1),
                                    result2.Pdu.VbList[0].Value.GetType().ToString());
                            lastOID = null;
                            break;
                        }

                        // Set a reference of Vb name to 'vb'
                        foreach (CSnmp.Vb vb in result2.Pdu.VbList)
                        {
                            // is the lastOID is a part of the oid tree/subtree?
                            if (rootOID.IsRootOf(vb.Oid))
                            {
                                // Check the real type of object
                                if (vb.Value.Type == CSnmp.AsnType.INTEGER)
                                {
                                    // Interfaces sub-tree contains interface index. This index will allow us to get index value of selected interface to get the MAC address.                        
                                    int cur = ((CSnmp.Integer32)vb.Value).Value;
                                    // Example: cur = 2 queries 1.3.6.1.2.1.2.2.1.3.2, the ifType
                                    // of interface 2.
                                    string tmp_oid_type = "1.3.6.1.2.1.2.2.1.3." + cur.ToString();
                                    int interfaceType = GetOidNumber(tmp_oid_type);
                                    // Accepted types are "other", the Ethernet variants and IEEE
                                    // 802.11. Interfaces of any other type are skipped without
                                    // reading their address.
                                    if (interfaceType == (int)IANAifType.other ||
                                        interfaceType == (int)IANAifType.ethernetCsmacd ||
                                        interfaceType == (int)IANAifType.iso88023Csmacd ||
                                        interfaceType == (int)IANAifType.ethernet3Mbit ||
                                        interfaceType == (int)IANAifType.fastEther ||
                                        interfaceType == (int)IANAifType.ieee80211)
                                    {
                                            //Ethernet, WiFi and unspecified interfaces monitored
                                            string tmp_oid = "1.3.6.1.2.1.2.2.1.6." + cur.ToString();
                                            // ifPhysAddress for the same index, so the address
                                            // belongs to the interface whose type was just
                                            // checked.
                                            string value = GetOidHexString(tmp_oid);

                                            // A valid candidate must be exactly 17 characters, six
                                            // two-digit bytes with five separators such as "00 1B
                                            // 2C 3D 4E 5F". It must also not be one of the listed
                                            // all-zero or all-FF forms.
                                            if (value != null &&
                                               value.Length == 17 && value != "00 00 00 00 00 00" &&
                                               value != "00:00:00:00:00:00" && value != "00-00-00-00-00-00" &&
                                               value != "FF FF FF FF FF FF" && value != "FF:FF:FF:FF:FF:FF")
                                            {
                                                // A match requires the ipAdEntIfIndex for ip to
                                                // equal this interface's index. The break leaves the
                                                // foreach, and the null lastOID then ends the while
                                                // loop.
                                                if (shouldTryTomatchIpToInterfaceMac &&
                                                    DoesThisIpAndThisIndexMatchInIpsMibTable(ip, cur))
                                                {
                                                    if (withTrace)
                                                        TTrace.Log(TTraceLevel.WARN, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(GetMacAddressMethod1), "shouldTryTomatchIpToInterfaceMac", ip);
                                                    bestMAC.Address = value;
                                                    bestMAC.ObjectId = tmp_oid;
                                                    result.origin = Origin.SetSnmpOrigin(tmp_oid);
                                                    lastOID = null;
                                                    break;
                                                }
                                                // The first valid address becomes the candidate.
                                                if (string.IsNullOrEmpty(bestMAC.Address))
                                                {
                                                    bestMAC.Address = value;
                                                    bestMAC.ObjectId = tmp_oid;
                                                    result.origin = Origin.SetSnmpOrigin(tmp_oid);
                                                }
                                                else if (string.Compare(value, bestMAC.Address) < 0)
                                                {
                                                    bestMAC.Address = value;
                                                    bestMAC.ObjectId = tmp_oid;
                                                    result.origin = Origin.SetSnmpOrigin(tmp_oid);
                                                }
                                            }
                                    }
                                }

                                // Set lastOID to currentOID for the next loop
                                lastOID = vb.Oid;
                            }
                            else
                            {
                                // we finished the walk or there are not more var-binds  
                                lastOID = null;
                            }
                        }
                    }
                }
                // Closes the SNMP target once the walk loop has ended.
                target.Close();
            }
            catch (Exception ex)
            {
                // On an exception, bestMAC keeps whatever was chosen before the failure, and the
                // block below still returns it.
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR, "[{0}] - [{1}] - [{2}]", ipIndex, nameof(GetMacAddressMethod1),
                        ex.Message);
            }

            try
            {
                if (bestMAC != null)
                {
                    if (!string.IsNullOrEmpty(bestMAC.Address))
                    {
                        // Only spaces become colons, for example "00 1B 2C 3D 4E 5F" becomes
                        // "00:1B:2C:3D:4E:5F". The origin set during the walk is kept with the
                        // value.
                        result.value = bestMAC.Address.Replace(" ", ":");
                    }
                    else
                        result = new Info_String();
                }
                else
                    result = new Info_String();
            }
            catch
            {
                result = new Info_String();
            }

            if (withTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(GetMacAddressMethod1), "End",
                result.value);
            return result;
        }

        private bool DoesThisIpAndThisIndexMatchInIpsMibTable(string ip, int index)
        {
            return GetOidNumber("1.3.6.1.2.1.4.20.1.2." + ip) == index;
        }

        /// <summary>
        /// Reads the MAC from a caller-supplied OID and returns a bare string with no origin.
        /// Spaces become colons, and all-zero or all-FF uppercase colon forms come back empty.
        /// </summary>
        public string GetMacAddress(string oid)
        {
            if (withTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(GetMacAddress), "Start", oid);

            string result = "";
            result = GetOidHexString(oid);
            result = result.Replace(' ', ':');

            if (result == "00:00:00:00:00:00" || result == "FF:FF:FF:FF:FF:FF")
                result = string.Empty;

            if (withTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, nameof(GetMacAddress), "End",
                result);
            return result;
        }

        /// <summary>
        /// Converts HTML into plain text, using \r for line and paragraph breaks and \t for table
        /// cells. It collapses redundant whitespace and decodes a fixed set of entities. If any
        /// step throws, the input is returned unchanged; a null source therefore comes back as
        /// null.
        /// </summary>
        public string StripHTML(string source)
        {
            try
            {
                // Newlines are flattened to spaces first. The later ".*" patterns run without
                // Singleline and cannot cross a \n, so this lets them span the whole document.
                string result = source.Replace("\r", " ");
                result = result.Replace("\n", " ");
                result = result.Replace("\t", string.Empty);

                // Collapses runs of spaces into one, so "a    b" becomes "a b".
                result = Regex.Replace(result, @"( )+", " ");

                // Remove header
                result = Regex.Replace(result, "<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
                // Tags are normalized to bare <head> and </head> forms so the removal pattern
                // below can match them literally.
                result = Regex.Replace(result, "(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);

                // The greedy ".*" removes everything from the first <head> to the last </head>.
                result = Regex.Replace(result, "(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);

                // Remove javascript
                result = Regex.Replace(result, "<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
                result = Regex.Replace(result, "(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);

                // The match is greedy, so with two script blocks the text between them is removed
                // too.
                result = Regex.Replace(result, "(<script>).*(</script>)", string.Empty, RegexOptions.IgnoreCase);

                // Remove style
                result = Regex.Replace(result, "<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
                result = Regex.Replace(result, "(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "(<style>).*(</style>)", string.Empty, RegexOptions.IgnoreCase);

                // insert tabs in spaces of <td> tags
                result = Regex.Replace(result, "<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);

                // insert line breaks in places of <BR> and <LI> tags
                result = Regex.Replace(result, "<( )*br( )*>", "\r", RegexOptions.IgnoreCase);

                // A <li> tag becomes a single break, the same as <br>.
                result = Regex.Replace(result, "<( )*li( )*>", "\r", RegexOptions.IgnoreCase);

                // insert line paragraphs (double line breaks) in place
                // if <P>, <DIV> and <TR> tags
                result = Regex.Replace(result, "<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);

                // The pattern matches any opening tag whose name begins with tr.
                result = Regex.Replace(result, "<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);

                // The pattern matches any opening tag whose name begins with p, for example <pre>
                // as well as <p class="x">. Closing tags such as </p> are not matched here and are
                // stripped by the generic tag removal.
                result = Regex.Replace(result, "<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);

                // Remove remaining tags like <a>, links, images,
                // comments etc - anything that's enclosed inside < >
                result = Regex.Replace(result, "<[^>]*>", string.Empty, RegexOptions.IgnoreCase);

                // replace special characters:
                result = Regex.Replace(result, "&nbsp;", " ", RegexOptions.IgnoreCase);

                // Entities are decoded only after all tags are removed, so decoded angle brackets
                // are not later stripped as tags.
                result = Regex.Replace(result, "&bull;", " * ", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "&lsaquo;", "<", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "&rsaquo;", ">", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "&trade;", "(tm)", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "&frasl;", "/", RegexOptions.IgnoreCase);

                // Example: "&lt;b&gt;" becomes the literal text "<b>".
                result = Regex.Replace(result, "&lt;", "<", RegexOptions.IgnoreCase);
                result = Regex.Replace(result, "&gt;", ">", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "&copy;", "(c)", RegexOptions.IgnoreCase);

                result = Regex.Replace(result, "&reg;", "(r)", RegexOptions.IgnoreCase);

                // Remove all others.
                result = Regex.Replace(result, "&[^#](.{2,6});", string.Empty, RegexOptions.IgnoreCase);

                result = result.Replace("\n", "\r");

                // Spaces between two breaks or two tabs are dropped, so "\r  \r" becomes "\r\r".
                result = Regex.Replace(result, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
                result = Regex.Replace(result, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
                result = Regex.Replace(result, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
                result = Regex.Replace(result, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);

                // Remove repeating spaces because browsers ignore them
                result = Regex.Replace(result, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
                // Tabs directly after a break collapse to one, so "\r\t\t\tx" becomes "\r\tx".
                result = Regex.Replace(result, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);

                // On each pass the patterns grow by one character, starting at three breaks and
                // five tabs. A run matching the current pattern is shortened to two breaks or four
                // tabs, so "\r\r\r" becomes "\r\r" on the first pass. The loop bound reads
                // result.Length on each pass, and that length shrinks as replacements happen.
                string breaks = "\r\r\r";
                string tabs = "\t\t\t\t\t";

                for (int index = 0; index < result.Length; index++)
                {
                    result = result.Replace(breaks, "\r\r");
                    result = result.Replace(tabs, "\t\t\t\t");
                    breaks += "\r";
                    tabs += "\t";
                }

                // Returns the cleaned text. The final return below is reached only after an
                // exception.
                return result;
            }
            catch
            {
                // Keep string untouched
            }

            return source;
        }
    }
}
