/*
 * Reads a Samsung printer's toner levels over SNMP from the standard Printer MIB tables and stores
 * them on the audit record. GetSupply reads up to four supply description strings. It assigns each
 * colour to the first of the four slots whose description matches that colour. It then calls
 * GetSupplyLevelSamsung for black, and for cyan, magenta and yellow only on colour devices.
 * GetSupplyLevelSamsung turns each slot's current and maximum readings into a percentage and uses
 * the class fields snmpStatus, jsonSupplyRoot and the tracing flags. Afterwards a keyword-matching
 * parser walks the full supply table and maps its items into the same jsonSupplyRoot.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Collections.Generic;



namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Samsung
    {


        /// <summary>
        /// Fills printerinfo.Black and, for colour devices, Cyan, Magenta and Yellow, each with a
        /// percentage and an origin. It also adds the parsed supply list to jsonSupplyRoot.
        /// printerinfo.PrinterModel.value must be non-null, because it is uppercased before any
        /// SNMP read.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            // Start and end markers are written only when full tracing is on, tagged with the
            // device index and manufacturer label.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            // Max capacity (column 8) and current level (column 9) of supply rows 1 to 4. The
            // colour in each name is only the row number: row 1 is "Black", row 4 is "Yellow". The
            // real colour of a row is decided later from its description.
            string oidSuppliesMaxLevelBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
            string oidSuppliesMaxLevelCyan = "1.3.6.1.2.1.43.11.1.1.8.1.2";
            string oidSuppliesMaxLevelMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.3";
            string oidSuppliesMaxLevelYellow = "1.3.6.1.2.1.43.11.1.1.8.1.4";
            string oidSuppliesCurrentLevelBlack = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            string oidSuppliesCurrentLevelCyan = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            string oidSuppliesCurrentLevelMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            string oidSuppliesCurrentLevelYellow = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            // An empty string means no row has been assigned to that colour yet. The matching
            // passes below test for "" to keep the first assignment.
            string oidSuppliesMaxBlack = "";
            string oidSuppliesMaxCyan = "";
            string oidSuppliesMaxMagenta = "";
            string oidSuppliesMaxYellow = "";
            string oidSuppliesCurBlack = "";
            string oidSuppliesCurCyan = "";
            string oidSuppliesCurMagenta = "";
            string oidSuppliesCurYellow = "";

            // Descriptive text for supply rows 1 to 4. Depending on the model branch, it is read
            // from the supplies description column (43.11.1.1.6) or the colorant value column
            // (43.12.1.1.4).
            string oidFirstCartridge = "";
            string oidSecondCartridge = "";
            string oidThirdCartridge = "";
            string oidFourthCartridge = "";

            //Define cartridges or toners
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLP".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("CLX-6220".ToUpper()))
            {
                // For models starting with CLP or CLX-6220 (compared case-insensitively), the
                // supplies description is read first. The colorant value is read only for a slot
                // whose description comes back empty.
                oidFourthCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.4");
                oidThirdCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.3");
                oidSecondCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.2");
                oidFirstCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.1");

                if (oidFourthCartridge == "")
                {
                    oidFourthCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.4");
                }
                if (oidThirdCartridge == "")
                {
                    oidThirdCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.3");
                }
                if (oidSecondCartridge == "")
                {
                    oidSecondCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.2");
                }
                if (oidFirstCartridge == "")
                {
                    oidFirstCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.1");
                }                
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M4080".ToUpper()))
            {
                // M4080 models use only the supplies description column, with no fallback. A slot
                // with an empty description stays empty and matches no colour.
                oidFirstCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.1");
                oidSecondCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.2");
                oidThirdCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.3");
                oidFourthCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.4");
            }
            else
            {
                // All other models reverse the CLP order: colorant value first, with the supplies
                // description as the fallback for an empty slot.
                oidFourthCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.4");
                oidThirdCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.3");
                oidSecondCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.2");
                oidFirstCartridge = api.GetOid("1.3.6.1.2.1.43.12.1.1.4.1.1");
                if (oidFourthCartridge == "")
                {
                    oidFourthCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.4");
                }
                if (oidThirdCartridge == "")
                {
                    oidThirdCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.3");
                }
                if (oidSecondCartridge == "")
                {
                    oidSecondCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.2");
                }
                if (oidFirstCartridge == "")
                {
                    oidFirstCartridge = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1.1");
                }
            }

            // Row 1 is tested against every colour without a guard. Whichever colour checks
            // SupplyPart reports true for row 1 get the row 1 max and current OIDs.
            if (SupplyPart.BlackCheck(oidFirstCartridge))
            {
                oidSuppliesMaxBlack = oidSuppliesMaxLevelBlack;
                oidSuppliesCurBlack = oidSuppliesCurrentLevelBlack;
            }
            if (SupplyPart.CyanCheck(oidFirstCartridge))
            {
                oidSuppliesMaxCyan = oidSuppliesMaxLevelBlack;
                oidSuppliesCurCyan = oidSuppliesCurrentLevelBlack;
            }
            if (SupplyPart.MagentaCheck(oidFirstCartridge))
            {
                oidSuppliesMaxMagenta = oidSuppliesMaxLevelBlack;
                oidSuppliesCurMagenta = oidSuppliesCurrentLevelBlack;
            }
            if (SupplyPart.YellowCheck(oidFirstCartridge))
            {
                oidSuppliesMaxYellow = oidSuppliesMaxLevelBlack;
                oidSuppliesCurYellow = oidSuppliesCurrentLevelBlack;
            }


            // For rows 2 to 4, a colour is assigned only if it is still empty. The lowest-numbered
            // matching row therefore wins. Example: if row 1 matches black and row 3 matches cyan,
            // cyan gets the row 3 OIDs, and a later row 4 cyan match is ignored.
            if (SupplyPart.BlackCheck(oidSecondCartridge) && oidSuppliesMaxBlack == "")
            {
                oidSuppliesMaxBlack = oidSuppliesMaxLevelCyan;
                oidSuppliesCurBlack = oidSuppliesCurrentLevelCyan;
            }
            if (SupplyPart.CyanCheck(oidSecondCartridge) && oidSuppliesMaxCyan == "")
            {
                oidSuppliesMaxCyan = oidSuppliesMaxLevelCyan;
                oidSuppliesCurCyan = oidSuppliesCurrentLevelCyan;
            }
            if (SupplyPart.MagentaCheck(oidSecondCartridge) && oidSuppliesMaxMagenta == "")
            {
                oidSuppliesMaxMagenta = oidSuppliesMaxLevelCyan;
                oidSuppliesCurMagenta = oidSuppliesCurrentLevelCyan;
            }
            if (SupplyPart.YellowCheck(oidSecondCartridge) && oidSuppliesMaxYellow == "")
            {
                oidSuppliesMaxYellow = oidSuppliesMaxLevelCyan;
                oidSuppliesCurYellow = oidSuppliesCurrentLevelCyan;
            }


            // Third pass: row 3 fills any colour still unassigned after rows 1 and 2.
            if (SupplyPart.BlackCheck(oidThirdCartridge) && oidSuppliesMaxBlack == "")
            {
                oidSuppliesMaxBlack = oidSuppliesMaxLevelMagenta;
                oidSuppliesCurBlack = oidSuppliesCurrentLevelMagenta;
            }
            if (SupplyPart.CyanCheck(oidThirdCartridge) && oidSuppliesMaxCyan == "")
            {
                oidSuppliesMaxCyan = oidSuppliesMaxLevelMagenta;
                oidSuppliesCurCyan = oidSuppliesCurrentLevelMagenta;
            }
            if (SupplyPart.MagentaCheck(oidThirdCartridge) && oidSuppliesMaxMagenta == "")
            {
                oidSuppliesMaxMagenta = oidSuppliesMaxLevelMagenta;
                oidSuppliesCurMagenta = oidSuppliesCurrentLevelMagenta;
            }
            if (SupplyPart.YellowCheck(oidThirdCartridge) && oidSuppliesMaxYellow == "")
            {
                oidSuppliesMaxYellow = oidSuppliesMaxLevelMagenta;
                oidSuppliesCurYellow = oidSuppliesCurrentLevelMagenta;
            }

            // Last pass: row 4 fills any colour still unassigned after rows 1 to 3.
            if (SupplyPart.BlackCheck(oidFourthCartridge) && oidSuppliesMaxBlack == "")
            {
                oidSuppliesMaxBlack = oidSuppliesMaxLevelYellow;
                oidSuppliesCurBlack = oidSuppliesCurrentLevelYellow;
            }
            if (SupplyPart.CyanCheck(oidFourthCartridge) && oidSuppliesMaxCyan == "")
            {
                oidSuppliesMaxCyan = oidSuppliesMaxLevelYellow;
                oidSuppliesCurCyan = oidSuppliesCurrentLevelYellow;
            }
            if (SupplyPart.MagentaCheck(oidFourthCartridge) && oidSuppliesMaxMagenta == "")
            {
                oidSuppliesMaxMagenta = oidSuppliesMaxLevelYellow;
                oidSuppliesCurMagenta = oidSuppliesCurrentLevelYellow;
            }
            if (SupplyPart.YellowCheck(oidFourthCartridge) && oidSuppliesMaxYellow == "")
            {
                oidSuppliesMaxYellow = oidSuppliesMaxLevelYellow;
                oidSuppliesCurYellow = oidSuppliesCurrentLevelYellow;
            }

            // Fallback for black. If no row matched black but the row 1 text contains "TONER" in
            // any letter case, row 1 is used as the black supply.
            if (oidSuppliesMaxBlack == "" && oidSuppliesCurBlack == "" && oidFirstCartridge.ToUpper().Contains("TONER"))
            {
                oidSuppliesMaxBlack = oidSuppliesMaxLevelBlack;
                oidSuppliesCurBlack = oidSuppliesCurrentLevelBlack;
            }

            // If black was never assigned, empty OID strings are passed on. The stored value is
            // whatever GetSupplyLevelSamsung returns for them.
            printerinfo.Black.value = GetSupplyLevelSamsung(api, oidSuppliesMaxBlack, oidSuppliesCurBlack, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            // The origin is recorded only for a non-negative level, as the pair
            // "currentOid/maxOid".
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(new[] { oidSuppliesCurBlack + "/" + oidSuppliesMaxBlack });
            }
            // Colour levels are read only when ColorSupport is exactly "Yes", compared
            // case-sensitively. Otherwise the Cyan, Magenta and Yellow values are left as they
            // were.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelSamsung(api, oidSuppliesMaxCyan, oidSuppliesCurCyan, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new[] { oidSuppliesCurCyan + "/" + oidSuppliesMaxCyan });
                }

                printerinfo.Magenta.value = GetSupplyLevelSamsung(api, oidSuppliesMaxMagenta, oidSuppliesCurMagenta, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new[] { oidSuppliesCurMagenta + "/" + oidSuppliesMaxMagenta });
                }

                printerinfo.Yellow.value = GetSupplyLevelSamsung(api, oidSuppliesMaxYellow, oidSuppliesCurYellow, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new[] { oidSuppliesCurYellow + "/" + oidSuppliesMaxYellow });
                }
            }

            // Separate from the per-colour mapping above: the parser matches supply items by
            // keyword across the description (6), max (8) and level (9) columns. The mapper then
            // adds them to jsonSupplyRoot.
            SuppliesParser suplParser = new SuppliesParser(TTrace, api);

            List<SupplyItem> supSuppliesList = suplParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9", null, null, null, null, null, null, null, null);
            SuppliesMapper suplMapper = new SuppliesMapper();
            suplMapper.MapToJsonSupply(supSuppliesList, jsonSupplyRoot);


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }

        /// <summary>
        /// Returns 100 * current / max as an integer percentage, or defaultValue when the device
        /// does not respond, max is not positive, or the result or current reading is negative.
        /// When max exceeds 100, it also records the raw max, current and percentage for the named
        /// colour in jsonSupplyRoot. The shared snmpStatus field holds the status of the last read
        /// when it returns.
        /// </summary>
        private int GetSupplyLevelSamsung(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSamsung", "Start"));
            }


            // Resets the shared status field before the first read. supplyLevel starts at
            // defaultValue so that every early return yields the default.
            snmpStatus = SnmpStatus.None;
            int supplyLevel = defaultValue;
            int supplyMax = 0;
            int supplyCur = 0;

            supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            // A read that gives back exactly defaultValue is tried once more. A genuine reading
            // equal to defaultValue therefore always costs two requests.
            if (supplyMax == defaultValue)
            {
                supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Only the status of the second max read is checked here. NotResponding ends the
            // method with defaultValue.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSamsung", "End 1"));
                }

                return supplyLevel;
            }
            // A max of zero or less skips the current-level read entirely and yields defaultValue.
            // This also avoids dividing by zero below.
            if (supplyMax > 0)
            {
                // The current level gets the same one-retry rule and NotResponding check as the
                // max.
                supplyCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (supplyCur == defaultValue)
                {
                    supplyCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSamsung", "End 2"));
                    }

                    return supplyLevel;
                }
                // Integer division truncates. Example: current 3499 and max 7000 give 349900 /
                // 7000 = 49. A current above max gives more than 100, for example 150 of 100 gives
                // 150.
                supplyLevel = 100 * supplyCur / supplyMax;
                // A negative current reading yields defaultValue, even though the division result
                // would also be negative.
                if (supplyLevel < 0 || supplyCur < 0)
                {
                    supplyLevel = defaultValue;
                }
                else
                {
                    // Raw values go into jsonSupplyRoot only when max is over 100. Example: max
                    // 7000 and current 3500 store "7000", "3500", "50". With max 100, nothing is
                    // stored for that colour here.
                    if (supplyMax > 100)
                    {
                        if (tonerType == "black")
                        {
                            this.jsonSupplyRoot.SetBlackTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            this.jsonSupplyRoot.SetCyanTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            this.jsonSupplyRoot.SetMagentaTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            this.jsonSupplyRoot.SetYellowTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                        }
                    }
                }

                // A result of exactly 100 triggers one full re-read of max and current, and the
                // recomputed value replaces the first one. In this second round, NotResponding is
                // not checked and only the readings themselves are used.
                if (supplyLevel == 100)
                {
                    supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (supplyMax == defaultValue)
                    {
                        supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (supplyMax > 0)
                    {
                        supplyCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (supplyCur == defaultValue)
                        {
                            supplyCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        // Recomputed the same way as the first pass. The second value is returned
                        // even if it is no longer 100.
                        supplyLevel = 100 * supplyCur / supplyMax;
                        if (supplyLevel < 0 || supplyCur < 0)
                        {
                            supplyLevel = defaultValue;
                        }
                        else
                        {
                            // The raw values are stored again under the same rule, using the
                            // second readings.
                            if (supplyMax > 100)
                            {
                                if (tonerType == "black")
                                {
                                    this.jsonSupplyRoot.SetBlackTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    this.jsonSupplyRoot.SetCyanTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    this.jsonSupplyRoot.SetMagentaTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    this.jsonSupplyRoot.SetYellowTonelLevel(supplyMax.ToString(), supplyCur.ToString(), supplyLevel.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        // A re-read max of zero or less discards the earlier 100 and yields
                        // defaultValue.
                        supplyLevel = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when the first max reading is zero or less.
                supplyLevel = defaultValue;
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelSamsung", "End"));
            }

            // Holds the percentage or defaultValue. GetSupply uses its sign to decide whether to
            // set an origin.
            return supplyLevel;
        }
    }
    
}
