/*
 * Builds lists of SupplyItem objects (color, row OID, description, serial and part numbers,
 * capacity and remaining) from the Printer MIB supplies table, read through IApi.
 * GetSuppliesByKeywordMatching sorts each supplies description into a color by keyword lists,
 * takes serial and part numbers from the description text, then reads capacity and level from the
 * same rows. GetSuppliesByColorNamesFromPrintMibOIDs instead takes colors from colorant names and
 * links them to supply rows through the colorant-index column. Both paths share the capacity and
 * level helpers, treat capacities of 100 or less as percentages and ignore them, and must set
 * capacity before level.
 */
using System.Text.RegularExpressions;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Enums;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    public class SuppliesParser
    {
        /// <summary>
        /// Added to the black words only for mono printers, so on those a description that
        /// ContainsAny matches on "TONER" or "INK" counts as black.
        /// </summary>
        private static readonly string[] defaultMonoSupplyWords = new string[] { "TONER", "トナ", "INK" };
        private static readonly string[] defaultBlackSupplyWords = new string[] { "BLACK", "NERO", "NOIR", "PRETO", "SVART", "ブラック" };
        private static readonly string[] defaultMagentaSupplyWords = new string[] { "MAGENTA", "マゼンタ" };
        private static readonly string[] defaultCyanSupplyWords = new string[] { "CYAN", "CIANO", "シアン" };
        private static readonly string[] defaultYellowSupplyWords = new string[] { "YELLOW", "JAUNE", "GIALLO", "AMARELO", "GUL", "イエロー" };
        /// <summary>
        /// Checked before any color word, so a description matching an exclusion word, such as
        /// "BLACK DRUM", is dropped rather than classed as black.
        /// </summary>
        private static readonly string[] defaultSupplyExclusionWords = new string[] { "WASTE", "WAST", "回収ボトル", "DRUM", "TAMBOUR", "TAMBOR", "ドラム", "IMAGING", "PHOTOCONDUCTOR", "FOTORICETTORE", "PHOTOR", "DEVELOPER", "DEVELOPPER", "DÉVELOPPEUR", "DÉV.", "IMAGING", "TRANSFER", "MAINTENANCE" };
        /// <summary>
        /// Each word becomes the literal start of a regex followed by (\w+). Extra words are
        /// inserted unescaped, so any regex metacharacters in them keep their regex meaning.
        /// </summary>
        private static readonly string[] defaultSerialNumberSupplyWords = new string[] { ";SNCRUM-", ";SN", "S/N CRUM-" };
        private static readonly string[] defaultPartNumberSupplyWords = new string[] { "PN ", "P/N ", "PN#" };
        private readonly AppTrace trace;
        private readonly IApi api;
        private readonly bool canLog;

        /// <summary>
        /// Default column roots. Capacity and level rows are located with SnmpHelper.RebaseOid from
        /// each supply's description OID, so the three roots must address the same rows.
        /// </summary>
        private const string defaultSuppliesDescriptionOid = "1.3.6.1.2.1.43.11.1.1.6";
        private const string defaultSuppliesCapacityOid = "1.3.6.1.2.1.43.11.1.1.8";
        private const string defaultSuppliesLevelOid = "1.3.6.1.2.1.43.11.1.1.9";

        /// <summary>
        /// Used in this class only to tag log messages.
        /// </summary>
        public int PrinterIndex { get; set; }

        public SuppliesParser(AppTrace trace, IApi api)
        {
            this.trace = trace;
            this.canLog = trace != null;

            this.api = api;
        }

        /// <summary>
        /// Returns an empty list, never null, when no description is classified. The enrichment
        /// steps run only on a non-empty list and in this order because ComputeLevelRemaining reads
        /// the Capacity set by the step before it. Extra word arrays extend the defaults, and null
        /// ones are ignored.
        /// </summary>
        public List<SupplyItem> GetSuppliesByKeywordMatching(AuditInfo printerInfo, string suppliesDescriptionRootOid = defaultSuppliesDescriptionOid, string suppliesCapacityRootOid = defaultSuppliesCapacityOid, string suppliesLevelRootOid = defaultSuppliesLevelOid, string[] extraBlackSupplyWords = null, string[] extraMagentaSupplyWords = null, string[] extraCyanSupplyWords = null, string[] extraYellowSupplyWords = null, string[] extraSupplyExclusionWords = null, string[] extraSerialNumberSupplyWords = null, string[] extraPartNumberSupplyWords = null, string[] extraPartNumberSupplyPatterns = null)
        {
            if (printerInfo == null)
                throw new ArgumentNullException(nameof(printerInfo));

            bool isMonoPrinter = printerInfo.IsMono();

            List<SupplyItem> supplies = GetDescriptions(suppliesDescriptionRootOid, isMonoPrinter, extraBlackSupplyWords, extraMagentaSupplyWords, extraCyanSupplyWords, extraYellowSupplyWords, extraSupplyExclusionWords);

            if (supplies.Count > 0)
            {
                SetSerialNumbers(supplies, extraSerialNumberSupplyWords);

                SetPartNumbers(supplies, extraPartNumberSupplyWords, extraPartNumberSupplyPatterns);

                SetSuppliesCapacity(suppliesCapacityRootOid, ref supplies);

                SetSuppliesRemaining(suppliesLevelRootOid, printerInfo, ref supplies);
            }

            return supplies;
        }

        /// <summary>
        /// After trimming and lower-casing, each colorant name must be exactly black, cyan, magenta
        /// or yellow; any other name, such as "light cyan", produces no item. Returns null when the
        /// colorant-to-row map is empty, and otherwise a list that may be empty. Serial numbers are
        /// not set on this path. Part numbers are set only when patterns are given, and the default
        /// part-number words then apply as well.
        /// </summary>
        public List<SupplyItem> GetSuppliesByColorNamesFromPrintMibOIDs(AuditInfo printerInfo, string[] extraPartNumberSupplyPatterns = null)
        {
            var supplies = new List<SupplyItem>();

            var descriptionsOid = "1.3.6.1.2.1.43.12.1.1.4.1";

            var descriptions = api.GetOidChildren(descriptionsOid);

            Dictionary<string, string> suppliesColors = GetSuppliesColorsMatching();

            if (suppliesColors.Count == 0)
                return null;

            foreach (Vb description in descriptions)
            {
                var descriptionRootOid = description.Oid.ToString();
                // The OID suffix after the column root is the colorant index; for example
                // ...43.12.1.1.4.1.3 gives "3". It must be a key of suppliesColors, or the indexer
                // below throws KeyNotFoundException.
                var supplyIndexId = descriptionRootOid.Replace(descriptionsOid + ".", "");

                var color = description.Value.ToString();
                // Rows are read with the first index component fixed at 1, followed by the supply
                // row id that suppliesColors maps this colorant to.
                var supplyDescription = api.GetOid("1.3.6.1.2.1.43.11.1.1.6.1." + suppliesColors[supplyIndexId]);

                Colors supplyColorEnum = Colors.Unknow;
                switch (color.ToLower().Trim())
                {
                    case "black":
                        supplyColorEnum = Colors.Black;
                        break;

                    case "cyan":
                        supplyColorEnum = Colors.Cyan;
                        break;

                    case "magenta":
                        supplyColorEnum = Colors.Magenta;
                        break;

                    case "yellow":
                        supplyColorEnum = Colors.Yellow;
                        break;
                }

                if (supplyColorEnum != Colors.Unknow)
                {
                    // Oid here is the colorant entry's OID, not a supplies-table OID as in the
                    // keyword path.
                    var supply = new SupplyItem()
                    {
                        Color = supplyColorEnum,
                        Oid = descriptionRootOid,
                        Description = supplyDescription
                    };
                    supplies.Add(supply);

                    var supplyCapacityRawValue = api.GetOid("1.3.6.1.2.1.43.11.1.1.8.1." + suppliesColors[supplyIndexId]);
                    SetSupplyCapacityFromRawValue(supplyCapacityRawValue, supply);

                    var supplyRemainingRawValue = api.GetOid("1.3.6.1.2.1.43.11.1.1.9.1." + suppliesColors[supplyIndexId]);
                    SetSuppliesRemainingFromRawValue(printerInfo, supplyRemainingRawValue, supply);
                }
            }

            if (supplies.Count > 0 && extraPartNumberSupplyPatterns != null)
                SetPartNumbers(supplies, null, extraPartNumberSupplyPatterns);

            return supplies;
        }

        /// <summary>
        /// Maps each colorant index value to the supply row id that names it. Example: the entry at
        /// ...43.11.1.1.3.1.2 with value 3 adds the key "3" with the value "2". Where several supply
        /// rows name the same colorant (a toner and its drum), the first row is kept.
        /// </summary>
        private Dictionary<string, string> GetSuppliesColorsMatching()
        {
            var colorsMatching = new Dictionary<string, string>();

            var colorsMatchingOid = "1.3.6.1.2.1.43.11.1.1.3.1";

            var descriptions = api.GetOidChildren(colorsMatchingOid);

            foreach (Vb description in descriptions)
            {
                var descriptionRootOid = description.Oid.ToString();
                var supplyId = descriptionRootOid.Replace(colorsMatchingOid + ".", "");

                var supplyIndex = description.Value.ToString();

                if (!colorsMatching.ContainsKey(supplyIndex))
                    colorsMatching.Add(supplyIndex, supplyId);
            }

            return colorsMatching;
        }

        /// <summary>
        /// An empty description, or one with an exclusion word, is skipped. Black words are tried
        /// first; on color printers magenta, cyan and yellow follow in that order and the first
        /// match wins, so a description holding two color words yields one item. On mono printers
        /// only black items are produced.
        /// </summary>
        private List<SupplyItem> GetDescriptions(string suppliesDescriptionRootOid, bool isMonoPrinter = false, string[] extraBlackSupplyWords = null, string[] extraMagentaSupplyWords = null, string[] extraCyanSupplyWords = null, string[] extraYellowSupplyWords = null, string[] extraSupplyExclusionWords = null)
        {
            var suppliesIndex = new List<SupplyItem>();

            var descriptions = api.GetOidChildren(suppliesDescriptionRootOid);

            // Combina palavras-chave padrão com as personalizadas
            var extendedBlackSupplyWords = new List<string>(defaultBlackSupplyWords);
            if (extraBlackSupplyWords != null)
            {
                extendedBlackSupplyWords.AddRange(extraBlackSupplyWords);
            }
            if (isMonoPrinter)
            {
                extendedBlackSupplyWords.AddRange(defaultMonoSupplyWords);
            }

            var extendedMagentaSupplyWords = new List<string>(defaultMagentaSupplyWords);
            if (extraMagentaSupplyWords != null)
            {
                extendedMagentaSupplyWords.AddRange(extraMagentaSupplyWords);
            }

            var extendedCyanSupplyWords = new List<string>(defaultCyanSupplyWords);
            if (extraCyanSupplyWords != null)
            {
                extendedCyanSupplyWords.AddRange(extraCyanSupplyWords);
            }

            var extendedYellowSupplyWords = new List<string>(defaultYellowSupplyWords);
            if (extraYellowSupplyWords != null)
            {
                extendedYellowSupplyWords.AddRange(extraYellowSupplyWords);
            }

            var extendedSupplyExclusionWords = new List<string>(defaultSupplyExclusionWords);
            if (extraSupplyExclusionWords != null)
            {
                extendedSupplyExclusionWords.AddRange(extraSupplyExclusionWords);
            }

            // Verifica se todas as descriptions são idênticas
            if (AreAllDescriptionsIdentical(descriptions, out string firstValue) && !string.IsNullOrEmpty(firstValue))
            {
                // Se são todas iguais, processa como um único valor
                SetAllSupplyDescriptionsFromSingleValue(firstValue, suppliesIndex, isMonoPrinter, descriptions[0].Oid.ToString(), extendedBlackSupplyWords, extendedMagentaSupplyWords, extendedCyanSupplyWords, extendedYellowSupplyWords, extendedSupplyExclusionWords);
                return suppliesIndex;
            }

            // Processamento para valores diferentes
            foreach (Vb description in descriptions)
            {
                string supplyDescription = description.Value?.ToString();

                if (!string.IsNullOrEmpty(supplyDescription) && !StringHelper.ContainsAny(supplyDescription, extendedSupplyExclusionWords))
                {
                    if (StringHelper.ContainsAny(supplyDescription, extendedBlackSupplyWords))
                    {
                        suppliesIndex.Add(new SupplyItem() { Color = Colors.Black, Oid = description.Oid.ToString(), Description = supplyDescription });
                    }
                    else if (!isMonoPrinter)
                    {
                        if (StringHelper.ContainsAny(supplyDescription, extendedMagentaSupplyWords))
                        {
                            suppliesIndex.Add(new SupplyItem() { Color = Colors.Magenta, Oid = description.Oid.ToString(), Description = supplyDescription });
                        }
                        else if (StringHelper.ContainsAny(supplyDescription, extendedCyanSupplyWords))
                        {
                            suppliesIndex.Add(new SupplyItem() { Color = Colors.Cyan, Oid = description.Oid.ToString(), Description = supplyDescription });
                        }
                        else if (StringHelper.ContainsAny(supplyDescription, extendedYellowSupplyWords))
                        {
                            suppliesIndex.Add(new SupplyItem() { Color = Colors.Yellow, Oid = description.Oid.ToString(), Description = supplyDescription });
                        }
                    }
                }
            }
            return suppliesIndex;
        }

        /// <summary>
        /// Finds which serial-number word appears in each description and takes the word characters
        /// right after it, matched case-insensitively. Example: when the word returned is
        /// ";SNCRUM-" for "TONER;SNCRUM-12AB", the regex ";SNCRUM-(\w+)" captures "12AB". A supply
        /// with no word found, or with no word characters after the word, keeps its SerialNumber.
        /// </summary>
        private void SetSerialNumbers(List<SupplyItem> supplies, string[] extraSerialNumberSupplyWords = null)
        {
            var serialNumberWords = new List<string>(defaultSerialNumberSupplyWords);
            if (extraSerialNumberSupplyWords != null)
            {
                serialNumberWords.AddRange(extraSerialNumberSupplyWords);
            }

            foreach (SupplyItem supply in supplies)
            {
                var firstMatchingSerialNumberWord = StringHelper.GetFirstMatchingString(supply.Description, serialNumberWords);

                if (!string.IsNullOrEmpty(firstMatchingSerialNumberWord))
                {
                    var regex = new Regex(firstMatchingSerialNumberWord + "(\\w+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    var m = regex.Match(supply.Description);

                    if (m.Success && m.Groups.Count == 2)
                    {
                        var serialNumber = m.Groups[1].Value;
                        supply.SerialNumber = serialNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Keyword extraction works as in SetSerialNumbers, and \w+ stops at the first non-word
        /// character, so "P/N AB-12" gives "AB". After that, a non-empty result from the regex
        /// patterns replaces any part number taken from a keyword, so patterns take priority.
        /// </summary>
        private void SetPartNumbers(List<SupplyItem> supplies, string[] extraPartNumberSupplyWords = null, string[] extraPartNumberSupplyPatterns = null)
        {
            var partNumberWords = new List<string>(defaultPartNumberSupplyWords);
            if (extraPartNumberSupplyWords != null)
            {
                partNumberWords.AddRange(extraPartNumberSupplyWords);
            }

            foreach (SupplyItem supply in supplies)
            {
                var firstMatchingPartNumberWord = StringHelper.GetFirstMatchingString(supply.Description, partNumberWords);

                if (!string.IsNullOrEmpty(firstMatchingPartNumberWord))
                {
                    var regex = new Regex(firstMatchingPartNumberWord + "(\\w+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    var m = regex.Match(supply.Description);

                    if (m.Success && m.Groups.Count == 2)
                    {
                        var partNumber = m.Groups[1].Value;
                        supply.PartNumber = partNumber;
                    }
                }

                if (extraPartNumberSupplyPatterns != null)
                {
                    var firstMatchingPartNumberPattern = StringHelper.GetFirstMatchingStringByRegex(supply.Description, extraPartNumberSupplyPatterns);

                    if (!string.IsNullOrEmpty(firstMatchingPartNumberPattern))
                    {
                        supply.PartNumber = firstMatchingPartNumberPattern;
                    }
                }
            }
        }

        /// <summary>
        /// Each supply.Oid must be a description-column OID so that the rebased OID points at the
        /// same row in the capacity column.
        /// </summary>
        private void SetSuppliesCapacity(string suppliesCapacityRootOid, ref List<SupplyItem> supplies)
        {
            foreach (SupplyItem supply in supplies)
            {
                var supplyCapacityOid = SnmpHelper.RebaseOid(suppliesCapacityRootOid, supply.Oid);
                var rawCapacity = api.GetOid(supplyCapacityOid);

                SetSupplyCapacityFromRawValue(rawCapacity, supply);
            }
        }

        /// <summary>
        /// Only integers above 100 are stored as a page capacity. "3000" sets 3000, while "80", an
        /// unparsable value or null leaves Capacity unchanged.
        /// </summary>
        private void SetSupplyCapacityFromRawValue(string rawCapacity, SupplyItem supply)
        {
            int value;
            if (int.TryParse(rawCapacity, out value) && IsSupplyCapacityValid(supply, value))
            {
                supply.Capacity = value;
            }
        }

        private void SetSuppliesRemaining(string suppliesLevelRootOid, AuditInfo printerInfo, ref List<SupplyItem> supplies)
        {
            foreach (SupplyItem supply in supplies)
            {
                var supplyRemainingOid = SnmpHelper.RebaseOid(suppliesLevelRootOid, supply.Oid);

                var rawRemaining = api.GetOid(supplyRemainingOid);

                SetSuppliesRemainingFromRawValue(printerInfo, rawRemaining, supply);
            }
        }

        /// <summary>
        /// An unparsable level leaves Remaining unchanged, while a parsable one always overwrites
        /// it, possibly with null.
        /// </summary>
        private void SetSuppliesRemainingFromRawValue(AuditInfo printerInfo, string rawRemaining, SupplyItem supply)
        {
            int tempValue;
            if (int.TryParse(rawRemaining, out tempValue))
            {
                supply.Remaining = ComputeLevelRemaining(tempValue, supply, printerInfo);
            }
        }

        /// <summary>
        /// Values of 100 or less are taken as percentages rather than page counts, and each
        /// rejection is logged at DEBUG.
        /// </summary>
        private bool IsSupplyCapacityValid(SupplyItem supply, int value)
        {
            if (value <= 100)
            {
                if (canLog)
                    trace.Log(TTraceLevel.DEBUG, $"[{PrinterIndex}] - [SuppliesParser] - [IsSupplyCapacityValid] Supply {supply.Color.ToString()} capacity have value {value} and will not used as capacity in pages because probably in percent");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Levels above 100 are taken as page counts and returned as-is, and 0 is returned as 0.
        /// Any other level, negatives included, is treated as a percentage. The percentage actually
        /// used then comes from printerInfo's field for the supply's color, not from remaining, and
        /// only when that field has no origin or a non-default origin code. Example: a Black value
        /// of 40 and a capacity of 3000 give 40 * 3000 / 100 = 1200 pages, with integer division
        /// truncating.
        /// </summary>
        private int? ComputeLevelRemaining(int remaining, SupplyItem supply, AuditInfo printerInfo)
        {
            if (remaining > 100 || remaining == 0)
            {
                return remaining;
            }

            // Without a capacity above 100 the percentage cannot be turned into pages, so the
            // method falls through to null.
            if (supply.Capacity.HasValue && IsSupplyCapacityValid(supply, supply.Capacity.Value))
            {
                int? remainingPercent = null;
                switch (supply.Color)
                {
                    case Colors.Black:
                        if (printerInfo.Black.origin == null || printerInfo.Black.origin.code != default)
                        {
                            remainingPercent = printerInfo.Black.value;
                        }
                        break;

                    case Colors.Cyan:
                        if (printerInfo.Cyan.origin == null || printerInfo.Cyan.origin.code != default)
                        {
                            remainingPercent = printerInfo.Cyan.value;
                        }
                        break;

                    case Colors.Magenta:
                        if (printerInfo.Magenta.origin == null || printerInfo.Magenta.origin.code != default)
                        {
                            remainingPercent = printerInfo.Magenta.value;
                        }
                        break;

                    case Colors.Yellow:
                        if (printerInfo.Yellow.origin == null || printerInfo.Yellow.origin.code != default)
                        {
                            remainingPercent = printerInfo.Yellow.value;
                        }
                        break;
                }

                // A null remainingPercent compares false here, as a negative one does, so both
                // lead to null; colors outside the four cases stay null too.
                if (remainingPercent >= 0)
                {
                    if (canLog)
                        trace.Log(TTraceLevel.DEBUG, $"[{PrinterIndex}] - [SuppliesParser] - [ComputeLevelRemaining] Compute supply remaining pages for {supply.Color.ToString()} : level({remainingPercent}) * capacity({supply.Capacity}) / 100");
                    return remainingPercent * supply.Capacity / 100;
                }
            }

            if (canLog)
                trace.Log(TTraceLevel.DEBUG, $"[{PrinterIndex}] - [SuppliesParser] - [ComputeLevelRemaining] Supply {supply.Color.ToString()} remaining have value {remaining} and will not used as remaining pages because probably in percent");
            return null;
        }

        /// <summary>
        /// Returns true with a null firstValue for a null or empty list. Otherwise it compares each
        /// value's text with the first, and null values compare equal only to null.
        /// </summary>
        private bool AreAllDescriptionsIdentical(List<Vb> descriptions, out string firstValue)
        {
            firstValue = null;
            if (descriptions == null || descriptions.Count == 0)
                return true;

            firstValue = descriptions[0].Value?.ToString();
            foreach (Vb description in descriptions)
            {
                if (description.Value?.ToString() != firstValue)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the per-row loop, the color checks here are independent, so one value such as
        /// "BLACK CYAN" yields a Black and a Cyan item sharing one OID. An exclusion word drops
        /// every color.
        /// </summary>
        private void SetAllSupplyDescriptionsFromSingleValue(string firstValue, List<SupplyItem> suppliesIndex, bool isMonoPrinter, string oid, List<string> blackSupplyWords, List<string> magentaSupplyWords, List<string> cyanSupplyWords, List<string> yellowSupplyWords, List<string> supplyExclusionWords)
        {
            if (StringHelper.ContainsAny(firstValue, supplyExclusionWords))
                return;

            if (StringHelper.ContainsAny(firstValue, blackSupplyWords))
            {
                suppliesIndex.Add(new SupplyItem() { Color = Colors.Black, Oid = oid, Description = firstValue });
            }

            if (!isMonoPrinter)
            {
                if (StringHelper.ContainsAny(firstValue, magentaSupplyWords))
                {
                    suppliesIndex.Add(new SupplyItem() { Color = Colors.Magenta, Oid = oid, Description = firstValue });
                }

                if (StringHelper.ContainsAny(firstValue, cyanSupplyWords))
                {
                    suppliesIndex.Add(new SupplyItem() { Color = Colors.Cyan, Oid = oid, Description = firstValue });
                }

                if (StringHelper.ContainsAny(firstValue, yellowSupplyWords))
                {
                    suppliesIndex.Add(new SupplyItem() { Color = Colors.Yellow, Oid = oid, Description = firstValue });
                }
            }
        }
    }
}
