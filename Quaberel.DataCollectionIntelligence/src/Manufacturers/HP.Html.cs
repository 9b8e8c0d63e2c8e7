/*
 * Fetches one of four embedded web pages from a device, chosen by typePage, and copies the
 * counters it finds into the AuditInfo passed in, tagging most values with an origin that names
 * either the page path or the formula used. GetHtml first tries plain HTTP and, for page types 1
 * to 3, retries over HTTPS when the reply is empty. Page types 0 and 2 search the tag-stripped
 * text from api.StripHTML, while type 1 and most of type 3 read keyed elements in the raw markup.
 * Type 3 then runs per-model passes that weight each media-size table row by its Units value and
 * split the counts into large and normal buckets. The shared fields withFullTrace, ipIndex,
 * logManufacturer and pathLogFiles control tracing and the dumping of each fetched page to disk.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using System.Globalization;

namespace Quaberel.DataCollectionIntelligence.Manufacturers;

public partial class HP
{
    /// <summary>
    /// typePage selects the page. Type 0 reads the configuration page, types 1 and 3 read the same
    /// usage page but parse it differently, and type 2 reads a second usage page. Any other value
    /// leaves the path empty, so the method returns before any request is made. Results are written
    /// into auditinfo in place and nothing is returned. Later assignments in the method overwrite
    /// earlier ones, so the order of the blocks decides which value finally stays in a field.
    /// </summary>
    private void GetHtml(IApi api, AuditInfo auditinfo, int typePage = 0)
    {
        // Stays empty for any typePage outside 0 to 3. The emptiness check after the mapping then
        // returns before any trace, request or file dump.
        string path = "";

        if (typePage == 0)
        {
            path = "/SSI/configuration_info.htm";
        }
        else if (typePage == 1 || typePage == 3)
        {
            // Types 1 and 3 request this same path. Only the parsing further down differs: type 3
            // reads many more keys plus the model-specific media-size tables.
            path = "/hp/device/InternalPages/Index?id=UsagePage";
        }
        else if (typePage == 2)
        {
            path = "/hp/device/this.LCDispatcher?nav=hp.Usage";
        }

        if (string.IsNullOrEmpty(path)) return;

        // Every trace call here is guarded by withFullTrace and prefixed with ipIndex and
        // logManufacturer, so each log line carries the device index and manufacturer tag.
        if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [Start]");

        // Both counters start as the text "0". If no label matches on page 0, Convert.ToInt32
        // further down then yields 0 instead of failing on an empty string.
        string totalPagesPrinted = "0";
        string totalPagesColor = "0";
        // Starts with default fields. For page 0 it replaces auditinfo.PrinterSerialNumber even
        // when no serial label is found on the page.
        Info_String printerSerialNumber = new();
        // The first attempt always goes over plain HTTP with an empty first argument and the
        // selected path. An empty or null reply is what triggers the HTTPS retry below.
        string html = api.GetHTTPURI("", path, 65001);
        // With full tracing on, the raw reply is written under pathLogFiles. The file name is
        // built from the device IP, the protocol, typePage and a timestamp to the second, so a
        // second fetch of the same page and protocol within one second overwrites the earlier
        // dump. A null reply is written as an empty file.
        if (withFullTrace) System.IO.File.WriteAllText(pathLogFiles + "\\HP-" + auditinfo.Ip.ToString() + "-HTTP-GetHtml-" + typePage.ToString() + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", html == null ? "" : html);
        // Page 0 has no HTTPS fallback. An empty HTTP reply for it falls straight through to the
        // second emptiness check and ends the call.
        if (String.IsNullOrEmpty(html))
        {
            // Pages 1 and 3 retry the same path over HTTPS. The new reply replaces html even if it
            // is empty too, and the dump file name marks it as HTTPS so it does not overwrite the
            // HTTP dump.
            if (typePage == 1 || typePage == 3)
            {
                html = api.GetHTTPSURI("", path, 65001);
                if (withFullTrace) System.IO.File.WriteAllText(pathLogFiles + "\\HP-" + auditinfo.Ip.ToString() + "-HTTPS-GetHtml-" + typePage.ToString() + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", html == null ? "" : html);
            }
            // Page 2 retries its own path over HTTPS in the same way. This branch differs from the
            // one above only in the page type it tests.
            if (typePage == 2)
            {
                html = api.GetHTTPSURI("", path, 65001);
                if (withFullTrace) System.IO.File.WriteAllText(pathLogFiles + "\\HP-" + auditinfo.Ip.ToString() + "-HTTPS-GetHtml-" + typePage.ToString() + "-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", html == null ? "" : html);
            }
        }
        // If the reply is still empty after any retry, auditinfo is left untouched and no parsing
        // happens.
        if (String.IsNullOrEmpty(html))
        {
            // Ends with a warning trace in place of the normal end trace written at the bottom of
            // the method.
            if (withFullTrace) TTrace.Log(TTraceLevel.WARN, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [End-Empty]");
            return;
        }
        // The stripped text feeds three readers: the label searches of page 0, the TOTAL row of
        // page 2, and the text table pass of the third model group on page 3. Page 1 and the keyed
        // lookups of page 3 read the raw markup in html instead.
        string pagestext = api.StripHTML(html);
        // Logs the whole raw markup at INFO level, not the stripped text that most label searches
        // use.
        if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{Environment.NewLine + html}]");
        // Page 0 finds each counter by its label in the stripped text. Label variants are checked
        // in a fixed order, and a later match overwrites an earlier one. So when a page carries
        // several label forms, the last form that splits cleanly supplies the value.
        if (typePage == 0)
        {
            // Each label block follows three steps: slice from the label to the end of the text,
            // cut at the first carriage return, then split on tabs. The value is taken only when
            // the split yields exactly two pieces, the label and the value.
            if (pagestext.Contains("Total Pages Printed:"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Total Pages Printed:"));
                // Without a carriage return, the slice keeps the rest of the whole text. That
                // usually produces more than two tab pieces, so no value is taken.
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                // Example: a slice "Total Pages Printed:\t12345\r..." is cut to "Total Pages
                // Printed:\t12345" and split into two pieces, so totalPagesPrinted becomes
                // "12345". Three or more pieces leave the previous value in place.
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    totalPagesPrinted = tokns[1];
                }
            }
            // The same extraction applies to another wording of the total page label. It runs even
            // when the previous label already matched, and it overwrites that value if it splits
            // cleanly.
            if (pagestext.Contains("Totale pagine stampate:"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Totale pagine stampate:"));
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    totalPagesPrinted = tokns[1];
                }
            }
            // This label is matched by a prefix only. The slice starts five characters past the
            // match, so after the tab split the first piece holds the rest of the label and the
            // second holds the value.
            if (pagestext.Contains("Total de pages imprim"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Total de pages imprim") + 5);
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    totalPagesPrinted = tokns[1];
                }
            }
            // The colour count uses the same line-and-tab extraction. Its three label forms write
            // totalPagesColor and follow the same rule that the last clean match wins.
            if (pagestext.Contains("Color Pages Printed:"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Color Pages Printed:"));
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    totalPagesColor = tokns[1];
                }
            }
            if (pagestext.Contains("Pagine a colori stampate:"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Pagine a colori stampate:"));
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    totalPagesColor = tokns[1];
                }
            }
            // This is a prefix match with the same five-character offset as the matching
            // total-page label above.
            if (pagestext.Contains("Pages en couleur imprim"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Pages en couleur imprim") + 5);
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    totalPagesColor = tokns[1];
                }
            }
            // For serial number labels, a successful split also records the page path as the
            // origin. If none of the three forms matches, printerSerialNumber keeps its fresh
            // default fields.
            if (pagestext.Contains("Product Serial Number:"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Product Serial Number:"));
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    printerSerialNumber.value = tokns[1];
                    // The origin is set only together with a value, so a page without a serial
                    // label leaves the origin unset as well.
                    printerSerialNumber.origin = Origin.SetHtmlOrigin(path);
                }
            }
            if (pagestext.Contains("Numero di serie del prodotto:"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("Numero di serie del prodotto:"));
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    printerSerialNumber.value = tokns[1];
                    printerSerialNumber.origin = Origin.SetHtmlOrigin(path);
                }
            }
            // Only the tail of this label is searched for, so any text that ends with these
            // characters also matches.
            if (pagestext.Contains("rie du produit :"))
            {
                string tested = pagestext.Substring(pagestext.IndexOf("rie du produit :"));
                if (tested.Contains("\r"))
                {
                    tested = tested.Substring(0, tested.IndexOf('\r'));
                }
                string[] tokns = tested.Split('\t');
                if (tokns.Length == 2)
                {
                    printerSerialNumber.value = tokns[1];
                    printerSerialNumber.origin = Origin.SetHtmlOrigin(path);
                }
            }
            // Written unconditionally. It replaces any serial number the audit record already
            // held, even with an empty Info_String when no label matched.
            auditinfo.PrinterSerialNumber = printerSerialNumber;
            // Convert.ToInt32 accepts only plain integer text. A value with group separators or
            // trailing characters throws, and no try surrounds this statement, so the exception
            // leaves GetHtml. When no label matched, the initial "0" gives 0.
            auditinfo.EngineCount.value = Convert.ToInt32(totalPagesPrinted);
            // EngineCount is tagged with SetCalcOrigin on the page path, unlike the serial number,
            // which uses SetHtmlOrigin.
            auditinfo.EngineCount.origin = Origin.SetCalcOrigin(path);
            // The chained assignment puts the one parsed colour count into both TotalColor and
            // TotalPrintColor.
            auditinfo.TotalPrintColor.value = auditinfo.TotalColor.value = Convert.ToInt32(totalPagesColor);
            auditinfo.TotalColor.origin = Origin.SetCalcOrigin(path);
            auditinfo.TotalPrintColor.origin = Origin.SetCalcOrigin(path);
            // Mono is derived, not read: it is the engine count minus the colour count. For
            // example, 12000 total and 3000 colour give 9000 for both TotalMono and
            // TotalPrintMono. A colour count larger than the total would give a negative result.
            auditinfo.TotalPrintMono.value = auditinfo.TotalMono.value = auditinfo.EngineCount.value - auditinfo.TotalColor.value;
            // The mono fields record the formula text as their origin, not a page path.
            auditinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
            auditinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
        }

        // Page 1 reads only the keyed print-total element from the raw markup. Its value is the
        // text between the first '>' after the key and the next '<'.
        if (typePage == 1 && html.Contains("UsagePage.EquivalentImpressionsTable.Print.Total"))
        {
            // IndexOf finds only the first occurrence, so a repeated key later in the markup is
            // ignored.
            string print = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Print.Total"));
            if (print.Contains(">"))
            {
                try
                {
                    // If slicing throws, print keeps whatever slice it had reached, and the parse
                    // below still runs on that text.
                    print = print.Substring(print.IndexOf(">") + 1);
                    if (print.Contains("<"))
                    {
                        print = print.Substring(0, print.IndexOf("<"));
                    }
                }
                catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                try
                {
                    // TryParse uses NumberStyles.Number and the fixed culture with LCID 1033, so
                    // the machine's own culture does not change how the text is read. The success
                    // flag is discarded. A failed parse leaves ans at 0, which the test below
                    // rejects, so an unparsable or zero total writes nothing.
                    _ = Double.TryParse(print, NumberStyles.Number, new CultureInfo(1033), out double ans);
                    if (ans > 0)
                    {
                        // The value is rounded half away from zero, so a parsed 1234.5 becomes
                        // 1235. Page 1 touches no colour, copy or fax field.
                        auditinfo.TotalPrintMono.value = (int)Math.Round(ans, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalPrintMono.origin = Origin.SetHtmlOrigin(path);
                        // The seven fields below all receive the same rounded print total, tagged
                        // as derived from TotalPrintMono. Whatever these fields held before is
                        // overwritten.
                        auditinfo.PrintMonoNormal.value = auditinfo.TotalPrintMono.value;
                        auditinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                        auditinfo.TotalPrint.value = auditinfo.TotalPrintMono.value;
                        auditinfo.TotalPrint.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                        auditinfo.NormalPrint.value = auditinfo.TotalPrintMono.value;
                        auditinfo.NormalPrint.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                        auditinfo.TotalNormal.value = auditinfo.TotalPrintMono.value;
                        auditinfo.TotalNormal.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                        auditinfo.TotalMono.value = auditinfo.TotalPrintMono.value;
                        auditinfo.TotalMono.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                        auditinfo.EngineCount.value = auditinfo.TotalPrintMono.value;
                        auditinfo.EngineCount.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                        auditinfo.NormalMono.value = auditinfo.TotalPrintMono.value;
                        auditinfo.NormalMono.origin = Origin.SetCalcOrigin(nameof(auditinfo.TotalPrintMono));
                    }
                }
                catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
            }
        }
        // The presence test looks at the raw html, while the slice is taken from the stripped
        // text. From the label, the code moves to the first TOTAL after it, so a TOTAL earlier on
        // the page does not interfere.
        if (typePage == 2 && html.Contains("Equivalent Impressions"))
        {
            string test = pagestext.Substring(pagestext.IndexOf("Equivalent Impressions"));
            if (test.Contains("TOTAL"))
            {
                test = test.Substring(test.IndexOf("TOTAL"));
                // The code takes three consecutive carriage returns as the end of the TOTAL row.
                // Without them, nothing on page 2 is stored.
                if (test.Contains("\r\r\r"))
                {
                    test = test.Substring(0, test.IndexOf("\r\r\r"));

                    // In the tab columns of the TOTAL row, index 1 goes to TotalMono, index 3 to
                    // TotalColor and index 4 to EngineCount. Indexes 0 and 2 are not used. More
                    // than four columns are required so that index 4 exists, and carriage returns
                    // are removed from each cell before parsing.
                    string[] colonne = test.Split('\t');
                    if (colonne.Length > 4)
                    {
                        try
                        {
                            // Double.Parse throws on bad text, and one catch covers all three
                            // columns. Parsing stops at the first failing column: the fields
                            // before it keep their new values and the rest keep their old ones. A
                            // parsed 1234.5 rounds to 1235.
                            auditinfo.TotalMono.value = (int)Math.Round(Double.Parse(colonne[1].Replace("\r", ""), new CultureInfo(1033)), 0, MidpointRounding.AwayFromZero);
                            auditinfo.TotalMono.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.TotalColor.value = (int)Math.Round(Double.Parse(colonne[3].Replace("\r", ""), new CultureInfo(1033)), 0, MidpointRounding.AwayFromZero);
                            auditinfo.TotalColor.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.EngineCount.value = (int)Math.Round(Double.Parse(colonne[4].Replace("\r", ""), new CultureInfo(1033)), 0, MidpointRounding.AwayFromZero);
                            auditinfo.EngineCount.origin = Origin.SetHtmlOrigin(path);
                        }
                        catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                    }
                }
            }
        }
        // Page 3 uses the same URL as page 1 but reads it much more fully. Mono, colour and total
        // values for print, copy and fax come from keyed elements in the raw markup.
        if (typePage == 3)
        {
            // The nine locals hold the parsed doubles so the mono and colour sums below are
            // rounded once, after adding. Each local stays 0 when its key is missing or its value
            // fails to parse, so that source adds nothing to the sums.
            double monoPrint = 0;
            double colorPrint = 0;
            double totalPrint = 0;
            double monoCopy = 0;
            double colorCopy = 0;
            double totalCopy = 0;
            double monoFax = 0;
            double colorFax = 0;
            double totalFax = 0;
            // Every key is handled the same way: slice from the key, take the text between the
            // next '>' and '<', and parse it with the fixed culture. A parse failure throws before
            // the assignment, so the local stays 0 and the matching audit field keeps its earlier
            // value.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Print.Monochrome"))
            {
                string print = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Print.Monochrome"));
                if (print.Contains(">"))
                {
                    try
                    {
                        print = print.Substring(print.IndexOf(">") + 1);
                        if (print.Contains("<"))
                        {
                            print = print.Substring(0, print.IndexOf("<"));
                        }
                    }
                    catch { }
                    try
                    {
                        // Double.Parse with only a format provider accepts surrounding white
                        // space, a sign, a decimal point, an exponent and group separators.
                        // Anything else, including empty text, throws and is logged when tracing
                        // is on.
                        monoPrint = Double.Parse(print, new CultureInfo(1033));
                        auditinfo.TotalPrintMono.value = (int)Math.Round(monoPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalPrintMono.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // The print colour value fills TotalPrintColor and also enters the colour sum further
            // down.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Print.Color"))
            {
                string print = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Print.Color"));
                if (print.Contains(">"))
                {
                    try
                    {
                        print = print.Substring(print.IndexOf(">") + 1);
                        if (print.Contains("<"))
                        {
                            print = print.Substring(0, print.IndexOf("<"));
                        }
                    }
                    catch { }
                    try
                    {
                        colorPrint = Double.Parse(print, new CultureInfo(1033));
                        auditinfo.TotalPrintColor.value = (int)Math.Round(colorPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalPrintColor.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // TotalPrint is stored from its own cell, not summed from mono and colour. Within this
            // method it is used again only in the engine-count fallback.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Print.Total"))
            {
                string print = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Print.Total"));
                if (print.Contains(">"))
                {
                    try
                    {
                        print = print.Substring(print.IndexOf(">") + 1);
                        if (print.Contains("<"))
                        {
                            print = print.Substring(0, print.IndexOf("<"));
                        }
                    }
                    catch { }
                    try
                    {
                        totalPrint = Double.Parse(print, new CultureInfo(1033));
                        auditinfo.TotalPrint.value = (int)Math.Round(totalPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalPrint.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // Copy counters follow the same pattern. Copy mono and colour feed the mono and colour
            // sums as well as filling their own fields.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Copy.Monochrome"))
            {
                string copy = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Copy.Monochrome"));
                if (copy.Contains(">"))
                {
                    try
                    {
                        copy = copy.Substring(copy.IndexOf(">") + 1);
                        if (copy.Contains("<"))
                        {
                            copy = copy.Substring(0, copy.IndexOf("<"));
                        }
                    }
                    catch { }
                    try
                    {
                        monoCopy = Double.Parse(copy, new CultureInfo(1033));
                        auditinfo.TotalCopyMono.value = (int)Math.Round(monoCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalCopyMono.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Copy.Color"))
            {
                string copy = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Copy.Color"));
                if (copy.Contains(">"))
                {
                    try
                    {
                        copy = copy.Substring(copy.IndexOf(">") + 1);
                        if (copy.Contains("<"))
                        {
                            copy = copy.Substring(0, copy.IndexOf("<"));
                        }
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                    try
                    {
                        colorCopy = Double.Parse(copy, new CultureInfo(1033));
                        auditinfo.TotalCopyColor.value = (int)Math.Round(colorCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalCopyColor.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // The copy total is stored on its own, like the print total, and within this method it
            // serves only the engine-count fallback.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Copy.Total"))
            {
                string copy = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Copy.Total"));
                if (copy.Contains(">"))
                {
                    try
                    {
                        copy = copy.Substring(copy.IndexOf(">") + 1);
                        if (copy.Contains("<"))
                        {
                            copy = copy.Substring(0, copy.IndexOf("<"));
                        }
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                    try
                    {
                        totalCopy = Double.Parse(copy, new CultureInfo(1033));
                        auditinfo.TotalCopy.value = (int)Math.Round(totalCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalCopy.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // Fax mono and colour are kept only in locals. No audit field receives them directly;
            // they enter only the TotalMono and TotalColor sums.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Fax.Monochrome"))
            {
                string fax = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Fax.Monochrome"));
                if (fax.Contains(">"))
                {
                    try
                    {
                        fax = fax.Substring(fax.IndexOf(">") + 1);
                        if (fax.Contains("<"))
                        {
                            fax = fax.Substring(0, fax.IndexOf("<"));
                        }
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                    try
                    {
                        monoFax = Double.Parse(fax, new CultureInfo(1033));

                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Fax.Color"))
            {
                string fax = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Fax.Color"));
                if (fax.Contains(">"))
                {
                    try
                    {
                        fax = fax.Substring(fax.IndexOf(">") + 1);
                        if (fax.Contains("<"))
                        {
                            fax = fax.Substring(0, fax.IndexOf("<"));
                        }
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                    try
                    {
                        colorFax = Double.Parse(fax, new CultureInfo(1033));

                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // Only the fax total is stored, as TotalFax. Both the engine-count fallback and the
            // NormalMono sum of the third model group read it.
            if (html.Contains("UsagePage.EquivalentImpressionsTable.Fax.Total"))
            {
                string fax = html.Substring(html.IndexOf("UsagePage.EquivalentImpressionsTable.Fax.Total"));
                if (fax.Contains(">"))
                {
                    try
                    {
                        fax = fax.Substring(fax.IndexOf(">") + 1);
                        if (fax.Contains("<"))
                        {
                            fax = fax.Substring(0, fax.IndexOf("<"));
                        }
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                    try
                    {
                        totalFax = Double.Parse(fax, new CultureInfo(1033));
                        auditinfo.TotalFax.value = (int)Math.Round(totalFax, 0, MidpointRounding.AwayFromZero);
                        auditinfo.TotalFax.origin = Origin.SetHtmlOrigin(path);
                    }
                    catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                }
            }
            // Mono and colour totals are rebuilt from the three sources, overwriting earlier
            // values. For example, print mono 1000.4, copy mono 200.3 and fax mono 0 sum to
            // 1200.7, which is stored as 1201. Rounding each part first would have given 1200.
            auditinfo.TotalMono.value = (int)Math.Round(monoPrint + monoCopy + monoFax, 0, MidpointRounding.AwayFromZero);
            auditinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+FaxMono");
            // The colour total follows the same rule from the three colour locals and overwrites
            // any value the earlier blocks left.
            auditinfo.TotalColor.value = (int)Math.Round(colorPrint + colorCopy + colorFax, 0, MidpointRounding.AwayFromZero);
            auditinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+FaxColor");
            // EngineCount is the sum of the two already-rounded totals, so it always equals
            // TotalMono plus TotalColor at this point.
            auditinfo.EngineCount.value = auditinfo.TotalMono.value + auditinfo.TotalColor.value;
            auditinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
            // When every mono and colour source was missing or zero, the engine count falls back
            // to print plus copy plus fax totals. Those three fields keep whatever values
            // auditinfo held before the call if their keys were absent here.
            if (auditinfo.EngineCount.value == 0)
            {
                auditinfo.EngineCount.value = auditinfo.TotalPrint.value + auditinfo.TotalCopy.value + auditinfo.TotalFax.value;
                auditinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalPrint+TotalCopy+TotalFax");
            }
            // The scan total is read only while the audit has no non-zero scan count, so a count
            // set before this call is kept. The outer catch discards anything that escapes the
            // inner ones, without logging.
            if (auditinfo.TotalScan.value == 0)
            {
                try
                {
                    if (html.Contains("UsagePage.ScanCountsDestinationTable.GrandTotal.Value"))
                    {
                        string scan = html.Substring(html.IndexOf("UsagePage.ScanCountsDestinationTable.GrandTotal.Value"));
                        if (scan.Contains(">"))
                        {
                            try
                            {
                                scan = scan.Substring(scan.IndexOf(">") + 1);
                                if (scan.Contains("<"))
                                {
                                    scan = scan.Substring(0, scan.IndexOf("<"));
                                }
                            }
                            catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                            try
                            {
                                // Uses NumberStyles.Number with the fixed culture. The scan count
                                // and its origin are stored only when parsing succeeds.
                                if (Double.TryParse(scan, NumberStyles.Number, new CultureInfo(1033), out double ans))
                                {
                                    auditinfo.TotalScan.value = (int)Math.Round(ans, 0, MidpointRounding.AwayFromZero);
                                    auditinfo.TotalScan.origin = Origin.SetHtmlOrigin(path);
                                }
                            }
                            catch (Exception ex) { if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]"); }
                        }
                    }
                }
                catch { }
            }

            // First model group: devices matching one of these entries get a per-media-size
            // breakdown for print and copy, with mono and colour columns. Several of these entries
            // appear again in the third group below. Such devices pass through both groups, so the
            // third group's writes or resets land last.
            string[] models = new string[]
            {
                "Color LaserJet Flow E676",
                "Color LaserJet Flow E778",
                "Color LaserJet Flow E78",
                "Color LaserJet Flow E876",
                "Color LaserJet Flow E877",
                "Color LaserJet flow MFP M680",
                "Color LaserJet flow MFP M880",
                "Color LaserJet MFP E676",
                "Color LaserJet MFP E77",
                "Color LaserJet MFP E78",
                "Color LaserJet MFP E87",
                "LaserJet MFP E82",
                "PageWide Color MFP E77",
                "PageWide Color MFP P77",
                "PageWide Color Flow P77",
                "PageWide Color Flow E77",
                "PageWide Color Flow MFP E77"
            };
            // Matching is delegated to ModelMatcher.ModelStartsWith, which receives the whole
            // audit record and the list.
            if (ModelMatcher.ModelStartsWith(auditinfo, models))
            {
                // There are twelve sums: large and normal, each by mono, colour and total, for
                // print and for copy. Every amount added is first multiplied by the row's units
                // value.
                double largeMonoPrint = 0;
                double largeColorPrint = 0;
                double largePrint = 0;
                double normalMonoPrint = 0;
                double normalColorPrint = 0;
                double normalPrint = 0;
                double largeMonoCopy = 0;
                double largeColorCopy = 0;
                double largeCopy = 0;
                double normalMonoCopy = 0;
                double normalColorCopy = 0;
                double normalCopy = 0;
                // contatoriPaginaPerPagina records whether a row parsed. It gates storing the
                // print sums, and the copy pass runs only when it is still true after the print
                // pass.
                bool contatoriPaginaPerPagina = false;
                // The table suffixes default to Print and Copy. They are replaced by the names
                // found in the markup, so the row keys searched below use whatever suffix the page
                // actually carries.
                string contatoriStampa = "Print";
                string contatoriCopia = "Copy";
                // Title discovery: the first TableTitle key names the print table, and the next
                // one after it names the copy table. For example, markup with TableTitle.Print"
                // followed later by TableTitle.Copy" yields Print and Copy.
                if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle."))
                {
                    int i = 0;
                    int f = 0;
                    try
                    {
                        // The title runs from the key up to the next double quote. Removing the
                        // key prefix leaves only the suffix.
                        i = html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", 0);
                        f = html.IndexOf("\"", i);
                        contatoriStampa = html.Substring(i, f - i);
                        contatoriStampa = contatoriStampa.Replace("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", "");
                    }
                    catch
                    {
                        contatoriStampa = "Print";
                    }
                    try
                    {
                        // The second search starts at f, the quote that closed the first title, so
                        // the same title is not found twice. If there is no second title, IndexOf
                        // returns -1, the next IndexOf call throws for the negative start, and the
                        // catch restores "Copy".
                        i = html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", f);
                        f = html.IndexOf("\"", i);
                        contatoriCopia = html.Substring(i, f - i);
                        contatoriCopia = contatoriCopia.Replace("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", "");
                    }
                    catch (Exception ex)
                    {
                        contatoriCopia = "Copy";
                        if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                    }
                }

                /********** immagini STAMPATE **********/
                if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriStampa))
                {
                    // The print table slice starts at its title. Each loop turn skips past the
                    // next row key plus one more character, so the slice begins with the row's own
                    // name. A name starting with Total marks the totals row and ends the loop.
                    string stampa = html.Substring(html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriStampa));
                    if (stampa.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa))
                    {
                        // The condition re-checks for another row key on every turn. The slice
                        // only moves forward, so the loop ends when no key is left or a Total row
                        // is met.
                        while (stampa.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa))
                        {
                            stampa = stampa.Substring(stampa.IndexOf("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa) + (("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa).Length) + 1);
                            // A row is read only if a .Units key follows. Otherwise the turn does
                            // nothing and the next key is searched.
                            if (!stampa.StartsWith("Total") && stampa.Contains(".Units"))
                            {
                                try
                                {
                                    // The four cell values for units, monochrome, colour and total
                                    // are each the text between the first '>' and the next '<'
                                    // after their key, searched from the row start. A missing '<'
                                    // gives Substring a negative length, which throws; the catch
                                    // logs it and clears the flag.
                                    string largheStr = stampa.Substring(stampa.IndexOf(".Units") + (".Units").Length);
                                    largheStr = largheStr.Substring(largheStr.IndexOf(">") + 1);
                                    largheStr = largheStr.Substring(0, largheStr.IndexOf("<"));
                                    string mnStr = stampa.Substring(stampa.IndexOf(".Monochrome") + (".Monochrome").Length);
                                    mnStr = mnStr.Substring(mnStr.IndexOf(">") + 1);
                                    mnStr = mnStr.Substring(0, mnStr.IndexOf("<"));
                                    string clStr = stampa.Substring(stampa.IndexOf(".Color") + (".Color").Length);
                                    clStr = clStr.Substring(clStr.IndexOf(">") + 1);
                                    clStr = clStr.Substring(0, clStr.IndexOf("<"));
                                    string totalStr = stampa.Substring(stampa.IndexOf(".Total") + (".Total").Length);
                                    totalStr = totalStr.Substring(totalStr.IndexOf(">") + 1);
                                    totalStr = totalStr.Substring(0, totalStr.IndexOf("<"));

                                    // TryParse results are ignored, so an unparsable cell counts
                                    // as 0. A row goes to the large sums when units is at least
                                    // 1.5 and to the normal sums otherwise. Example: units 2 with
                                    // mono 10, colour 5 and total 15 adds 20, 10 and 30 to the
                                    // large sums. Units 1 with the same counts adds 10, 5 and 15
                                    // to the normal sums.
                                    _ = Double.TryParse(largheStr, NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                    _ = Double.TryParse(mnStr, NumberStyles.Number, new CultureInfo(1033), out double Mono);
                                    _ = Double.TryParse(clStr, NumberStyles.Number, new CultureInfo(1033), out double Color);
                                    _ = Double.TryParse(totalStr, NumberStyles.Number, new CultureInfo(1033), out double total);
                                    if (larghe >= 1.5)
                                    {
                                        largeMonoPrint += Mono * larghe;
                                        largeColorPrint += Color * larghe;
                                        largePrint += total * larghe;
                                    }
                                    else
                                    {
                                        normalMonoPrint += Mono * larghe;
                                        normalColorPrint += Color * larghe;
                                        normalPrint += total * larghe;
                                    }
                                    // The slice moves past this row's total key, so the next
                                    // search starts after it. A parsed row sets the flag to true
                                    // and a throwing row sets it to false, so its final value
                                    // reflects the last row attempted.
                                    stampa = stampa.Substring(stampa.IndexOf(".Total") + (".Total").Length);
                                    contatoriPaginaPerPagina = true;
                                }
                                catch (Exception ex)
                                {
                                    contatoriPaginaPerPagina = false;
                                    if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                                }
                            }
                            else if (stampa.StartsWith("Total"))
                            {
                                break;
                            }
                        }
                    }
                    // The six print fields are overwritten, each rounded half away from zero, only
                    // when the flag ends true. Otherwise they keep their earlier values.
                    if (contatoriPaginaPerPagina)
                    {
                        auditinfo.PrintMonoLarge.value = (int)Math.Round(largeMonoPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintMonoLarge.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.PrintColorLarge.value = (int)Math.Round(largeColorPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintColorLarge.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.LargePrint.value = (int)Math.Round(largePrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.LargePrint.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.PrintMonoNormal.value = (int)Math.Round(normalMonoPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintMonoNormal.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.PrintColorNormal.value = (int)Math.Round(normalColorPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintColorNormal.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.NormalPrint.value = (int)Math.Round(normalPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.NormalPrint.origin = Origin.SetHtmlOrigin(path);
                    }
                }
                /************ immagini STAMPATE **********/

                /********** immagini COPIATE **********/
                if (contatoriPaginaPerPagina && html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriCopia))
                {
                    // The copy table pass mirrors the print pass, using contatoriCopia in every
                    // key. It is skipped entirely when the print pass ended with the flag false.
                    string copia = html.Substring(html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriCopia));
                    if (copia.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia))
                    {
                        while (copia.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia))
                        {
                            copia = copia.Substring(copia.IndexOf("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia) + (("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia).Length) + 1);
                            if (!copia.StartsWith("Total") && copia.Contains(".Units"))
                            {
                                try
                                {
                                    string largheStr = copia.Substring(copia.IndexOf(".Units") + (".Units").Length);
                                    largheStr = largheStr.Substring(largheStr.IndexOf(">") + 1);
                                    largheStr = largheStr.Substring(0, largheStr.IndexOf("<"));
                                    string mnStr = copia.Substring(copia.IndexOf(".Monochrome") + (".Monochrome").Length);
                                    mnStr = mnStr.Substring(mnStr.IndexOf(">") + 1);
                                    mnStr = mnStr.Substring(0, mnStr.IndexOf("<"));
                                    string clStr = copia.Substring(copia.IndexOf(".Color") + (".Color").Length);
                                    clStr = clStr.Substring(clStr.IndexOf(">") + 1);
                                    clStr = clStr.Substring(0, clStr.IndexOf("<"));
                                    string totalStr = copia.Substring(copia.IndexOf(".Total") + (".Total").Length);
                                    totalStr = totalStr.Substring(totalStr.IndexOf(">") + 1);
                                    totalStr = totalStr.Substring(0, totalStr.IndexOf("<"));

                                    _ = Double.TryParse(largheStr, NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                    _ = Double.TryParse(mnStr, NumberStyles.Number, new CultureInfo(1033), out double Mono);
                                    _ = Double.TryParse(clStr, NumberStyles.Number, new CultureInfo(1033), out double Color);
                                    _ = Double.TryParse(totalStr, NumberStyles.Number, new CultureInfo(1033), out double total);
                                    if (larghe >= 1.5)
                                    {
                                        largeMonoCopy += Mono * larghe;
                                        largeColorCopy += Color * larghe;
                                        largeCopy += total * larghe;
                                    }
                                    else
                                    {
                                        normalMonoCopy += Mono * larghe;
                                        normalColorCopy += Color * larghe;
                                        normalCopy += total * larghe;
                                    }
                                    copia = copia.Substring(copia.IndexOf(".Total") + (".Total").Length);
                                    contatoriPaginaPerPagina = true;
                                }
                                catch (Exception ex)
                                {
                                    contatoriPaginaPerPagina = false;
                                    if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                                }
                            }
                            else if (copia.StartsWith("Total"))
                            {
                                break;
                            }
                        }
                    }
                    // Copy fields are written while the flag is true. If the copy table is found
                    // but yields no readable rows, the flag stays true from the print pass, so the
                    // six copy fields are set to the zero sums.
                    if (contatoriPaginaPerPagina)
                    {
                        auditinfo.CopyMonoLarge.value = (int)Math.Round(largeMonoCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.CopyMonoLarge.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.CopyColorLarge.value = (int)Math.Round(largeColorCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.CopyColorLarge.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.LargeCopy.value = (int)Math.Round(largeCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.LargeCopy.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.CopyMonoNormal.value = (int)Math.Round(normalMonoCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.CopyMonoNormal.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.CopyColorNormal.value = (int)Math.Round(normalColorCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.CopyColorNormal.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.NormalCopy.value = (int)Math.Round(normalCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.NormalCopy.origin = Origin.SetHtmlOrigin(path);
                    }
                }
                /************ immagini COPIATE **********/
            }

            // Second model group: the media-size table is read for units and total only. This
            // gives large and normal sums for print and copy, without a mono and colour split.
            models = new string[]
            {
                "LaserJet Flow MFP E725",
                "LaserJet Flow MFP E825",
                "LaserJet MFP E725",
                "LaserJet MFP E731",
                "LaserJet MFP E825",
                "LaserJet MFP E826",
                "LaserJet MFP M725"
            };
            if (ModelMatcher.ModelStartsWith(auditinfo, models))
            {
                // There are only four sums here. Each row's total times its units goes to large or
                // normal, using the same 1.5 threshold.
                double largePrint = 0;
                double normalPrint = 0;
                double largeCopy = 0;
                double normalCopy = 0;
                bool contatoriPaginaPerPagina = false;
                string contatoriStampa = "Print";
                string contatoriCopia = "Copy";
                // Table titles are discovered exactly as in the first group, but both catches here
                // log the failure.
                if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle."))
                {
                    int i = 0;
                    int f = 0;
                    try
                    {
                        i = html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", 0);
                        f = html.IndexOf("\"", i);
                        contatoriStampa = html.Substring(i, f - i);
                        contatoriStampa = contatoriStampa.Replace("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", "");
                    }
                    catch (Exception ex)
                    {
                        contatoriStampa = "Print";
                        if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                    }
                    try
                    {
                        i = html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", f);
                        f = html.IndexOf("\"", i);
                        contatoriCopia = html.Substring(i, f - i);
                        contatoriCopia = contatoriCopia.Replace("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", "");
                    }
                    catch (Exception ex)
                    {
                        contatoriCopia = "Copy";
                        if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                    }
                }

                /********** immagini STAMPATE **********/
                if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriStampa))
                {
                    string stampa = html.Substring(html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriStampa));
                    if (stampa.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa))
                    {
                        while (stampa.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa))
                        {
                            stampa = stampa.Substring(stampa.IndexOf("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa) + (("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa).Length) + 1);
                            if (!stampa.StartsWith("Total") && stampa.Contains(".Units"))
                            {
                                try
                                {
                                    // These searches use "Units" and "Total" without a leading
                                    // dot. The first occurrence of each after the row start is
                                    // taken, and its cell text lies between the next '>' and '<'.
                                    string largheStr = stampa.Substring(stampa.IndexOf("Units") + ("Units").Length);
                                    largheStr = largheStr.Substring(largheStr.IndexOf(">") + 1);
                                    largheStr = largheStr.Substring(0, largheStr.IndexOf("<"));
                                    string totalStr = stampa.Substring(stampa.IndexOf("Total") + ("Total").Length);
                                    totalStr = totalStr.Substring(totalStr.IndexOf(">") + 1);
                                    totalStr = totalStr.Substring(0, totalStr.IndexOf("<"));
                                    _ = Double.TryParse(largheStr, NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                    _ = Double.TryParse(totalStr, NumberStyles.Number, new CultureInfo(1033), out double total);
                                    if (larghe >= 1.5)
                                    {
                                        largePrint += total * larghe;
                                    }
                                    else
                                    {
                                        normalPrint += total * larghe;
                                    }
                                    // The slice advances past the Total found above, so the next
                                    // turn searches after this row.
                                    stampa = stampa.Substring(stampa.IndexOf("Total") + ("Total").Length);
                                    contatoriPaginaPerPagina = true;
                                }
                                catch (Exception ex)
                                {
                                    contatoriPaginaPerPagina = false;
                                    if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                                }
                            }
                            else if (stampa.StartsWith("Total"))
                            {
                                break;
                            }
                        }
                    }
                    // Only the large and normal print totals are stored for this group.
                    if (contatoriPaginaPerPagina)
                    {
                        auditinfo.LargePrint.value = (int)Math.Round(largePrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.LargePrint.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.NormalPrint.value = (int)Math.Round(normalPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.NormalPrint.origin = Origin.SetHtmlOrigin(path);
                    }
                }
                /************ immagini STAMPATE **********/

                /********** immagini COPIATE **********/
                if (contatoriPaginaPerPagina && html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriCopia))
                {
                    // The copy pass mirrors the print pass and runs only when the print pass left
                    // the flag true.
                    string copia = html.Substring(html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriCopia));
                    if (copia.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia))
                    {
                        while (copia.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia))
                        {
                            copia = copia.Substring(copia.IndexOf("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia) + (("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia).Length) + 1);
                            if (!copia.StartsWith("Total") && copia.Contains(".Units"))
                            {
                                try
                                {
                                    string largheStr = copia.Substring(copia.IndexOf("Units") + ("Units").Length);
                                    largheStr = largheStr.Substring(largheStr.IndexOf(">") + 1);
                                    largheStr = largheStr.Substring(0, largheStr.IndexOf("<"));
                                    string totalStr = copia.Substring(copia.IndexOf("Total") + ("Total").Length);
                                    totalStr = totalStr.Substring(totalStr.IndexOf(">") + 1);
                                    totalStr = totalStr.Substring(0, totalStr.IndexOf("<"));
                                    _ = Double.TryParse(largheStr, NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                    _ = Double.TryParse(totalStr, NumberStyles.Number, new CultureInfo(1033), out double total);
                                    if (larghe >= 1.5)
                                    {
                                        largeCopy += total * larghe;
                                    }
                                    else
                                    {
                                        normalCopy += total * larghe;
                                    }
                                    copia = copia.Substring(copia.IndexOf("Total") + ("Total").Length);
                                    contatoriPaginaPerPagina = true;
                                }
                                catch (Exception ex)
                                {
                                    contatoriPaginaPerPagina = false;
                                    if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                                }
                            }
                            else if (copia.StartsWith("Total"))
                            {
                                break;
                            }
                        }
                    }
                    if (contatoriPaginaPerPagina)
                    {
                        auditinfo.LargeCopy.value = (int)Math.Round(largeCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.LargeCopy.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.NormalCopy.value = (int)Math.Round(normalCopy, 0, MidpointRounding.AwayFromZero);
                        auditinfo.NormalCopy.origin = Origin.SetHtmlOrigin(path);
                    }
                }
                /************ immagini COPIATE **********/
                if (contatoriPaginaPerPagina)
                {
                    // Large and normal totals add print and copy. They are set only when the last
                    // pass left the flag true.
                    auditinfo.TotalLarge.value = auditinfo.LargePrint.value + auditinfo.LargeCopy.value;
                    auditinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargePrint+LargeCopy");
                    auditinfo.TotalNormal.value = auditinfo.NormalPrint.value + auditinfo.NormalCopy.value;
                    auditinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalPrint+NormalCopy");
                }
                else
                {
                    // On failure, the four print and copy fields are replaced with new Info_Int
                    // instances. This drops whatever this call or earlier code had stored in them.
                    auditinfo.LargePrint = new Info_Int();
                    auditinfo.LargeCopy = new Info_Int();
                    auditinfo.NormalPrint = new Info_Int();
                    auditinfo.NormalCopy = new Info_Int();
                }
            }

            // Third model group: it tries a plain-text table parse first and, if that does not
            // succeed, repeats the keyed markup parse of the first group. The combined large,
            // normal, mono and colour totals are then derived from the print and copy fields.
            models = new string[]
            {
                "Color LaserJet Flow E78",
                "Color LaserJet Flow E876",
                "Color LaserJet Flow E877",
                "Color LaserJet MFP E77",
                "Color LaserJet MFP E78",
                "Color LaserJet MFP E877",
                "LaserJet 700 color MFP M775"
            };
            if (ModelMatcher.ModelStartsWith(auditinfo, models))
            {
                // Starts false. The text pass sets it only after a whole section is read, while
                // the markup fallback sets it row by row.
                bool contatoriPaginaPerPagina = false;
                double LargeMonoPrint = 0;
                double LargeColorPrint = 0;
                double largePrint = 0;
                double normalMonoPrint = 0;
                double normalColorPrint = 0;
                double normalPrint = 0;
                double LargeMonoCopy = 0;
                double LargeColorCopy = 0;
                double largeCopy = 0;
                double normalMonoCopy = 0;
                double normalColorCopy = 0;
                double normalCopy = 0;
                try
                {
                    // In the text pass, the print section begins at a line holding only Print and
                    // ends at three carriage returns in a row. It is split into lines on double
                    // carriage returns with empty entries dropped. Lines[1] must contain
                    // UnitsMonochromeColorTotal, and data rows start at Lines[2].
                    if (pagestext.Contains("\rPrint\r"))
                    {
                        string print = pagestext.Substring(pagestext.IndexOf("\rPrint\r"));
                        if (print.Contains("\r\r\r"))
                        {
                            print = print.Substring(0, print.IndexOf("\r\r\r"));
                            string[] Lines = print.Split(new string[] { "\r\r" }, StringSplitOptions.RemoveEmptyEntries);
                            if (Lines.Length > 2)
                            {
                                if (Lines[1].Contains("UnitsMonochromeColorTotal"))
                                {
                                    for (int i = 2; i < Lines.Length; i++)
                                    {
                                        // Each row is split on tabs with empty pieces dropped.
                                        // Piece 0 is skipped, and pieces 1 to 4 are units, mono,
                                        // colour and total. A row with fewer than five pieces
                                        // throws IndexOutOfRangeException, which the catch below
                                        // turns into a failed text pass.
                                        string[] pezzi = Lines[i].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                                        _ = Double.TryParse(pezzi[1], NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                        _ = Double.TryParse(pezzi[2], NumberStyles.Number, new CultureInfo(1033), out double Mono);
                                        _ = Double.TryParse(pezzi[3], NumberStyles.Number, new CultureInfo(1033), out double Color);
                                        _ = Double.TryParse(pezzi[4], NumberStyles.Number, new CultureInfo(1033), out double total);
                                        // This uses the same units weighting and 1.5 threshold as
                                        // the markup passes. For example, units 1.5 already counts
                                        // as large.
                                        if (larghe >= 1.5)
                                        {
                                            LargeMonoPrint += Mono * larghe;
                                            LargeColorPrint += Color * larghe;
                                            largePrint += total * larghe;
                                        }
                                        else
                                        {
                                            normalMonoPrint += Mono * larghe;
                                            normalColorPrint += Color * larghe;
                                            normalPrint += total * larghe;
                                        }
                                    }
                                    // The flag is set only after every row was read without an
                                    // exception, so a single bad row sends the group to the markup
                                    // fallback.
                                    contatoriPaginaPerPagina = true;
                                }
                            }
                        }
                    }
                    // The print fields are written inside the try, straight after a successful
                    // section, so a later copy failure does not undo them.
                    if (contatoriPaginaPerPagina)
                    {
                        auditinfo.PrintMonoLarge.value = (int)Math.Round(LargeMonoPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintMonoLarge.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.PrintColorLarge.value = (int)Math.Round(LargeColorPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintColorLarge.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.LargePrint.value = (int)Math.Round(largePrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.LargePrint.origin = Origin.SetHtmlOrigin(path);

                        auditinfo.PrintMonoNormal.value = (int)Math.Round(normalMonoPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintMonoNormal.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.PrintColorNormal.value = (int)Math.Round(normalColorPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.PrintColorNormal.origin = Origin.SetHtmlOrigin(path);
                        auditinfo.NormalPrint.value = (int)Math.Round(normalPrint, 0, MidpointRounding.AwayFromZero);
                        auditinfo.NormalPrint.origin = Origin.SetHtmlOrigin(path);
                    }
                }
                catch (Exception ex)
                {
                    contatoriPaginaPerPagina = false;
                    if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                }
                // The copy text pass runs only after a successful print pass. Because the flag is
                // already true, a missing Copy section or header still lets the write below run,
                // storing zero copy sums.
                if (contatoriPaginaPerPagina)
                {
                    try
                    {
                        if (pagestext.Contains("\rCopy\r"))
                        {
                            string copia = pagestext.Substring(pagestext.IndexOf("\rCopy\r"));
                            if (copia.Contains("\r\r\r"))
                            {
                                copia = copia.Substring(0, copia.IndexOf("\r\r\r"));
                                string[] Lines = copia.Split(new string[] { "\r\r" }, StringSplitOptions.RemoveEmptyEntries);
                                if (Lines.Length > 2)
                                {
                                    if (Lines[1].Contains("UnitsMonochromeColorTotal"))
                                    {
                                        for (int i = 2; i < Lines.Length; i++)
                                        {
                                            // Copy rows are expected to have the same layout as
                                            // print rows. A short row throws and clears the flag,
                                            // which leads to the markup fallback.
                                            string[] pezzi = Lines[i].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                                            _ = Double.TryParse(pezzi[1], NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                            _ = Double.TryParse(pezzi[2], NumberStyles.Number, new CultureInfo(1033), out double Mono);
                                            _ = Double.TryParse(pezzi[3], NumberStyles.Number, new CultureInfo(1033), out double Color);
                                            _ = Double.TryParse(pezzi[4], NumberStyles.Number, new CultureInfo(1033), out double total);
                                            if (larghe >= 1.5)
                                            {
                                                LargeMonoCopy += Mono * larghe;
                                                LargeColorCopy += Color * larghe;
                                                largeCopy += total * larghe;
                                            }
                                            else
                                            {
                                                normalMonoCopy += Mono * larghe;
                                                normalColorCopy += Color * larghe;
                                                normalCopy += total * larghe;
                                            }
                                        }
                                        // Set to true again although it already was. A throw while
                                        // reading copy rows clears it in the catch.
                                        contatoriPaginaPerPagina = true;
                                    }
                                }
                            }
                        }
                        if (contatoriPaginaPerPagina)
                        {
                            auditinfo.CopyMonoLarge.value = (int)Math.Round(LargeMonoCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyMonoLarge.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.CopyColorLarge.value = (int)Math.Round(LargeColorCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyColorLarge.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.LargeCopy.value = (int)Math.Round(largeCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.LargeCopy.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.CopyMonoNormal.value = (int)Math.Round(normalMonoCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyMonoNormal.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.CopyColorNormal.value = (int)Math.Round(normalColorCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyColorNormal.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.NormalCopy.value = (int)Math.Round(normalCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.NormalCopy.origin = Origin.SetHtmlOrigin(path);
                        }
                    }
                    catch (Exception ex)
                    {
                        contatoriPaginaPerPagina = false;
                        if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [{ex.Message}]");
                    }
                }
                // The markup fallback is reached when a text pass threw or the print text pass
                // found no usable table. All twelve sums are reset first, because a failed text
                // pass may have left partial sums. If the copy text pass failed, both print and
                // copy are parsed again here.
                if (!contatoriPaginaPerPagina)
                {
                    // The titles default again to Print and Copy and are looked up as in the first
                    // group, but failures here are swallowed without a trace.
                    string contatoriStampa = "Print";
                    string contatoriCopia = "Copy";
                    LargeMonoPrint = 0;
                    LargeColorPrint = 0;
                    largePrint = 0;
                    normalMonoPrint = 0;
                    normalColorPrint = 0;
                    normalPrint = 0;
                    LargeMonoCopy = 0;
                    LargeColorCopy = 0;
                    largeCopy = 0;
                    normalMonoCopy = 0;
                    normalColorCopy = 0;
                    normalCopy = 0;
                    if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle."))
                    {
                        int i = 0;
                        int f = 0;
                        try
                        {
                            i = html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", 0);
                            f = html.IndexOf("\"", i);
                            contatoriStampa = html.Substring(i, f - i);
                            contatoriStampa = contatoriStampa.Replace("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", "");
                        }
                        catch
                        {
                            contatoriStampa = "Print";
                        }
                        try
                        {
                            i = html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", f);
                            f = html.IndexOf("\"", i);
                            contatoriCopia = html.Substring(i, f - i);
                            contatoriCopia = contatoriCopia.Replace("UsagePage.ImpressionsByMediaSizeTable.TableTitle.", "");
                        }
                        catch
                        {
                            contatoriCopia = "Copy";
                        }
                    }
                    // This print pass matches the first group's row loop and weighting. Here too
                    // the flag ends up reflecting the last row attempted.
                    if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriStampa))
                    {
                        string stampa = html.Substring(html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriStampa));
                        if (stampa.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa))
                        {
                            while (stampa.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa))
                            {
                                stampa = stampa.Substring(stampa.IndexOf("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa) + (("UsagePage.ImpressionsByMediaSizeTable." + contatoriStampa).Length) + 1);
                                if (!stampa.StartsWith("Total") && stampa.Contains(".Units"))
                                {
                                    try
                                    {
                                        string largheStr = stampa.Substring(stampa.IndexOf(".Units") + (".Units").Length);
                                        largheStr = largheStr.Substring(largheStr.IndexOf(">") + 1);
                                        largheStr = largheStr.Substring(0, largheStr.IndexOf("<"));
                                        string mnStr = stampa.Substring(stampa.IndexOf(".Monochrome") + (".Monochrome").Length);
                                        mnStr = mnStr.Substring(mnStr.IndexOf(">") + 1);
                                        mnStr = mnStr.Substring(0, mnStr.IndexOf("<"));
                                        string clStr = stampa.Substring(stampa.IndexOf(".Color") + (".Color").Length);
                                        clStr = clStr.Substring(clStr.IndexOf(">") + 1);
                                        clStr = clStr.Substring(0, clStr.IndexOf("<"));
                                        string totalStr = stampa.Substring(stampa.IndexOf(".Total") + (".Total").Length);
                                        totalStr = totalStr.Substring(totalStr.IndexOf(">") + 1);
                                        totalStr = totalStr.Substring(0, totalStr.IndexOf("<"));
                                        _ = Double.TryParse(largheStr, NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                        _ = Double.TryParse(mnStr, NumberStyles.Number, new CultureInfo(1033), out double Mono);
                                        _ = Double.TryParse(clStr, NumberStyles.Number, new CultureInfo(1033), out double Color);
                                        _ = Double.TryParse(totalStr, NumberStyles.Number, new CultureInfo(1033), out double total);
                                        if (larghe >= 1.5)
                                        {
                                            LargeMonoPrint += Mono * larghe;
                                            LargeColorPrint += Color * larghe;
                                            largePrint += total * larghe;
                                        }
                                        else
                                        {
                                            normalMonoPrint += Mono * larghe;
                                            normalColorPrint += Color * larghe;
                                            normalPrint += total * larghe;
                                        }

                                        stampa = stampa.Substring(stampa.IndexOf(".Total") + (".Total").Length);
                                        contatoriPaginaPerPagina = true;
                                    }
                                    catch
                                    {
                                        contatoriPaginaPerPagina = false;
                                    }
                                }
                                else if (stampa.StartsWith("Total"))
                                {
                                    break;
                                }
                            }
                        }
                        // The six print fields are overwritten only when the fallback print pass
                        // left the flag true.
                        if (contatoriPaginaPerPagina)
                        {
                            auditinfo.PrintMonoLarge.value = (int)Math.Round(LargeMonoPrint, 0, MidpointRounding.AwayFromZero);
                            auditinfo.PrintMonoLarge.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.PrintColorLarge.value = (int)Math.Round(LargeColorPrint, 0, MidpointRounding.AwayFromZero);
                            auditinfo.PrintColorLarge.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.LargePrint.value = (int)Math.Round(largePrint, 0, MidpointRounding.AwayFromZero);
                            auditinfo.LargePrint.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.PrintMonoNormal.value = (int)Math.Round(normalMonoPrint, 0, MidpointRounding.AwayFromZero);
                            auditinfo.PrintMonoNormal.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.PrintColorNormal.value = (int)Math.Round(normalColorPrint, 0, MidpointRounding.AwayFromZero);
                            auditinfo.PrintColorNormal.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.NormalPrint.value = (int)Math.Round(normalPrint, 0, MidpointRounding.AwayFromZero);
                            auditinfo.NormalPrint.origin = Origin.SetHtmlOrigin(path);
                        }
                    }
                    // The copy fallback requires the flag to be true after the print fallback. If
                    // the copy title is absent, the copy fields are still written below with zero
                    // sums.
                    if (contatoriPaginaPerPagina)
                    {
                        if (html.Contains("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriCopia))
                        {
                            string copia = html.Substring(html.IndexOf("UsagePage.ImpressionsByMediaSizeTable.TableTitle." + contatoriCopia));
                            if (copia.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia))
                            {
                                while (copia.Contains("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia))
                                {
                                    copia = copia.Substring(copia.IndexOf("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia) + (("UsagePage.ImpressionsByMediaSizeTable." + contatoriCopia).Length) + 1);
                                    if (!copia.StartsWith("Total") && copia.Contains(".Units"))
                                    {
                                        try
                                        {
                                            string largheStr = copia.Substring(copia.IndexOf(".Units") + (".Units").Length);
                                            largheStr = largheStr.Substring(largheStr.IndexOf(">") + 1);
                                            largheStr = largheStr.Substring(0, largheStr.IndexOf("<"));
                                            string mnStr = copia.Substring(copia.IndexOf(".Monochrome") + (".Monochrome").Length);
                                            mnStr = mnStr.Substring(mnStr.IndexOf(">") + 1);
                                            mnStr = mnStr.Substring(0, mnStr.IndexOf("<"));
                                            string clStr = copia.Substring(copia.IndexOf(".Color") + (".Color").Length);
                                            clStr = clStr.Substring(clStr.IndexOf(">") + 1);
                                            clStr = clStr.Substring(0, clStr.IndexOf("<"));
                                            string totalStr = copia.Substring(copia.IndexOf(".Total") + (".Total").Length);
                                            totalStr = totalStr.Substring(totalStr.IndexOf(">") + 1);
                                            totalStr = totalStr.Substring(0, totalStr.IndexOf("<"));
                                            _ = Double.TryParse(largheStr, NumberStyles.Number, new CultureInfo(1033), out double larghe);
                                            _ = Double.TryParse(mnStr, NumberStyles.Number, new CultureInfo(1033), out double Mono);
                                            _ = Double.TryParse(clStr, NumberStyles.Number, new CultureInfo(1033), out double Color);
                                            _ = Double.TryParse(totalStr, NumberStyles.Number, new CultureInfo(1033), out double total);
                                            if (larghe >= 1.5)
                                            {
                                                LargeMonoCopy += Mono * larghe;
                                                LargeColorCopy += Color * larghe;
                                                largeCopy += total * larghe;
                                            }
                                            else
                                            {
                                                normalMonoCopy += Mono * larghe;
                                                normalColorCopy += Color * larghe;
                                                normalCopy += total * larghe;
                                            }
                                            copia = copia.Substring(copia.IndexOf(".Total") + (".Total").Length);
                                            contatoriPaginaPerPagina = true;
                                        }
                                        catch
                                        {
                                            contatoriPaginaPerPagina = false;
                                        }
                                    }
                                    else if (copia.StartsWith("Total"))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (contatoriPaginaPerPagina)
                        {
                            auditinfo.CopyMonoLarge.value = (int)Math.Round(LargeMonoCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyMonoLarge.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.CopyColorLarge.value = (int)Math.Round(LargeColorCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyColorLarge.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.LargeCopy.value = (int)Math.Round(largeCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.LargeCopy.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.CopyMonoNormal.value = (int)Math.Round(normalMonoCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyMonoNormal.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.CopyColorNormal.value = (int)Math.Round(normalColorCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.CopyColorNormal.origin = Origin.SetHtmlOrigin(path);
                            auditinfo.NormalCopy.value = (int)Math.Round(normalCopy, 0, MidpointRounding.AwayFromZero);
                            auditinfo.NormalCopy.origin = Origin.SetHtmlOrigin(path);
                        }
                    }
                }
                // Combined totals are computed only after a successful pass. Example for the
                // normal side: normal print mono 100, normal copy mono 40 and TotalFax 10 give
                // NormalMono 150. With normal print colour 50 and normal copy colour 10,
                // NormalColor is 60 and TotalNormal is 210.
                if (contatoriPaginaPerPagina)
                {
                    // Large mono and large colour each combine print and copy, and TotalLarge is
                    // then their sum, with no fax share.
                    auditinfo.LargeMono.value = auditinfo.PrintMonoLarge.value + auditinfo.CopyMonoLarge.value;
                    auditinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");
                    auditinfo.LargeColor.value = auditinfo.PrintColorLarge.value + auditinfo.CopyColorLarge.value;
                    auditinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");
                    auditinfo.TotalLarge.value = auditinfo.LargeMono.value + auditinfo.LargeColor.value;
                    auditinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                    // NormalMono alone also adds TotalFax, the keyed fax total read earlier on
                    // this page or left over from before the call.
                    auditinfo.NormalMono.value = auditinfo.PrintMonoNormal.value + auditinfo.CopyMonoNormal.value + auditinfo.TotalFax.value;
                    auditinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");
                    auditinfo.NormalColor.value = auditinfo.PrintColorNormal.value + auditinfo.CopyColorNormal.value;
                    auditinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    auditinfo.TotalNormal.value = auditinfo.NormalMono.value + auditinfo.NormalColor.value;
                    auditinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                }
                else
                {
                    // When both the text and markup passes failed, all twelve print and copy
                    // breakdown fields are replaced with new Info_Int instances. This includes any
                    // values the first model group may have written for a model matching both
                    // lists.
                    auditinfo.PrintMonoLarge = new Info_Int();
                    auditinfo.PrintColorLarge = new Info_Int();
                    auditinfo.LargePrint = new Info_Int();
                    auditinfo.PrintMonoNormal = new Info_Int();
                    auditinfo.PrintColorNormal = new Info_Int();
                    auditinfo.NormalPrint = new Info_Int();
                    auditinfo.CopyMonoLarge = new Info_Int();
                    auditinfo.CopyColorLarge = new Info_Int();
                    auditinfo.LargeCopy = new Info_Int();
                    auditinfo.CopyMonoNormal = new Info_Int();
                    auditinfo.CopyColorNormal = new Info_Int();
                    auditinfo.NormalCopy = new Info_Int();
                }
            }
        }
        // The end trace is not written on the early returns for an unknown page type or an empty
        // reply, nor when an exception leaves the method.
        if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{nameof(GetHtml)}] - [End]");
    }
}
