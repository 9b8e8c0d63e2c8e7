/*
 * Reads a networked printer's built-in web pages to fill in its serial number, firmware version
 * and meter counters on an AuditInfo, and derives plotter area figures from one SNMP counter.
 * GetCanon builds the page URLs, with port 8000 paths when the model value contains "ADV". It
 * first calls GetCanonSub with passage 0 to take a token from the response headers, then with
 * passage 1 to download the info and counter pages. Session id and iR values travel between these
 * calls through ref parameters. GetCanonItem pulls each meter out of the counter page, and fields
 * that already hold a value are left as they are. GetCanonPlotterMeters works from the SNMP api
 * alone.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Quaberel.DataCollectionIntelligence.Manufacturers {
    public partial class Canon {

        /// <summary>
        /// Any exception inside the try block is swallowed, so whatever was filled in before the
        /// failure stays on auditinfo. The Meters and Full tasks read every listed meter; other
        /// tasks read only 101.
        /// </summary>
        private void GetCanon(Snmp.IApi api, Functions.Task task, Models.AuditInfo auditinfo) {
            string sessionId = "";
            string irValue = "";
            // 0 selects the standard page layout and 1 the "ADV" layout. GetCanonSub uses this
            // value to pick its header set and its cookie parsing.
            int pageType = 0;
            string rootUrl = "http://" + auditinfo.Ip;
            string infoUrl = "http://" + auditinfo.Ip + "/dinfo.cgi";
            string counterUrl = "http://" + auditinfo.Ip + "/dcounter.cgi";
            // ToUpper makes the match case-insensitive. PrinterModel.value must not be null,
            // because this line runs outside the try block.
            bool isAdvance = auditinfo.PrinterModel.value.ToUpper().Contains("ADV");
            if (isAdvance) {
                rootUrl = "http://" + auditinfo.Ip + ":8000/sysmonitor";
                infoUrl = "http://" + auditinfo.Ip + ":8000/rps/dinfo.cgi";
                counterUrl = "http://" + auditinfo.Ip + ":8000/rps/dcounter.cgi";
                pageType = 1;
            }
            if (withFullTrace) {
                TTrace.Log(Functions.TTraceLevel.DEBUG, string.Format("GetCanon url1={0}", rootUrl));
                TTrace.Log(Functions.TTraceLevel.DEBUG, string.Format("GetCanon url1={0}", infoUrl));
                TTrace.Log(Functions.TTraceLevel.DEBUG, string.Format("GetCanon url1={0}", counterUrl));
            }
            // This runs before any page request. If it leaves both serial and firmware filled, the
            // info page request below is skipped.
            if (isAdvance) {
                GetCanonSerialAndFirmware(auditinfo);
            }
            try {
                // Milliseconds since 1970-01-01, measured from local time (DateTime.Now) rather
                // than UTC. It is used as the Dummy query value for type 0 pages.
                string timestamp = Convert.ToInt64(DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds).ToString();
                // Passage 0 returns the header token, "" when none is found, or null on a
                // WebException or IOException. Only null stops here; an empty token carries on.
                string dummy = GetCanonSub(api, rootUrl, auditinfo.Ip.ToString(), 0, "", pageType, ref sessionId, ref irValue);
                if (dummy == null) {
                    return;
                }
                // Type 1 reuses the token, so a token "abc" gives "?Dummy=abc". Type 0 appends the
                // timestamp digits instead.
                string dummyParameter = "?Dummy=" + (pageType == 1 ? dummy : timestamp);

                // The info page is fetched only while the serial or the firmware is still missing.
                if (string.IsNullOrEmpty(auditinfo.PrinterSerialNumber.value) || string.IsNullOrEmpty(auditinfo.FirmwareVersion.value)) {
                    infoUrl = infoUrl + dummyParameter;
                    string infoPage = GetCanonSub(api, infoUrl, auditinfo.Ip.ToString(), 1, dummy, pageType, ref sessionId, ref irValue);
                    if (infoPage != null) {
                        if (string.IsNullOrEmpty(auditinfo.PrinterSerialNumber.value)) {
                            string serialPart = "";
                            // The labels are tried in this order, and the first one found wins; if
                            // none matches, serialPart stays "" and no serial is set.
                            if (infoPage.Contains("Serial")) {
                                serialPart = infoPage.Substring(infoPage.IndexOf("Serial"));
                            } else if (infoPage.Contains("série")) {
                                serialPart = infoPage.Substring(infoPage.IndexOf("série"));
                            } else if (infoPage.Contains("rie :")) {
                                serialPart = infoPage.Substring(infoPage.IndexOf("rie :"));
                            }
                            // The value is the first table cell after the label. Substring(4, ...)
                            // skips the four characters of "<td>": "<td>AB12</td>" has "</td>" at
                            // 8, giving length 4 and "AB12".
                            if (serialPart.Contains("<td>")) {
                                serialPart = serialPart.Substring(serialPart.IndexOf("<td>"));
                                if (serialPart.Contains("</td>")) {
                                    auditinfo.PrinterSerialNumber.value = serialPart.Substring(4, serialPart.IndexOf("</td>") - 4);
                                    auditinfo.PrinterSerialNumber.origin = Models.Origin.SetHtmlOrigin(infoUrl);
                                }
                            }
                        }
                        // Unlike the serial check, this tests only for "", so a null firmware
                        // value is not filled here, and no origin is recorded. Only "\n" is
                        // stripped from the result, so any "\r" stays in it.
                        if (auditinfo.FirmwareVersion.value == "" && infoPage.Contains("Version du contr")) {
                            string firmwarePart = infoPage.Substring(infoPage.IndexOf("Version du contr"));
                            if (firmwarePart.Contains("<td>")) {
                                firmwarePart = firmwarePart.Substring(firmwarePart.IndexOf("<td>"));
                                if (firmwarePart.Contains("</td>")) {
                                    firmwarePart = firmwarePart.Substring(4, firmwarePart.IndexOf("</td>") - 4);
                                    auditinfo.FirmwareVersion.value = firmwarePart.Replace("\n", "");
                                }
                            }
                        }
                    }
                }

                // The URL with the Dummy query is also what each meter records as its HTML origin.
                counterUrl = counterUrl + dummyParameter;
                string counterPage = GetCanonSub(api, counterUrl, auditinfo.Ip.ToString(), 1, dummy, pageType, ref sessionId, ref irValue);
                if (counterPage != null) {
                    // A meter is read only while its value is 0. GetCanonItem returns a new
                    // Info_Int, and that object replaces the current one.
                    Models.Info_Int ReadMeter(Models.Info_Int current, string meter) {
                        return current.value == 0 ? GetCanonItem(counterPage, meter, counterUrl) : current;
                    }

                    // Meter 101 is read for every task; the others only for Meters or Full.
                    auditinfo.Canon101 = ReadMeter(auditinfo.Canon101, "101");
                    if (task == Functions.Task.Meters || task == Functions.Task.Full) {
                        auditinfo.Canon102 = ReadMeter(auditinfo.Canon102, "102");
                        auditinfo.Canon103 = ReadMeter(auditinfo.Canon103, "103");
                        auditinfo.Canon104 = ReadMeter(auditinfo.Canon104, "104");
                        auditinfo.Canon105 = ReadMeter(auditinfo.Canon105, "105");
                        auditinfo.Canon106 = ReadMeter(auditinfo.Canon106, "106");
                        auditinfo.Canon108 = ReadMeter(auditinfo.Canon108, "108");
                        auditinfo.Canon109 = ReadMeter(auditinfo.Canon109, "109");
                        auditinfo.Canon112 = ReadMeter(auditinfo.Canon112, "112");
                        auditinfo.Canon113 = ReadMeter(auditinfo.Canon113, "113");
                        auditinfo.Canon114 = ReadMeter(auditinfo.Canon114, "114");
                        auditinfo.Canon122 = ReadMeter(auditinfo.Canon122, "122");
                        auditinfo.Canon123 = ReadMeter(auditinfo.Canon123, "123");
                        auditinfo.Canon124 = ReadMeter(auditinfo.Canon124, "124");
                        auditinfo.Canon125 = ReadMeter(auditinfo.Canon125, "125");
                        auditinfo.Canon134 = ReadMeter(auditinfo.Canon134, "134");
                        auditinfo.Canon148 = ReadMeter(auditinfo.Canon148, "148");
                        auditinfo.Canon149 = ReadMeter(auditinfo.Canon149, "149");
                        auditinfo.Canon201 = ReadMeter(auditinfo.Canon201, "201");
                        auditinfo.Canon221 = ReadMeter(auditinfo.Canon221, "221");
                        auditinfo.Canon231 = ReadMeter(auditinfo.Canon231, "231");
                        auditinfo.Canon232 = ReadMeter(auditinfo.Canon232, "232");
                        auditinfo.Canon301 = ReadMeter(auditinfo.Canon301, "301");
                        auditinfo.Canon405 = ReadMeter(auditinfo.Canon405, "405");
                        auditinfo.Canon409 = ReadMeter(auditinfo.Canon409, "409");
                        auditinfo.Canon501 = ReadMeter(auditinfo.Canon501, "501");
                        auditinfo.Canon502 = ReadMeter(auditinfo.Canon502, "502");
                        auditinfo.Canon701 = ReadMeter(auditinfo.Canon701, "701");
                        auditinfo.Canon702 = ReadMeter(auditinfo.Canon702, "702");
                        auditinfo.Canon915 = ReadMeter(auditinfo.Canon915, "915");
                        auditinfo.Canon916 = ReadMeter(auditinfo.Canon916, "916");
                        auditinfo.Canon964 = ReadMeter(auditinfo.Canon964, "964");
                        auditinfo.Canon965 = ReadMeter(auditinfo.Canon965, "965");
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Works in two modes. Passage 0 sends a plain request and returns a token taken from the
        /// response headers, never the body. Any other passage downloads the page body with the
        /// header set chosen by iType. Both modes return null on a WebException or IOException; any
        /// other exception reaches GetCanon's catch-all.
        /// </summary>
        private string GetCanonSub(Snmp.IApi api, string url, string ipAddress, int iPassage, string sCookie, int iType, ref string sSessionId, ref string sIRValue) {
            if (withFullTrace) {
                TTrace.Log(Functions.TTraceLevel.DEBUG, string.Format("GetCanonSub url={0} ip={1} itype={2} iPassage={3}", url, ipAddress, iType, iPassage));
            }
            try {
                if (iPassage == 0) {
                    string cookieValue = "";
                    string buffer;
                    WebRequest request = WebRequest.Create(url);
                    // Timeout is in milliseconds. A null Proxy makes the request ignore the system
                    // proxy settings.
                    request.Timeout = 15000;
                    request.Proxy = null;
                    WebResponse response = request.GetResponse();
                    for (int index = 0; index < response.Headers.Count; index++) {
                        string header = response.Headers.Get(index).ToString();
                        // For type 0 the value of the first header holding a ";" after its first
                        // "=" is taken as the cookie, from the first "=" up to the following ";".
                        // The loop stops at that header.
                        if (iType == 0 && header.Contains("=") && header.IndexOf(";", header.IndexOf("=")) > 0) {
                            buffer = header.Substring(header.IndexOf("=") + 1);
                            cookieValue = buffer.Substring(0, buffer.IndexOf(";"));
                            break;
                        }
                        if (iType == 1) {
                            if (header.Contains("sessionid=")) {
                                buffer = header.Substring(header.IndexOf("sessionid=") + "sessionid=".Length);
                                sSessionId = buffer.Substring(0, buffer.IndexOf(";"));
                            }
                            if (header.Contains("path=/,iR=")) {
                                buffer = header.Substring(header.IndexOf("path=/,iR=") + "path=/,iR=".Length);
                                sIRValue = buffer.Substring(0, buffer.IndexOf(";"));
                            }
                            // The Dummy value runs to the end of the header text, with no ';' cut.
                            if (header.Contains("Dummy=")) {
                                cookieValue = header.Substring(header.IndexOf("Dummy=") + "Dummy=".Length);
                            }
                        }
                    }
                    // When no header carried a Dummy value, the URI the response finally came from
                    // is used instead. A ResponseUri ending "sysmonitor?Dummy=123" yields "123".
                    if (iType == 1 && cookieValue.Length == 0) {
                        buffer = response.ResponseUri.ToString();
                        if (buffer.Contains("Dummy=")) {
                            cookieValue = buffer.Substring(buffer.IndexOf("Dummy=") + "Dummy=".Length);
                        }
                    }
                    return cookieValue;
                }

                // Any passage other than 0 downloads the page body. The headers sent with it hold
                // the values that passage 0 collected.
                Snmp.WebDownload download = new Snmp.WebDownload(15000);
                download.Proxy = null;
                if (iType == 0) {
                    download.Headers.Add("Accept: text/xml,application/xml,application/xhtml+xml,text/html;q=0.9,text/plain;q=0.8,image/png,*/*;q=0.5" + Environment.NewLine);
                    download.Headers.Add("User-Agent: Mozilla/5.0 (Windows; U; Windows NT 5.2; en-US; rv:1.8.0.1) Gecko/20060111 Firefox/1.5.0.1" + Environment.NewLine);
                    download.Headers.Add("Accept-Language: en-us,en;q=0.5" + Environment.NewLine);
                    download.Headers.Add("Accept-Encoding: gzip,deflate" + Environment.NewLine);
                    download.Headers.Add("Accept-Charset: ISO-8859-1,utf-8;q=0.7,*;q=0.7" + Environment.NewLine);
                    download.Headers.Add("Keep-Alive: 300" + Environment.NewLine);
                    // Type 0 sends the passage-0 token as the MEDIO_iR cookie, and only when the
                    // token is non-empty.
                    if (sCookie.Length > 0) {
                        download.Headers.Add("Cookie: MEDIO_iR=" + sCookie + Environment.NewLine);
                    }
                    download.Headers.Add("Referer: http://" + ipAddress + "/" + Environment.NewLine);
                } else {
                    download.Headers.Add("Accept: application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword" + Environment.NewLine);
                    download.Headers.Add("Accept-Language: fr-FR,en;q=0.5" + Environment.NewLine);
                    download.Headers.Add("User-Agent: Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; WOW64; Trident/4.0; GTB6.6; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; InfoPath.2; .NET4.0C)" + Environment.NewLine);
                    download.Headers.Add("Accept-Encoding: gzip, deflate" + Environment.NewLine);
                    // Type 1 sends the session id and iR value captured by passage 0 through the
                    // ref parameters. The cookie is added only when a session id was found.
                    if (sSessionId.Length > 0) {
                        download.Headers.Add("Cookie: sessionid=" + sSessionId + "; portalLang=fr; iR=" + sIRValue + Environment.NewLine);
                    }
                    download.Headers.Add("Referer: " + ipAddress + ":8000" + Environment.NewLine);
                }
                // The downloaded bytes are decoded as UTF-8 before the string is returned.
                download.Encoding = Encoding.UTF8;
                return download.DownloadString(url);
            } catch (WebException ex) {
                if (withFullTrace) {
                    TTrace.Log(Functions.TTraceLevel.ERROR, string.Format("GetCanonSub WebException={0}", ex.Message));
                }
                return null;
            } catch (IOException ex) {
                if (withFullTrace) {
                    TTrace.Log(Functions.TTraceLevel.ERROR, string.Format("GetCanonSub IOException={0}", ex.Message));
                }
                return null;
            } finally {
                if (withFullTrace) {
                    TTrace.Log(Functions.TTraceLevel.DEBUG, "GetCanonSub finally");
                }
            }
        }

        /// <summary>
        /// Finds the write_value call for the given meter code and parses its second argument. For
        /// the page text write_value("101","12345"), the text is cut at ')', splitting on ',' gives
        /// two parts, and the second part with its quotes trimmed becomes 12345. With any other
        /// part count, the whole text stays unsplit, conversion fails and the value is 0.
        /// </summary>
        private Models.Info_Int GetCanonItem(string sHtmlPage, string sCanonMeter, string uri) {
            Models.Info_Int result = new Models.Info_Int();
            string marker = "write_value(\"" + sCanonMeter + "\"";
            // When the marker is missing, the freshly constructed Info_Int is returned unchanged,
            // with no origin.
            if (sHtmlPage.Contains(marker)) {
                string meterText = sHtmlPage.Substring(sHtmlPage.IndexOf(marker));
                if (meterText.Contains(")")) {
                    meterText = meterText.Substring(0, meterText.IndexOf(')'));
                }
                string[] parts = meterText.Split(new[] { ',' }, StringSplitOptions.None);
                if (parts.Length == 2) {
                    meterText = parts[1];
                }
                meterText = meterText.TrimStart('"').TrimEnd('"');
                try {
                    // Convert.ToInt32 accepts surrounding whitespace. Non-numeric text or a value
                    // beyond the int range falls into the catch and leaves the value at 0.
                    result.value = Convert.ToInt32(meterText);
                    result.origin = Models.Origin.SetHtmlOrigin(uri);
                } catch {
                    result.value = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one SNMP counter and scales it into two area figures, rounded to two decimals with
        /// midpoint values going away from zero. A counter of 1000 gives 62.5 and 650. Nothing is
        /// set when the counter is 0 or negative, and each origin records the formula text.
        /// </summary>
        private void GetCanonPlotterMeters(Snmp.IApi api, Models.AuditInfo printerinfo) {
            string oid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            double squareMeterFactor = 0.0625;
            double squareFeetFactor = 0.65;
            int counter = api.GetOidNumberForHP(oid, false);
            if (counter > 0) {
                printerinfo.PlotterSquareMeter.value = Math.Round(counter * squareMeterFactor, 2, MidpointRounding.AwayFromZero);
                printerinfo.PlotterSquareMeter.origin = Models.Origin.SetCalcOrigin($"OID({oid}) * {squareMeterFactor}");
                printerinfo.PlotterSquareFeet.value = Math.Round(counter * squareFeetFactor, 2, MidpointRounding.AwayFromZero);
                printerinfo.PlotterSquareFeet.origin = Models.Origin.SetCalcOrigin($"OID({oid}) * {squareFeetFactor}");
            }
        }
    }
}
