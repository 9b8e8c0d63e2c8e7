/*
 * Reads a device's page meters through IApi and records them on an AuditInfo. GetMetersSamsung
 * first assigns three single values (engine count, mono total, color total), with one model prefix
 * taking its mono total from the engine-count read instead. It then walks a meter table by row
 * index 1, 2, 3 and so on until the counter column has no entry. Each row gives a count plus
 * function, format, type and completed codes. The completed code picks the Color or Mono counters,
 * the type picks Simplex or Duplex, IsLargeFormat picks Large or Normal, and the function picks
 * print, copy, fax, other or scan. Table rows are added with +=, so they accumulate on whatever
 * the AuditInfo already holds.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Samsung
    {

        /// <summary>
        /// Works on printerinfo in place and returns nothing. EngineCount, TotalMono and TotalColor
        /// are assigned, which replaces earlier values. Every counter filled from the table is
        /// increased instead, so a second call on the same AuditInfo counts each row twice. Every
        /// SNMP read goes through api, and any exception it raises reaches the caller.
        /// </summary>
        public void GetMetersSamsung(IApi api, AuditInfo printerinfo)
        {
            // Tracing depends only on withFullTrace. When it is false this method writes no INFO
            // or ERROR entry at all.
            if (withFullTrace)
            {
                // Entry trace in a four-part bracketed format (ipIndex, logManufacturer, label,
                // phase). The error and end traces below use the same format, with a different
                // label or phase.
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetMetersSamsung", "Start"), Array.Empty<object>());
            }

            #region META_SAMSUNG

            // Column OIDs of the meter table. They differ only in the component before the final
            // .1. A row is addressed by appending "." and its index, so row 3's count is read from
            // META_COUNTER + ".3".
            string META_COUNTER =           "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1";
            string META_FUNCTION =          "1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1";
            string META_FORMAT =            "1.3.6.1.4.1.236.11.5.11.53.11.2.1.3.1";
            string META_TYPE =              "1.3.6.1.4.1.236.11.5.11.53.11.2.1.5.1";
            string META_COMPLETED =         "1.3.6.1.4.1.236.11.5.11.53.11.2.1.6.1";

            // Scalar OID whose value becomes EngineCount. For the model prefix checked below it
            // also becomes the mono total.
            string NUMBER_OF_ENGINES =      "1.3.6.1.2.1.43.10.2.1.4.1.1";

            // Scalar mono and color totals. Each is read once, outside the row walk, and assigned
            // rather than accumulated.
            string TOTAL_MONO_ENGINE =      "1.3.6.1.4.1.236.11.5.11.53.11.1.2.0";
            string TOTAL_COLOR_ENGINE =     "1.3.6.1.4.1.236.11.5.11.53.11.1.1.0";

            #endregion META_SAMSUNG

            #region VALORES_DEF

            // Per-row values. The five reads at the top of each loop pass overwrite all of them
            // before any is used, so no value carries from one row into the next.
            int iCount = 0;
            int iFunction = 0;
            int iFormat = 0;
            int iType = 0;
            int iCompleted = 0;

            // Recomputed from iFormat for every row. True sends the row to the Large counters with
            // doubled overall totals; false sends it to the Normal counters, where nothing is
            // doubled.
            bool isLargeFormat = false;
            #endregion VALORES_DEF

            // EngineCount has to be read before the model check below, because that check copies
            // this value into TotalMono.
            printerinfo.EngineCount.value = api.GetOidNumber(NUMBER_OF_ENGINES);
            // Replaces any TotalMono value already on printerinfo. For the model prefix below,
            // this read is made and then overwritten.
            printerinfo.TotalMono.value = api.GetOidNumber(TOTAL_MONO_ENGINE);

            // Model-specific override. When the model matches this prefix, the mono total comes
            // from the NUMBER_OF_ENGINES read and not from TOTAL_MONO_ENGINE.
            if (ModelMatcher.ModelStartsWith(printerinfo, "SL-M4070"))
            {
                // Copies the value already held in EngineCount, so no second SNMP read is made.
                printerinfo.TotalMono.value = printerinfo.EngineCount.value;
                // The only origin assignment in this method. It points TotalMono's origin at the
                // OID its value now comes from, while TotalMono on other models keeps whatever
                // origin it already had.
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(NUMBER_OF_ENGINES);
            }

            // The color total is outside the model override. Like the mono total, it replaces any
            // earlier value on printerinfo.
            printerinfo.TotalColor.value = api.GetOidNumber(TOTAL_COLOR_ENGINE);

            // Only the row walk is guarded. An exception from any read stops the walk, so rows
            // before the failing one stay added and later rows are skipped; the exception is then
            // passed on to the caller after the error trace. Failures while reading the engine counts above are
            // not caught here and reach the caller.
            try
            {
                // Row index. It starts at 0 and is incremented at the top of each pass, so the
                // first row read is index 1.
                int counter = 0;
                // No fixed upper bound. The walk ends only at the first index with no counter
                // entry, or when a read throws.
                while (true)
                {
                    counter++;
                    // Only the counter column is tested for existence. The other four columns of a
                    // row are read without a check, so their result for a missing entry depends on
                    // GetOidNumber. A gap in the indices ends the walk: with rows 1, 2 and 4, the
                    // check fails at 3 and row 4 is never read.
                    if (!api.ExistExactOid(META_COUNTER + "." + counter.ToString()))
                        break;

                    // Five reads per row, all with the same index suffix. For row 2, the count
                    // comes from META_COUNTER + ".2" and the function code from META_FUNCTION +
                    // ".2".
                    iCount = api.GetOidNumber(META_COUNTER + "." + counter.ToString());
                    iFunction = api.GetOidNumber(META_FUNCTION + "." + counter.ToString());
                    iFormat = api.GetOidNumber(META_FORMAT + "." + counter.ToString());
                    iType = api.GetOidNumber(META_TYPE + "." + counter.ToString());
                    iCompleted = api.GetOidNumber(META_COMPLETED + "." + counter.ToString());

                    // The format code is the only input to the Large/Normal choice. IsLargeFormat
                    // holds the list of codes treated as large.
                    isLargeFormat = IsLargeFormat(iFormat);
                    // Top-level split. A completed code of exactly 1 sends the row to the Color
                    // counters. Any other value, including 0 or a negative number, sends it to the
                    // Mono counters in the else branch.
                    if (iCompleted == 1)
                    {
                        // A type of exactly 1 selects the Simplex counters. Every other type value
                        // selects the Duplex counters in the else branch.
                        if (iType == 1)
                        {
                            // Large rows add iCount to each counter whose name contains Large and
                            // twice iCount to each counter without it. The Normal branch below
                            // adds plain iCount to everything.
                            if (isLargeFormat)
                            {
                                // Codes 1, 2, 3 and 6 have their own cases. Code 11 is handled
                                // inside the default branch, and any other code adds nothing.
                                switch (iFunction)
                                {
                                    // Example with iCount = 50. PrintLargeSimplexColor,
                                    // PrintSimplexLarge, PrintColorLarge, LargePrint,
                                    // SimplexColorLarge, SimplexLarge, LargeColor and TotalLarge
                                    // each gain 50. PrintSimplexColor, SimplexPrint,
                                    // TotalPrintColor, TotalPrint, SimplexColor and TotalSimplex
                                    // each gain 100.
                                    case 1: // Print
                                        printerinfo.PrintLargeSimplexColor.value += iCount;
                                        printerinfo.PrintSimplexLarge.value += iCount;
                                        // iCount * 2 is computed in int before the addition.
                                        // Unless overflow checking is enabled, a count above
                                        // int.MaxValue / 2 wraps to a negative product.
                                        printerinfo.PrintSimplexColor.value += iCount * 2;
                                        printerinfo.SimplexPrint.value += iCount * 2;
                                        printerinfo.PrintColorLarge.value += iCount;
                                        printerinfo.LargePrint.value += iCount;
                                        printerinfo.TotalPrintColor.value += iCount * 2;
                                        printerinfo.TotalPrint.value += iCount * 2;

                                        // Second group: cross-function counters for this color,
                                        // simplex and large combination. Print, copy, fax and
                                        // other rows all add to them, so TotalSimplex and
                                        // TotalLarge include every function except scan.
                                        printerinfo.SimplexColorLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexColor.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;
                                    // Copy mirrors print, using Copy-named counters for the first
                                    // eight. It then adds to the same shared group. A print row
                                    // and a copy row of 10 each therefore leave SimplexColor 40
                                    // higher (2 × 10 + 2 × 10).
                                    case 2: // Copy
                                        printerinfo.CopyLargeSimplexColor.value += iCount;
                                        printerinfo.CopySimplexLarge.value += iCount;
                                        printerinfo.CopySimplexColor.value += iCount * 2;
                                        printerinfo.SimplexCopy.value += iCount * 2;
                                        printerinfo.CopyColorLarge.value += iCount;
                                        printerinfo.LargeCopy.value += iCount;
                                        printerinfo.TotalCopyColor.value += iCount * 2;
                                        printerinfo.TotalCopy.value += iCount * 2;

                                        printerinfo.SimplexColorLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexColor.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;
                                    // Fax has only TotalFax as its own counter, doubled like the
                                    // other non-Large totals. There is no per-size or per-color
                                    // fax counter, but the row still feeds the shared group.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount * 2;
                                        printerinfo.SimplexColorLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexColor.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;
                                    // Other adds twice iCount to TotalOther and TotalOtherColor,
                                    // then feeds the shared group like fax.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount * 2;
                                        printerinfo.TotalOtherColor.value += iCount * 2;
                                        printerinfo.SimplexColorLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexColor.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;
                                    // Codes outside 1, 2, 3 and 6 land in this inner switch. Only
                                    // 11 has an effect there.
                                    default:
                                        switch (iFunction)
                                        {
                                            // Scan adds iCount once, even on large rows. It
                                            // touches no simplex, color or size counter, so scans
                                            // appear in no shared total.
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Normal-size color simplex rows. Every counter gains exactly
                                // iCount, with no doubling.
                                switch (iFunction)
                                {
                                    // With iCount = 30, each of the fourteen counters below gains
                                    // 30. For example, TotalPrint, TotalPrintColor and TotalNormal
                                    // all rise by 30.
                                    case 1: // Print
                                        printerinfo.PrintNormalSimplexColor.value += iCount;
                                        printerinfo.PrintSimplexNormal.value += iCount;
                                        printerinfo.PrintSimplexColor.value += iCount;
                                        printerinfo.SimplexPrint.value += iCount;
                                        printerinfo.PrintColorNormal.value += iCount;
                                        printerinfo.NormalPrint.value += iCount;
                                        printerinfo.TotalPrintColor.value += iCount;
                                        printerinfo.TotalPrint.value += iCount;

                                        printerinfo.SimplexColorNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexColor.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Same fourteen-counter layout as print, with Copy-named
                                    // counters in place of the first eight Print ones.
                                    case 2: // Copy
                                        printerinfo.CopyNormalSimplexColor.value += iCount;
                                        printerinfo.CopySimplexNormal.value += iCount;
                                        printerinfo.CopySimplexColor.value += iCount;
                                        printerinfo.SimplexCopy.value += iCount;
                                        printerinfo.CopyColorNormal.value += iCount;
                                        printerinfo.NormalCopy.value += iCount;
                                        printerinfo.TotalCopyColor.value += iCount;
                                        printerinfo.TotalCopy.value += iCount;

                                        printerinfo.SimplexColorNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexColor.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalFax plus the six shared color, simplex and normal
                                    // counters, each increased by iCount.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount;
                                        printerinfo.SimplexColorNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexColor.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalOther and TotalOtherColor plus the same six shared
                                    // counters, each increased by iCount.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount;
                                        printerinfo.TotalOtherColor.value += iCount;
                                        printerinfo.SimplexColorNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexColor.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Only code 11 counts here. As in every branch, it goes once
                                    // to TotalScan.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Color duplex rows reach here when the completed code is 1 and the
                            // type is not 1. Large rows are weighted as in the simplex large
                            // branch, with Duplex counters in place of Simplex ones.
                            if (isLargeFormat)
                            {
                                switch (iFunction)
                                {
                                    // With iCount = 25, PrintLargeDuplexColor gains 25, while
                                    // PrintDuplexColor and TotalPrint gain 50. TotalPrint,
                                    // TotalPrintColor, LargePrint and PrintColorLarge are the same
                                    // counters that simplex rows feed, so they hold both sides.
                                    case 1: // Print
                                        printerinfo.PrintLargeDuplexColor.value += iCount;
                                        printerinfo.PrintDuplexLarge.value += iCount;
                                        printerinfo.PrintDuplexColor.value += iCount * 2;
                                        printerinfo.DuplexPrint.value += iCount * 2;
                                        printerinfo.PrintColorLarge.value += iCount;
                                        printerinfo.LargePrint.value += iCount;
                                        printerinfo.TotalPrintColor.value += iCount * 2;
                                        printerinfo.TotalPrint.value += iCount * 2;

                                        printerinfo.DuplexColorLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexColor.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Copy duplex large. The shared DuplexColorLarge, DuplexLarge,
                                    // DuplexColor, TotalDuplex, LargeColor and TotalLarge counters
                                    // are fed the same way by print, fax and other rows.
                                    case 2: // Copy
                                        printerinfo.CopyLargeDuplexColor.value += iCount;
                                        printerinfo.CopyDuplexLarge.value += iCount;
                                        printerinfo.CopyDuplexColor.value += iCount * 2;
                                        printerinfo.DuplexCopy.value += iCount * 2;
                                        printerinfo.CopyColorLarge.value += iCount;
                                        printerinfo.LargeCopy.value += iCount;
                                        printerinfo.TotalCopyColor.value += iCount * 2;
                                        printerinfo.TotalCopy.value += iCount * 2;

                                        printerinfo.DuplexColorLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexColor.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // TotalFax is the same counter the simplex branches use, so it
                                    // sums simplex and duplex fax. Here it is doubled as on every
                                    // large row.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount * 2;
                                        printerinfo.DuplexColorLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexColor.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // TotalOther and TotalOtherColor are shared with the simplex
                                    // branches. Both gain twice iCount.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount * 2;
                                        printerinfo.TotalOtherColor.value += iCount * 2;
                                        printerinfo.DuplexColorLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexColor.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeColor.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Scan is handled identically whatever the side, size or
                                    // color, so reaching this branch changes nothing about how it
                                    // is counted.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Color duplex normal rows. Each counter gains plain iCount.
                                switch (iFunction)
                                {
                                    // PrintColorNormal, NormalPrint, TotalPrintColor and
                                    // TotalPrint are also fed by color simplex normal rows. After
                                    // one simplex and one duplex row of 10 each, TotalPrint is 20
                                    // higher.
                                    case 1: // Print
                                        printerinfo.PrintNormalDuplexColor.value += iCount;
                                        printerinfo.PrintDuplexNormal.value += iCount;
                                        printerinfo.PrintDuplexColor.value += iCount;
                                        printerinfo.DuplexPrint.value += iCount;
                                        printerinfo.PrintColorNormal.value += iCount;
                                        printerinfo.NormalPrint.value += iCount;
                                        printerinfo.TotalPrintColor.value += iCount;
                                        printerinfo.TotalPrint.value += iCount;

                                        printerinfo.DuplexColorNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexColor.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;

                                        break;

                                    // Copy duplex normal mirrors print, with Copy-named counters
                                    // for the first eight.
                                    case 2: // Copy
                                        printerinfo.CopyNormalDuplexColor.value += iCount;
                                        printerinfo.CopyDuplexNormal.value += iCount;
                                        printerinfo.CopyDuplexColor.value += iCount;
                                        printerinfo.DuplexCopy.value += iCount;
                                        printerinfo.CopyColorNormal.value += iCount;
                                        printerinfo.NormalCopy.value += iCount;
                                        printerinfo.TotalCopyColor.value += iCount;
                                        printerinfo.TotalCopy.value += iCount;

                                        printerinfo.DuplexColorNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexColor.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalFax plus the six shared color, duplex and normal
                                    // counters, each increased by iCount.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount;
                                        printerinfo.DuplexColorNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexColor.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalOther and TotalOtherColor plus the six shared counters,
                                    // each increased by iCount.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount;
                                        printerinfo.TotalOtherColor.value += iCount;
                                        printerinfo.DuplexColorNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexColor.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalColor.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Code 11 goes once to TotalScan; other codes add nothing.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Mono half, reached for every row whose completed code is not 1. It has
                        // the same type, size and function structure as the color half, with Mono
                        // counters in place of Color ones.
                        if (iType == 1)
                        {
                            // Large mono simplex rows use the same weighting rule: counters named
                            // with Large gain iCount, all others gain twice iCount.
                            if (isLargeFormat)
                            {
                                switch (iFunction)
                                {
                                    // With iCount = 40, PrintLargeSimplexMono and LargeMono gain
                                    // 40, while PrintSimplexMono, TotalPrintMono and TotalPrint
                                    // gain 80. SimplexPrint, TotalPrint, TotalSimplex, LargePrint
                                    // and TotalLarge are shared with the color half, so they hold
                                    // color and mono together.
                                    case 1: // Print
                                        printerinfo.PrintLargeSimplexMono.value += iCount;
                                        printerinfo.PrintSimplexLarge.value += iCount;
                                        printerinfo.PrintSimplexMono.value += iCount * 2;
                                        printerinfo.SimplexPrint.value += iCount * 2;
                                        printerinfo.PrintMonoLarge.value += iCount;
                                        printerinfo.LargePrint.value += iCount;
                                        printerinfo.TotalPrintMono.value += iCount * 2;
                                        printerinfo.TotalPrint.value += iCount * 2;

                                        printerinfo.SimplexMonoLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexMono.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Copy mono simplex large. TotalCopy, SimplexCopy, LargeCopy
                                    // and CopySimplexLarge are the same counters color copy rows
                                    // feed.
                                    case 2: // Copy
                                        printerinfo.CopyLargeSimplexMono.value += iCount;
                                        printerinfo.CopySimplexLarge.value += iCount;
                                        printerinfo.CopySimplexMono.value += iCount * 2;
                                        printerinfo.SimplexCopy.value += iCount * 2;
                                        printerinfo.CopyMonoLarge.value += iCount;
                                        printerinfo.LargeCopy.value += iCount;
                                        printerinfo.TotalCopyMono.value += iCount * 2;
                                        printerinfo.TotalCopy.value += iCount * 2;

                                        printerinfo.SimplexMonoLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexMono.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Fax has no mono-specific counter. A mono fax row and a color
                                    // fax row of the same size and count add the same amount to
                                    // TotalFax.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount * 2;
                                        printerinfo.SimplexMonoLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexMono.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Other adds to TotalOtherMono here, where the color half adds
                                    // to TotalOtherColor. TotalOther receives both.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount * 2;
                                        printerinfo.TotalOtherMono.value += iCount * 2;
                                        printerinfo.SimplexMonoLarge.value += iCount;
                                        printerinfo.SimplexLarge.value += iCount;
                                        printerinfo.SimplexMono.value += iCount * 2;
                                        printerinfo.TotalSimplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;
                                    // Code 11 goes once to TotalScan; other codes add nothing.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Mono simplex normal rows. Each counter gains plain iCount.
                                switch (iFunction)
                                {
                                    // With iCount = 12, each of the fourteen counters below gains
                                    // 12, including TotalPrintMono, NormalMono and TotalNormal.
                                    case 1: // Print
                                        printerinfo.PrintNormalSimplexMono.value += iCount;
                                        printerinfo.PrintSimplexNormal.value += iCount;
                                        printerinfo.PrintSimplexMono.value += iCount;
                                        printerinfo.SimplexPrint.value += iCount;
                                        printerinfo.PrintMonoNormal.value += iCount;
                                        printerinfo.NormalPrint.value += iCount;
                                        printerinfo.TotalPrintMono.value += iCount;
                                        printerinfo.TotalPrint.value += iCount;

                                        printerinfo.SimplexMonoNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexMono.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Copy mono simplex normal, with Copy-named counters in place
                                    // of the first eight Print ones.
                                    case 2: // Copy
                                        printerinfo.CopyNormalSimplexMono.value += iCount;
                                        printerinfo.CopySimplexNormal.value += iCount;
                                        printerinfo.CopySimplexMono.value += iCount;
                                        printerinfo.SimplexCopy.value += iCount;
                                        printerinfo.CopyMonoNormal.value += iCount;
                                        printerinfo.NormalCopy.value += iCount;
                                        printerinfo.TotalCopyMono.value += iCount;
                                        printerinfo.TotalCopy.value += iCount;

                                        printerinfo.SimplexMonoNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexMono.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalFax plus the six shared mono, simplex and normal
                                    // counters, each increased by iCount.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount;
                                        printerinfo.SimplexMonoNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexMono.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalOther and TotalOtherMono plus the six shared counters,
                                    // each increased by iCount.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount;
                                        printerinfo.TotalOtherMono.value += iCount;
                                        printerinfo.SimplexMonoNormal.value += iCount;
                                        printerinfo.SimplexNormal.value += iCount;
                                        printerinfo.SimplexMono.value += iCount;
                                        printerinfo.TotalSimplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Code 11 goes once to TotalScan; other codes add nothing.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Mono duplex rows reach here when the completed code is not 1 and the
                            // type is not 1.
                            if (isLargeFormat)
                            {
                                switch (iFunction)
                                {
                                    // Large weighting again. With iCount = 5, PrintLargeDuplexMono
                                    // and DuplexMonoLarge gain 5, while DuplexPrint, DuplexMono
                                    // and TotalDuplex gain 10.
                                    case 1: // Print
                                        printerinfo.PrintLargeDuplexMono.value += iCount;
                                        printerinfo.PrintDuplexLarge.value += iCount;
                                        printerinfo.PrintDuplexMono.value += iCount * 2;
                                        printerinfo.DuplexPrint.value += iCount * 2;
                                        printerinfo.PrintMonoLarge.value += iCount;
                                        printerinfo.LargePrint.value += iCount;
                                        printerinfo.TotalPrintMono.value += iCount * 2;
                                        printerinfo.TotalPrint.value += iCount * 2;

                                        printerinfo.DuplexMonoLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexMono.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Copy mono duplex large. The six shared DuplexMonoLarge group
                                    // counters are fed the same way by every function except scan.
                                    case 2: // Copy
                                        printerinfo.CopyLargeDuplexMono.value += iCount;
                                        printerinfo.CopyDuplexLarge.value += iCount;
                                        printerinfo.CopyDuplexMono.value += iCount * 2;
                                        printerinfo.DuplexCopy.value += iCount * 2;
                                        printerinfo.CopyMonoLarge.value += iCount;
                                        printerinfo.LargeCopy.value += iCount;
                                        printerinfo.TotalCopyMono.value += iCount * 2;
                                        printerinfo.TotalCopy.value += iCount * 2;

                                        printerinfo.DuplexMonoLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexMono.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // Fax doubles TotalFax and adds to the shared mono duplex
                                    // large group.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount * 2;
                                        printerinfo.DuplexMonoLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexMono.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;

                                    // TotalOther and TotalOtherMono gain twice iCount, then the
                                    // row feeds the shared group.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount * 2;
                                        printerinfo.TotalOtherMono.value += iCount * 2;
                                        printerinfo.DuplexMonoLarge.value += iCount;
                                        printerinfo.DuplexLarge.value += iCount;
                                        printerinfo.DuplexMono.value += iCount * 2;
                                        printerinfo.TotalDuplex.value += iCount * 2;
                                        printerinfo.LargeMono.value += iCount;
                                        printerinfo.TotalLarge.value += iCount;
                                        break;
                                    // Code 11 goes once to TotalScan; other codes add nothing.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Mono duplex normal, the last of the eight combinations. Each
                                // counter gains plain iCount.
                                switch (iFunction)
                                {
                                    // PrintMonoNormal, NormalPrint, TotalPrintMono and TotalPrint
                                    // are also fed by mono simplex normal rows, so they hold both
                                    // sides.
                                    case 1: // Print
                                        printerinfo.PrintNormalDuplexMono.value += iCount;
                                        printerinfo.PrintDuplexNormal.value += iCount;
                                        printerinfo.PrintDuplexMono.value += iCount;
                                        printerinfo.DuplexPrint.value += iCount;
                                        printerinfo.PrintMonoNormal.value += iCount;
                                        printerinfo.NormalPrint.value += iCount;
                                        printerinfo.TotalPrintMono.value += iCount;
                                        printerinfo.TotalPrint.value += iCount;

                                        printerinfo.DuplexMonoNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexMono.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Copy mono duplex normal mirrors print, with Copy-named
                                    // counters.
                                    case 2: // Copy
                                        printerinfo.CopyNormalDuplexMono.value += iCount;
                                        printerinfo.CopyDuplexNormal.value += iCount;
                                        printerinfo.CopyDuplexMono.value += iCount;
                                        printerinfo.DuplexCopy.value += iCount;
                                        printerinfo.CopyMonoNormal.value += iCount;
                                        printerinfo.NormalCopy.value += iCount;
                                        printerinfo.TotalCopyMono.value += iCount;
                                        printerinfo.TotalCopy.value += iCount;

                                        printerinfo.DuplexMonoNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexMono.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalFax plus the six shared mono, duplex and normal
                                    // counters, each increased by iCount.
                                    case 3: // Fax
                                        printerinfo.TotalFax.value += iCount;
                                        printerinfo.DuplexMonoNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexMono.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // TotalOther and TotalOtherMono plus the six shared counters,
                                    // each increased by iCount.
                                    case 6: // Other
                                        printerinfo.TotalOther.value += iCount;
                                        printerinfo.TotalOtherMono.value += iCount;
                                        printerinfo.DuplexMonoNormal.value += iCount;
                                        printerinfo.DuplexNormal.value += iCount;
                                        printerinfo.DuplexMono.value += iCount;
                                        printerinfo.TotalDuplex.value += iCount;
                                        printerinfo.NormalMono.value += iCount;
                                        printerinfo.TotalNormal.value += iCount;
                                        break;

                                    // Code 11 goes once to TotalScan; any other unlisted code is
                                    // dropped without a trace.
                                    default:
                                        switch (iFunction)
                                        {
                                            case 11:
                                                printerinfo.TotalScan.value += iCount;
                                                break;
                                            default:
                                                break;
                                        }
                                        break;

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error trace is gated on withFullTrace like the others. With tracing off, the
                // exception passes on with nothing logged here.
                if (withFullTrace)
                {
                    // Only ex.Message is written, not the stack trace. The label is "Meters loop"
                    // rather than the method name used by the start and end traces.
                    TTrace.Log(TTraceLevel.ERROR, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters loop", ex.Message), Array.Empty<object>());
                }
                // A bare throw rethrows the same exception object with its original stack trace.
                // Writing throw ex would reset the trace to this line.
                throw;
            }

            // The end trace is written only when the row walk finishes without an exception.
            if (withFullTrace)
            {
                // End trace, in the same format as the entry trace with the phase "End".
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetMetersSamsung", "End"), Array.Empty<object>());
            }
        }

        /// <summary>
        /// Maps a meter-table format code to the Large/Normal choice used for each row. It reads no
        /// state and has no side effects.
        /// </summary>
        private bool IsLargeFormat(int iFormat)
        {
            // Only the codes 2 and 20 count as large.
            if (iFormat == 2 || iFormat == 20)
                return true;

            // Every other value, including 0 and negative numbers, is treated as normal size, so
            // such rows get plain iCount with no doubling.
            return false;
        }
    }
}
