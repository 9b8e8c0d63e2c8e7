/*
 * Reads supply levels and alert conditions from printers over SNMP, and scrapes a firmware version
 * from their web interface on port 8000. Results go into an AuditInfo object and, for some toner
 * readings, into the shared jsonSupplyRoot record. GetSupplyLevelCanon turns a maximum/current OID
 * pair into a percentage, retrying each read once. AnalyzeCanonErrorCodes walks an alert table
 * with GetNext requests on its own UdpTarget; it either maps table columns onto toner levels or
 * translates numeric status codes into a joined Alert text. GetCanonSerialAndFirmware runs four
 * HTTP requests in a fixed order, each carrying the cookies gathered by the steps before it. All
 * three methods rely on class state defined elsewhere: withFullTrace, ipIndex, logManufacturer,
 * snmpStatus and jsonSupplyRoot.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Microsoft.AspNetCore.WebUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// This class is used to interrogate Canon devices via the SNMP protocol. Get what you need from the Canon devices and fill in the Auditinfo object.
    /// </summary>
    public partial class Canon
    {


        /// <summary>
        /// Returns a supply level as a whole-number percentage of a maximum OID and a current OID,
        /// or defaultValue when the device stops answering or the numbers cannot be used. When the
        /// maximum is not positive, three model strings fall back to a fixed level OID that is read
        /// as a percentage directly; all other models get defaultValue. For maxima above 100 the
        /// raw pair and the percentage are also written to jsonSupplyRoot for the color named by
        /// tonerType, which must be exactly one of the four lowercase names for that to happen.
        /// </summary>
        private int GetSupplyLevelCanon(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            // Tracing is opt-in through the shared withFullTrace flag, and a Start line is paired
            // with an End, End 1 or End 2 line on each of the three return paths.
            if (withFullTrace)
            {
                // Each trace line carries the shared ipIndex and logManufacturer fields, the
                // method name and a step marker, in that order inside brackets.
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelCanon", "Start"));
            }
            // The shared snmpStatus field is reset so that a status left over from an earlier call
            // cannot be read as this call's result.
            snmpStatus = SnmpStatus.None;
            // num is the value returned; it starts as defaultValue so both early NotResponding
            // returns hand the caller its own fallback.
            int num = defaultValue;
            int num2 = 0;
            int num3 = 0;
            snmpStatus = SnmpStatus.None;
            // The out argument overwrites the shared snmpStatus field, so each later status check
            // sees only the most recent read.
            num2 = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            // A result equal to defaultValue is treated as a possible miss and read once more; a
            // device whose true value equals defaultValue only costs one extra request and yields
            // the same number.
            if (num2 == defaultValue)
            {
                num2 = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Only the status of the last maximum read is checked here; NotResponding returns
            // defaultValue before the current value is ever requested.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelCanon", "End 1"));                                  
                }
                return num;
            }
            // A positive maximum is needed as the divisor below; zero or negative maxima skip the
            // percentage and go to the model fallback or to defaultValue.
            if (num2 > 0)
            {
                // The current value follows the same read-twice-on-default rule as the maximum.
                num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (num3 == defaultValue)
                {
                    num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelCanon", "End 2"));
                    }
                    return num;
                }
                // When the status casts to zero and the current value is negative, the level is
                // set to the fixed value 5 instead of a computed percentage.
                if ((int)snmpStatus == 0 && num3 < 0)
                {
                    num = 5;
                }
                else
                {
                    // Integer division truncates: maximum 500 and current 125 give 100*125/500 =
                    // 25, and maximum 3 with current 2 gives 66.
                    num = 100 * num3 / num2;
                    // A negative current value or a negative quotient replaces the result with
                    // defaultValue and skips the JSON update.
                    if (num < 0 || num3 < 0)
                    {
                        num = defaultValue;
                    }
                    else if (num2 > 100)
                    {
                        // Only maxima above 100 reach jsonSupplyRoot, which receives maximum,
                        // current and percentage as strings, for example "500", "125" and "25";
                        // pairs with a maximum of 100 or less leave the JSON record unchanged.
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                        }
                    }
                    // A result of exactly 100 triggers one more read of the current value and a
                    // recomputation against the same maximum, so the returned level and any JSON
                    // entry reflect that second reading; this also happens when defaultValue is
                    // 100 and was just substituted.
                    if (num == 100)
                    {
                        num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (num3 == defaultValue)
                        {
                            num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        // The second reading uses the same rules as the first: zero status with a
                        // negative value gives 5, otherwise the truncated percentage with the
                        // negative check and the JSON update for maxima above 100.
                        if ((int)snmpStatus == 0 && num3 < 0)
                        {
                            num = 5;
                        }
                        else
                        {
                            num = 100 * num3 / num2;
                            if (num < 0 || num3 < 0)
                            {
                                num = defaultValue;
                            }
                            else if (num2 > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
                                }
                            }
                        }
                    }
                }
            }
            else if (model.ToUpper().Contains("IR2520") || model.ToUpper().Contains("IR2525") || model.ToUpper().Contains("IR2545"))
            {
                // For the three listed model strings with no usable maximum, the caller's curOid
                // is replaced by a fixed level OID whose value is taken as a percentage without
                // any division.
                curOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                num = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (num == defaultValue)
                {
                    num = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                // Anything outside 0 to 100 is replaced by defaultValue, so a reading of 150 or -2
                // returns defaultValue.
                if (num < 0 || num > 100)
                {
                    num = defaultValue;
                }
            }
            else
            {
                // Other models with a non-positive maximum return defaultValue without reading the
                // current value at all.
                num = defaultValue;
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelCanon", "End"));
            }
            return num;
        }

        /// <summary>
        /// Collects alert information for one device by walking an SNMP table with repeated GetNext
        /// requests on a dedicated UdpTarget. Two model strings take a path that reads four columns
        /// per alert row and may set color toner levels to 10 or 0. Every other model walks a
        /// vendor status column, turns each numeric code into text, and joins the texts into
        /// printerinfo.Alert along with the OIDs they came from. Errors inside either walk are
        /// caught, and values set before a failure stay in place.
        /// </summary>
        private void AnalyzeCanonErrorCodes(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeCanonErrorCodes", "Start"));
            }
            // strAlert gathers the readable texts joined by " - ", and strOidsAlert gathers the
            // source OIDs joined by "+"; both feed printerinfo.Alert at the end.
            string strAlert = "";
            string strOidsAlert = "";
            // Matching is case-insensitive through ToUpper and uses substring containment, so any
            // model string that contains either name takes this branch.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("LBP7660C") || printerinfo.PrinterModel.value.ToUpper().Contains("LBP7680C"))
            {
                string oidStr = "1.3.6.1.2.1.43.18.1.1.1";
                // Row indexes found during the walk; each one becomes the suffix for the four
                // column reads that follow.
                List<int> sessionIndexList = new List<int>();
                try
                {
                    // A dedicated UdpTarget is built from the device IP and the API's port,
                    // timeout and retry settings, and it is passed to api.Request for every step
                    // of the walk.
                    IpAddress agent = new IpAddress(printerinfo.Ip);
                    UdpTarget udpTarget = new UdpTarget((IPAddress)agent, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                    Oid oid = new Oid(oidStr);
                    // oid stays the fixed root for the subtree test, while oid2 is the cursor that
                    // each response moves forward.
                    Oid oid2 = (Oid)oid.Clone();
                    Pdu pdu = new Pdu(PduType.GetNext);
                    // The loop runs until some step sets the cursor to null or breaks out of the
                    // loop.
                    while (oid2 != null)
                    {
                        // A nonzero request id is incremented before each send so that consecutive
                        // requests in the walk carry different ids; a zero id is left as it is.
                        if (pdu.RequestId != 0)
                        {
                            int requestId = pdu.RequestId + 1;
                            pdu.RequestId = requestId;
                        }
                        // The PDU is reused across the walk, so its variable list is cleared and
                        // refilled with only the current cursor OID.
                        pdu.VbList.Clear();
                        pdu.VbList.Add(oid2);
                        SnmpPacket snmpPacket = api.Request(udpTarget, pdu);
                        // Four conditions end the walk: no packet at all, a nonzero error status,
                        // anything other than exactly one variable binding, or a NoSuchInstance,
                        // NoSuchObject or EndOfMibView value.
                        if (snmpPacket == null)
                        {
                            oid2 = null;
                            break;
                        }
                        if (snmpPacket.Pdu.ErrorStatus != 0)
                        {
                            oid2 = null;
                            break;
                        }
                        if (snmpPacket.Pdu.VbList.Count != 1)
                        {
                            oid2 = null;
                            break;
                        }
                        if (snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            oid2 = null;
                            break;
                        }
                        foreach (Vb vb in snmpPacket.Pdu.VbList)
                        {
                            // A returned OID outside the root subtree means GetNext has moved past
                            // the table, so the cursor becomes null and the while loop stops.
                            if (oid.IsRootOf(vb.Oid))
                            {
                                // Only OIDs with a ".1." step right under the root contribute an
                                // index, for example a returned OID of 1.3.6.1.2.1.43.18.1.1.1.1.7
                                // yields 7; a longer suffix such as 1.7.2 makes int.Parse throw,
                                // and the outer catch then ends this branch.
                                if (vb.Oid.ToString().StartsWith(oidStr + ".1."))
                                {
                                    sessionIndexList.Add(int.Parse(vb.Oid.ToString().Substring((oidStr + ".1.").Length)));
                                }
                                // Moving the cursor to the returned OID makes the next GetNext
                                // continue after it.
                                oid2 = vb.Oid;
                            }
                            else
                            {
                                oid2 = null;
                            }
                        }
                    }
                    // With no indexes found, no toner level is changed and strOidsAlert stays
                    // empty.
                    if (sessionIndexList.Count > 0)
                    {
                        foreach(int sessionIndex in sessionIndexList)
                        {
                            // Each row adds its column-2 OID to strOidsAlert, so two rows give a
                            // value of the form A+B.
                            if (strOidsAlert.Length > 0)
                            {
                                strOidsAlert += "+";
                            }
                            strOidsAlert += string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString());
                            // Four columns of the same row are read with the one-argument
                            // GetOidNumber overload: value is column 2, num4 is column 4, num5 is
                            // column 5 and num6 is column 7.
                            int value = api.GetOidNumber(string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString()));
                            int num4 = api.GetOidNumber(string.Format("1.3.6.1.2.1.43.18.1.1.4.1.{0}", sessionIndex.ToString()));
                            int num5 = api.GetOidNumber(string.Format("1.3.6.1.2.1.43.18.1.1.5.1.{0}", sessionIndex.ToString()));
                            int num6 = api.GetOidNumber((string.Format("1.3.6.1.2.1.43.18.1.1.7.1.{0}", sessionIndex.ToString())));
                            // Levels change only when column 4 is 1 and column 7 is 1101 or 1104.
                            // Column 5 then picks the color (1 black, 2 cyan, 3 magenta, 4
                            // yellow), and column 2 picks the level (4 gives 10, 3 gives 0); any
                            // other combination leaves that color as it was.
                            if (num4 == 1)
                            {
                                if (num6 == 1101 || num6 == 1104)
                                {
                                    if (num5 == 1)
                                    {
                                        if (value == 4)
                                        {
                                            // Each level change also records the row's column-2
                                            // OID as the SNMP origin of the value.
                                            printerinfo.Black.value = 10;
                                            printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                        if (value == 3)
                                        {
                                            printerinfo.Black.value = 0;
                                            printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                    }
                                    // The cyan, magenta and yellow blocks repeat the black rules
                                    // with column 5 equal to 2, 3 and 4.
                                    if (num5 == 2)
                                    {
                                        if (value == 4)
                                        {
                                            printerinfo.Cyan.value = 10;
                                            printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                        if (value == 3)
                                        {
                                            printerinfo.Cyan.value = 0;
                                            printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                    }
                                    if (num5 == 3)
                                    {
                                        if (value == 4)
                                        {
                                            printerinfo.Magenta.value = 10;
                                            printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                        if (value == 3)
                                        {
                                            printerinfo.Magenta.value = 0;
                                            printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                    }
                                    if (num5 == 4)
                                    {
                                        if (value == 4)
                                        {
                                            printerinfo.Yellow.value = 10;
                                            printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                        if (value == 3)
                                        {
                                            printerinfo.Yellow.value = 0;
                                            printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] {
                                        string.Format("1.3.6.1.2.1.43.18.1.1.2.1.{0}", sessionIndex.ToString())
                                    });
                                        }
                                    }
                                }
                            }
                        }                                                
                    }
                    // The target is closed here only when the walk and the row reads finish
                    // without an exception.
                    udpTarget.Close();
                }
                catch (Exception ex)
                {
                    // Any exception in this branch is caught and its message is only kept in a
                    // local, so toner levels set before the failure remain.
                    string Message = ex.Message;
                }
            }
            else
            {

                // The status column is walked, and its OIDs share row suffixes with the
                // alert-status and message columns, so replacing the prefix of a returned OID
                // gives the matching cell in the other columns.
                string oidStrErrorStatus = "1.3.6.1.4.1.1602.1.5.5.3.1.1.4.1";
                string oidStrErrorMessage = "1.3.6.1.4.1.1602.1.5.5.3.1.1.5.1";
                string oidAlertStatus = "1.3.6.1.4.1.1602.1.5.5.3.1.1.2.1";
                // These per-row working values are reset at the start of each processed row.
                string oidAlertStatusValue = "";
                string oidAlertMessage = "";
                string strAlertWarning = "";
                int nAlertStatus = 0;

                try
                {
                    IpAddress agent = new IpAddress(printerinfo.Ip);
                    // The target is built the same way as in the other branch, from the device IP
                    // and the API's port, timeout and retry settings.
                    UdpTarget udpTarget = new UdpTarget((IPAddress)agent, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                    Oid oid = new Oid(oidStrErrorStatus);
                    Oid oid2 = (Oid)oid.Clone();
                    Pdu pdu = new Pdu(PduType.GetNext);
                    // The walk uses the same request and stop rules as the branch above, and only
                    // the per-row handling differs.
                    while (oid2 != null)
                    {
                        if (pdu.RequestId != 0)
                        {
                            int requestId = pdu.RequestId + 1;
                            pdu.RequestId = requestId;
                        }
                        pdu.VbList.Clear();
                        pdu.VbList.Add(oid2);
                        SnmpPacket snmpPacket = api.Request(udpTarget, pdu);
                        if (snmpPacket == null)
                        {
                            oid2 = null;
                            break;
                        }
                        if (snmpPacket.Pdu.ErrorStatus != 0)
                        {
                            oid2 = null;
                            break;
                        }
                        if (snmpPacket.Pdu.VbList.Count != 1)
                        {
                            oid2 = null;
                            break;
                        }
                        if (snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            oid2 = null;
                            break;
                        }
                        foreach (Vb vb in snmpPacket.Pdu.VbList)
                        {
                            // Each row inside the subtree is handled in its own try, so a bad
                            // value or a failing read drops only that row, while the cursor still
                            // moves past it afterwards.
                            if (oid.IsRootOf(vb.Oid))
                            {
                                try
                                {
                                    oidAlertMessage = "";
                                    // The status code is the binding's value parsed as an int; a
                                    // non-numeric value throws here and skips the whole row.
                                    int n = int.Parse(vb.Value.ToString());
                                    // For example, a returned OID ending in 3.1.1.4.1.5 maps to
                                    // the one ending in 3.1.1.2.1.5, which holds the alert status
                                    // of the same row.
                                    oidAlertStatusValue = vb.Oid.ToString().Replace(oidStrErrorStatus, oidAlertStatus);
                                    strAlertWarning = "";
                                    try
                                    {
                                        // The alert-status read has its own try, so a failure
                                        // there only loses the severity prefix and keeps the row
                                        // text; the OID joins strOidsAlert only when this read
                                        // does not throw.
                                        nAlertStatus = api.GetOidNumber(oidAlertStatusValue);
                                        if (strOidsAlert.Length > 0)
                                        {
                                            strOidsAlert += "+";
                                        }
                                        strOidsAlert += oidAlertStatusValue;
                                        // Status 4 prefixes the text with "Warning: " and status 3
                                        // with "Critical: "; any other status adds no prefix.
                                        if (nAlertStatus == 4)
                                        {
                                            strAlertWarning = "Warning: ";
                                        }
                                        else if (nAlertStatus == 3)
                                        {
                                            strAlertWarning = "Critical: ";
                                        }
                                    }
                                    catch
                                    {
                                        strAlertWarning = "";
                                    }
                                    string text;
                                    // Known codes map to fixed English texts, and several codes
                                    // often share one text; the waste toner cases also update
                                    // PartWastBlack. Codes that are not listed go to the range
                                    // checks in the default case.
                                    switch (n)
                                    {
                                        case 16908544:
                                        case 16908547:
                                        case 18219270:
                                        case 50462977:
                                            text = "Yellow toner is low";
                                            break;
                                        case 16908545:
                                        case 50462976:
                                        case 51773697:
                                        case 51773702:
                                            text = "Yellow toner is empty";
                                            break;
                                        case 16908546:
                                            text = "No yellow buffer toner";
                                            break;
                                        case 16908548:
                                            text = "Yellow toner bottle ejection error";
                                            break;
                                        case 16908549:
                                        case 16908550:
                                        case 16908551:
                                            text = "Yellow toner bottle is low";
                                            break;
                                        case 16908800:
                                        case 16908803:
                                        case 18219526:
                                        case 50463233:
                                            text = "Magenta toner is low";
                                            break;
                                        case 16908801:
                                        case 50463232:
                                        case 51773953:
                                        case 51773958:
                                            text = "Magenta toner is empty";
                                            break;
                                        case 16908802:
                                            text = "No magenta buffer toner";
                                            break;
                                        case 16908804:
                                            text = "Magenta toner bottle ejection error";
                                            break;
                                        case 16908805:
                                        case 16908806:
                                        case 16908807:
                                            text = "Magenta toner bottle is low";
                                            break;
                                        case 16909056:
                                        case 16909059:
                                        case 18219782:
                                        case 50463489:
                                            text = "Cyan toner is low";
                                            break;
                                        case 16909057:
                                        case 50463488:
                                        case 51774209:
                                        case 51774214:
                                            text = "Cyan toner is empty";
                                            break;
                                        case 16909058:
                                            text = "No cyan buffer toner";
                                            break;
                                        case 16909060:
                                            text = "Cyan toner bottle ejection error";
                                            break;
                                        case 16909061:
                                        case 16909062:
                                        case 16909063:
                                            text = "Cyan toner bottle is low";
                                            break;
                                        case 16909312:
                                        case 16909315:
                                        case 18220038:
                                        case 50463745:
                                            text = "Black toner is low";
                                            break;
                                        case 16909313:
                                        case 50463744:
                                        case 51774465:
                                        case 51774470:
                                            text = "Black toner is empty";
                                            break;
                                        case 16909316:
                                            text = "Black toner bottle ejection error";
                                            break;
                                        case 16909317:
                                        case 16909318:
                                        case 16909319:
                                            text = "Black toner bottle is low";
                                            break;
                                        case 16916480:
                                            text = "Supply request of toner with connection problem is being checked";
                                            break;
                                        case 16977927:
                                            text = "Deck joint open";
                                            break;
                                        case 16977920:
                                        case 16977921:
                                        case 16977922:
                                        case 16977923:
                                        case 16977924:
                                        case 16977925:
                                        case 16977926:
                                            text = "Cover open (main unit)";
                                            break;
                                        case 16977928:
                                        case 50532360:
                                            text = "Toner bottle cover open";
                                            break;
                                        case 17039472:
                                            text = "Document finishing device error";
                                            break;
                                        case 17040129:
                                        case 50594561:
                                            text = "Output tray is full";
                                            break;
                                        case 17041152:
                                            text = "Finisher is low";
                                            break;
                                        case 17179136:
                                            text = "Cassette 1 has no paper";
                                            break;
                                        case 17179392:
                                            text = "Cassette 2 has no paper";
                                            break;
                                        case 17240065:
                                            text = "ITB unit is about to expire";
                                            break;
                                        case 17301504:
                                            // A PartWastBlack value of -1 is left untouched; any
                                            // other value becomes 10, with this row's status OID
                                            // as its origin.
                                            if (printerinfo.PartWastBlack.value != -1)
                                            {
                                                printerinfo.PartWastBlack.value = 10;
                                                printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(new string[]
                                                {
                                                    vb.Oid.ToString()
                                                });
                                            }
                                            text = "Waste toner is low";
                                            break;
                                        case 18087938:
                                            text = "Clock error";
                                            break;
                                        case 18219265:
                                            text = "No yellow toner bottle";
                                            break;
                                        case 18219521:
                                            text = "No magenta toner bottle";
                                            break;
                                        case 18219777:
                                            text = "No cyan toner bottle";
                                            break;
                                        case 18220033:
                                            text = "No black toner bottle";
                                            break;
                                        case 18284546:
                                        case 18285057:
                                        case 18285058:
                                        case 18285061:
                                            text = "Fixing Unit is low";
                                            break;
                                        case 18285059:
                                        case 51838981:
                                        case 51839493:
                                            text = "Fixing unit is low";
                                            break;
                                        case 18350338:
                                            text = "Paper feed drawer 1 open";
                                            break;
                                        case 18350594:
                                            text = "Paper feed drawer 2 open";
                                            break;
                                        case 18350850:
                                            text = "Paper feed drawer 3 open";
                                            break;
                                        case 18350856:
                                            text = "State in which paper exceeds maximum load limit for cassette 2";
                                            break;
                                        case 18351106:
                                            text = "Paper feed drawer 4 open";
                                            break;
                                        case 18351362:
                                            text = "Paper feed drawer 5 open";
                                            break;
                                        case 18351618:
                                            text = "Paper feed drawer 6 open";
                                            break;
                                        case 18351874:
                                            text = "Paper feed drawer 7 open";
                                            break;
                                        case 18352130:
                                            text = "Paper feed drawer 8 open";
                                            break;
                                        case 18352386:
                                            text = "Paper feed drawer 9 open";
                                            break;
                                        case 18352642:
                                            text = "Paper feed drawer 10 open";
                                            break;
                                        case 18939906:
                                            text = "Scanner is degenerated (partial)";
                                            break;
                                        case 50397184:
                                        case 50397185:
                                        case 50397186:
                                        case 50397187:
                                        case 50397188:
                                        case 50397195:
                                        case 50397217:
                                        case 50397218:
                                        case 50397219:
                                        case 50397220:
                                        case 50397222:
                                        case 50397228:
                                        case 50397229:
                                        case 50397230:
                                        case 50397231:
                                        case 50397232:
                                        case 50401006:
                                        case 50405376:
                                        case 50409198:
                                        case 50413568:
                                        case 50421486:
                                        case 50429952:
                                        case 50593843:
                                            text = "Paper jam";
                                            break;
                                        case 50532353:
                                            text = "Front left cover open";
                                            break;
                                        case 50532354:
                                            text = "Front right cover open";
                                            break;
                                        case 50532356:
                                            text = "Right upper cover open";
                                            break;
                                        case 50532357:
                                            text = "Right lower cover open";
                                            break;
                                        case 50532358:
                                            text = "Stack bypass feeder cover open";
                                            break;
                                        case 50532362:
                                            text = "Buffer cover";
                                            break;
                                        case 50548738:
                                            text = "Input series left cover open";
                                            break;
                                        case 17236225:
                                        case 17236241:
                                        case 50790659:
                                        case 50790663:
                                            text = "Yellow drum is low";
                                            break;
                                        case 50790689:
                                            text = "Yellow drum needs to be replaced";
                                            break;
                                        case 17236481:
                                        case 17236497:
                                        case 50790915:
                                        case 50790919:
                                            text = "Magenta drum is low";
                                            break;
                                        case 50790945:
                                            text = "Magenta drum needs to be replaced";
                                            break;
                                        case 17236737:
                                        case 17236753:
                                        case 50791171:
                                        case 50791175:
                                            text = "Cyan drum is low";
                                            break;
                                        case 50791201:
                                            text = "Cyan drum needs to be replaced";
                                            break;
                                        case 17236993:
                                        case 17237009:
                                        case 50791427:
                                        case 50791431:
                                            text = "Black drum is low";
                                            break;
                                        case 50791457:
                                            text = "Black drum needs to be replaced";
                                            break;
                                        case 17301506:
                                        case 50855936:
                                            // Both codes set PartWastBlack to 0 under the same
                                            // rule that leaves -1 untouched.
                                            if (printerinfo.PartWastBlack.value != -1)
                                            {
                                                printerinfo.PartWastBlack.value = 0;
                                                printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(new string[]
                                                {
                                                    vb.Oid.ToString()
                                                });
                                            }
                                            text = "Waste toner is full";
                                            break;
                                        case 50855937:
                                            // The no-box code also sets PartWastBlack to 0 unless
                                            // it holds -1.
                                            if (printerinfo.PartWastBlack.value != -1)
                                            {
                                                printerinfo.PartWastBlack.value = 0;
                                                printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(new string[]
                                                {
                                                    vb.Oid.ToString()
                                                });
                                            }
                                            text = "No waste toner box";
                                            break;
                                        case 51773700:
                                            text = "Check yellow cartridge connection";
                                            break;
                                        case 51773956:
                                            text = "Check magenta cartridge connection";
                                            break;
                                        case 51774212:
                                            text = "Check cyan cartridge connection";
                                            break;
                                        case 51774468:
                                            text = "Check black cartridge connection";
                                            break;
                                        case 52494338:
                                        case 52625409:
                                            text = "Scanner is degenerated (all)";
                                            break;
                                        case 17170946:
                                        case 17171201:
                                        case 17171202:
                                        case 17171458:
                                        case 17171713:
                                        case 17171714:
                                            text = "Paper is out";
                                            break;
                                        case 18350868:
                                        case 18351124:
                                            text = "Paper feed unit is low";
                                            break;
                                        default:
                                            // Unlisted codes are checked against two inclusive
                                            // ranges first; a code in neither range gets its text
                                            // from the message column of the same row, found by
                                            // the same prefix replacement used for the alert
                                            // status.
                                            if (n >= 17170432 && n <= 17174527)
                                            {
                                                text = "No paper (X: Cassette tray, YY: paper size)";
                                            }
                                            else if (n >= 67108864 && n <= 67174399)
                                            {
                                                text = "Service call error is issued";
                                            }
                                            else
                                            {
                                                oidAlertMessage = vb.Oid.ToString().Replace(oidStrErrorStatus, oidStrErrorMessage);
                                                // The text here comes from the device; if it is null
                                                // or empty the row adds nothing to strAlert, but its
                                                // alert-status OID is already in strOidsAlert.
                                                text = api.GetOid(oidAlertMessage);
                                            }
                                            break;
                                    }
                                    if (!string.IsNullOrEmpty(text))
                                    {
                                        // Texts are joined with " - " after the first one, so two
                                        // rows give "Warning: Yellow toner is low - Critical:
                                        // Paper jam".
                                        strAlert = strAlert + ((strAlert.Length == 0) ? "" : " - ") + strAlertWarning + text;
                                    }
                                }
                                catch
                                {
                                }
                                // The cursor advances here, after the row's catch, so the walk
                                // keeps going even when a row failed.
                                oid2 = vb.Oid;
                            }
                            else
                            {
                                oid2 = null;
                            }
                        }
                    }
                    // As in the other branch, the target is closed only when the walk ends without
                    // an exception.
                    udpTarget.Close();
                }
                catch
                {
                }
            }
            // Alert is written only when at least one text was collected; the model-specific
            // branch never adds text, so for those two models Alert keeps its earlier value. The
            // origin receives the whole "+"-joined OID list as a single string.
            if (!string.IsNullOrEmpty(strAlert))
            {
                printerinfo.Alert.value = strAlert;
                printerinfo.Alert.origin = Origin.SetSnmpOrigin(new string[]
                {
                    strOidsAlert
                });
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeCanonErrorCodes", "End"));
            }
        }

        /// <summary>
        /// Fills FirmwareVersion by logging into the device's web interface on port 8000 with empty
        /// password fields and then reading a device information page. Four requests run in order,
        /// and each sends the cookies gathered so far. The landing page yields a session cookie,
        /// the login POST yields a second cookie, and the monitor page yields a third cookie plus a
        /// query value. The info page returns the HTML that is parsed. A missing cookie at any step
        /// returns without touching FirmwareVersion, and any exception is swallowed.
        /// </summary>
        private void GetCanonSerialAndFirmware(AuditInfo auditinfo)
        {
            // Any value other than the empty string, including null, counts as already known and
            // stops the method; a run that finds no version stores an empty string, so a later
            // call tries again.
            if (auditinfo.FirmwareVersion.value != "")
            {
                return;
            }
            try
            {
                string text = auditinfo.Ip;
                string value = string.Empty;
                string text2 = string.Empty;
                string text3 = string.Empty;
                string text4 = string.Empty;
                string value2 = string.Empty;
                string text5 = string.Empty;
                bool flag = false;
                // The landing page is fetched over plain HTTP from the audited IP; its body and
                // cookies decide how the login is sent.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + text + ":8000");
                // Each of the four requests waits at most 20000 ms.
                httpWebRequest.Timeout = 20000;
                // A cookie container must be set for HttpWebResponse.Cookies to be filled, and the
                // session id is read from that collection.
                httpWebRequest.CookieContainer = new CookieContainer();
                // A non-success HTTP status makes GetResponse throw, which ends the method through
                // the outer catch.
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                string text6 = streamReader.ReadToEnd();
                streamReader.Close();
                // A landing page that mentions loginType selects the form body with
                // loginType=general; otherwise the body with user_type_generic=true is sent.
                if (text6.Contains("loginType"))
                {
                    flag = true;
                }
                // Only a cookie named exactly sessionid is taken; without one the method returns
                // at the next check.
                foreach (Cookie cookie in httpWebResponse.Cookies)
                {
                    if (cookie.Name == "sessionid")
                    {
                        value = cookie.Value;
                        break;
                    }
                }
                httpWebResponse.Close();
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (flag)
                {
                    text5 = "uri=%2F&user_type_generic=&deptid=&password=&loginType=general&password2=";
                }
                else
                {
                    text5 = "uri=%2F&user_type_generic=true&deptid=&password=";
                }
                HttpWebRequest httpWebRequest2 = (HttpWebRequest)WebRequest.Create("http://" + text + ":8000/login");
                // Redirects are disabled so that the cookies set by the login response itself are
                // read, rather than those of a page it redirects to; a redirect status is then
                // returned as the response.
                httpWebRequest2.AllowAutoRedirect = false;
                httpWebRequest2.Timeout = 20000;
                httpWebRequest2.CookieContainer = new CookieContainer();
                CookieContainer cookieContainer = new CookieContainer();
                // Cookies are built by hand with the device IP text as domain and / as path, so
                // each request carries exactly the values gathered so far.
                Cookie cookie2 = new Cookie("sessionid", value, "/", text);
                cookieContainer.Add(cookie2);
                httpWebRequest2.CookieContainer = cookieContainer;
                httpWebRequest2.Method = "POST";
                httpWebRequest2.ContentType = "application/x-www-form-urlencoded";
                // ContentLength uses the character count, which equals the byte count written
                // below only because both form bodies are ASCII.
                httpWebRequest2.ContentLength = text5.Length;
                Stream requestStream = httpWebRequest2.GetRequestStream();
                byte[] bytes = Encoding.ASCII.GetBytes(text5);
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Flush();
                requestStream.Close();
                HttpWebResponse httpWebResponse2 = (HttpWebResponse)httpWebRequest2.GetResponse();
                // The first response cookie whose name contains the checked fragment is kept by
                // both name and value, and that same name is used when it is sent again.
                foreach (Cookie cookie3 in httpWebResponse2.Cookies)
                {
                    if (cookie3.Name.Contains("canon"))
                    {
                        text2 = cookie3.Name;
                        text3 = cookie3.Value;
                        break;
                    }
                }
                httpWebResponse2.Close();
                // Both the name and the value of that cookie must be present before the monitor
                // page is requested.
                if (string.IsNullOrEmpty(text2))
                {
                    return;
                }

                if (string.IsNullOrEmpty(text3))
                {
                    return;
                }
                HttpWebRequest httpWebRequest3 = (HttpWebRequest)WebRequest.Create("http://" + text + ":8000/sysmonitor");
                httpWebRequest3.Timeout = 20000;
                httpWebRequest3.CookieContainer = new CookieContainer();
                CookieContainer cookieContainer2 = new CookieContainer();
                Cookie cookie4 = new Cookie("sessionid", value, "/", text);
                cookieContainer2.Add(cookie4);
                Cookie cookie5 = new Cookie(text2, text3, "/", text);
                cookieContainer2.Add(cookie5);
                httpWebRequest3.CookieContainer = cookieContainer2;
                // Redirects stay enabled here, so ResponseUri is the final address, and its Dummy
                // query parameter, when present, is carried into the info page URL; without it the
                // URL ends in "Dummy=".
                HttpWebResponse httpWebResponse3 = (HttpWebResponse)httpWebRequest3.GetResponse();
                Microsoft.Extensions.Primitives.StringValues stringValues;
                if (QueryHelpers.ParseQuery(httpWebResponse3.ResponseUri.Query).TryGetValue("Dummy", out stringValues))
                {
                    value2 = stringValues;
                }
                // The value of the first cookie whose name contains the checked fragment is needed
                // for the next request, which sends it under a fixed cookie name.
                foreach (Cookie cookie6 in httpWebResponse3.Cookies)
                {
                    if (cookie6.Name.Contains("iR"))
                    {
                        text4 = cookie6.Value;
                        break;
                    }
                }
                httpWebResponse3.Close();
                if (string.IsNullOrEmpty(text4))
                {
                    return;
                }
                // The info page is requested 1500 ms after the monitor page response.
                Thread.Sleep(1500);
                // The info request sends all three cookies: sessionid, the login cookie under its
                // own name, and the monitor cookie value under the fixed name.
                HttpWebRequest httpWebRequest4 = (HttpWebRequest)WebRequest.Create("http://" + text + ":8000/rps/dinfo.cgi?Dummy=" + value2);
                httpWebRequest4.Timeout = 20000;
                httpWebRequest4.CookieContainer = new CookieContainer();
                CookieContainer cookieContainer3 = new CookieContainer();
                Cookie cookie7 = new Cookie("sessionid", value, "/", text);
                cookieContainer3.Add(cookie7);
                Cookie cookie8 = new Cookie(text2, text3, "/", text);
                cookieContainer3.Add(cookie8);
                Cookie cookie9 = new Cookie("iR", text4, "/", text);
                cookieContainer3.Add(cookie9);
                httpWebRequest4.CookieContainer = cookieContainer3;
                httpWebRequest4.Method = "GET";
                HttpWebResponse httpWebResponse4 = (HttpWebResponse)httpWebRequest4.GetResponse();
                Stream responseStream2 = httpWebResponse4.GetResponseStream();
                StreamReader streamReader2 = new StreamReader(responseStream2, Encoding.UTF8);
                string text8 = streamReader2.ReadToEnd();
                httpWebResponse4.Close();
                streamReader2.Close();
                string text10 = "";
                // The version is the content of the first <td> cell after the marker text. For
                // example, "...marker</th><td>12.34\n</td>" gives a text7 that starts at
                // "<td>12.34\n</td>" with the closing tag at index 10. Substring(4, 6) is then
                // "12.34\n", which becomes "12.34" once newlines are removed.
                if (text8.Contains("Version du contr"))
                {
                    string text7;
                    if (text8.Contains("Version du contr"))
                    {
                        text7 = text8.Substring(text8.IndexOf("Version du contr"));
                    }
                    else
                    {
                        text7 = "";
                    }
                    if (text7.Length > 0 && text7.Contains("<td>"))
                    {
                        text7 = text7.Substring(text7.IndexOf("<td>"));
                        if (text7.Contains("</td>"))
                        {
                            // The start index 4 skips the "<td>" tag itself; if no closing tag
                            // follows, text10 stays empty.
                            text7 = text7.Substring(4, text7.IndexOf("</td>") - 4);
                            text10 = text7.Replace("\n", "");
                        }
                    }
                }
                // The version is stored even when it is empty, and the origin records the info
                // page URL without the Dummy value.
                auditinfo.FirmwareVersion.value = text10;
                auditinfo.FirmwareVersion.origin = Origin.SetHtmlOrigin("http://" + text + ":8000/rps/dinfo.cgi?Dummy=");
            }
            catch
            {
            }
        }
    }
}
