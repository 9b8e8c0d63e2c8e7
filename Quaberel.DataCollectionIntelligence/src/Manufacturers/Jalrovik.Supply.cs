/*
 * Reads toner levels for one printer over SNMP and picks its device type flags by model. GetSupply
 * reads the supply names of rows 1 to 4 and matches each name to a colour, which gives a max and
 * current OID pair per colour. GetSupplyLevelJalrovik turns each pair into a percentage for the
 * AuditInfo colour fields, and stores raw counters in the shared jsonSupplyRoot when max exceeds
 * 100. A PrintMib parse then maps its supplies into the same jsonSupplyRoot.
 * DefineDeviceParameters makes at most one DefinePrinter call, chosen from model prefixes and
 * substrings.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.PrintMib.Enums;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Jalrovik
    {

        /// <summary>
        /// Fills printerinfo.Black, and also Cyan, Magenta and Yellow when ColorSupport is "Yes",
        /// with percentages and their OID origin, then merges the PrintMib supply list into
        /// jsonSupplyRoot. The name lookups must finish before any level is read, because they
        /// decide which row index each colour's max and current OIDs use.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            // Start and End trace lines bracket the method only when withFullTrace is set; they
            // carry ipIndex and logManufacturer.
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));

            // Set only when the black name from the primary lookup is empty; it then lets the
            // colour rows fall back to the second name column too. With black present, an empty
            // cyan, magenta or yellow name stays empty.
            bool coOids = false;

            // Fallback name rows 1 to 4, read only after the primary lookup gave an empty string;
            // despite Max in their names they yield supply names, not capacities.
            string cOidBlackMax = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string cOidBlackMaxC = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string cOidBlackMaxM = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string cOidBlackMaxY = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            // Primary name rows 1 to 4, read first.
            string cOidBlackCur = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string cOidBlackCurC = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string cOidBlackCurM = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string cOidBlackCurY = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            // Max and current OIDs chosen per colour. They stay empty when no row name matches
            // that colour, and the empty pair is still passed to GetSupplyLevelJalrovik.
            string cOidBlackMaxT = "";
            string cOidCyanMaxT = "";
            string cOidMagentaMaxT = "";
            string cOidYellowMaxT = "";

            string cOidBlackCurT = "";
            string cOidCyanCurT = "";
            string cOidMagentaCurT = "";
            string cOidYellowCurT = "";

            // For ECOSYS P4060 models the black name comes from the fallback row 1 OID instead,
            // and the three colour OIDs are cleared, so the primary lookup reads no colour row
            // names for this model.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS P4060".ToUpper()))
            {
                cOidBlackCur = "1.3.6.1.2.1.43.11.1.1.6.1.1";
                cOidBlackCurC = "";
                cOidBlackCurM = "";
                cOidBlackCurY = "";
            }

            // The vOid...Max variables hold supply names, not numbers; the colour checks below
            // test these strings, and an empty string triggers the fallback.
            string vOidBlackMax = api.GetOid(cOidBlackCur);
            string vOidCyanMax = api.GetOid(cOidBlackCurC);
            string vOidMagentaMax = api.GetOid(cOidBlackCurM);
            string vOidYellowMax = api.GetOid(cOidBlackCurY);

            // Example: black "" and cyan "" means both are re-read from the fallback rows; a
            // non-empty black name with cyan "" leaves cyan empty, so row 2 cannot match any
            // colour.
            if (vOidBlackMax == "")
            {
                vOidBlackMax = api.GetOid(cOidBlackMax);
                coOids = true;
            }
            if (vOidCyanMax == "")
            {
                if (coOids)
                    vOidCyanMax = api.GetOid(cOidBlackMaxC);
            }
            if (vOidMagentaMax == "")
            {
                if (coOids)
                    vOidMagentaMax = api.GetOid(cOidBlackMaxM);
            }
            if (vOidYellowMax == "")
            {
                if (coOids)
                    vOidYellowMax = api.GetOid(cOidBlackMaxY);
            }

            //Black
            if (SupplyPart.BlackCheck(vOidBlackMax) || (printerinfo.PrinterManufacturer.value == "Jalrovik" && (vOidBlackMax.ToUpper().Contains("TK-") || vOidBlackMax.ToUpper().Contains("KTN"))) || (printerinfo.PrinterManufacturer.value == "Triumph Adler" && (vOidBlackMax.ToUpper().Contains("T-") || vOidBlackMax.ToUpper().Contains("TK-") || vOidBlackMax.ToUpper().Contains("KTN"))))
            {
                // Row 1 is taken as black when the check passes, or when the name carries a
                // Jalrovik or Triumph Adler toner part prefix. The prefixes are needed because
                // those names may not contain a colour word.
                cOidBlackMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cOidBlackCurT = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            //Cian
            if (SupplyPart.CyanCheck(vOidBlackMax))
            {
                // Row 1's name is tested against each of the four colours in turn; only the black
                // test above also accepts manufacturer part prefixes.
                cOidCyanMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cOidCyanCurT = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            //Magenta
            if (SupplyPart.MagentaCheck(vOidBlackMax))
            {
                cOidMagentaMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cOidMagentaCurT = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            //Yellow
            if (SupplyPart.YellowCheck(vOidBlackMax))
            {
                cOidYellowMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cOidYellowCurT = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            //Black
            if (SupplyPart.BlackCheck(vOidCyanMax))
            {
                // Every check runs as an independent if, so a row 2 match overwrites a row 1 match
                // for the same colour, and rows 3 and 4 overwrite in turn. Example: if rows 1 and
                // 3 both pass the cyan check, cyan ends up on the .1.3 OIDs.
                cOidBlackMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cOidBlackCurT = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            //Cian
            if (SupplyPart.CyanCheck(vOidCyanMax))
            {
                cOidCyanMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cOidCyanCurT = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            //Magenta
            if (SupplyPart.MagentaCheck(vOidCyanMax))
            {
                cOidMagentaMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cOidMagentaCurT = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            //Yellow
            if (SupplyPart.YellowCheck(vOidCyanMax))
            {
                cOidYellowMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cOidYellowCurT = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            //Black
            if (SupplyPart.BlackCheck(vOidMagentaMax))
            {
                cOidBlackMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cOidBlackCurT = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            //Cian
            if (SupplyPart.CyanCheck(vOidMagentaMax))
            {
                cOidCyanMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cOidCyanCurT = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            //Magenta
            if (SupplyPart.MagentaCheck(vOidMagentaMax))
            {
                cOidMagentaMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cOidMagentaCurT = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            //Yellow
            if (SupplyPart.YellowCheck(vOidMagentaMax))
            {
                cOidYellowMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cOidYellowCurT = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            //Black
            if (SupplyPart.BlackCheck(vOidYellowMax))
            {
                cOidBlackMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cOidBlackCurT = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            //Cian
            if (SupplyPart.CyanCheck(vOidYellowMax))
            {
                cOidCyanMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cOidCyanCurT = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            //Magenta
            if (SupplyPart.MagentaCheck(vOidYellowMax))
            {
                cOidMagentaMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cOidMagentaCurT = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            //Yellow
            if (SupplyPart.YellowCheck(vOidYellowMax))
            {
                cOidYellowMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cOidYellowCurT = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            // Runs only if no row was accepted as black. A row 1 name containing TONER, C-KIT,
            // T-KIT or T-LP3135 in any case, or equal to TK-6330S after upper-casing, makes row 1
            // the black supply; rows 2 to 4 are not consulted here.
            if (cOidBlackMaxT == "" && cOidBlackCurT == "")
            {
                if (vOidBlackMax.ToUpper().Contains("TONER") || vOidBlackMax.ToUpper().Contains("C-KIT") || vOidBlackMax.ToUpper().Contains("T-KIT") || vOidBlackMax.ToUpper().Contains("T-LP3135") || vOidBlackMax.ToUpper() == "TK-6330S")
                {
                    cOidBlackMaxT = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    cOidBlackCurT = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            // Passed as hasSpecificZeroPercentTonerValue, so only models containing 4053ci can get
            // the 0% result from a -2 reading.
            bool IsCiModel = ModelMatcher.ModelContains(printerinfo, "4053ci");
            // Black is read on every model, whether or not it supports colour.
            printerinfo.Black.value = GetSupplyLevelJalrovik(api, cOidBlackMaxT, cOidBlackCurT, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black", IsCiModel);
            // The origin is set only for a non-negative level and records the current OID before
            // the max OID, joined by a slash; a negative result leaves the origin unchanged.
            if (printerinfo.Black.value >= 0) printerinfo.Black.origin = Origin.SetSnmpOrigin(new[] { cOidBlackCurT + "/" + cOidBlackMaxT });
            // Colour levels are computed only when ColorSupport is exactly "Yes"; otherwise Cyan,
            // Magenta and Yellow are left untouched.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelJalrovik(api, cOidCyanMaxT, cOidCyanCurT, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan", IsCiModel);
                if (printerinfo.Cyan.value >= 0) printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new[] { cOidCyanCurT + "/" + cOidCyanMaxT });
                printerinfo.Magenta.value = GetSupplyLevelJalrovik(api, cOidMagentaMaxT, cOidMagentaCurT, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta", IsCiModel);
                if (printerinfo.Magenta.value >= 0) printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new[] { cOidMagentaCurT + "/" + cOidMagentaMaxT });
                printerinfo.Yellow.value = GetSupplyLevelJalrovik(api, cOidYellowMaxT, cOidYellowCurT, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow", IsCiModel);
                if (printerinfo.Yellow.value >= 0) printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new[] { cOidYellowCurT + "/" + cOidYellowMaxT });
            }


            // A separate pass through the PrintMib parser. The pattern ^(.*)$ matches any
            // single-line string; the mapper adds its result to jsonSupplyRoot, which the level
            // reads above may already have written raw counters into.
            var supplier = new SuppliesParser(TTrace, api);
            var supplies = supplier.GetSuppliesByColorNamesFromPrintMibOIDs(printerinfo, new[] { "^(.*)$" });
            // A null result skips the mapping, leaving jsonSupplyRoot with only what the level
            // reads wrote.
            if (supplies != null)
            {
                SuppliesMapper mapper = new SuppliesMapper();
                mapper.MapToJsonSupply(supplies, jsonSupplyRoot);
            }


            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));

            return;
        }

        /// <summary>
        /// Returns one supply's level as 100 * current / max, or defaultValue when a read does not
        /// respond, max is not positive or current is negative. When max exceeds 100 it also writes
        /// max, current and percentage as strings into jsonSupplyRoot under the colour named by
        /// tonerType; any value other than the four lower-case names writes nothing. The flag
        /// enables a 0% result for a -2 reading.
        /// </summary>
        private int GetSupplyLevelJalrovik(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType, bool hasSpecificZeroPercentTonerValue)
        {
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelJalrovik", "Start"));

            // snmpStatus is a class field; each GetOidNumber call overwrites it through out, so
            // every status check below sees only the latest read.
            snmpStatus = SnmpStatus.None;
            int tmpTonerResult = defaultValue;

            int maxValue = 0;
            int curValue = 0;

            snmpStatus = SnmpStatus.None;
            // A reading equal to defaultValue counts as a miss and is read once more; a device
            // that really reports that value is also read twice, and the second reading stands.
            maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (maxValue == defaultValue)
                maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            // The status checked comes from the last of the two reads.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelJalrovik", "End 1"));
                return tmpTonerResult;
            }
            if (maxValue > 0)
            {
                curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (curValue == defaultValue)
                    curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelJalrovik", "End 2"));
                    return tmpTonerResult;
                }
                // Integer division truncates: max 7200 and current 3599 give 359900 / 7200 = 49,
                // not 49.99. A current above max gives more than 100, which is not capped here.
                tmpTonerResult = 100 * curValue / maxValue;
                // A negative current yields defaultValue instead of a negative percentage, and no
                // raw counters are recorded for it.
                if (tmpTonerResult < 0 || curValue < 0)
                    tmpTonerResult = defaultValue;
                else if (maxValue > 100)
                {
                    // Raw counters are stored only when max is above 100; max 100 and current 40
                    // gives 40 with no jsonSupplyRoot entry.
                    if (tonerType == "black")
                        jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                    if (tonerType == "cyan")
                        jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                    if (tonerType == "magenta")
                        jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                    if (tonerType == "yellow")
                        jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                }
                // A result of exactly 100 is sampled again, max and current each with the same
                // one-retry rule, and the second sample replaces the first: 7200/7200 followed by
                // 7000/7200 returns 700000 / 7200 = 97. Results of 101 or more are not re-read.
                if (tmpTonerResult == 100)
                {
                    maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (maxValue == defaultValue)
                        maxValue = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    // If the re-read max is not positive, the earlier 100 is dropped for
                    // defaultValue.
                    if (maxValue > 0)
                    {
                        curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (curValue == defaultValue)
                            curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        tmpTonerResult = 100 * curValue / maxValue;
                        // Here a non-responding status after the last read yields defaultValue
                        // instead of an early return, so the closing trace still runs.
                        if (tmpTonerResult < 0 || curValue < 0 || snmpStatus == SnmpStatus.NotResponding)
                            tmpTonerResult = defaultValue;
                        else if (maxValue > 100)
                        {
                            if (tonerType == "black")
                                jsonSupplyRoot.SetBlackTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                            if (tonerType == "cyan")
                                jsonSupplyRoot.SetCyanTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                            if (tonerType == "magenta")
                                jsonSupplyRoot.SetMagentaTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                            if (tonerType == "yellow")
                                jsonSupplyRoot.SetYellowTonelLevel(maxValue.ToString(), curValue.ToString(), tmpTonerResult.ToString());
                        }
                    }
                    else
                        tmpTonerResult = defaultValue;
                }
            }
            else if (maxValue == -2 & hasSpecificZeroPercentTonerValue)
            {
                // Reached when max reads -2 and the model flag is set; & on two bools gives the
                // same result as &&, with both sides evaluated.
                var printMibParser = new PrintMibAlertParser(api);
                var alertCodes = printMibParser.GetAlertCodes();
                // An open cover or door alert blocks the 0% result, leaving defaultValue.
                if (!alertCodes.Contains(PrtAlertCodes.coverOpen) && !alertCodes.Contains(PrtAlertCodes.doorOpen))
                {
                    // Current is read once, without the retry used above. Only -2 returns 0; any
                    // other value falls through and the method returns defaultValue, as
                    // tmpTonerResult was never changed.
                    curValue = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                    if (curValue == -2)
                    {
                        tmpTonerResult = 0;
                        if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelJalrovik", "End 3"));
                        return tmpTonerResult;
                    }
                }
            }
            else
            {
                // Covers a max of zero, any negative max other than -2, and -2 when the model flag
                // is off.
                tmpTonerResult = defaultValue;
            }

            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelJalrovik", "End"));

            // The result is defaultValue, 0 from the -2 case, or the percentage from the last
            // sample taken.
            return tmpTonerResult;
        }

        /// <summary>
        /// Sets the device type and two Yes/No arguments through one api.DefinePrinter call chosen
        /// from the model string. With isTADevice a first prefix list is tried and a match returns
        /// at once; unmatched TA models and all others go on to the general chain, and a model
        /// matching nothing gets no call.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo, bool isTADevice)
        {
            if (isTADevice)
            {
                // Both sides are upper-cased, so these prefix tests ignore letter case; a null
                // model value would throw here.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLP 3630".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CLP 3726".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2160".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C3060".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C3560".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C4070".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2650 MFP".ToUpper()))
                {
                    // The MFP prefixes sit before the bare P-C2650, P-C2660, P-C2665 and P-C3562
                    // prefixes below, which would also match them; moving the bare ones up would
                    // turn these Mfp models into Prn.
                    api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2660 MFP".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2665 MFP".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C3562 MFP".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C3562i MFP".ToUpper()))
                {
                    // Not caught by the P-C3562 MFP test, since a space, not I, follows 3562
                    // there.
                    api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2650".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2660".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C2665".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("P-C3562".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("2500ci".ToUpper()))
                {
                    // These prefixes carry no series name, so they match only model values that
                    // begin with the digits themselves.
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("2506ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("2507ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("3206ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("3207ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("4006ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("4007ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("5006ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
                else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("5007ci".ToUpper()))
                {
                    api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                    return;
                }
            }

            // General chain, built from else-if so at most one DefinePrinter call runs; a TA model
            // reaches it only when no TA prefix matched. Each test here passes a TASKalfa and a CS
            // spelling of the same model.
            if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 250ci", "CS 250ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 307ci", "CS 307ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 350ci", "CS 350ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 351ci", "CS 351ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 352ci", "CS 352ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 356ci", "CS 356ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 358ci", "CS 358ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 406ci", "CS 406ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 2550ci", "CS 2550ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 2551ci", "CS 2551ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 2552ci", "CS 2552ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 2553ci", "CS 2553ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 2554ci", "CS 2554ci"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, "3050ci", "3051ci", "3252ci", "3253ci", "3550ci", "3554ci", "4052ci", "4053ci", "4054ci", "4550ci", "4551ci", "5052ci", "5054ci", "5550ci", "5551ci", "6052ci"))
            {
                // Substring tests, not prefixes: the model must start with one of taskalfaModels
                // and contain one of these tokens anywhere. This ci list runs before the list
                // below, so a model matching both gets Mfp, Yes, Yes.
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, "180", "181", "221", "300i", "400i", "420i", "2200", "2201", "3010", "3011", "3212i", "3500i", "3501i", "3510i", "3511i", "4002i", "4004i", "4012i", "4500i", "4501i", "5002i", "5003i", "5500i", "5501i", "6002i", "6004i", "MZ3200i"))
            {
                // Same series rule with No as the last argument. Tokens such as 180 or 2200 match
                // anywhere in the model string, so a longer number containing them is caught here
                // as well, unless an earlier branch matched.
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (ModelMatcher.ModelContains(printerinfo, "6052ci", "8052ci"))
            {
                // Needs no series prefix; 6052ci only reaches here when the model does not start
                // with one of taskalfaModels, since the branch above takes it otherwise.
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 6003i", "CS 6003i"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 6500i", "CS 6500i"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 6501i", "CS 6501i"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 8002i", "CS 8002i"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 8003i", "CS 8003i"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920".ToUpper()))
            {
                // From here on, plain upper-cased prefix tests on the model value.
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2100".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3140".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS M5521".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS M6526".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS P4060".ToUpper()))
            {
                // ECOSYS P4060, whose black name OID GetSupply swaps, is the only ECOSYS prefix
                // here given Yes then No.
                api.DefinePrinter(printerinfo, "Prn", "Yes", "No");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS P6030".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS P6130".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS P2040".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "TASKalfa 5004I", "CS 5004I"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
            }
            else if (!isTADevice && ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && printerinfo.PrinterModel.value.ToUpper().Contains("CI"))
            {
                // Catch-all for non-TA models in the taskalfaModels series whose name contains CI
                // in any case; it passes empty strings for the first two arguments. TA devices
                // that fell through their own list never reach this call.
                api.DefinePrinter(printerinfo, "", "", "Yes");
            }

        }
    }
}
