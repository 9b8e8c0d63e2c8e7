/*
 * Reads Canon supply levels and page counters into an AuditInfo. GetSupply picks one strategy by
 * model: TS9500 devices are scraped from the device's index.html, G7000 devices go to
 * RemoteUIWebsiteParser, PRO-4000S devices use keyword-matched supply items, and all others walk
 * the standard Printer MIB tables to pick a max-capacity/level OID pair per colour, which
 * GetSupplyLevelCanon then reads. CopyCanonMetersToCommonMeters copies Canon-specific counters
 * into the common meter fields and fetches further counters through GetCanonCount, which tries two
 * OID roots in turn. The partial class's withFullTrace, TTrace, ipIndex, logManufacturer and
 * jsonSupplyRoot members are shared by all these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Canon;
using Quaberel.DataCollectionIntelligence.Enums;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Canon
    {


        /// <summary>
        /// Reads one counter by appending canonCount to a root OID and asking api.GetOidNumber for
        /// it. A result of 0 counts as "not found", and the second root is tried. For example,
        /// canon1 "R" and canonCount "303" query "R.303"; on 0 it queries canon2 + ".303". The
        /// origin records whichever OID was queried last, so a fallback that also yields 0 still
        /// returns value 0 with canon2's origin.
        /// </summary>
        private Info_Int GetCanonCount(IApi api, string canon1, string canon2, string canonCount)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "GetCanonCount"));
            }

            int value = 0;
            Info_Int info_Int = new Info_Int();
            string oid = "";
            // With no primary root nothing is queried, and the caller gets a default Info_Int with
            // no origin set.
            if (canon1.Length == 0)
            {
                return info_Int;
            }

            oid = canon1 + "." + canonCount;
            value = api.GetOidNumber(oid);
            // The second root is consulted only when the first read gives exactly 0. If canon2 is
            // empty, the default Info_Int is returned rather than the 0 reading.
            if (value == 0)
            {
                if (canon2.Length == 0)
                {
                    return info_Int;
                }

                oid = canon2 + "." + canonCount;
                value = api.GetOidNumber(oid);
            }

            info_Int.value = value;
            info_Int.origin = Origin.SetSnmpOrigin(oid);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonCount", info_Int.value));
            }

            return info_Int;
        }

        /// <summary>
        /// Fetches /index.html, first over HTTP and then over HTTPS if the HTTP body is null or
        /// empty; 65001 is the UTF-8 code page. Each of the four colour markers is parsed
        /// independently. A colour that is found overwrites its value and gets an html origin, and
        /// colours not found keep whatever they held before. Returns true if at least one colour
        /// was set, which GetSupply uses to decide whether to skip the SNMP path.
        /// </summary>
        public bool GetSupplyLevelsForWebIndexAndReturnsIfHasFoundAnything(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelsForWebIndex", "Start"));
            }

            string text = "/index.html";
            bool result = false;
            string html = api.GetHTTPURI("", text, 65001);
            if (string.IsNullOrEmpty(html))
            {
                html = api.GetHTTPSURI("", text, 65001);
            }

            if (string.IsNullOrEmpty(html))
            {
                return false;
            }

            // The page uses two label spellings per colour family; the magenta and cyan markers
            // here are the InkMaz and InkCia forms.
            int num = ExtractColorSupplyLevelsForWebIndex(html, "InkArea InkMaz Lv");
            if (num > -1)
            {
                printerinfo.Magenta.value = num;
                printerinfo.Magenta.origin = Origin.SetHtmlOrigin("index.html");
                result = true;
            }

            num = ExtractColorSupplyLevelsForWebIndex(html, "InkArea InkBlk Lv");
            if (num > -1)
            {
                printerinfo.Black.value = num;
                printerinfo.Black.origin = Origin.SetHtmlOrigin("index.html");
                result = true;
            }

            num = ExtractColorSupplyLevelsForWebIndex(html, "InkArea InkYel Lv");
            if (num > -1)
            {
                printerinfo.Yellow.value = num;
                printerinfo.Yellow.origin = Origin.SetHtmlOrigin("index.html");
                result = true;
            }

            num = ExtractColorSupplyLevelsForWebIndex(html, "InkArea InkCia Lv");
            if (num > -1)
            {
                printerinfo.Cyan.value = num;
                printerinfo.Cyan.origin = Origin.SetHtmlOrigin("index.html");
                result = true;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelsForWebIndex", "End"));
            }

            return result;
        }

        /// <summary>
        /// Finds the last occurrence of the marker and parses exactly the three characters that
        /// follow it as an integer. For example, "...InkArea InkBlk Lv050..." gives "050", which is
        /// 50. Returns -1 when the marker is absent, fewer than three characters remain, or those
        /// characters are not a number, because Substring and int.Parse failures are swallowed.
        /// </summary>
        private int ExtractColorSupplyLevelsForWebIndex(string html, string colorBlock)
        {
            int result = -1;
            string oldValue = colorBlock;
            if (html.Contains(oldValue))
            {
                // LastIndexOf is used, so if the marker appears several times only the final
                // occurrence is read.
                int num = html.LastIndexOf(oldValue) + oldValue.Length;
                try
                {
                    result = int.Parse(html.Substring(num, 3));
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// The branches are ordered and each returns early. A TS9500 falls through to the generic
        /// SNMP path when the web page yields nothing. G7000 and PRO-4000S never reach the generic
        /// path. Only the generic path and the PRO-4000S path write jsonSupplyRoot.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            string[] oidEqualOrStartWith = new string[] { "TS9500" };
            // The && short-circuits, so the HTTP fetch is made only for TS9500 models.
            if (ModelMatcher.ModelStartsWith(printerinfo, oidEqualOrStartWith) && GetSupplyLevelsForWebIndexAndReturnsIfHasFoundAnything(api, printerinfo))
            {
                return;
            }

            if (ModelMatcher.ModelStartsWith(printerinfo, "G7000"))
            {
                // Two label spellings map to the same Info_Int for cyan and magenta, so whichever
                // label the device page uses fills the same printerinfo field.
                Dictionary<string, Info_Int> supplyLevelsMapDictionary = new Dictionary<string, Info_Int>
                {
                    {
                        "InkBlk",
                        printerinfo.Black
                    },
                    {
                        "InkCia",
                        printerinfo.Cyan
                    },
                    {
                        "InkCya",
                        printerinfo.Cyan
                    },
                    {
                        "InkMaz",
                        printerinfo.Magenta
                    },
                    {
                        "InkMag",
                        printerinfo.Magenta
                    },
                    {
                        "InkYel",
                        printerinfo.Yellow
                    }
                };
                // The G7000 path returns without running the SNMP reads or the JSON supply mapping
                // below.
                new RemoteUIWebsiteParser(TTrace, withFullTrace).GetSuppliesLevel(api, supplyLevelsMapDictionary);
                return;
            }

            SuppliesParser suppliesParser = new SuppliesParser(TTrace, api);
            SuppliesMapper suppliesMapper = new SuppliesMapper();
            string[] oidEqualOrContains = new string[] { "PRO-4000S" };
            if (ModelMatcher.ModelContains(printerinfo, oidEqualOrContains))
            {
                // The standard supply description (.6), max-capacity (.8) and level (.9) columns
                // are matched by keyword into SupplyItems.
                List<Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem> suppliesByKeywordMatching = suppliesParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9");
                List<Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem> list = new List<Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem>();
                // For each Colors enum value, keeps a single item: ordering descending by
                // CanonPlotterSupplyComparer and taking the first picks the item that comparer
                // ranks highest. Colours with no matching item are left out of the list.
                foreach (Quaberel.DataCollectionIntelligence.Enums.Colors color in Enum.GetValues(typeof(Quaberel.DataCollectionIntelligence.Enums.Colors)))
                {
                    Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem supplyItem = suppliesByKeywordMatching.Where((Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem s) => s.Color == color).OrderByDescending((Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem s) => s, new CanonPlotterSupplyComparer())
                        .FirstOrDefault();
                    if (supplyItem != null)
                    {
                        // Negative Remaining values are replaced before mapping. See
                        // HandleCanonSpecificCapacityRules.
                        supplyItem = HandleCanonSpecificCapacityRules(supplyItem);
                        list.Add(supplyItem);
                    }
                }

                // The same reduced list feeds both the printerinfo colour fields and the JSON
                // supply output.
                suppliesMapper.MapToPrinterInfo(list, printerinfo);
                suppliesMapper.MapToJsonSupply(list, jsonSupplyRoot);
                return;
            }

            // The flag becomes true once slot 1 falls back to the supply-description table, and
            // only then are slots 2–4 allowed to fall back too. text to text4 are description OIDs
            // for supply indexes 1–4, and text6 to text9 are colorant-value OIDs 1–4. text10 to
            // text13 will hold max-capacity OIDs for black, cyan, magenta and yellow. text17,
            // text14, text15 and text16 hold the matching level OIDs, and text18 to text21 hold
            // the names read for slots 1–4.
            bool flag = false;
            string text = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string text2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string text3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string text4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            // This is the supply index used for slot 4 on IPF models. It is moved to 5 or 6 below
            // when Matt or Pgbk entries are skipped.
            string text5 = "4";
            string str = "1.3.6.1.2.1.43.12.1.1.4.1.";
            // num walks colorant indexes on plotters, and num2 to num5 record the index that ended
            // up in slots 1–4.
            int num = 1;
            int num2 = 1;
            int num3 = 2;
            int num4 = 3;
            int num5 = 4;
            string text6 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string text7 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string text8 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string text9 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            string text10 = "";
            string text11 = "";
            string text12 = "";
            string text13 = "";
            string text14 = "";
            string text15 = "";
            string text16 = "";
            string text17 = "";
            string text18 = "";
            string text19 = "";
            string text20 = "";
            string text21 = "";
            bool flag2 = IsModelAPlotter(printerinfo);
            // IPF and TR models read names from the description table. If slot 4 starts with
            // "Matt" or contains "Pgbk", index 5 is read instead, and if that also starts with
            // "Matt", index 6 is read. text5 is consulted later only for models starting with IPF.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("IPF") || printerinfo.PrinterModel.value.ToUpper().StartsWith("TR"))
            {
                text18 = api.GetOid(text);
                text19 = api.GetOid(text2);
                text20 = api.GetOid(text3);
                text21 = api.GetOid(text4);
                if (text21.StartsWith("Matt") || text21.Contains("Pgbk"))
                {
                    text21 = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.5");
                    text5 = "5";
                }

                if (text21.StartsWith("Matt"))
                {
                    text21 = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.6");
                    text5 = "6";
                }
            }
            else if (flag2)
            {
                // Each plotter slot reads the next colorant index and skips at most one entry that
                // starts with "Matt", case-insensitively. For example, if index 1 is "MattBlk", 2
                // "Black", 3 "Cyan", 4 "Magenta" and 5 "Yellow", then num2 through num5 become 2,
                // 3, 4, 5. Two consecutive Matt entries leave the second one in the slot.
                num2 = num;
                text18 = api.GetOid(str + num.ToString());
                if (text18.ToUpper().StartsWith("Matt".ToUpper()))
                {
                    num++;
                    num2 = num;
                    text18 = api.GetOid(str + num.ToString());
                }

                num++;
                num3 = num;
                text19 = api.GetOid(str + num.ToString());
                if (text19.ToUpper().StartsWith("Matt".ToUpper()))
                {
                    num++;
                    num3 = num;
                    text19 = api.GetOid(str + num.ToString());
                }

                num++;
                num4 = num;
                text20 = api.GetOid(str + num.ToString());
                if (text20.ToUpper().StartsWith("Matt".ToUpper()))
                {
                    num++;
                    num4 = num;
                    text20 = api.GetOid(str + num.ToString());
                }

                num++;
                num5 = num;
                text21 = api.GetOid(str + num.ToString());
                if (text21.ToUpper().StartsWith("Matt".ToUpper()))
                {
                    num++;
                    num5 = num;
                    text21 = api.GetOid(str + num.ToString());
                }

                num++;
            }
            else
            {
                // Non-plotter models outside IPF/TR read colorant values 1–4 at fixed indexes.
                text18 = api.GetOid(text6);
                text19 = api.GetOid(text7);
                text20 = api.GetOid(text8);
                text21 = api.GetOid(text9);
            }

            // An empty slot 1 switches the whole read to the description table. If slot 1 had a
            // value, empty slots 2–4 stay empty.
            if (text18 == "")
            {
                text18 = api.GetOid(text);
                flag = true;
            }

            if (text19 == "" && flag)
            {
                text19 = api.GetOid(text2);
            }

            if (text20 == "" && flag)
            {
                text20 = api.GetOid(text3);
            }

            if (text21 == "" && flag)
            {
                text21 = api.GetOid(text4);
            }

            // Each slot name is tested against all four colour checks, and a match assigns that
            // slot's index to the colour's .8/.9 OIDs. Later slots overwrite earlier ones, so if
            // two slots match black, the higher slot wins. A name that passes several checks
            // assigns several colours. Plotters use the recorded index, and other models use the
            // slot number.
            if (SupplyPart.BlackCheck(text18))
            {
                if (flag2)
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1." + num2;
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1." + num2;
                }
                else
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            if (SupplyPart.CyanCheck(text18))
            {
                if (flag2)
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1." + num2;
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1." + num2;
                }
                else
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            if (SupplyPart.MagentaCheck(text18))
            {
                if (flag2)
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1." + num2;
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1." + num2;
                }
                else
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            if (SupplyPart.YellowCheck(text18))
            {
                if (flag2)
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1." + num2;
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1." + num2;
                }
                else
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // Slot 2 follows the same rules with num3 or the fixed index 2.
            if (SupplyPart.BlackCheck(text19))
            {
                if (flag2)
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1." + num3;
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1." + num3;
                }
                else
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
            }

            if (SupplyPart.CyanCheck(text19))
            {
                if (flag2)
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1." + num3;
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1." + num3;
                }
                else
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
            }

            if (SupplyPart.MagentaCheck(text19))
            {
                if (flag2)
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1." + num3;
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1." + num3;
                }
                else
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
            }

            if (SupplyPart.YellowCheck(text19))
            {
                if (flag2)
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1." + num3;
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1." + num3;
                }
                else
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
            }

            // Slot 3 follows the same rules with num4 or the fixed index 3.
            if (SupplyPart.BlackCheck(text20))
            {
                if (flag2)
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1." + num4;
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1." + num4;
                }
                else
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
            }

            if (SupplyPart.CyanCheck(text20))
            {
                if (flag2)
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1." + num4;
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1." + num4;
                }
                else
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
            }

            if (SupplyPart.MagentaCheck(text20))
            {
                if (flag2)
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1." + num4;
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1." + num4;
                }
                else
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
            }

            if (SupplyPart.YellowCheck(text20))
            {
                if (flag2)
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1." + num4;
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1." + num4;
                }
                else
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
            }

            // Slot 4 uses text5 (4, 5 or 6) for IPF models, then the plotter index num5, and
            // otherwise the fixed index 4.
            if (SupplyPart.BlackCheck(text21))
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("IPF"))
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1." + text5;
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1." + text5;
                }
                else if (flag2)
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1." + num5;
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1." + num5;
                }
                else
                {
                    text10 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    text17 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
            }

            if (SupplyPart.CyanCheck(text21))
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("IPF"))
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1." + text5;
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1." + text5;
                }
                else if (flag2)
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1." + num5;
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1." + num5;
                }
                else
                {
                    text11 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    text14 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
            }

            if (SupplyPart.MagentaCheck(text21))
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("IPF"))
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1." + text5;
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1." + text5;
                }
                else if (flag2)
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1." + num5;
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1." + num5;
                }
                else
                {
                    text12 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    text15 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
            }

            if (SupplyPart.YellowCheck(text21))
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("IPF"))
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1." + text5;
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1." + text5;
                }
                else if (flag2)
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1." + num5;
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1." + num5;
                }
                else
                {
                    text13 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    text16 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
            }

            // For mono devices whose slot 1 name mentions toner but matched no black check, index
            // 1 is assumed to be black.
            if (text10 == "" && text17 == "" && text18.ToUpper().Contains("TONER"))
            {
                text10 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                text17 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            // C1028 models ignore everything detected above and use a fixed order: black 1, yellow
            // 2, magenta 3, cyan 4.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("C1028"))
            {
                text10 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                text17 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                text13 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                text16 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                text12 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                text15 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                text11 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                text14 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            // For these iR models the black max-capacity OID is cleared, and only the level at
            // index 1 is passed to GetSupplyLevelCanon.
            if (printerinfo.PrinterModel.value.ToUpper().Contains("IR2520") || printerinfo.PrinterModel.value.ToUpper().Contains("IR2525") || printerinfo.PrinterModel.value.ToUpper().Contains("IR2545"))
            {
                text10 = "";
                text17 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            // Black is always read. Its origin is recorded as "level/max" only when the result is
            // non-negative, so a negative result keeps the previous origin.
            printerinfo.Black.value = GetSupplyLevelCanon(api, text10, text17, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(text17 + "/" + text10);
            }

            // Colour supplies are read only when ColorSupport is exactly "Yes". Otherwise cyan,
            // magenta and yellow are left untouched.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelCanon(api, text11, text14, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(text14 + "/" + text11);
                }

                printerinfo.Magenta.value = GetSupplyLevelCanon(api, text12, text15, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(text15 + "/" + text12);
                }

                printerinfo.Yellow.value = GetSupplyLevelCanon(api, text13, text16, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(text16 + "/" + text13);
                }
            }

            // This is a separate pass that feeds only the JSON supply output, not printerinfo. The
            // regex patterns capture, after a space or at the start, one letter, a hyphen, two or
            // three letters, a space and two digits; or two or three letters, a hyphen and two
            // digits; or one to three letters followed by two or three digits.
            List<Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem> supplies = suppliesParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9", new string[] { "Canon Toner" }, new string[] { "Canon Toner" }, new string[] { "Canon Toner" }, new string[] { "Canon Toner" }, new string[] { "Matte" }, null, null, new string[] { "(?: |^)([a-zA-Z]{1}[\\-]{1}[a-zA-Z]{2,3}\\s{1}\\d{2})", "(?: |^)([a-zA-Z]{2,3}[\\-]{1}\\d{2})", "(?: |^)([a-zA-Z]{1,3}\\d{2,3})" });
            suppliesMapper.MapToJsonSupply(supplies, jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "ENd"));
            }
        }

        /// <summary>
        /// Replaces any negative Remaining with 5 and leaves zero or positive values unchanged. It
        /// mutates the given item and returns that same instance.
        /// </summary>
        private Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem HandleCanonSpecificCapacityRules(Quaberel.DataCollectionIntelligence.Models.PrinterItems.SupplyItem supply)
        {
            if (supply.Remaining < 0)
            {
                supply.Remaining = 5;
            }

            return supply;
        }

        /// <summary>
        /// Runs only for models starting with one of the four listed prefixes. The
        /// Canon1xx–Canon7xx fields must already be populated before this call, because their
        /// values are copied as-is. The other counters are read live through GetCanonCount from
        /// rootMeter1, falling back to rootMeter2.
        /// </summary>
        private void CopyCanonMetersToCommonMeters(IApi api, AuditInfo printerinfo, string rootMeter1, string rootMeter2)
        {
            string[] oidEqualOrStartWith = new string[4] { "iR25", "iR-ADV 400", "iR-ADV C250", "iR-ADV C2220" };
            if (!ModelMatcher.ModelStartsWith(printerinfo, oidEqualOrStartWith))
            {
                return;
            }

            // These assignments copy values into the existing Info_Int objects and mark them as
            // calculated from the named Canon field.
            printerinfo.EngineCount.value = printerinfo.Canon101.value;
            printerinfo.EngineCount.origin = Origin.SetCalcOrigin("Canon101");
            printerinfo.TotalLarge.value = printerinfo.Canon103.value;
            printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("Canon103");
            printerinfo.TotalNormal.value = printerinfo.Canon104.value;
            printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("Canon104");
            printerinfo.LargeMono.value = printerinfo.Canon112.value;
            printerinfo.LargeMono.origin = Origin.SetCalcOrigin("Canon112");
            printerinfo.NormalMono.value = printerinfo.Canon113.value;
            printerinfo.NormalMono.origin = Origin.SetCalcOrigin("Canon113");
            printerinfo.TotalDuplex.value = printerinfo.Canon114.value;
            printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin("Canon114");
            printerinfo.LargeColor.value = printerinfo.Canon122.value;
            printerinfo.LargeColor.origin = Origin.SetCalcOrigin("Canon122");
            printerinfo.NormalColor.value = printerinfo.Canon123.value;
            printerinfo.NormalColor.origin = Origin.SetCalcOrigin("Canon123");
            printerinfo.TotalCopy.value = printerinfo.Canon201.value;
            printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("Canon201");
            // Unlike the copies above, GetCanonCount replaces the whole Info_Int object. For
            // example, rootMeter1 "R" reads "R.222", and empty roots leave a default Info_Int.
            printerinfo.TotalCopyMono = GetCanonCount(api, rootMeter1, rootMeter2, "222");
            printerinfo.CopyColorLarge = GetCanonCount(api, rootMeter1, rootMeter2, "229");
            printerinfo.CopyColorNormal = GetCanonCount(api, rootMeter1, rootMeter2, "201");
            printerinfo.TotalPrint.value = printerinfo.Canon301.value;
            printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("Canon301");
            // The print size and colour counters are fetched live rather than copied, using
            // suffixes 303, 304, 321 and 322.
            printerinfo.LargePrint = GetCanonCount(api, rootMeter1, rootMeter2, "303");
            printerinfo.NormalPrint = GetCanonCount(api, rootMeter1, rootMeter2, "304");
            printerinfo.PrintColorLarge = GetCanonCount(api, rootMeter1, rootMeter2, "321");
            printerinfo.PrintColorNormal = GetCanonCount(api, rootMeter1, rootMeter2, "322");
            // Scan and fax totals come from the stored Canon501 and Canon701 values.
            printerinfo.TotalScan.value = printerinfo.Canon501.value;
            printerinfo.TotalScan.origin = Origin.SetCalcOrigin("Canon501");
            printerinfo.TotalFax.value = printerinfo.Canon701.value;
            printerinfo.TotalFax.origin = Origin.SetCalcOrigin("Canon701");
        }
    }
}
