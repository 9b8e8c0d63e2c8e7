/*
 * Gathers device parameters for one HP device and writes them into a shared AuditInfo object.
 * GetHtmlHPColorAccent fetches the device's usage page over HTTPS. It pulls nine
 * equivalent-impression counters out of the raw HTML by plain string searching, and stamps each
 * counter with its HTML origin. ReadXmlFile and ConvertXmlToString form a fetch-and-dump pair: the
 * first tries HTTP, then HTTPS, and returns null on any failure, and the second renders a loaded
 * document as indented text. DefineDeviceParameters classifies a device from its model name alone:
 * it marks colour support, then passes fixed type, format and colour codes to IApi.DefinePrinter
 * for the first model list that matches.
 */
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using System.Globalization;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using System.Net.Http;
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// HP
    /// </summary>
    public partial class HP
    {
        /// <summary>
        /// Trace file path
        /// </summary>
        private string pathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";

        /// <summary>
        /// Identifies the sequential order of the IP address processing
        /// </summary>
        public int ipIndex = -1;



        private SnmpStatus snmpStatus = SnmpStatus.None;

        /// <summary>
        /// Written as the second bracketed field of every trace line here, naming the manufacturer
        /// in the log output.
        /// </summary>
        private string logManufacturer = "HP";

        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();


        /// <summary>
        /// Reads the accent, office and other colour counters for print, copy and fax from the
        /// usage page into nine AuditInfo fields. Each counter is looked for on its own, so a page
        /// missing one marker still yields the others. Any field whose marker is absent or whose
        /// text fails to parse keeps the value it had before the call.
        /// </summary>
        private void GetHtmlHPColorAccent(IApi api, Models.AuditInfo auditinfo)
        {
            var hash = "";
            // The same relative path is both requested and recorded as each field's origin through
            // Origin.SetHtmlOrigin, so changing it here changes both.
            hash = "/hp/device/InternalPages/Index?id=UsagePage";
            // Only GetHTTPSURI is called here, with an empty first argument, without the HTTP
            // attempt or the SSL status switching that ReadXmlFile performs.
            var htmlBody = api.GetHTTPSURI("", hash);
            if (withFullTrace)
            {
                // The dump is written before the null check, so a failed fetch still produces a
                // trace file, written empty. The timestamp has one-second resolution, so two dumps
                // for the same IP within the same second share a name and the later one overwrites
                // the earlier.
                System.IO.File.WriteAllText(pathLogFiles + "\\" + "HP-" + auditinfo.Ip.ToString() + "-HTTPS-GetColorAccent-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", htmlBody == null ? "" : htmlBody);
            }
            // Every step below calls methods on htmlBody, so a null page must leave here. In that
            // case no counter is changed.
            if (htmlBody == null)
                return;

            // Start is logged only after the null check. A failed fetch therefore leaves no Start
            // or End line for this method, only the empty dump file.
            if (withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", "Start"));
            }

            if (withFullTrace)
            {
                // A newline is placed before the page body so the HTML begins on its own line
                // under the bracketed prefix.
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent",
                    Environment.NewLine + htmlBody));
            }

            // Extraction pattern, repeated for each counter below: cut the page at the first
            // occurrence of the marker, skip to just past the next '>', then keep everything up to
            // the following '<'. For a fragment such as
            // UsagePage.EquivalentImpressionsTable.Print.AccentColor">12.5</td> this leaves
            // "12.5". Only the first occurrence of a marker is used. If either bracket is missing
            // after it, the field is left untouched.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Print.AccentColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Print.AccentColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        // The try covers only the parse and the two assignments. Text that
                        // double.Parse rejects, such as an empty cell, throws before value is
                        // written, so neither value nor origin changes.
                        try
                        {
                            // Parsed with a fixed culture (LCID 1033) instead of the host's
                            // current culture, so separators do not vary by machine. Under
                            // double.Parse's default styles, "1,234.5" reads as 1234.5.
                            // AwayFromZero rounding turns 12.5 into 13 and 1234.5 into 1235, where
                            // the default midpoint rounding would give 12 and 1234.
                            auditinfo.HPPrintAccent.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            // Set after value, so an origin is recorded only when the parse
                            // succeeded.
                            auditinfo.HPPrintAccent.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                // Every catch in this method logs the same method name with only
                                // the exception message, so a trace line does not tell which of
                                // the nine counters failed.
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }


            // Same extraction as the accent counter, stored in HPPrintOffice.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Print.OfficeColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Print.OfficeColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPPrintOffice.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPPrintOffice.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }

            // The OtherColor marker feeds HPPrintProfessional. Marker and field names differ, so
            // searching for either name alone will not reveal the pairing.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Print.OtherColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Print.OtherColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPPrintProfessional.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPPrintProfessional.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }


            // Copy counters use the same three-way mapping as print: AccentColor goes to
            // HPCopyAccent, OfficeColor to HPCopyOffice and OtherColor to HPCopyProfessional.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Copy.AccentColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Copy.AccentColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPCopyAccent.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPCopyAccent.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }


            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Copy.OfficeColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Copy.OfficeColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPCopyOffice.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPCopyOffice.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }

            // As with print, the OtherColor marker fills the Professional field, here
            // HPCopyProfessional.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Copy.OtherColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Copy.OtherColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPCopyProfessional.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPCopyProfessional.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }


            // Fax counters use the same mapping again: AccentColor goes to HPFaxAccent,
            // OfficeColor to HPFaxOffice and OtherColor to HPFaxProfessional.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Fax.AccentColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Fax.AccentColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPFaxAccent.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPFaxAccent.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }


            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Fax.OfficeColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Fax.OfficeColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPFaxOffice.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPFaxOffice.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }

            // OtherColor is stored in HPFaxProfessional, the last of the nine counters.
            if (htmlBody.Contains("UsagePage.EquivalentImpressionsTable.Fax.OtherColor"))
            {
                string text5 = htmlBody.Substring(htmlBody.IndexOf("UsagePage.EquivalentImpressionsTable.Fax.OtherColor"));

                if (text5.Contains(">"))
                {
                    text5 = text5.Substring(text5.IndexOf(">") + 1);

                    if (text5.Contains("<"))
                    {
                        text5 = text5.Substring(0, text5.IndexOf("<"));

                        try
                        {
                            auditinfo.HPFaxProfessional.value = (int)Math.Round(double.Parse(text5, new System.Globalization.CultureInfo(1033)), MidpointRounding.AwayFromZero);
                            auditinfo.HPFaxProfessional.origin = Origin.SetHtmlOrigin(hash);
                        }
                        catch (Exception e)
                        {
                            if (withFullTrace)
                            {
                                this.TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", e.Message));
                            }
                        }
                    }
                }
            }


            // Reached for every non-null page, whether or not any counter was found or parsed.
            if (withFullTrace)
            {
                this.TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, this.logManufacturer, "GetHtmlHPColorAccent", "End"));
            }

        }



        /// <summary>
        /// Reads an XML file over HTTP or HTTPS and returns an XmlDocument object
        /// </summary>
        /// <param name="api">The SNMP API instance for printer communication</param>
        /// <param name="file">Full path/filename of the XML file to read</param>
        /// <returns>XmlDocument object containing the XML data</returns>
        public XmlDocument ReadXmlFile(IApi api, string file)
        {
            // Created up front and replaced with null on any failure, so callers must check the
            // result for null before using it.
            var xmldocument = new XmlDocument();
            var xmldata = "";

            // Try reading the file via HTTP first
            try
            {
                // Any exception from the HTTP call is swallowed and treated like an empty reply,
                // which then triggers the HTTPS attempt.
                xmldata = api.GetHTTPURI("", file);
            }
            catch
            {
                xmldata = "";
            }

            // If HTTP failed, try HTTPS
            if (string.IsNullOrEmpty(xmldata))
            {
                try
                {
                    // SSLStatusOn sits inside the try and SSLStatusOff in the finally. The api is
                    // therefore switched back off whether GetHTTPSURI returns, throws, or
                    // SSLStatusOn itself throws.
                    api.SSLStatusOn();
                    xmldata = api.GetHTTPSURI("", file);
                }
                catch
                {
                    xmldata = "";
                }
                finally
                {
                    api.SSLStatusOff();
                }
            }

            // If both HTTP and HTTPS failed, return null
            if (string.IsNullOrEmpty(xmldata))
            {
                // A null or empty reply from both schemes gives null rather than an empty
                // XmlDocument.
                xmldocument = null;
            }
            else
            {
                // Try to parse the XML data
                try
                {
                    // LoadXml throws on text that is not well-formed XML. The catch turns that
                    // into null, so such a reply never reaches the caller as a partly loaded
                    // document.
                    xmldocument.LoadXml(xmldata);
                }
                catch
                {
                    xmldocument = null;
                }
            }

            return xmldocument;
        }

        /// <summary>
        /// Converts an XmlDocument object to a formatted XML string
        /// </summary>
        /// <param name="doc">The XmlDocument object to convert</param>
        /// <returns>Formatted XML string representation</returns>
        public string ConvertXmlToString(XmlDocument doc)
        {
            // Output goes to an in-memory StringBuilder through a StringWriter, so nothing is
            // written to disk. A null doc throws a NullReferenceException at Save.
            var sb = new StringBuilder();
            var sw = new StringWriter(sb);
            var xtw = new XmlTextWriter(sw);
            // Indented formatting puts child elements on their own indented lines instead of one
            // long line.
            xtw.Formatting = System.Xml.Formatting.Indented;
            doc.Save(xtw);
            // The StringWriter wraps the same StringBuilder, so its ToString returns exactly what
            // Save wrote.
            return sw.ToString();
        }

        /// <summary>
        /// Attempts to determine ALL of the device features (color support, supported devices)
        /// based solely upon the make and model. This is used when we can't determine
        /// the device features because the prn/config/JetDirect card does not
        /// support graph page nor prtgeneral MIBs.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // Both sides are upper-cased, so "Color", "COLOR" and "color" anywhere in the model
            // all match. A null model value throws here. For example, "HP Color LaserJet Pro" with
            // ColorSupport "No" becomes "Yes" with the calculated origin "Model".
            if (printerinfo.PrinterModel.value.ToUpper().Contains("Color".ToUpper()))
            {
                // Only "No" or a null or empty value is overridden. Any other existing value,
                // including an earlier "Yes", keeps its value and origin.
                if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport.value = "Yes";
                    printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("Model");
                }
            }

            // For ColorSupport is YES + IsMfp is TRUE 
            var modelNamesClrMfy = new string[]{  "ColorLaserJet MFP M282-M285",
                                                  "Color Laser MFP 178",
                                                  "ColorLaserJet MFP M278-M281", 
                                                  "Color LaserJet MFP M28",
                                                  "Color LaserJet MFP M480", 
                                                  "Color LaserJet Flow E575", 
                                                  "Color LaserJet Flow E675", 
                                                  "Color LaserJet MFP E675",
                                                  "Color LaserJet Flow E676",
                                                  "Color LaserJet MFP E676",
                                                  "Color LaserJet MFP E575", 
                                                  "Color LaserJet MFP M577", 
                                                  "Color LaserJet flow MFP M680", 
                                                  "Color LaserJet FlowMFP M577", 
                                                  "Color LaserJet Flow MFP M577",
                                                  "Color LaserJet Pro MFP M478", 
                                                  "Color LaserJet Pro MFP M479", 
                                                  "Color LaserJet MFP E47528",
                                                  "Officejet Pro 8600",
                                                  "Officejet Pro 8610",
                                                  "OfficeJet Pro 9120",
                                                  "Color LaserJet Flow X58045",
                                                  "Color LaserJet MFP X58045",
                                                  "Officejet Color MFP X585",
                                                  "PageWide Color 765",
                                                  "PageWide Color Flow MFP 586",
                                                  "PageWide Color MFP 586",
                                                  "PageWide Color MFP E58",
                                                  "PageWide Color Flow E58",
                                                  "PageWide MFP P577",
                                                  "PageWide Pro 477" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesClrMfy))
            {
                // The device type is passed as a code: "Mfp" for multifunction, "Prn" for printer,
                // "Plt" for plotter, "Scn" for scanner. A3 and colour are passed as "Yes"/"No"
                // strings.
                api.DefinePrinter(printerinfo, DeviceType: "Mfp", A4OrA3: "No", MonoOrColor: "Yes");
                return;
            }
            // For ColorSupport is YES + IsMfp is FALSE (Prn)
            var modelNamesClrPrinters = new string[]{ "Color LaserJet CP3520",
                                                      "Color LaserJet CP3525", 
                                                      "Color LaserJet CP4520", 
                                                      "Color LaserJet CP4525", 
                                                      "Color LaserJet E45028",
                                                      "Color LaserJet E55", 
                                                      "Color LaserJet E65160", 
                                                      "Color LaserJet M452", 
                                                      "Color LaserJet M651",
                                                      "OfficeJet Pro 9110b",
                                                      "Officejet Pro X451" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesClrPrinters))
            {
                // Same format and colour codes as the colour MFP list; only the device type
                // differs, "Prn" here.
                api.DefinePrinter(printerinfo, DeviceType: "Prn", A4OrA3: "No", MonoOrColor: "Yes");
                return;
            }
             // For NonColor or "LaserJet" + IsMfp is FALSE 
            var modelNamesNonClrLaserJet = new string[] { "LaserJet M806"};
            // This list holds a single entry, which is classified as an A3 mono printer.
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesNonClrLaserJet))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Prn", A4OrA3: "Yes", MonoOrColor: "No");
                return;
            }
            // For "Color [LaserJet|OfficeJet] (Pro) (CP|K)" + IsMfp is FALSE 
            var modelNamesClrInkTonerPrinters = new string[] { "Business Inkjet 2800", 
                                                               "Color LaserJet CP5520",
                                                               "Color LaserJet CP5525",
                                                               "Officejet Pro K8600" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesClrInkTonerPrinters))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Prn", A4OrA3: "Yes", MonoOrColor: "Yes");
                return;
            }
            // For "Color ..." + IsMfp is TRUE 
            var modelNamesClrInkTonerMfps = new string[] { "Color LaserJet Flow E778",
                                                           "Color LaserJet Flow E78",
                                                           "Color LaserJet Flow E876", 
                                                           "Color LaserJet Flow E877", 
                                                           "Color LaserJet MFP E77", 
                                                           "Color LaserJet MFP E78", 
                                                           "Color LaserJet MFP E87", 
                                                           "Color LaserJet flow MFP M880",
                                                           "PageWide Color MFP E77",
                                                           "PageWide Color MFP P77", 
                                                           "PageWide Color Flow E77", 
                                                           "PageWide Color Flow MFP E77", 
                                                           "PageWide Color Flow P77", 
                                                           "PageWide MFP P777", 
                                                           "PageWide Managed MFP P777"};
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesClrInkTonerMfps))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Mfp", A4OrA3: "Yes", MonoOrColor: "Yes");
                return;
            }
            // For NonColor Printers 
            var modelNamesNonClrPrinters = new string[] { "LaserJet E50",
                                                          "LaserJet E60",
                                                          "LaserJet M506",
                                                          "LaserJet M604", 
                                                          "LaserJet M605", 
                                                          "LaserJet M606", 
                                                          "LaserJet M607", 
                                                          "LaserJet M608", 
                                                          "LaserJet M609",
                                                          "LaserJet 600 M601",
                                                          "LaserJet 600 M602",
                                                          "LaserJet 600 M603",
                                                          "LaserJet 600 M604",
                                                          "LaserJet 5100",
                                                          "LaserJet Pro M404",
                                                          "LaserJet Pro M405" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesNonClrPrinters))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Prn", A4OrA3: "No", MonoOrColor: "No");
                return;
            }
            // For NonColor Photocopiers / Scanners
            var modelNamesNonClrMfps = new string[] { "LaserJet Flow MFP E725",
                                                      "LaserJet Flow MFP E825", 
                                                      "LaserJet MFP E72", 
                                                      "LaserJet MFP E731", 
                                                      "LaserJet MFP E82", 
                                                      "LaserJet MFP M436", 
                                                      "LaserJet MFP M725" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesNonClrMfps))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Mfp", A4OrA3: "Yes", MonoOrColor: "No");
                return;
            }
            // For NonColor Photocopiers / Scanners using Ink
            var modelNamesNonClrInkMfps = new string[] { "LaserJet 4345",
                                                         "LaserJet 500 MFP M525",
                                                         "LaserJet Flow MFP E52", 
                                                         "LaserJet Flow MFP M527",
                                                         "LaserJet Flow MFP E625",
                                                         "LaserJet MFP E52", 
                                                         "LaserJet MFP E62", 
                                                         "LaserJet MFP M426", 
                                                         "LaserJet MFP M427",
                                                         "LaserJet MFP M428", 
                                                         "LaserJet MFP M429",
                                                         "LaserJet MFP M52", 
                                                         "LaserJet MFP M63", 
                                                         "LaserJet MFP M72",
                                                         "LaserJet Pro MFP M426", 
                                                         "LaserJet Pro MFP M427",
                                                         "LaserJet Pro MFP M428",
                                                         "LaserJet Pro MFP M429",
                                                         "LaserJet Pro M428",
                                                         "LaserJet Pro M429"};
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesNonClrInkMfps))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Mfp", A4OrA3: "No", MonoOrColor: "No");
                return;
            }
            // Wide-format models, passed with device type "Plt" and colour "Yes".
            var modelNamesPlotters = new string[] { "DesignJet T120", 
                                                    "DesignJet T730", 
                                                    "DesignJet T830",
                                                    "DesignJet T920",
                                                    "DesignJet T950",
                                                    "DesignJet T1600",
                                                    "DesignJet XL 3600",
                                                    "DesignJet XL 3800",
                                                    "PageWide XL 5000",
                                                    "PageWide XL 5100",
                                                    "PageWide XL 8000" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesPlotters))
            {
                // The A4OrA3 argument here is an empty string rather than "Yes" or "No", so plotters
                // are given no explicit format.
                api.DefinePrinter(printerinfo, DeviceType: "Plt", "", MonoOrColor: "Yes");
                return;
            }
            // The single scanner entry is passed as "Scn" with colour "Yes" and A4OrA3 "No". This
            // is the last check, so a model not matched here leaves DefinePrinter uncalled.
            var modelNamesScanners = new string[] { "ScanJet Flow" };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelNamesScanners))
            {
                api.DefinePrinter(printerinfo, DeviceType: "Scn", A4OrA3: "No", MonoOrColor: "Yes");
                return;
            }
        }

    }
}
