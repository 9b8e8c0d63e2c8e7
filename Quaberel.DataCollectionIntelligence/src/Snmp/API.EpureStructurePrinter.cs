/*
 * Cleans up one collected printer record in place; the record is the only data it reads or writes.
 * Text fields go through RemoveControlCharacters, a MAC address shorter than ten characters is
 * cleared, and toner and part levels that look unreported are set to -1. When EngineCount still
 * equals the record's defaultValue, the page counters are replaced by new Info_Int objects.
 * Negative counters are then floored at zero. If applyCalcArray is set, zero aggregates are filled
 * bottom-up from sums of finer counters, ManipulateMeters is called top-down on each parent and
 * its two sub-counters, and the location text is finally passed to AnalyzeAreaContent.
 */
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Snmp;

using System;

public partial class API : IApi
{
   /// <summary>
   /// Cleans up and normalizes printer-related data in the provided AuditInfo object.
   /// Removes control characters, replaces default or invalid values with -1, and adjusts meter values.
   /// </summary>
   /// <param name="printerinfo">The AuditInfo object containing printer details to be cleaned up.</param>
   public void EpureStructurePrinter(AuditInfo printerinfo)
    {
        // The manufacturer text cleaned here is upper-cased in the supply test further down. That
        // test therefore needs RemoveControlCharacters to return a non-null string, because
        // calling ToUpper on null throws. Each field is read and written back on the same record,
        // so no copy of the record is made.
        printerinfo.PrinterManufacturer.value = RemoveControlCharacters(printerinfo.PrinterManufacturer.value);
        printerinfo.PrinterModel.value = RemoveControlCharacters(printerinfo.PrinterModel.value);
        // The serial number is cleaned before excludeUnwantedSerialNumbers receives the record.
        // Whatever that call checks, it sees the cleaned string and not the raw one.
        printerinfo.PrinterSerialNumber.value = RemoveControlCharacters(printerinfo.PrinterSerialNumber.value);
        printerinfo.PrinterModelNumber.value = RemoveControlCharacters(printerinfo.PrinterModelNumber.value);
        printerinfo.PrinterName.value = RemoveControlCharacters(printerinfo.PrinterName.value);
        // The location is cleaned here and rewritten once more as the last step of the method
        // through AnalyzeAreaContent, so that call receives this cleaned text.
        printerinfo.PrinterLocation.value = RemoveControlCharacters(printerinfo.PrinterLocation.value);
        printerinfo.PrinterContact.value = RemoveControlCharacters(printerinfo.PrinterContact.value);
        printerinfo.FrontPanel.value = RemoveControlCharacters(printerinfo.FrontPanel.value);
        printerinfo.Alert.value = RemoveControlCharacters(printerinfo.Alert.value);
        printerinfo.FirmwareVersion.value = RemoveControlCharacters(printerinfo.FirmwareVersion.value);
        // MacAddress is not passed through RemoveControlCharacters; only its length is checked.
        // Any value of 0 to 9 characters is dropped. For example, an 8-character value such as
        // "00:1A:2B" is cleared, while a 12-character run of hex digits or the 17-character
        // colon-separated form is kept. Reading Length requires the value to be non-null.
        if (printerinfo.MacAddress.value.Length < 10)
        {
            // Blanking the text alone would leave the origin describing a value that is gone, so
            // the origin is reset in the same step. The -1 resets below use the same
            // value-plus-origin pairing.
            printerinfo.MacAddress.value = "";
            printerinfo.MacAddress.origin = Origin.ResetOrigine();
        }

        // This call comes after the serial number is cleaned and before any supply or meter work.
        // It receives the whole record, so any field it changes is seen by every step that
        // follows.
        excludeUnwantedSerialNumbers(printerinfo);
        // The flag is decided at the EngineCount test below but only acted on after the supply
        // sweep. It carries that decision across the steps in between.
        bool clearmeter = false;
        // Supplies from the one manufacturer in this literal are left as read. For every other
        // manufacturer, the four toner readings are tested against defaultValue. Both sides are
        // upper-cased, so any casing of the name matches, and the upper-casing follows the current
        // culture.
        if (printerinfo.PrinterManufacturer.value.ToUpper() != "Lexmark".ToUpper())
        {
            // Only the exact, case-sensitive string "Yes" selects the colour test. Any other
            // ColorSupport value, "yes" included, falls through to the black-only test in the else
            // branch.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                // One colour slot still equal to defaultValue marks the whole set as unreported.
                // For example, Black=40, Cyan=55, Magenta=defaultValue and Yellow=70 leaves all
                // four at -1, not only Magenta. These tests run before the negative sweep below,
                // so they compare the raw readings.
                if (printerinfo.Black.value == printerinfo.defaultValue || printerinfo.Cyan.value == printerinfo.defaultValue ||
                    printerinfo.Magenta.value == printerinfo.defaultValue || printerinfo.Yellow.value == printerinfo.defaultValue)
                {
                    // -1 is the value this method gives a supply or part level with no usable
                    // reading. The sweep further down maps any other negative level to the same
                    // -1, so later code sees a single marker for both cases.
                    printerinfo.Black.value = -1;
                    printerinfo.Black.origin = Origin.ResetOrigine();
                    printerinfo.Cyan.value = -1;
                    printerinfo.Cyan.origin = Origin.ResetOrigine();
                    printerinfo.Magenta.value = -1;
                    printerinfo.Magenta.origin = Origin.ResetOrigine();
                    printerinfo.Yellow.value = -1;
                    printerinfo.Yellow.origin = Origin.ResetOrigine();
                }
            }
            else
            {
                // On a device not flagged for colour only Black is compared. When it matches
                // defaultValue, all four slots are still reset, so any colour readings such a
                // device returned are discarded along with the black one.
                if (printerinfo.Black.value == printerinfo.defaultValue)
                {
                    printerinfo.Black.value = -1;
                    printerinfo.Black.origin = Origin.ResetOrigine();
                    printerinfo.Cyan.value = -1;
                    printerinfo.Cyan.origin = Origin.ResetOrigine();
                    printerinfo.Magenta.value = -1;
                    printerinfo.Magenta.origin = Origin.ResetOrigine();
                    printerinfo.Yellow.value = -1;
                    printerinfo.Yellow.origin = Origin.ResetOrigine();
                }
            }
        }

        // EngineCount is read here before the counter clamps further down, so the comparison sees
        // the collected value unchanged. The result is only stored in clearmeter; the replacement
        // happens after the supply sweep.
        if (printerinfo.EngineCount.value == printerinfo.defaultValue)
        {
            clearmeter = true;
        }

        // From here each supply level below zero is collapsed to exactly -1 with a reset origin.
        // For example, a reading of -3 becomes -1, while 0 and positive levels pass through
        // unchanged. These checks sit outside the manufacturer test, so they also apply to the
        // manufacturer whose toner skipped the defaultValue comparison.
        if (printerinfo.Black.value < 0)
        {
            printerinfo.Black.value = -1;
            printerinfo.Black.origin = Origin.ResetOrigine();
        }

        // The same strict test is used for each colour. A level of exactly 0 is kept as a real
        // reading, and only values below 0 are turned into the -1 marker.
        if (printerinfo.Cyan.value < 0)
        {
            printerinfo.Cyan.value = -1;
            printerinfo.Cyan.origin = Origin.ResetOrigine();
        }

        if (printerinfo.Magenta.value < 0)
        {
            printerinfo.Magenta.value = -1;
            printerinfo.Magenta.origin = Origin.ResetOrigine();
        }

        if (printerinfo.Yellow.value < 0)
        {
            printerinfo.Yellow.value = -1;
            printerinfo.Yellow.origin = Origin.ResetOrigine();
        }

        // The part levels follow the toner rule: a strictly negative value becomes -1 and its
        // origin is reset. A part that reports 0 keeps 0, which stays separate from the no-reading
        // marker.
        if (printerinfo.PartCleaningUnit.value < 0)
        {
            printerinfo.PartCleaningUnit.value = -1;
            printerinfo.PartCleaningUnit.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDevBlack.value < 0)
        {
            printerinfo.PartDevBlack.value = -1;
            printerinfo.PartDevBlack.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDevCyan.value < 0)
        {
            printerinfo.PartDevCyan.value = -1;
            printerinfo.PartDevCyan.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDevMagenta.value < 0)
        {
            printerinfo.PartDevMagenta.value = -1;
            printerinfo.PartDevMagenta.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDevYellow.value < 0)
        {
            printerinfo.PartDevYellow.value = -1;
            printerinfo.PartDevYellow.origin = Origin.ResetOrigine();
        }

        // Drum, developer, waste and the other part fields each get their own guard. A part left
        // out of this sweep could keep any negative value in place of the -1 marker.
        if (printerinfo.PartDrumBlack.value < 0)
        {
            printerinfo.PartDrumBlack.value = -1;
            printerinfo.PartDrumBlack.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDrumCyan.value < 0)
        {
            printerinfo.PartDrumCyan.value = -1;
            printerinfo.PartDrumCyan.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDrumMagenta.value < 0)
        {
            printerinfo.PartDrumMagenta.value = -1;
            printerinfo.PartDrumMagenta.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartDrumYellow.value < 0)
        {
            printerinfo.PartDrumYellow.value = -1;
            printerinfo.PartDrumYellow.origin = Origin.ResetOrigine();
        }

        // The remaining part fields run through the same value-and-origin reset. Their order has
        // no effect on the result, because each test reads and writes only its own field.
        if (printerinfo.PartFuserKit.value < 0)
        {
            printerinfo.PartFuserKit.value = -1;
            printerinfo.PartFuserKit.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartGroupLaser.value < 0)
        {
            printerinfo.PartGroupLaser.value = -1;
            printerinfo.PartGroupLaser.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartMaintenance.value < 0)
        {
            printerinfo.PartMaintenance.value = -1;
            printerinfo.PartMaintenance.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartOzoneFilter.value < 0)
        {
            printerinfo.PartOzoneFilter.value = -1;
            printerinfo.PartOzoneFilter.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartPaperDust.value < 0)
        {
            printerinfo.PartPaperDust.value = -1;
            printerinfo.PartPaperDust.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartStapleUnit.value < 0)
        {
            printerinfo.PartStapleUnit.value = -1;
            printerinfo.PartStapleUnit.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartTransferKit.value < 0)
        {
            printerinfo.PartTransferKit.value = -1;
            printerinfo.PartTransferKit.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartTransfertBelt.value < 0)
        {
            printerinfo.PartTransfertBelt.value = -1;
            printerinfo.PartTransfertBelt.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartTransfertRoller.value < 0)
        {
            printerinfo.PartTransfertRoller.value = -1;
            printerinfo.PartTransfertRoller.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartWastBlack.value < 0)
        {
            printerinfo.PartWastBlack.value = -1;
            printerinfo.PartWastBlack.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartWastCyan.value < 0)
        {
            printerinfo.PartWastCyan.value = -1;
            printerinfo.PartWastCyan.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartWastMagenta.value < 0)
        {
            printerinfo.PartWastMagenta.value = -1;
            printerinfo.PartWastMagenta.origin = Origin.ResetOrigine();
        }

        if (printerinfo.PartWastYellow.value < 0)
        {
            printerinfo.PartWastYellow.value = -1;
            printerinfo.PartWastYellow.origin = Origin.ResetOrigine();
        }

        // When EngineCount matched defaultValue, the listed page, print, copy, scan and fax
        // counters and the prefixed counters are each replaced by a newly constructed Info_Int.
        // This discards both the stored value and the origin. Supply and part levels are not in
        // this list, so they keep the outcome of the sweep above.
        if (clearmeter)
        {
            // The whole object is replaced instead of just its value. Whatever a new Info_Int
            // starts with is what the clamps and the derivation below see. If that starting value
            // is negative, the clamps that follow turn it into 0.
            printerinfo.EngineCount = new Info_Int();
            printerinfo.TotalMono = new Info_Int();
            printerinfo.TotalColor = new Info_Int();
            printerinfo.TotalNormal = new Info_Int();
            printerinfo.TotalLarge = new Info_Int();
            printerinfo.NormalMono = new Info_Int();
            printerinfo.NormalColor = new Info_Int();
            printerinfo.LargeMono = new Info_Int();
            printerinfo.LargeColor = new Info_Int();
            printerinfo.Marianne = new Info_Int();
            printerinfo.MariannePrint = new Info_Int();
            printerinfo.MarianneCopy = new Info_Int();
            printerinfo.TotalSimplex = new Info_Int();
            printerinfo.TotalDuplex = new Info_Int();
            printerinfo.SimplexMono = new Info_Int();
            printerinfo.SimplexColor = new Info_Int();
            printerinfo.SimplexNormal = new Info_Int();
            printerinfo.SimplexLarge = new Info_Int();
            printerinfo.SimplexMonoNormal = new Info_Int();
            printerinfo.SimplexColorNormal = new Info_Int();
            printerinfo.SimplexMonoLarge = new Info_Int();
            printerinfo.SimplexColorLarge = new Info_Int();
            printerinfo.DuplexMono = new Info_Int();
            printerinfo.DuplexColor = new Info_Int();
            printerinfo.DuplexNormal = new Info_Int();
            printerinfo.DuplexLarge = new Info_Int();
            printerinfo.DuplexMonoNormal = new Info_Int();
            printerinfo.DuplexColorNormal = new Info_Int();
            printerinfo.DuplexMonoLarge = new Info_Int();
            printerinfo.DuplexColorLarge = new Info_Int();
            // The print and copy breakdowns are cleared together with the device-wide totals. That
            // way the derivation below cannot rebuild a total from old sub-counters left behind
            // from before the reset.
            printerinfo.TotalPrint = new Info_Int();
            printerinfo.SimplexPrint = new Info_Int();
            printerinfo.DuplexPrint = new Info_Int();
            printerinfo.NormalPrint = new Info_Int();
            printerinfo.LargePrint = new Info_Int();
            printerinfo.TotalCopy = new Info_Int();
            printerinfo.SimplexCopy = new Info_Int();
            printerinfo.DuplexCopy = new Info_Int();
            printerinfo.NormalCopy = new Info_Int();
            printerinfo.LargeCopy = new Info_Int();
            printerinfo.TotalPrintMono = new Info_Int();
            printerinfo.TotalPrintColor = new Info_Int();
            printerinfo.PrintSimplexMono = new Info_Int();
            printerinfo.PrintSimplexColor = new Info_Int();
            printerinfo.PrintDuplexMono = new Info_Int();
            printerinfo.PrintDuplexColor = new Info_Int();
            printerinfo.PrintSimplexNormal = new Info_Int();
            printerinfo.PrintSimplexLarge = new Info_Int();
            printerinfo.PrintDuplexNormal = new Info_Int();
            printerinfo.PrintDuplexLarge = new Info_Int();
            printerinfo.PrintMonoNormal = new Info_Int();
            printerinfo.PrintMonoLarge = new Info_Int();
            printerinfo.PrintColorNormal = new Info_Int();
            printerinfo.PrintColorLarge = new Info_Int();
            printerinfo.TotalCopyMono = new Info_Int();
            printerinfo.TotalCopyColor = new Info_Int();
            printerinfo.CopySimplexMono = new Info_Int();
            printerinfo.CopySimplexColor = new Info_Int();
            printerinfo.CopyDuplexMono = new Info_Int();
            printerinfo.CopyDuplexColor = new Info_Int();
            printerinfo.CopySimplexNormal = new Info_Int();
            printerinfo.CopySimplexLarge = new Info_Int();
            printerinfo.CopyDuplexNormal = new Info_Int();
            printerinfo.CopyDuplexLarge = new Info_Int();
            printerinfo.CopyMonoNormal = new Info_Int();
            printerinfo.CopyMonoLarge = new Info_Int();
            printerinfo.CopyColorNormal = new Info_Int();
            printerinfo.CopyColorLarge = new Info_Int();
            printerinfo.TotalOtherMono = new Info_Int();
            printerinfo.TotalOtherColor = new Info_Int();
            printerinfo.PrintNormalSimplexMono = new Info_Int();
            printerinfo.PrintNormalDuplexMono = new Info_Int();
            printerinfo.PrintNormalSimplexColor = new Info_Int();
            printerinfo.PrintNormalDuplexColor = new Info_Int();
            printerinfo.PrintLargeSimplexMono = new Info_Int();
            printerinfo.PrintLargeDuplexMono = new Info_Int();
            printerinfo.PrintLargeSimplexColor = new Info_Int();
            printerinfo.PrintLargeDuplexColor = new Info_Int();
            printerinfo.CopyNormalSimplexMono = new Info_Int();
            printerinfo.CopyNormalDuplexMono = new Info_Int();
            printerinfo.CopyNormalSimplexColor = new Info_Int();
            printerinfo.CopyNormalDuplexColor = new Info_Int();
            printerinfo.CopyLargeSimplexMono = new Info_Int();
            printerinfo.CopyLargeDuplexMono = new Info_Int();
            printerinfo.CopyLargeSimplexColor = new Info_Int();
            printerinfo.CopyLargeDuplexColor = new Info_Int();
            printerinfo.TotalFax = new Info_Int();
            printerinfo.TotalScan = new Info_Int();
            // The prefixed counters from here to the end of the block are cleared in the same pass
            // as the generic meters. A single defaultValue in EngineCount therefore resets them
            // all, whatever their own values were.
            printerinfo.Canon101 = new Info_Int();
            printerinfo.Canon102 = new Info_Int();
            printerinfo.Canon103 = new Info_Int();
            printerinfo.Canon104 = new Info_Int();
            printerinfo.Canon105 = new Info_Int();
            printerinfo.Canon106 = new Info_Int();
            printerinfo.Canon108 = new Info_Int();
            printerinfo.Canon109 = new Info_Int();
            printerinfo.Canon112 = new Info_Int();
            printerinfo.Canon113 = new Info_Int();
            printerinfo.Canon114 = new Info_Int();
            printerinfo.Canon122 = new Info_Int();
            printerinfo.Canon123 = new Info_Int();
            printerinfo.Canon124 = new Info_Int();
            printerinfo.Canon125 = new Info_Int();
            printerinfo.Canon134 = new Info_Int();
            printerinfo.Canon148 = new Info_Int();
            printerinfo.Canon149 = new Info_Int();
            printerinfo.Canon201 = new Info_Int();
            printerinfo.Canon221 = new Info_Int();
            printerinfo.Canon231 = new Info_Int();
            printerinfo.Canon232 = new Info_Int();
            printerinfo.Canon301 = new Info_Int();
            printerinfo.Canon405 = new Info_Int();
            printerinfo.Canon409 = new Info_Int();
            printerinfo.Canon501 = new Info_Int();
            printerinfo.Canon502 = new Info_Int();
            printerinfo.Canon701 = new Info_Int();
            printerinfo.Canon702 = new Info_Int();
            printerinfo.Canon915 = new Info_Int();
            printerinfo.Canon916 = new Info_Int();
            printerinfo.Canon964 = new Info_Int();
            printerinfo.Canon965 = new Info_Int();
            printerinfo.XeroxLevel1 = new Info_Int();
            printerinfo.XeroxLevel2 = new Info_Int();
            printerinfo.XeroxLevel3 = new Info_Int();
            printerinfo.RicohDevMono = new Info_Int();
            printerinfo.RicohDevColor = new Info_Int();
            printerinfo.RicohColor1 = new Info_Int();
            printerinfo.RicohColor2 = new Info_Int();
            printerinfo.RicohColor3 = new Info_Int();
            printerinfo.JalrovikLevel1 = new Info_Int();
            printerinfo.JalrovikLevel2 = new Info_Int();
            printerinfo.JalrovikLevel3 = new Info_Int();
            printerinfo.HPPrintAccent = new Info_Int();
            printerinfo.HPCopyAccent = new Info_Int();
            printerinfo.HPFaxAccent = new Info_Int();
            printerinfo.HPPrintOffice = new Info_Int();
            printerinfo.HPCopyOffice = new Info_Int();
            printerinfo.HPFaxOffice = new Info_Int();
            printerinfo.HPPrintProfessional = new Info_Int();
            printerinfo.HPCopyProfessional = new Info_Int();
            printerinfo.HPFaxProfessional = new Info_Int();
            printerinfo.HPEngineCycle = new Info_Int();
            printerinfo.HPMonoCycle = new Info_Int();
            printerinfo.HPColorCycle = new Info_Int();
            printerinfo.LexmarkHighlight = new Info_Int();
            printerinfo.LexmarkGraphics = new Info_Int();
            printerinfo.LexmarkBusiness = new Info_Int();
            printerinfo.LexmarkClicsMono = new Info_Int();
            printerinfo.LexmarkClicsColor = new Info_Int();
            printerinfo.LexmarkClicsTotal = new Info_Int();
            printerinfo.LexmarkClicsScan = new Info_Int();
        }

        // Counters are floored at 0 here, unlike supply levels, which become -1, and their origin
        // is left untouched. A counter that read -5 therefore keeps its recorded source but now
        // reports 0. These clamps also apply to objects just replaced by the clearmeter block.
        if (printerinfo.EngineCount.value < 0)
        {
            printerinfo.EngineCount.value = 0;
        }

        if (printerinfo.TotalMono.value < 0)
        {
            printerinfo.TotalMono.value = 0;
        }

        if (printerinfo.TotalColor.value < 0)
        {
            printerinfo.TotalColor.value = 0;
        }

        // The derivation below only fills a total whose value is exactly 0. Clamping first means a
        // negative total becomes 0 and so becomes eligible to be rebuilt from its parts. For
        // example, TotalPrint=-1 becomes 0 and can then take TotalPrintMono+TotalPrintColor.
        if (printerinfo.TotalPrint.value < 0)
        {
            printerinfo.TotalPrint.value = 0;
        }

        if (printerinfo.TotalCopy.value < 0)
        {
            printerinfo.TotalCopy.value = 0;
        }

        if (printerinfo.TotalSimplex.value < 0)
        {
            printerinfo.TotalSimplex.value = 0;
        }

        // The side totals are clamped before the derivation for the same reason. A negative
        // TotalDuplex that reaches 0 here can later be replaced by DuplexPrint+DuplexCopy.
        if (printerinfo.TotalDuplex.value < 0)
        {
            printerinfo.TotalDuplex.value = 0;
        }

        if (printerinfo.TotalNormal.value < 0)
        {
            printerinfo.TotalNormal.value = 0;
        }

        if (printerinfo.TotalLarge.value < 0)
        {
            printerinfo.TotalLarge.value = 0;
        }

        if (printerinfo.TotalPrintMono.value < 0)
        {
            printerinfo.TotalPrintMono.value = 0;
        }

        if (printerinfo.TotalPrintColor.value < 0)
        {
            printerinfo.TotalPrintColor.value = 0;
        }

        if (printerinfo.TotalCopyMono.value < 0)
        {
            printerinfo.TotalCopyMono.value = 0;
        }

        if (printerinfo.TotalCopyColor.value < 0)
        {
            printerinfo.TotalCopyColor.value = 0;
        }

        // TotalFax is floored with the other counters because one NormalMono formula below adds it
        // in. Without this clamp, a negative fax count would lower that derived sum.
        if (printerinfo.TotalFax.value < 0)
        {
            printerinfo.TotalFax.value = 0;
        }

        if (printerinfo.TotalScan.value < 0)
        {
            printerinfo.TotalScan.value = 0;
        }

        // These size-and-colour counters are inputs to several derivation sums. Clamping them
        // first keeps a negative input from shrinking a sum. For example, -1 plus 400 would
        // otherwise produce 399 and look like a real reading.
        if (printerinfo.NormalMono.value < 0)
        {
            printerinfo.NormalMono.value = 0;
        }

        if (printerinfo.NormalColor.value < 0)
        {
            printerinfo.NormalColor.value = 0;
        }

        if (printerinfo.NormalPrint.value < 0)
        {
            printerinfo.NormalPrint.value = 0;
        }

        if (printerinfo.NormalCopy.value < 0)
        {
            printerinfo.NormalCopy.value = 0;
        }

        if (printerinfo.LargeMono.value < 0)
        {
            printerinfo.LargeMono.value = 0;
        }

        if (printerinfo.LargeColor.value < 0)
        {
            printerinfo.LargeColor.value = 0;
        }

        if (printerinfo.LargePrint.value < 0)
        {
            printerinfo.LargePrint.value = 0;
        }

        if (printerinfo.LargeCopy.value < 0)
        {
            printerinfo.LargeCopy.value = 0;
        }

        if (printerinfo.Marianne.value < 0)
        {
            printerinfo.Marianne.value = 0;
        }

        if (printerinfo.MariannePrint.value < 0)
        {
            printerinfo.MariannePrint.value = 0;
        }

        if (printerinfo.MarianneCopy.value < 0)
        {
            printerinfo.MarianneCopy.value = 0;
        }

        if (printerinfo.SimplexMono.value < 0)
        {
            printerinfo.SimplexMono.value = 0;
        }

        if (printerinfo.SimplexColor.value < 0)
        {
            printerinfo.SimplexColor.value = 0;
        }

        if (printerinfo.SimplexPrint.value < 0)
        {
            printerinfo.SimplexPrint.value = 0;
        }

        if (printerinfo.SimplexCopy.value < 0)
        {
            printerinfo.SimplexCopy.value = 0;
        }

        if (printerinfo.SimplexNormal.value < 0)
        {
            printerinfo.SimplexNormal.value = 0;
        }

        if (printerinfo.SimplexLarge.value < 0)
        {
            printerinfo.SimplexLarge.value = 0;
        }

        if (printerinfo.DuplexMono.value < 0)
        {
            printerinfo.DuplexMono.value = 0;
        }

        if (printerinfo.DuplexColor.value < 0)
        {
            printerinfo.DuplexColor.value = 0;
        }

        if (printerinfo.DuplexPrint.value < 0)
        {
            printerinfo.DuplexPrint.value = 0;
        }

        if (printerinfo.DuplexCopy.value < 0)
        {
            printerinfo.DuplexCopy.value = 0;
        }

        if (printerinfo.DuplexNormal.value < 0)
        {
            printerinfo.DuplexNormal.value = 0;
        }

        if (printerinfo.DuplexLarge.value < 0)
        {
            printerinfo.DuplexLarge.value = 0;
        }

        // The side, colour and size cells are clamped before the device-wide rules add print and
        // copy values into them or read them back as inputs.
        if (printerinfo.SimplexMonoNormal.value < 0)
        {
            printerinfo.SimplexMonoNormal.value = 0;
        }

        if (printerinfo.SimplexMonoLarge.value < 0)
        {
            printerinfo.SimplexMonoLarge.value = 0;
        }

        if (printerinfo.SimplexColorNormal.value < 0)
        {
            printerinfo.SimplexColorNormal.value = 0;
        }

        if (printerinfo.SimplexColorLarge.value < 0)
        {
            printerinfo.SimplexColorLarge.value = 0;
        }

        if (printerinfo.DuplexMonoNormal.value < 0)
        {
            printerinfo.DuplexMonoNormal.value = 0;
        }

        if (printerinfo.DuplexMonoLarge.value < 0)
        {
            printerinfo.DuplexMonoLarge.value = 0;
        }

        if (printerinfo.DuplexColorNormal.value < 0)
        {
            printerinfo.DuplexColorNormal.value = 0;
        }

        if (printerinfo.DuplexColorLarge.value < 0)
        {
            printerinfo.DuplexColorLarge.value = 0;
        }

        // The print breakdowns are clamped before use. The derivation reads them both as targets,
        // through the ==0 test, and as inputs to higher print totals.
        if (printerinfo.PrintMonoNormal.value < 0)
        {
            printerinfo.PrintMonoNormal.value = 0;
        }

        if (printerinfo.PrintMonoLarge.value < 0)
        {
            printerinfo.PrintMonoLarge.value = 0;
        }

        if (printerinfo.PrintColorNormal.value < 0)
        {
            printerinfo.PrintColorNormal.value = 0;
        }

        if (printerinfo.PrintColorLarge.value < 0)
        {
            printerinfo.PrintColorLarge.value = 0;
        }

        if (printerinfo.PrintSimplexMono.value < 0)
        {
            printerinfo.PrintSimplexMono.value = 0;
        }

        if (printerinfo.PrintSimplexColor.value < 0)
        {
            printerinfo.PrintSimplexColor.value = 0;
        }

        if (printerinfo.PrintSimplexNormal.value < 0)
        {
            printerinfo.PrintSimplexNormal.value = 0;
        }

        if (printerinfo.PrintSimplexLarge.value < 0)
        {
            printerinfo.PrintSimplexLarge.value = 0;
        }

        if (printerinfo.PrintDuplexMono.value < 0)
        {
            printerinfo.PrintDuplexMono.value = 0;
        }

        if (printerinfo.PrintDuplexColor.value < 0)
        {
            printerinfo.PrintDuplexColor.value = 0;
        }

        if (printerinfo.PrintDuplexNormal.value < 0)
        {
            printerinfo.PrintDuplexNormal.value = 0;
        }

        if (printerinfo.PrintDuplexLarge.value < 0)
        {
            printerinfo.PrintDuplexLarge.value = 0;
        }

        // The copy breakdowns get the same clamp as the print ones, so the mirrored copy
        // derivation starts from non-negative values.
        if (printerinfo.CopyMonoNormal.value < 0)
        {
            printerinfo.CopyMonoNormal.value = 0;
        }

        if (printerinfo.CopyMonoLarge.value < 0)
        {
            printerinfo.CopyMonoLarge.value = 0;
        }

        if (printerinfo.CopyColorNormal.value < 0)
        {
            printerinfo.CopyColorNormal.value = 0;
        }

        if (printerinfo.CopyColorLarge.value < 0)
        {
            printerinfo.CopyColorLarge.value = 0;
        }

        if (printerinfo.CopySimplexMono.value < 0)
        {
            printerinfo.CopySimplexMono.value = 0;
        }

        if (printerinfo.CopySimplexColor.value < 0)
        {
            printerinfo.CopySimplexColor.value = 0;
        }

        if (printerinfo.CopySimplexNormal.value < 0)
        {
            printerinfo.CopySimplexNormal.value = 0;
        }

        if (printerinfo.CopySimplexLarge.value < 0)
        {
            printerinfo.CopySimplexLarge.value = 0;
        }

        if (printerinfo.CopyDuplexMono.value < 0)
        {
            printerinfo.CopyDuplexMono.value = 0;
        }

        if (printerinfo.CopyDuplexColor.value < 0)
        {
            printerinfo.CopyDuplexColor.value = 0;
        }

        if (printerinfo.CopyDuplexNormal.value < 0)
        {
            printerinfo.CopyDuplexNormal.value = 0;
        }

        if (printerinfo.CopyDuplexLarge.value < 0)
        {
            printerinfo.CopyDuplexLarge.value = 0;
        }

        if (printerinfo.TotalOtherMono.value < 0)
        {
            printerinfo.TotalOtherMono.value = 0;
        }

        if (printerinfo.TotalOtherColor.value < 0)
        {
            printerinfo.TotalOtherColor.value = 0;
        }

        // These are the finest print and copy leaves; every derivation chain below starts from
        // them. A negative leaf left in place would spread into each sum built above it.
        if (printerinfo.PrintNormalSimplexMono.value < 0)
        {
            printerinfo.PrintNormalSimplexMono.value = 0;
        }

        if (printerinfo.PrintNormalDuplexMono.value < 0)
        {
            printerinfo.PrintNormalDuplexMono.value = 0;
        }

        if (printerinfo.PrintNormalSimplexColor.value < 0)
        {
            printerinfo.PrintNormalSimplexColor.value = 0;
        }

        if (printerinfo.PrintNormalDuplexColor.value < 0)
        {
            printerinfo.PrintNormalDuplexColor.value = 0;
        }

        if (printerinfo.PrintLargeSimplexMono.value < 0)
        {
            printerinfo.PrintLargeSimplexMono.value = 0;
        }

        if (printerinfo.PrintLargeDuplexMono.value < 0)
        {
            printerinfo.PrintLargeDuplexMono.value = 0;
        }

        if (printerinfo.PrintLargeSimplexColor.value < 0)
        {
            printerinfo.PrintLargeSimplexColor.value = 0;
        }

        if (printerinfo.PrintLargeDuplexColor.value < 0)
        {
            printerinfo.PrintLargeDuplexColor.value = 0;
        }

        if (printerinfo.CopyNormalSimplexMono.value < 0)
        {
            printerinfo.CopyNormalSimplexMono.value = 0;
        }

        if (printerinfo.CopyNormalDuplexMono.value < 0)
        {
            printerinfo.CopyNormalDuplexMono.value = 0;
        }

        if (printerinfo.CopyNormalSimplexColor.value < 0)
        {
            printerinfo.CopyNormalSimplexColor.value = 0;
        }

        if (printerinfo.CopyNormalDuplexColor.value < 0)
        {
            printerinfo.CopyNormalDuplexColor.value = 0;
        }

        if (printerinfo.CopyLargeSimplexMono.value < 0)
        {
            printerinfo.CopyLargeSimplexMono.value = 0;
        }

        if (printerinfo.CopyLargeDuplexMono.value < 0)
        {
            printerinfo.CopyLargeDuplexMono.value = 0;
        }

        if (printerinfo.CopyLargeSimplexColor.value < 0)
        {
            printerinfo.CopyLargeSimplexColor.value = 0;
        }

        if (printerinfo.CopyLargeDuplexColor.value < 0)
        {
            printerinfo.CopyLargeDuplexColor.value = 0;
        }

        // The prefixed counters from here on are floored at zero like the generic ones. None of
        // them is read by the derivation rules or the ManipulateMeters calls below.
        if (printerinfo.RicohDevMono.value < 0)
        {
            printerinfo.RicohDevMono.value = 0;
        }

        if (printerinfo.RicohDevColor.value < 0)
        {
            printerinfo.RicohDevColor.value = 0;
        }

        if (printerinfo.RicohColor1.value < 0)
        {
            printerinfo.RicohColor1.value = 0;
        }

        if (printerinfo.RicohColor2.value < 0)
        {
            printerinfo.RicohColor2.value = 0;
        }

        if (printerinfo.RicohColor3.value < 0)
        {
            printerinfo.RicohColor3.value = 0;
        }

        if (printerinfo.Canon101.value < 0)
        {
            printerinfo.Canon101.value = 0;
        }

        if (printerinfo.Canon102.value < 0)
        {
            printerinfo.Canon102.value = 0;
        }

        if (printerinfo.Canon103.value < 0)
        {
            printerinfo.Canon103.value = 0;
        }

        if (printerinfo.Canon104.value < 0)
        {
            printerinfo.Canon104.value = 0;
        }

        if (printerinfo.Canon105.value < 0)
        {
            printerinfo.Canon105.value = 0;
        }

        if (printerinfo.Canon106.value < 0)
        {
            printerinfo.Canon106.value = 0;
        }

        if (printerinfo.Canon108.value < 0)
        {
            printerinfo.Canon108.value = 0;
        }

        if (printerinfo.Canon109.value < 0)
        {
            printerinfo.Canon109.value = 0;
        }

        if (printerinfo.Canon112.value < 0)
        {
            printerinfo.Canon112.value = 0;
        }

        if (printerinfo.Canon113.value < 0)
        {
            printerinfo.Canon113.value = 0;
        }

        if (printerinfo.Canon114.value < 0)
        {
            printerinfo.Canon114.value = 0;
        }

        if (printerinfo.Canon122.value < 0)
        {
            printerinfo.Canon122.value = 0;
        }

        if (printerinfo.Canon123.value < 0)
        {
            printerinfo.Canon123.value = 0;
        }

        if (printerinfo.Canon124.value < 0)
        {
            printerinfo.Canon124.value = 0;
        }

        if (printerinfo.Canon125.value < 0)
        {
            printerinfo.Canon125.value = 0;
        }

        if (printerinfo.Canon134.value < 0)
        {
            printerinfo.Canon134.value = 0;
        }

        if (printerinfo.Canon148.value < 0)
        {
            printerinfo.Canon148.value = 0;
        }

        if (printerinfo.Canon149.value < 0)
        {
            printerinfo.Canon149.value = 0;
        }

        if (printerinfo.Canon201.value < 0)
        {
            printerinfo.Canon201.value = 0;
        }

        if (printerinfo.Canon221.value < 0)
        {
            printerinfo.Canon221.value = 0;
        }

        if (printerinfo.Canon231.value < 0)
        {
            printerinfo.Canon231.value = 0;
        }

        if (printerinfo.Canon232.value < 0)
        {
            printerinfo.Canon232.value = 0;
        }

        if (printerinfo.Canon301.value < 0)
        {
            printerinfo.Canon301.value = 0;
        }

        if (printerinfo.Canon405.value < 0)
        {
            printerinfo.Canon405.value = 0;
        }

        if (printerinfo.Canon409.value < 0)
        {
            printerinfo.Canon409.value = 0;
        }

        if (printerinfo.Canon501.value < 0)
        {
            printerinfo.Canon501.value = 0;
        }

        if (printerinfo.Canon502.value < 0)
        {
            printerinfo.Canon502.value = 0;
        }

        if (printerinfo.Canon701.value < 0)
        {
            printerinfo.Canon701.value = 0;
        }

        if (printerinfo.Canon702.value < 0)
        {
            printerinfo.Canon702.value = 0;
        }

        if (printerinfo.Canon915.value < 0)
        {
            printerinfo.Canon915.value = 0;
        }

        if (printerinfo.Canon916.value < 0)
        {
            printerinfo.Canon916.value = 0;
        }

        if (printerinfo.Canon964.value < 0)
        {
            printerinfo.Canon964.value = 0;
        }

        if (printerinfo.Canon965.value < 0)
        {
            printerinfo.Canon965.value = 0;
        }

        if (printerinfo.XeroxLevel1.value < 0)
        {
            printerinfo.XeroxLevel1.value = 0;
        }

        if (printerinfo.XeroxLevel2.value < 0)
        {
            printerinfo.XeroxLevel2.value = 0;
        }

        if (printerinfo.XeroxLevel3.value < 0)
        {
            printerinfo.XeroxLevel3.value = 0;
        }

        if (printerinfo.JalrovikLevel1.value < 0)
        {
            printerinfo.JalrovikLevel1.value = 0;
        }

        if (printerinfo.JalrovikLevel2.value < 0)
        {
            printerinfo.JalrovikLevel2.value = 0;
        }

        if (printerinfo.JalrovikLevel3.value < 0)
        {
            printerinfo.JalrovikLevel3.value = 0;
        }

        if (printerinfo.HPPrintAccent.value < 0)
        {
            printerinfo.HPPrintAccent.value = 0;
        }

        if (printerinfo.HPCopyAccent.value < 0)
        {
            printerinfo.HPCopyAccent.value = 0;
        }

        if (printerinfo.HPFaxAccent.value < 0)
        {
            printerinfo.HPFaxAccent.value = 0;
        }

        if (printerinfo.HPPrintOffice.value < 0)
        {
            printerinfo.HPPrintOffice.value = 0;
        }

        if (printerinfo.HPCopyOffice.value < 0)
        {
            printerinfo.HPCopyOffice.value = 0;
        }

        if (printerinfo.HPFaxOffice.value < 0)
        {
            printerinfo.HPFaxOffice.value = 0;
        }

        if (printerinfo.HPPrintProfessional.value < 0)
        {
            printerinfo.HPPrintProfessional.value = 0;
        }

        if (printerinfo.HPCopyProfessional.value < 0)
        {
            printerinfo.HPCopyProfessional.value = 0;
        }

        if (printerinfo.HPFaxProfessional.value < 0)
        {
            printerinfo.HPFaxProfessional.value = 0;
        }

        if (printerinfo.HPEngineCycle.value < 0)
        {
            printerinfo.HPEngineCycle.value = 0;
        }

        if (printerinfo.HPMonoCycle.value < 0)
        {
            printerinfo.HPMonoCycle.value = 0;
        }

        if (printerinfo.HPColorCycle.value < 0)
        {
            printerinfo.HPColorCycle.value = 0;
        }

        if (printerinfo.LexmarkHighlight.value < 0)
        {
            printerinfo.LexmarkHighlight.value = 0;
        }

        if (printerinfo.LexmarkGraphics.value < 0)
        {
            printerinfo.LexmarkGraphics.value = 0;
        }

        if (printerinfo.LexmarkBusiness.value < 0)
        {
            printerinfo.LexmarkBusiness.value = 0;
        }

        if (printerinfo.LexmarkClicsMono.value < 0)
        {
            printerinfo.LexmarkClicsMono.value = 0;
        }

        if (printerinfo.LexmarkClicsColor.value < 0)
        {
            printerinfo.LexmarkClicsColor.value = 0;
        }

        if (printerinfo.LexmarkClicsScan.value < 0)
        {
            printerinfo.LexmarkClicsScan.value = 0;
        }

        if (printerinfo.LexmarkClicsTotal.value < 0)
        {
            printerinfo.LexmarkClicsTotal.value = 0;
        }

        // When applyCalcArray is false, the derivation and the top-down ManipulateMeters stage are
        // both skipped. The counters then leave this method with only the clears and clamps above
        // applied. The location step after this block still runs.
        if (printerinfo.applyCalcArray) //calcul des meters
        {
            // Each rule here follows one pattern. A target is filled only when it is exactly 0 and
            // the sum of its two parts is not 0, and the filled value gets a SetCalcOrigin naming
            // the formula. For example, PrintNormalSimplexMono=300, PrintNormalSimplexColor=200
            // and PrintSimplexNormal=0 give PrintSimplexNormal=500. A non-zero target is never
            // overwritten.
            if (printerinfo.PrintSimplexNormal.value == 0 && printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalSimplexColor.value != 0)
            {
                printerinfo.PrintSimplexNormal.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalSimplexColor.value;
                printerinfo.PrintSimplexNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalSimplexColor");
            }

            // The same rule is applied to large-size simplex printing. Only the sum needs to be
            // non-zero, so 0 mono and 40 colour still give PrintSimplexLarge=40.
            if (printerinfo.PrintSimplexLarge.value == 0 && printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeSimplexColor.value != 0)
            {
                printerinfo.PrintSimplexLarge.value = printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeSimplexColor.value;
                printerinfo.PrintSimplexLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexMono+PrintLargeSimplexColor");
            }

            // The four simplex print partials are built from the finest leaves first. The
            // SimplexPrint rules just below can then use them even when the device only reported
            // leaves.
            if (printerinfo.PrintSimplexMono.value == 0 && printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintLargeSimplexMono.value != 0)
            {
                printerinfo.PrintSimplexMono.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintLargeSimplexMono.value;
                printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintLargeSimplexMono");
            }

            // The colour partial mirrors the mono one: normal plus large simplex colour. For
            // example, 120 + 10 gives 130 when PrintSimplexColor was 0.
            if (printerinfo.PrintSimplexColor.value == 0 && printerinfo.PrintNormalSimplexColor.value + printerinfo.PrintLargeSimplexColor.value != 0)
            {
                printerinfo.PrintSimplexColor.value = printerinfo.PrintNormalSimplexColor.value + printerinfo.PrintLargeSimplexColor.value;
                printerinfo.PrintSimplexColor.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+PrintLargeSimplexColor");
            }

            // SimplexPrint has two candidate formulas, and the mono-plus-colour sum is tried
            // first. For example, with PrintSimplexMono=500 and PrintSimplexColor=0, SimplexPrint
            // becomes 500 and the normal-plus-large rule is skipped, even if it would give 520.
            if (printerinfo.SimplexPrint.value == 0 && printerinfo.PrintSimplexMono.value + printerinfo.PrintSimplexColor.value != 0)
            {
                printerinfo.SimplexPrint.value = printerinfo.PrintSimplexMono.value + printerinfo.PrintSimplexColor.value;
                printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("PrintSimplexMono+PrintSimplexColor");
            }

            // This fallback covers records that have size splits but no colour splits. Both
            // candidates share the guard on SimplexPrint being 0, so at most one of them writes.
            if (printerinfo.SimplexPrint.value == 0 && printerinfo.PrintSimplexNormal.value + printerinfo.PrintSimplexLarge.value != 0)
            {
                printerinfo.SimplexPrint.value = printerinfo.PrintSimplexNormal.value + printerinfo.PrintSimplexLarge.value;
                printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("PrintSimplexNormal+PrintSimplexLarge");
            }

            // The duplex print branch mirrors the simplex branch rule for rule: leaves into
            // partials, then partials into DuplexPrint. Changing one branch without the other
            // would make simplex and duplex totals come from different sources.
            if (printerinfo.PrintDuplexNormal.value == 0 && printerinfo.PrintNormalDuplexMono.value + printerinfo.PrintNormalDuplexColor.value != 0)
            {
                printerinfo.PrintDuplexNormal.value = printerinfo.PrintNormalDuplexMono.value + printerinfo.PrintNormalDuplexColor.value;
                printerinfo.PrintDuplexNormal.origin = Origin.SetCalcOrigin("PrintNormalDuplexMono+PrintNormalDuplexColor");
            }

            if (printerinfo.PrintDuplexLarge.value == 0 && printerinfo.PrintLargeDuplexMono.value + printerinfo.PrintLargeDuplexColor.value != 0)
            {
                printerinfo.PrintDuplexLarge.value = printerinfo.PrintLargeDuplexMono.value + printerinfo.PrintLargeDuplexColor.value;
                printerinfo.PrintDuplexLarge.origin = Origin.SetCalcOrigin("PrintLargeDuplexMono+PrintLargeDuplexColor");
            }

            // The duplex mono partial combines normal and large duplex mono leaves. For example,
            // 90 + 0 gives 90. Like the other partials, it must exist before DuplexPrint is tried.
            if (printerinfo.PrintDuplexMono.value == 0 && printerinfo.PrintNormalDuplexMono.value + printerinfo.PrintLargeDuplexMono.value != 0)
            {
                printerinfo.PrintDuplexMono.value = printerinfo.PrintNormalDuplexMono.value + printerinfo.PrintLargeDuplexMono.value;
                printerinfo.PrintDuplexMono.origin = Origin.SetCalcOrigin("PrintNormalDuplexMono+PrintLargeDuplexMono");
            }

            if (printerinfo.PrintDuplexColor.value == 0 && printerinfo.PrintNormalDuplexColor.value + printerinfo.PrintLargeDuplexColor.value != 0)
            {
                printerinfo.PrintDuplexColor.value = printerinfo.PrintNormalDuplexColor.value + printerinfo.PrintLargeDuplexColor.value;
                printerinfo.PrintDuplexColor.origin = Origin.SetCalcOrigin("PrintNormalDuplexColor+PrintLargeDuplexColor");
            }

            // DuplexPrint takes the mono-plus-colour sum first and otherwise the normal-plus-large
            // sum. For example, PrintDuplexNormal=120 and PrintDuplexLarge=30 give 150, but only
            // when PrintDuplexMono+PrintDuplexColor was 0.
            if (printerinfo.DuplexPrint.value == 0 && printerinfo.PrintDuplexMono.value + printerinfo.PrintDuplexColor.value != 0)
            {
                printerinfo.DuplexPrint.value = printerinfo.PrintDuplexMono.value + printerinfo.PrintDuplexColor.value;
                printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("PrintDuplexMono+PrintDuplexColor");
            }

            if (printerinfo.DuplexPrint.value == 0 && printerinfo.PrintDuplexNormal.value + printerinfo.PrintDuplexLarge.value != 0)
            {
                printerinfo.DuplexPrint.value = printerinfo.PrintDuplexNormal.value + printerinfo.PrintDuplexLarge.value;
                printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("PrintDuplexNormal+PrintDuplexLarge");
            }

            // The per-colour normal-size print totals add the simplex and duplex leaves. They are
            // built here so that NormalPrint and TotalPrintMono can read them a few rules later.
            if (printerinfo.PrintMonoNormal.value == 0 && printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalDuplexMono.value != 0)
            {
                printerinfo.PrintMonoNormal.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalDuplexMono.value;
                printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalDuplexMono");
            }

            if (printerinfo.PrintColorNormal.value == 0 && printerinfo.PrintNormalSimplexColor.value + printerinfo.PrintNormalDuplexColor.value != 0)
            {
                printerinfo.PrintColorNormal.value = printerinfo.PrintNormalSimplexColor.value + printerinfo.PrintNormalDuplexColor.value;
                printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+PrintNormalDuplexColor");
            }

            // NormalPrint prefers mono plus colour and falls back to simplex plus duplex. The
            // fallback reads PrintSimplexNormal and PrintDuplexNormal, which earlier rules may
            // have just derived.
            if (printerinfo.NormalPrint.value == 0 && printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value != 0)
            {
                printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
            }

            if (printerinfo.NormalPrint.value == 0 && printerinfo.PrintSimplexNormal.value + printerinfo.PrintDuplexNormal.value != 0)
            {
                printerinfo.NormalPrint.value = printerinfo.PrintSimplexNormal.value + printerinfo.PrintDuplexNormal.value;
                printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintSimplexNormal+PrintDuplexNormal");
            }

            // Large-size mono and colour print totals are built the same way from simplex and
            // duplex leaves. They feed LargePrint and the mono and colour print totals below.
            if (printerinfo.PrintMonoLarge.value == 0 && printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeDuplexMono.value != 0)
            {
                printerinfo.PrintMonoLarge.value = printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeDuplexMono.value;
                printerinfo.PrintMonoLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexMono+PrintLargeDuplexMono");
            }

            if (printerinfo.PrintColorLarge.value == 0 && printerinfo.PrintLargeSimplexColor.value + printerinfo.PrintLargeDuplexColor.value != 0)
            {
                printerinfo.PrintColorLarge.value = printerinfo.PrintLargeSimplexColor.value + printerinfo.PrintLargeDuplexColor.value;
                printerinfo.PrintColorLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexColor+PrintLargeDuplexColor");
            }

            // LargePrint also has two candidates, size-by-colour first and then size-by-side. For
            // example, PrintMonoLarge=0 and PrintColorLarge=25 give 25, and the side rule is then
            // skipped.
            if (printerinfo.LargePrint.value == 0 && printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value != 0)
            {
                printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");
            }

            if (printerinfo.LargePrint.value == 0 && printerinfo.PrintSimplexLarge.value + printerinfo.PrintDuplexLarge.value != 0)
            {
                printerinfo.LargePrint.value = printerinfo.PrintSimplexLarge.value + printerinfo.PrintDuplexLarge.value;
                printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintSimplexLarge+PrintDuplexLarge");
            }

            // TotalPrintMono tries the size split before the side split. For example, 700 normal
            // and 0 large give 700; PrintSimplexMono+PrintDuplexMono is used only when that size
            // sum is 0.
            if (printerinfo.TotalPrintMono.value == 0 && printerinfo.PrintMonoNormal.value + printerinfo.PrintMonoLarge.value != 0)
            {
                printerinfo.TotalPrintMono.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintMonoLarge.value;
                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintMonoLarge");
            }

            if (printerinfo.TotalPrintMono.value == 0 && printerinfo.PrintSimplexMono.value + printerinfo.PrintDuplexMono.value != 0)
            {
                printerinfo.TotalPrintMono.value = printerinfo.PrintSimplexMono.value + printerinfo.PrintDuplexMono.value;
                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintSimplexMono+PrintDuplexMono");
            }

            // The colour counterpart uses the same priority order: size split first, then side
            // split. Each source was itself settled by the rules above.
            if (printerinfo.TotalPrintColor.value == 0 && printerinfo.PrintColorNormal.value + printerinfo.PrintColorLarge.value != 0)
            {
                printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value + printerinfo.PrintColorLarge.value;
                printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal+PrintColorLarge");
            }

            if (printerinfo.TotalPrintColor.value == 0 && printerinfo.PrintSimplexColor.value + printerinfo.PrintDuplexColor.value != 0)
            {
                printerinfo.TotalPrintColor.value = printerinfo.PrintSimplexColor.value + printerinfo.PrintDuplexColor.value;
                printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintSimplexColor+PrintDuplexColor");
            }

            // TotalPrint has three candidates in priority order: mono plus colour, normal plus
            // large, and simplex plus duplex. Each later candidate runs only while TotalPrint is
            // still 0. For example, TotalPrintMono=700 and TotalPrintColor=300 give 1000, and the
            // other two sums are never consulted.
            if (printerinfo.TotalPrint.value == 0 && printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value != 0)
            {
                printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
            }

            if (printerinfo.TotalPrint.value == 0 && printerinfo.NormalPrint.value + printerinfo.LargePrint.value != 0)
            {
                printerinfo.TotalPrint.value = printerinfo.NormalPrint.value + printerinfo.LargePrint.value;
                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("NormalPrint+LargePrint");
            }

            // This last-resort TotalPrint formula helps records that reported only side-based
            // print counts. Without it, SimplexPrint and DuplexPrint would never roll up into a
            // total.
            if (printerinfo.TotalPrint.value == 0 && printerinfo.SimplexPrint.value + printerinfo.DuplexPrint.value != 0)
            {
                printerinfo.TotalPrint.value = printerinfo.SimplexPrint.value + printerinfo.DuplexPrint.value;
                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("SimplexPrint+DuplexPrint");
            }

            // The copy branch repeats the print derivation on the Copy counters in the same order:
            // leaves first, then partials, then TotalCopy. The two branches are kept parallel rule
            // for rule.
            if (printerinfo.CopySimplexNormal.value == 0 && printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalSimplexColor.value != 0)
            {
                printerinfo.CopySimplexNormal.value = printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalSimplexColor.value;
                printerinfo.CopySimplexNormal.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyNormalSimplexColor");
            }

            if (printerinfo.CopySimplexLarge.value == 0 && printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeSimplexColor.value != 0)
            {
                printerinfo.CopySimplexLarge.value = printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeSimplexColor.value;
                printerinfo.CopySimplexLarge.origin = Origin.SetCalcOrigin("CopyLargeSimplexMono+CopyLargeSimplexColor");
            }

            // The copy simplex mono partial adds the normal and large leaves. For example,
            // CopyNormalSimplexMono=60 and CopyLargeSimplexMono=5 give 65.
            if (printerinfo.CopySimplexMono.value == 0 && printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyLargeSimplexMono.value != 0)
            {
                printerinfo.CopySimplexMono.value = printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyLargeSimplexMono.value;
                printerinfo.CopySimplexMono.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyLargeSimplexMono");
            }

            if (printerinfo.CopySimplexColor.value == 0 && printerinfo.CopyNormalSimplexColor.value + printerinfo.CopyLargeSimplexColor.value != 0)
            {
                printerinfo.CopySimplexColor.value = printerinfo.CopyNormalSimplexColor.value + printerinfo.CopyLargeSimplexColor.value;
                printerinfo.CopySimplexColor.origin = Origin.SetCalcOrigin("CopyNormalSimplexColor+CopyLargeSimplexColor");
            }

            // SimplexCopy prefers mono plus colour and falls back to normal plus large, using the
            // same two-candidate pattern as SimplexPrint.
            if (printerinfo.SimplexCopy.value == 0 && printerinfo.CopySimplexMono.value + printerinfo.CopySimplexColor.value != 0)
            {
                printerinfo.SimplexCopy.value = printerinfo.CopySimplexMono.value + printerinfo.CopySimplexColor.value;
                printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("CopySimplexMono+CopySimplexColor");
            }

            if (printerinfo.SimplexCopy.value == 0 && printerinfo.CopySimplexNormal.value + printerinfo.CopySimplexLarge.value != 0)
            {
                printerinfo.SimplexCopy.value = printerinfo.CopySimplexNormal.value + printerinfo.CopySimplexLarge.value;
                printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("CopySimplexNormal+CopySimplexLarge");
            }

            // The duplex copy partials mirror the simplex copy ones. Each is filled from two
            // leaves only when the partial is still 0.
            if (printerinfo.CopyDuplexNormal.value == 0 && printerinfo.CopyNormalDuplexMono.value + printerinfo.CopyNormalDuplexColor.value != 0)
            {
                printerinfo.CopyDuplexNormal.value = printerinfo.CopyNormalDuplexMono.value + printerinfo.CopyNormalDuplexColor.value;
                printerinfo.CopyDuplexNormal.origin = Origin.SetCalcOrigin("CopyNormalDuplexMono+CopyNormalDuplexColor");
            }

            if (printerinfo.CopyDuplexLarge.value == 0 && printerinfo.CopyLargeDuplexMono.value + printerinfo.CopyLargeDuplexColor.value != 0)
            {
                printerinfo.CopyDuplexLarge.value = printerinfo.CopyLargeDuplexMono.value + printerinfo.CopyLargeDuplexColor.value;
                printerinfo.CopyDuplexLarge.origin = Origin.SetCalcOrigin("CopyLargeDuplexMono+CopyLargeDuplexColor");
            }

            if (printerinfo.CopyDuplexMono.value == 0 && printerinfo.CopyNormalDuplexMono.value + printerinfo.CopyLargeDuplexMono.value != 0)
            {
                printerinfo.CopyDuplexMono.value = printerinfo.CopyNormalDuplexMono.value + printerinfo.CopyLargeDuplexMono.value;
                printerinfo.CopyDuplexMono.origin = Origin.SetCalcOrigin("CopyNormalDuplexMono+CopyLargeDuplexMono");
            }

            if (printerinfo.CopyDuplexColor.value == 0 && printerinfo.CopyNormalDuplexColor.value + printerinfo.CopyLargeDuplexColor.value != 0)
            {
                printerinfo.CopyDuplexColor.value = printerinfo.CopyNormalDuplexColor.value + printerinfo.CopyLargeDuplexColor.value;
                printerinfo.CopyDuplexColor.origin = Origin.SetCalcOrigin("CopyNormalDuplexColor+CopyLargeDuplexColor");
            }

            // DuplexCopy takes the colour split first and the size split as fallback. At most one
            // of the two rules writes, because they share the ==0 guard.
            if (printerinfo.DuplexCopy.value == 0 && printerinfo.CopyDuplexMono.value + printerinfo.CopyDuplexColor.value != 0)
            {
                printerinfo.DuplexCopy.value = printerinfo.CopyDuplexMono.value + printerinfo.CopyDuplexColor.value;
                printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("CopyDuplexMono+CopyDuplexColor");
            }

            if (printerinfo.DuplexCopy.value == 0 && printerinfo.CopyDuplexNormal.value + printerinfo.CopyDuplexLarge.value != 0)
            {
                printerinfo.DuplexCopy.value = printerinfo.CopyDuplexNormal.value + printerinfo.CopyDuplexLarge.value;
                printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("CopyDuplexNormal+CopyDuplexLarge");
            }

            // The colour-by-normal-size copy totals add simplex and duplex leaves. They feed
            // NormalCopy and TotalCopyMono further down.
            if (printerinfo.CopyMonoNormal.value == 0 && printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalDuplexMono.value != 0)
            {
                printerinfo.CopyMonoNormal.value = printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalDuplexMono.value;
                printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyNormalDuplexMono");
            }

            if (printerinfo.CopyColorNormal.value == 0 && printerinfo.CopyNormalSimplexColor.value + printerinfo.CopyNormalDuplexColor.value != 0)
            {
                printerinfo.CopyColorNormal.value = printerinfo.CopyNormalSimplexColor.value + printerinfo.CopyNormalDuplexColor.value;
                printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("CopyNormalSimplexColor+CopyNormalDuplexColor");
            }

            // NormalCopy prefers mono plus colour; its fallback reads CopySimplexNormal and
            // CopyDuplexNormal, which may have been derived above.
            if (printerinfo.NormalCopy.value == 0 && printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value != 0)
            {
                printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
            }

            if (printerinfo.NormalCopy.value == 0 && printerinfo.CopySimplexNormal.value + printerinfo.CopyDuplexNormal.value != 0)
            {
                printerinfo.NormalCopy.value = printerinfo.CopySimplexNormal.value + printerinfo.CopyDuplexNormal.value;
                printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopySimplexNormal+CopyDuplexNormal");
            }

            // The large-size copy totals are built the same way and feed LargeCopy and the colour
            // copy totals.
            if (printerinfo.CopyMonoLarge.value == 0 && printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeDuplexMono.value != 0)
            {
                printerinfo.CopyMonoLarge.value = printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeDuplexMono.value;
                printerinfo.CopyMonoLarge.origin = Origin.SetCalcOrigin("CopyLargeSimplexMono+CopyLargeDuplexMono");
            }

            if (printerinfo.CopyColorLarge.value == 0 && printerinfo.CopyLargeSimplexColor.value + printerinfo.CopyLargeDuplexColor.value != 0)
            {
                printerinfo.CopyColorLarge.value = printerinfo.CopyLargeSimplexColor.value + printerinfo.CopyLargeDuplexColor.value;
                printerinfo.CopyColorLarge.origin = Origin.SetCalcOrigin("CopyLargeSimplexColor+CopyLargeDuplexColor");
            }

            // LargeCopy tries the colour split and then the side split. For example,
            // CopySimplexLarge=12 and CopyDuplexLarge=8 give 20 only when
            // CopyMonoLarge+CopyColorLarge was 0.
            if (printerinfo.LargeCopy.value == 0 && printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value != 0)
            {
                printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");
            }

            if (printerinfo.LargeCopy.value == 0 && printerinfo.CopySimplexLarge.value + printerinfo.CopyDuplexLarge.value != 0)
            {
                printerinfo.LargeCopy.value = printerinfo.CopySimplexLarge.value + printerinfo.CopyDuplexLarge.value;
                printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopySimplexLarge+CopyDuplexLarge");
            }

            // TotalCopyMono tries the size split before the side split, matching the order used
            // for TotalPrintMono.
            if (printerinfo.TotalCopyMono.value == 0 && printerinfo.CopyMonoNormal.value + printerinfo.CopyMonoLarge.value != 0)
            {
                printerinfo.TotalCopyMono.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyMonoLarge.value;
                printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyMonoLarge");
            }

            if (printerinfo.TotalCopyMono.value == 0 && printerinfo.CopySimplexMono.value + printerinfo.CopyDuplexMono.value != 0)
            {
                printerinfo.TotalCopyMono.value = printerinfo.CopySimplexMono.value + printerinfo.CopyDuplexMono.value;
                printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopySimplexMono+CopyDuplexMono");
            }

            // The colour copy total uses the same two candidates in the same order. For example,
            // CopyColorNormal=40 and CopyColorLarge=0 give 40.
            if (printerinfo.TotalCopyColor.value == 0 && printerinfo.CopyColorNormal.value + printerinfo.CopyColorLarge.value != 0)
            {
                printerinfo.TotalCopyColor.value = printerinfo.CopyColorNormal.value + printerinfo.CopyColorLarge.value;
                printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyColorNormal+CopyColorLarge");
            }

            if (printerinfo.TotalCopyColor.value == 0 && printerinfo.CopySimplexColor.value + printerinfo.CopyDuplexColor.value != 0)
            {
                printerinfo.TotalCopyColor.value = printerinfo.CopySimplexColor.value + printerinfo.CopyDuplexColor.value;
                printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopySimplexColor+CopyDuplexColor");
            }

            // TotalCopy has three candidates in priority order: mono plus colour, normal plus
            // large, and simplex plus duplex. For example, NormalCopy=500 and LargeCopy=20 give
            // 520 only when the mono-plus-colour sum is 0.
            if (printerinfo.TotalCopy.value == 0 && printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value != 0)
            {
                printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
            }

            if (printerinfo.TotalCopy.value == 0 && printerinfo.NormalCopy.value + printerinfo.LargeCopy.value != 0)
            {
                printerinfo.TotalCopy.value = printerinfo.NormalCopy.value + printerinfo.LargeCopy.value;
                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("NormalCopy+LargeCopy");
            }

            if (printerinfo.TotalCopy.value == 0 && printerinfo.SimplexCopy.value + printerinfo.DuplexCopy.value != 0)
            {
                printerinfo.TotalCopy.value = printerinfo.SimplexCopy.value + printerinfo.DuplexCopy.value;
                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("SimplexCopy+DuplexCopy");
            }

            // From here print and copy leaves are combined into device-wide cells by adding the
            // print and copy values for the same side, size and colour. For example,
            // PrintNormalSimplexMono=300 and CopyNormalSimplexMono=50 give SimplexMonoNormal=350.
            if (printerinfo.SimplexMonoNormal.value == 0 && printerinfo.PrintNormalSimplexMono.value + printerinfo.CopyNormalSimplexMono.value != 0)
            {
                printerinfo.SimplexMonoNormal.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.CopyNormalSimplexMono.value;
                printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+CopyNormalSimplexMono");
            }

            // The colour normal-size simplex cell combines the matching print and copy leaves. For
            // example, 200 + 0 gives 200.
            if (printerinfo.SimplexColorNormal.value == 0 && printerinfo.PrintNormalSimplexColor.value + printerinfo.CopyNormalSimplexColor.value != 0)
            {
                printerinfo.SimplexColorNormal.value = printerinfo.PrintNormalSimplexColor.value + printerinfo.CopyNormalSimplexColor.value;
                printerinfo.SimplexColorNormal.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+CopyNormalSimplexColor");
            }

            // The large-size simplex cells are built in the same way. They are inputs to
            // SimplexLarge and SimplexMono below.
            if (printerinfo.SimplexMonoLarge.value == 0 && printerinfo.PrintLargeSimplexMono.value + printerinfo.CopyLargeSimplexMono.value != 0)
            {
                printerinfo.SimplexMonoLarge.value = printerinfo.PrintLargeSimplexMono.value + printerinfo.CopyLargeSimplexMono.value;
                printerinfo.SimplexMonoLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexMono+CopyLargeSimplexMono");
            }

            if (printerinfo.SimplexColorLarge.value == 0 && printerinfo.PrintLargeSimplexColor.value + printerinfo.CopyLargeSimplexColor.value != 0)
            {
                printerinfo.SimplexColorLarge.value = printerinfo.PrintLargeSimplexColor.value + printerinfo.CopyLargeSimplexColor.value;
                printerinfo.SimplexColorLarge.origin = Origin.SetCalcOrigin("PrintLargeSimplexColor+CopyLargeSimplexColor");
            }

            // SimplexNormal prefers the colour split of the cells just built. It then tries the
            // print-plus-copy split using PrintSimplexNormal and CopySimplexNormal from the
            // branches above.
            if (printerinfo.SimplexNormal.value == 0 && printerinfo.SimplexMonoNormal.value + printerinfo.SimplexColorNormal.value != 0)
            {
                printerinfo.SimplexNormal.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexColorNormal.value;
                printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("SimplexMonoNormal+SimplexColorNormal");
            }

            if (printerinfo.SimplexNormal.value == 0 && printerinfo.PrintSimplexNormal.value + printerinfo.CopySimplexNormal.value != 0)
            {
                printerinfo.SimplexNormal.value = printerinfo.PrintSimplexNormal.value + printerinfo.CopySimplexNormal.value;
                printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin("PrintSimplexNormal+CopySimplexNormal");
            }

            // SimplexLarge follows the same two-step order. For example, SimplexMonoLarge=30 and
            // SimplexColorLarge=10 give 40.
            if (printerinfo.SimplexLarge.value == 0 && printerinfo.SimplexMonoLarge.value + printerinfo.SimplexColorLarge.value != 0)
            {
                printerinfo.SimplexLarge.value = printerinfo.SimplexMonoLarge.value + printerinfo.SimplexColorLarge.value;
                printerinfo.SimplexLarge.origin = Origin.SetCalcOrigin("SimplexMonoLarge+SimplexColorLarge");
            }

            if (printerinfo.SimplexLarge.value == 0 && printerinfo.PrintSimplexLarge.value + printerinfo.CopySimplexLarge.value != 0)
            {
                printerinfo.SimplexLarge.value = printerinfo.PrintSimplexLarge.value + printerinfo.CopySimplexLarge.value;
                printerinfo.SimplexLarge.origin = Origin.SetCalcOrigin("PrintSimplexLarge+CopySimplexLarge");
            }

            // SimplexMono tries print plus copy before the size split, the reverse of the
            // SimplexNormal order. Both candidates read only values settled by earlier rules.
            if (printerinfo.SimplexMono.value == 0 && printerinfo.PrintSimplexMono.value + printerinfo.CopySimplexMono.value != 0)
            {
                printerinfo.SimplexMono.value = printerinfo.PrintSimplexMono.value + printerinfo.CopySimplexMono.value;
                printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("PrintSimplexMono+CopySimplexMono");
            }

            if (printerinfo.SimplexMono.value == 0 && printerinfo.SimplexMonoNormal.value + printerinfo.SimplexMonoLarge.value != 0)
            {
                printerinfo.SimplexMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexMonoLarge.value;
                printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+SimplexMonoLarge");
            }

            // SimplexColor uses the same order as SimplexMono. For example, PrintSimplexColor=200
            // and CopySimplexColor=15 give 215, and the size split is then ignored.
            if (printerinfo.SimplexColor.value == 0 && printerinfo.PrintSimplexColor.value + printerinfo.CopySimplexColor.value != 0)
            {
                printerinfo.SimplexColor.value = printerinfo.PrintSimplexColor.value + printerinfo.CopySimplexColor.value;
                printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("PrintSimplexColor+CopySimplexColor");
            }

            if (printerinfo.SimplexColor.value == 0 && printerinfo.SimplexColorNormal.value + printerinfo.SimplexColorLarge.value != 0)
            {
                printerinfo.SimplexColor.value = printerinfo.SimplexColorNormal.value + printerinfo.SimplexColorLarge.value;
                printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("SimplexColorNormal+SimplexColorLarge");
            }

            // TotalSimplex has three candidates in order: print plus copy, normal plus large, and
            // mono plus colour. The first non-zero sum wins. For example, SimplexPrint=800 and
            // SimplexCopy=65 give 865.
            if (printerinfo.TotalSimplex.value == 0 && printerinfo.SimplexPrint.value + printerinfo.SimplexCopy.value != 0)
            {
                printerinfo.TotalSimplex.value = printerinfo.SimplexPrint.value + printerinfo.SimplexCopy.value;
                printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexPrint+SimplexCopy");
            }

            if (printerinfo.TotalSimplex.value == 0 && printerinfo.SimplexNormal.value + printerinfo.SimplexLarge.value != 0)
            {
                printerinfo.TotalSimplex.value = printerinfo.SimplexNormal.value + printerinfo.SimplexLarge.value;
                printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexNormal+SimplexLarge");
            }

            if (printerinfo.TotalSimplex.value == 0 && printerinfo.SimplexMono.value + printerinfo.SimplexColor.value != 0)
            {
                printerinfo.TotalSimplex.value = printerinfo.SimplexMono.value + printerinfo.SimplexColor.value;
                printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexMono+SimplexColor");
            }

            // The duplex device-wide cells mirror the simplex ones, each adding a print leaf and a
            // copy leaf with the same size and colour.
            if (printerinfo.DuplexMonoNormal.value == 0 && printerinfo.PrintNormalDuplexMono.value + printerinfo.CopyNormalDuplexMono.value != 0)
            {
                printerinfo.DuplexMonoNormal.value = printerinfo.PrintNormalDuplexMono.value + printerinfo.CopyNormalDuplexMono.value;
                printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("PrintNormalDuplexMono+CopyNormalDuplexMono");
            }

            if (printerinfo.DuplexColorNormal.value == 0 && printerinfo.PrintNormalDuplexColor.value + printerinfo.CopyNormalDuplexColor.value != 0)
            {
                printerinfo.DuplexColorNormal.value = printerinfo.PrintNormalDuplexColor.value + printerinfo.CopyNormalDuplexColor.value;
                printerinfo.DuplexColorNormal.origin = Origin.SetCalcOrigin("PrintNormalDuplexColor+CopyNormalDuplexColor");
            }

            if (printerinfo.DuplexMonoLarge.value == 0 && printerinfo.PrintLargeDuplexMono.value + printerinfo.CopyLargeDuplexMono.value != 0)
            {
                printerinfo.DuplexMonoLarge.value = printerinfo.PrintLargeDuplexMono.value + printerinfo.CopyLargeDuplexMono.value;
                printerinfo.DuplexMonoLarge.origin = Origin.SetCalcOrigin("PrintLargeDuplexMono+CopyLargeDuplexMono");
            }

            if (printerinfo.DuplexColorLarge.value == 0 && printerinfo.PrintLargeDuplexColor.value + printerinfo.CopyLargeDuplexColor.value != 0)
            {
                printerinfo.DuplexColorLarge.value = printerinfo.PrintLargeDuplexColor.value + printerinfo.CopyLargeDuplexColor.value;
                printerinfo.DuplexColorLarge.origin = Origin.SetCalcOrigin("PrintLargeDuplexColor+CopyLargeDuplexColor");
            }

            // DuplexNormal prefers the colour split of the cells just built, then the
            // print-plus-copy split, the same order used for SimplexNormal.
            if (printerinfo.DuplexNormal.value == 0 && printerinfo.DuplexMonoNormal.value + printerinfo.DuplexColorNormal.value != 0)
            {
                printerinfo.DuplexNormal.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexColorNormal.value;
                printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("DuplexMonoNormal+DuplexColorNormal");
            }

            if (printerinfo.DuplexNormal.value == 0 && printerinfo.PrintDuplexNormal.value + printerinfo.CopyDuplexNormal.value != 0)
            {
                printerinfo.DuplexNormal.value = printerinfo.PrintDuplexNormal.value + printerinfo.CopyDuplexNormal.value;
                printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("PrintDuplexNormal+CopyDuplexNormal");
            }

            if (printerinfo.DuplexLarge.value == 0 && printerinfo.DuplexMonoLarge.value + printerinfo.DuplexColorLarge.value != 0)
            {
                printerinfo.DuplexLarge.value = printerinfo.DuplexMonoLarge.value + printerinfo.DuplexColorLarge.value;
                printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin("DuplexMonoLarge+DuplexColorLarge");
            }

            if (printerinfo.DuplexLarge.value == 0 && printerinfo.PrintDuplexLarge.value + printerinfo.CopyDuplexLarge.value != 0)
            {
                printerinfo.DuplexLarge.value = printerinfo.PrintDuplexLarge.value + printerinfo.CopyDuplexLarge.value;
                printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin("PrintDuplexLarge+CopyDuplexLarge");
            }

            // DuplexMono tries print plus copy first and the size split second, mirroring
            // SimplexMono.
            if (printerinfo.DuplexMono.value == 0 && printerinfo.PrintDuplexMono.value + printerinfo.CopyDuplexMono.value != 0)
            {
                printerinfo.DuplexMono.value = printerinfo.PrintDuplexMono.value + printerinfo.CopyDuplexMono.value;
                printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("PrintDuplexMono+CopyDuplexMono");
            }

            if (printerinfo.DuplexMono.value == 0 && printerinfo.DuplexMonoNormal.value + printerinfo.DuplexMonoLarge.value != 0)
            {
                printerinfo.DuplexMono.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexMonoLarge.value;
                printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("DuplexMonoNormal+DuplexMonoLarge");
            }

            if (printerinfo.DuplexColor.value == 0 && printerinfo.PrintDuplexColor.value + printerinfo.CopyDuplexColor.value != 0)
            {
                printerinfo.DuplexColor.value = printerinfo.PrintDuplexColor.value + printerinfo.CopyDuplexColor.value;
                printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("PrintDuplexColor+CopyDuplexColor");
            }

            if (printerinfo.DuplexColor.value == 0 && printerinfo.DuplexColorNormal.value + printerinfo.DuplexColorLarge.value != 0)
            {
                printerinfo.DuplexColor.value = printerinfo.DuplexColorNormal.value + printerinfo.DuplexColorLarge.value;
                printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("DuplexColorNormal+DuplexColorLarge");
            }

            // TotalDuplex uses the same three-way priority as TotalSimplex: print plus copy, then
            // normal plus large, then mono plus colour.
            if (printerinfo.TotalDuplex.value == 0 && printerinfo.DuplexPrint.value + printerinfo.DuplexCopy.value != 0)
            {
                printerinfo.TotalDuplex.value = printerinfo.DuplexPrint.value + printerinfo.DuplexCopy.value;
                printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexPrint+DuplexCopy");
            }

            if (printerinfo.TotalDuplex.value == 0 && printerinfo.DuplexNormal.value + printerinfo.DuplexLarge.value != 0)
            {
                printerinfo.TotalDuplex.value = printerinfo.DuplexNormal.value + printerinfo.DuplexLarge.value;
                printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexNormal+DuplexLarge");
            }

            if (printerinfo.TotalDuplex.value == 0 && printerinfo.DuplexMono.value + printerinfo.DuplexColor.value != 0)
            {
                printerinfo.TotalDuplex.value = printerinfo.DuplexMono.value + printerinfo.DuplexColor.value;
                printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexMono+DuplexColor");
            }

            // NormalMono prefers the side split built from the device-wide cells. The
            // print-plus-copy fallback below also adds the fax count.
            if (printerinfo.NormalMono.value == 0 && printerinfo.SimplexMonoNormal.value + printerinfo.DuplexMonoNormal.value != 0)
            {
                printerinfo.NormalMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.DuplexMonoNormal.value;
                printerinfo.NormalMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal+DuplexMonoNormal");
            }

            // The guard tests only PrintMonoNormal+CopyMonoNormal, but the value written also adds
            // TotalFax, and the origin text lists all three. For example, 800 print, 150 copy and
            // 25 fax give NormalMono=975. With 0 print and 0 copy the rule is skipped however
            // large TotalFax is.
            if (printerinfo.NormalMono.value == 0 && printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value != 0)
            {
                printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value +
                                                printerinfo.TotalFax.value;
                printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");
            }

            // This is the colour counterpart of NormalMono: side split first, then print plus
            // copy. Unlike the mono rule, this fallback adds no fax count.
            if (printerinfo.NormalColor.value == 0 && printerinfo.SimplexColorNormal.value + printerinfo.DuplexColorNormal.value != 0)
            {
                printerinfo.NormalColor.value = printerinfo.SimplexColorNormal.value + printerinfo.DuplexColorNormal.value;
                printerinfo.NormalColor.origin = Origin.SetCalcOrigin("SimplexColorNormal+DuplexColorNormal");
            }

            if (printerinfo.NormalColor.value == 0 && printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value != 0)
            {
                printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
            }

            // LargeMono takes the side split first, then print plus copy. For example,
            // SimplexMonoLarge=30 and DuplexMonoLarge=6 give 36.
            if (printerinfo.LargeMono.value == 0 && printerinfo.SimplexMonoLarge.value + printerinfo.DuplexMonoLarge.value != 0)
            {
                printerinfo.LargeMono.value = printerinfo.SimplexMonoLarge.value + printerinfo.DuplexMonoLarge.value;
                printerinfo.LargeMono.origin = Origin.SetCalcOrigin("SimplexMonoLarge+DuplexMonoLarge");
            }

            if (printerinfo.LargeMono.value == 0 && printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value != 0)
            {
                printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value;
                printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");
            }

            // LargeColor follows the same order as LargeMono, using the colour large-size cells.
            if (printerinfo.LargeColor.value == 0 && printerinfo.SimplexColorLarge.value + printerinfo.DuplexColorLarge.value != 0)
            {
                printerinfo.LargeColor.value = printerinfo.SimplexColorLarge.value + printerinfo.DuplexColorLarge.value;
                printerinfo.LargeColor.origin = Origin.SetCalcOrigin("SimplexColorLarge+DuplexColorLarge");
            }

            if (printerinfo.LargeColor.value == 0 && printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value != 0)
            {
                printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");
            }

            // TotalNormal has three candidates in order: mono plus colour, simplex plus duplex,
            // and print plus copy. Each reads values derived by earlier rules.
            if (printerinfo.TotalNormal.value == 0 && printerinfo.NormalMono.value + printerinfo.NormalColor.value != 0)
            {
                printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
            }

            if (printerinfo.TotalNormal.value == 0 && printerinfo.SimplexNormal.value + printerinfo.DuplexNormal.value != 0)
            {
                printerinfo.TotalNormal.value = printerinfo.SimplexNormal.value + printerinfo.DuplexNormal.value;
                printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("SimplexNormal+DuplexNormal");
            }

            if (printerinfo.TotalNormal.value == 0 && printerinfo.NormalPrint.value + printerinfo.NormalCopy.value != 0)
            {
                printerinfo.TotalNormal.value = printerinfo.NormalPrint.value + printerinfo.NormalCopy.value;
                printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalPrint+NormalCopy");
            }

            // TotalLarge uses the same three candidates at large size. For example, LargeMono=36
            // and LargeColor=4 give 40.
            if (printerinfo.TotalLarge.value == 0 && printerinfo.LargeMono.value + printerinfo.LargeColor.value != 0)
            {
                printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
            }

            if (printerinfo.TotalLarge.value == 0 && printerinfo.SimplexLarge.value + printerinfo.DuplexLarge.value != 0)
            {
                printerinfo.TotalLarge.value = printerinfo.SimplexLarge.value + printerinfo.DuplexLarge.value;
                printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("SimplexLarge+DuplexLarge");
            }

            if (printerinfo.TotalLarge.value == 0 && printerinfo.LargePrint.value + printerinfo.LargeCopy.value != 0)
            {
                printerinfo.TotalLarge.value = printerinfo.LargePrint.value + printerinfo.LargeCopy.value;
                printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargePrint+LargeCopy");
            }

            // TotalMono tries the size split, then the side split, then the print/copy split. By
            // this point each input has had its own chance to be derived above.
            if (printerinfo.TotalMono.value == 0 && printerinfo.NormalMono.value + printerinfo.LargeMono.value != 0)
            {
                printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
            }

            if (printerinfo.TotalMono.value == 0 && printerinfo.SimplexMono.value + printerinfo.DuplexMono.value != 0)
            {
                printerinfo.TotalMono.value = printerinfo.SimplexMono.value + printerinfo.DuplexMono.value;
                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("SimplexMono+DuplexMono");
            }

            if (printerinfo.TotalMono.value == 0 && printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value != 0)
            {
                printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
            }

            // TotalColor follows the same priority as TotalMono. For example, NormalColor=290 and
            // LargeColor=10 give 300.
            if (printerinfo.TotalColor.value == 0 && printerinfo.NormalColor.value + printerinfo.LargeColor.value != 0)
            {
                printerinfo.TotalColor.value = printerinfo.NormalColor.value + printerinfo.LargeColor.value;
                printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor+LargeColor");
            }

            if (printerinfo.TotalColor.value == 0 && printerinfo.SimplexColor.value + printerinfo.DuplexColor.value != 0)
            {
                printerinfo.TotalColor.value = printerinfo.SimplexColor.value + printerinfo.DuplexColor.value;
                printerinfo.TotalColor.origin = Origin.SetCalcOrigin("SimplexColor+DuplexColor");
            }

            if (printerinfo.TotalColor.value == 0 && printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value != 0)
            {
                printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
            }

            // EngineCount is the last value derived, and only from TotalMono+TotalColor. For
            // example, 1200 mono and 300 colour give 1500. If the clearmeter block ran, every
            // input here came from new Info_Int objects, so anything derived depends only on their
            // starting values.
            if (printerinfo.EngineCount.value == 0 && printerinfo.TotalMono.value + printerinfo.TotalColor.value != 0)
            {
                printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
                printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
            }

            // This is where the top-down stage starts. Each block runs only when its parent
            // counter is positive. Each ManipulateMeters call passes a capability value, the
            // string paired with it, the parent, its two sub-counters and their three names.
            // EngineCount is passed against the size, colour, side and print/copy pairs in turn.
            if (printerinfo.EngineCount.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.EngineCount, printerinfo.TotalNormal,
                    printerinfo.TotalLarge, "EngineCount", "TotalNormal", "TotalLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.EngineCount, printerinfo.TotalMono,
                    printerinfo.TotalColor, "EngineCount", "TotalMono", "TotalColor");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.EngineCount, printerinfo.TotalSimplex,
                    printerinfo.TotalDuplex, "EngineCount", "TotalSimplex", "TotalDuplex");
                // The print/copy pair is tied to DeviceType and the string "Mfp" rather than a
                // Support flag. Every print/copy split passed below uses this same pairing.
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.EngineCount, printerinfo.TotalPrint,
                    printerinfo.TotalCopy, "EngineCount", "TotalPrint", "TotalCopy");
            }

            // The mono total is passed with no ColorSupport condition on the block. The colour
            // block that follows also requires ColorSupport to be exactly "Yes".
            if (printerinfo.TotalMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalMono, printerinfo.NormalMono,
                    printerinfo.LargeMono, "TotalMono", "NormalMono", "LargeMono");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalMono, printerinfo.SimplexMono,
                    printerinfo.DuplexMono, "TotalMono", "SimplexMono", "DuplexMono");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.TotalMono, printerinfo.TotalPrintMono,
                    printerinfo.TotalCopyMono, "TotalMono", "TotalPrintMono", "TotalCopyMono");
            }

            // Colour parents in this device-wide section carry that extra ColorSupport test. On a
            // device not flagged for colour, the colour sub-trees are not passed to
            // ManipulateMeters even when their totals are positive.
            if (printerinfo.TotalColor.value > 0 && printerinfo.ColorSupport.value == "Yes")
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalColor, printerinfo.NormalColor,
                    printerinfo.LargeColor, "TotalColor", "NormalColor", "LargeColor");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalColor, printerinfo.SimplexColor,
                    printerinfo.DuplexColor, "TotalColor", "SimplexColor", "DuplexColor");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.TotalColor, printerinfo.TotalPrintColor,
                    printerinfo.TotalCopyColor, "TotalColor", "TotalPrintColor", "TotalCopyColor");
            }

            // TotalNormal and TotalLarge are each passed against their colour, side and print/copy
            // pairs. These blocks run after the EngineCount and colour blocks, so their guards
            // read the counters as they stand after those calls.
            if (printerinfo.TotalNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.TotalNormal, printerinfo.NormalMono,
                    printerinfo.NormalColor, "TotalNormal", "NormalMono", "NormalColor");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalNormal, printerinfo.SimplexNormal,
                    printerinfo.DuplexNormal, "TotalNormal", "SimplexNormal", "DuplexNormal");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.TotalNormal, printerinfo.NormalPrint,
                    printerinfo.NormalCopy, "TotalNormal", "NormalPrint", "NormalCopy");
            }

            // The large-size parent uses the same three pairs as TotalNormal. If TotalLarge is 0,
            // none of its sub-counters is passed as a parent-child pair here.
            if (printerinfo.TotalLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.TotalLarge, printerinfo.LargeMono,
                    printerinfo.LargeColor, "TotalLarge", "LargeMono", "LargeColor");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalLarge, printerinfo.SimplexLarge,
                    printerinfo.DuplexLarge, "TotalLarge", "SimplexLarge", "DuplexLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.TotalLarge, printerinfo.LargePrint,
                    printerinfo.LargeCopy, "TotalLarge", "LargePrint", "LargeCopy");
            }

            // The four colour-by-size cells are each passed against their side and print/copy
            // pairs. Colour is already fixed at this level, so ColorSupport appears only in the
            // guards of the colour cells.
            if (printerinfo.NormalMono.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.NormalMono, printerinfo.SimplexMonoNormal,
                    printerinfo.DuplexMonoNormal, "NormalMono", "SimplexMonoNormal", "DuplexMonoNormal");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.NormalMono, printerinfo.PrintMonoNormal,
                    printerinfo.CopyMonoNormal, "NormalMono", "PrintMonoNormal", "CopyMonoNormal");
            }

            // This block needs both a positive NormalColor and a ColorSupport of exactly "Yes",
            // the same double condition used for the other colour cells.
            if (printerinfo.NormalColor.value > 0 && printerinfo.ColorSupport.value == "Yes")
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.NormalColor, printerinfo.SimplexColorNormal,
                    printerinfo.DuplexColorNormal, "NormalColor", "SimplexColorNormal", "DuplexColorNormal");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.NormalColor, printerinfo.PrintColorNormal,
                    printerinfo.CopyColorNormal, "NormalColor", "PrintColorNormal", "CopyColorNormal");
            }

            if (printerinfo.LargeMono.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.LargeMono, printerinfo.SimplexMonoLarge,
                    printerinfo.DuplexMonoLarge, "LargeMono", "SimplexMonoLarge", "DuplexMonoLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.LargeMono, printerinfo.PrintMonoLarge,
                    printerinfo.CopyMonoLarge, "LargeMono", "PrintMonoLarge", "CopyMonoLarge");
            }

            if (printerinfo.LargeColor.value > 0 && printerinfo.ColorSupport.value == "Yes")
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.LargeColor, printerinfo.SimplexColorLarge,
                    printerinfo.DuplexColorLarge, "LargeColor", "SimplexColorLarge", "DuplexColorLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.LargeColor, printerinfo.PrintColorLarge,
                    printerinfo.CopyColorLarge, "LargeColor", "PrintColorLarge", "CopyColorLarge");
            }

            // TotalSimplex has no DuplexSupport condition on its block. TotalDuplex, next, is
            // passed only when DuplexSupport is exactly "Yes".
            if (printerinfo.TotalSimplex.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalSimplex, printerinfo.SimplexNormal,
                    printerinfo.SimplexLarge, "TotalSimplex", "SimplexNormal", "SimplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.TotalSimplex, printerinfo.SimplexMono,
                    printerinfo.SimplexColor, "TotalSimplex", "SimplexMono", "SimplexColor");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.TotalSimplex, printerinfo.SimplexPrint,
                    printerinfo.SimplexCopy, "TotalSimplex", "SimplexPrint", "SimplexCopy");
            }

            // The duplex parent is split by size, colour and print/copy, mirroring TotalSimplex,
            // with DuplexSupport added to the block guard.
            if (printerinfo.TotalDuplex.value > 0 && printerinfo.DuplexSupport.value == "Yes")
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalDuplex, printerinfo.DuplexNormal,
                    printerinfo.DuplexLarge, "TotalDuplex", "DuplexNormal", "DuplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.TotalDuplex, printerinfo.DuplexMono,
                    printerinfo.DuplexColor, "TotalDuplex", "DuplexMono", "DuplexColor");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.TotalDuplex, printerinfo.DuplexPrint,
                    printerinfo.DuplexCopy, "TotalDuplex", "DuplexPrint", "DuplexCopy");
            }

            // The side-by-colour cells are passed against their size and print/copy pairs. Only
            // the colour cells carry a ColorSupport guard.
            if (printerinfo.SimplexMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.SimplexMono, printerinfo.SimplexMonoNormal,
                    printerinfo.SimplexMonoLarge, "SimplexMono", "SimplexMonoNormal", "SimplexMonoLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexMono, printerinfo.PrintSimplexMono,
                    printerinfo.CopySimplexMono, "SimplexMono", "PrintSimplexMono", "CopySimplexMono");
            }

            if (printerinfo.SimplexColor.value > 0 && printerinfo.ColorSupport.value == "Yes")
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.SimplexColor, printerinfo.SimplexColorNormal,
                    printerinfo.SimplexColorLarge, "SimplexColor", "SimplexColorNormal", "SimplexColorLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexColor, printerinfo.PrintSimplexColor,
                    printerinfo.CopySimplexColor, "SimplexColor", "PrintSimplexColor", "CopySimplexColor");
            }

            if (printerinfo.DuplexMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.DuplexMono, printerinfo.DuplexMonoNormal,
                    printerinfo.DuplexMonoLarge, "DuplexMono", "DuplexMonoNormal", "DuplexMonoLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexMono, printerinfo.PrintDuplexMono,
                    printerinfo.CopyDuplexMono, "DuplexMono", "PrintDuplexMono", "CopyDuplexMono");
            }

            if (printerinfo.DuplexColor.value > 0 && printerinfo.ColorSupport.value == "Yes")
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.DuplexColor, printerinfo.DuplexColorNormal,
                    printerinfo.DuplexColorLarge, "DuplexColor", "DuplexColorNormal", "DuplexColorLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexColor, printerinfo.PrintDuplexColor,
                    printerinfo.CopyDuplexColor, "DuplexColor", "PrintDuplexColor", "CopyDuplexColor");
            }

            // The side-by-size cells are passed against their colour and print/copy pairs. These
            // block guards have no ColorSupport test; the flag reaches ManipulateMeters only as
            // the first argument.
            if (printerinfo.SimplexNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.SimplexNormal, printerinfo.SimplexMonoNormal,
                    printerinfo.SimplexColorNormal, "SimplexNormal", "SimplexMonoNormal", "SimplexColorNormal");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexNormal, printerinfo.PrintSimplexNormal,
                    printerinfo.CopySimplexNormal, "SimplexNormal", "PrintSimplexNormal", "CopySimplexNormal");
            }

            if (printerinfo.SimplexLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.SimplexLarge, printerinfo.SimplexMonoLarge,
                    printerinfo.SimplexColorLarge, "SimplexLarge", "SimplexMonoLarge", "SimplexColorLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexLarge, printerinfo.PrintSimplexLarge,
                    printerinfo.CopySimplexLarge, "SimplexLarge", "PrintSimplexLarge", "CopySimplexLarge");
            }

            if (printerinfo.DuplexNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.DuplexNormal, printerinfo.DuplexMonoNormal,
                    printerinfo.DuplexColorNormal, "DuplexNormal", "DuplexMonoNormal", "DuplexColorNormal");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexNormal, printerinfo.PrintDuplexNormal,
                    printerinfo.CopyDuplexNormal, "DuplexNormal", "PrintDuplexNormal", "CopyDuplexNormal");
            }

            if (printerinfo.DuplexLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.DuplexLarge, printerinfo.DuplexMonoLarge,
                    printerinfo.DuplexColorLarge, "DuplexLarge", "DuplexMonoLarge", "DuplexColorLarge");
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexLarge, printerinfo.PrintDuplexLarge,
                    printerinfo.CopyDuplexLarge, "DuplexLarge", "PrintDuplexLarge", "CopyDuplexLarge");
            }

            // The finest device-wide cells are each paired only with their print and copy leaves,
            // always under DeviceType and "Mfp".
            if (printerinfo.SimplexMonoNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexMonoNormal,
                    printerinfo.PrintNormalSimplexMono, printerinfo.CopyNormalSimplexMono, "SimplexMonoNormal",
                    "PrintNormalSimplexMono", "CopyNormalSimplexMono");
            }

            if (printerinfo.SimplexColorNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexColorNormal,
                    printerinfo.PrintNormalSimplexColor, printerinfo.CopyNormalSimplexColor, "SimplexColorNormal",
                    "PrintNormalSimplexColor", "CopyNormalSimplexColor");
            }

            if (printerinfo.SimplexMonoLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexMonoLarge,
                    printerinfo.PrintLargeSimplexMono, printerinfo.CopyLargeSimplexMono, "SimplexMonoLarge", "PrintLargeSimplexMono",
                    "CopyLargeSimplexMono");
            }

            if (printerinfo.SimplexColorLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.SimplexColorLarge,
                    printerinfo.PrintLargeSimplexColor, printerinfo.CopyLargeSimplexColor, "SimplexColorLarge",
                    "PrintLargeSimplexColor", "CopyLargeSimplexColor");
            }

            if (printerinfo.DuplexMonoNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexMonoNormal,
                    printerinfo.PrintNormalDuplexMono, printerinfo.CopyNormalDuplexMono, "DuplexMonoNormal",
                    "PrintNormalDuplexMono", "CopyNormalDuplexMono");
            }

            if (printerinfo.DuplexColorNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexColorNormal,
                    printerinfo.PrintNormalDuplexColor, printerinfo.CopyNormalDuplexColor, "DuplexColorNormal",
                    "PrintNormalDuplexColor", "CopyNormalDuplexColor");
            }

            if (printerinfo.DuplexMonoLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexMonoLarge,
                    printerinfo.PrintLargeDuplexMono, printerinfo.CopyLargeDuplexMono, "DuplexMonoLarge", "PrintLargeDuplexMono",
                    "CopyLargeDuplexMono");
            }

            if (printerinfo.DuplexColorLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DeviceType.value, "Mfp", printerinfo.DuplexColorLarge,
                    printerinfo.PrintLargeDuplexColor, printerinfo.CopyLargeDuplexColor, "DuplexColorLarge",
                    "PrintLargeDuplexColor", "CopyLargeDuplexColor");
            }

            // The print subtree is walked the same way, from TotalPrint down to the leaf counters.
            // Every pair here is already inside printing, so there is no DeviceType pairing.
            if (printerinfo.TotalPrint.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalPrint, printerinfo.NormalPrint,
                    printerinfo.LargePrint, "TotalPrint", "NormalPrint", "LargePrint");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.TotalPrint, printerinfo.TotalPrintMono,
                    printerinfo.TotalPrintColor, "TotalPrint", "TotalPrintMono", "TotalPrintColor");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalPrint, printerinfo.SimplexPrint,
                    printerinfo.DuplexPrint, "TotalPrint", "SimplexPrint", "DuplexPrint");
            }

            // Unlike the device-wide colour blocks, the print colour parents such as
            // TotalPrintColor have no ColorSupport guard. The flag reaches ManipulateMeters only
            // as an argument.
            if (printerinfo.TotalPrintMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalPrintMono, printerinfo.PrintMonoNormal,
                    printerinfo.PrintMonoLarge, "TotalPrintMono", "PrintMonoNormal", "PrintMonoLarge");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalPrintMono, printerinfo.PrintSimplexMono,
                    printerinfo.PrintDuplexMono, "TotalPrintMono", "PrintSimplexMono", "PrintDuplexMono");
            }

            if (printerinfo.TotalPrintColor.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalPrintColor, printerinfo.PrintColorNormal,
                    printerinfo.PrintColorLarge, "TotalPrintColor", "PrintColorNormal", "PrintColorLarge");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalPrintColor, printerinfo.PrintSimplexColor,
                    printerinfo.PrintDuplexColor, "TotalPrintColor", "PrintSimplexColor", "PrintDuplexColor");
            }

            // NormalPrint passes its side pair before its colour pair, the reverse of the order
            // used for the device-wide parents.
            if (printerinfo.NormalPrint.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.NormalPrint, printerinfo.PrintSimplexNormal,
                    printerinfo.PrintDuplexNormal, "NormalPrint", "PrintSimplexNormal", "PrintDuplexNormal");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.NormalPrint, printerinfo.PrintMonoNormal,
                    printerinfo.PrintColorNormal, "NormalPrint", "PrintMonoNormal", "PrintColorNormal");
            }

            if (printerinfo.LargePrint.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.LargePrint, printerinfo.PrintSimplexLarge,
                    printerinfo.PrintDuplexLarge, "LargePrint", "PrintSimplexLarge", "PrintDuplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.LargePrint, printerinfo.PrintMonoLarge,
                    printerinfo.PrintColorLarge, "LargePrint", "PrintMonoLarge", "PrintColorLarge");
            }

            // The normal-size print totals are paired with their simplex and duplex leaves under
            // DuplexSupport, the last print split by side.
            if (printerinfo.PrintMonoNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.PrintMonoNormal,
                    printerinfo.PrintNormalSimplexMono, printerinfo.PrintNormalDuplexMono, "PrintMonoNormal", "PrintNormalSimplexMono",
                    "PrintNormalDuplexMono");
            }

            if (printerinfo.PrintColorNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.PrintColorNormal,
                    printerinfo.PrintNormalSimplexColor, printerinfo.PrintNormalDuplexColor, "PrintColorNormal",
                    "PrintNormalSimplexColor", "PrintNormalDuplexColor");
            }

            if (printerinfo.PrintMonoLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.PrintMonoLarge,
                    printerinfo.PrintLargeSimplexMono, printerinfo.PrintLargeDuplexMono, "PrintMonoLarge", "PrintLargeSimplexMono",
                    "PrintLargeDuplexMono");
            }

            if (printerinfo.PrintColorLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.PrintColorLarge,
                    printerinfo.PrintLargeSimplexColor, printerinfo.PrintLargeDuplexColor, "PrintColorLarge",
                    "PrintLargeSimplexColor", "PrintLargeDuplexColor");
            }

            // The side-level print parents are passed against their size and colour pairs before
            // the per-side leaf pairs below.
            if (printerinfo.SimplexPrint.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.SimplexPrint, printerinfo.PrintSimplexNormal,
                    printerinfo.PrintSimplexLarge, "SimplexPrint", "PrintSimplexNormal", "PrintSimplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.SimplexPrint, printerinfo.PrintSimplexMono,
                    printerinfo.PrintSimplexColor, "SimplexPrint", "PrintSimplexMono", "PrintSimplexColor");
            }

            if (printerinfo.DuplexPrint.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.DuplexPrint, printerinfo.PrintDuplexNormal,
                    printerinfo.PrintDuplexLarge, "DuplexPrint", "PrintDuplexNormal", "PrintDuplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.DuplexPrint, printerinfo.PrintDuplexMono,
                    printerinfo.PrintDuplexColor, "DuplexPrint", "PrintDuplexMono", "PrintDuplexColor");
            }

            // At the finest print level each side-and-colour parent is paired with its normal and
            // large leaves under LargeSupport.
            if (printerinfo.PrintSimplexMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.PrintSimplexMono, printerinfo.PrintNormalSimplexMono,
                    printerinfo.PrintLargeSimplexMono, "PrintSimplexMono", "PrintNormalSimplexMono", "PrintLargeSimplexMono");
            }

            if (printerinfo.PrintSimplexColor.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.PrintSimplexColor,
                    printerinfo.PrintNormalSimplexColor, printerinfo.PrintLargeSimplexColor, "PrintSimplexColor",
                    "PrintNormalSimplexColor", "PrintLargeSimplexColor");
            }

            // Each side-and-size print parent is paired with its mono and colour leaves under
            // ColorSupport, closing the print subtree.
            if (printerinfo.PrintSimplexNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.PrintSimplexNormal,
                    printerinfo.PrintNormalSimplexMono, printerinfo.PrintNormalSimplexColor, "PrintSimplexNormal",
                    "PrintNormalSimplexMono", "PrintNormalSimplexColor");
            }

            if (printerinfo.PrintSimplexLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.PrintSimplexLarge,
                    printerinfo.PrintLargeSimplexMono, printerinfo.PrintLargeSimplexColor, "PrintSimplexLarge",
                    "PrintLargeSimplexMono", "PrintLargeSimplexColor");
            }

            if (printerinfo.PrintDuplexMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.PrintDuplexMono,
                    printerinfo.PrintNormalDuplexMono, printerinfo.PrintLargeDuplexMono, "PrintDuplexMono", "PrintNormalDuplexMono",
                    "PrintLargeDuplexMono");
            }

            if (printerinfo.PrintDuplexColor.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.PrintDuplexColor,
                    printerinfo.PrintNormalDuplexColor, printerinfo.PrintLargeDuplexColor, "PrintDuplexColor",
                    "PrintNormalDuplexColor", "PrintLargeDuplexColor");
            }

            if (printerinfo.PrintDuplexNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.PrintDuplexNormal,
                    printerinfo.PrintNormalDuplexMono, printerinfo.PrintNormalDuplexColor, "PrintDuplexNormal",
                    "PrintNormalDuplexMono", "PrintNormalDuplexColor");
            }

            if (printerinfo.PrintDuplexLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.PrintDuplexLarge,
                    printerinfo.PrintLargeDuplexMono, printerinfo.PrintLargeDuplexColor, "PrintDuplexLarge", "PrintLargeDuplexMono",
                    "PrintLargeDuplexColor");
            }

            // The copy subtree repeats the print walk on the Copy counters in the same order and
            // with the same flags, and also has no ColorSupport block guards.
            if (printerinfo.TotalCopy.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalCopy, printerinfo.NormalCopy,
                    printerinfo.LargeCopy, "TotalCopy", "NormalCopy", "LargeCopy");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.TotalCopy, printerinfo.TotalCopyMono,
                    printerinfo.TotalCopyColor, "TotalCopy", "TotalCopyMono", "TotalCopyColor");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalCopy, printerinfo.SimplexCopy,
                    printerinfo.DuplexCopy, "TotalCopy", "SimplexCopy", "DuplexCopy");
            }

            if (printerinfo.TotalCopyMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalCopyMono, printerinfo.CopyMonoNormal,
                    printerinfo.CopyMonoLarge, "TotalCopyMono", "CopyMonoNormal", "CopyMonoLarge");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalCopyMono, printerinfo.CopySimplexMono,
                    printerinfo.CopyDuplexMono, "TotalCopyMono", "CopySimplexMono", "CopyDuplexMono");
            }

            if (printerinfo.TotalCopyColor.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.TotalCopyColor, printerinfo.CopyColorNormal,
                    printerinfo.CopyColorLarge, "TotalCopyColor", "CopyColorNormal", "CopyColorLarge");
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.TotalCopyColor, printerinfo.CopySimplexColor,
                    printerinfo.CopyDuplexColor, "TotalCopyColor", "CopySimplexColor", "CopyDuplexColor");
            }

            // NormalCopy passes its side pair before its colour pair, matching NormalPrint.
            if (printerinfo.NormalCopy.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.NormalCopy, printerinfo.CopySimplexNormal,
                    printerinfo.CopyDuplexNormal, "NormalCopy", "CopySimplexNormal", "CopyDuplexNormal");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.NormalCopy, printerinfo.CopyMonoNormal,
                    printerinfo.CopyColorNormal, "NormalCopy", "CopyMonoNormal", "CopyColorNormal");
            }

            if (printerinfo.LargeCopy.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.LargeCopy, printerinfo.CopySimplexLarge,
                    printerinfo.CopyDuplexLarge, "LargeCopy", "CopySimplexLarge", "CopyDuplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.LargeCopy, printerinfo.CopyMonoLarge,
                    printerinfo.CopyColorLarge, "LargeCopy", "CopyMonoLarge", "CopyColorLarge");
            }

            // The colour-by-size copy totals are paired with their simplex and duplex leaves under
            // DuplexSupport.
            if (printerinfo.CopyMonoNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.CopyMonoNormal, printerinfo.CopyNormalSimplexMono,
                    printerinfo.CopyNormalDuplexMono, "CopyMonoNormal", "CopyNormalSimplexMono", "CopyNormalDuplexMono");
            }

            if (printerinfo.CopyColorNormal.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.CopyColorNormal,
                    printerinfo.CopyNormalSimplexColor, printerinfo.CopyNormalDuplexColor, "CopyColorNormal",
                    "CopyNormalSimplexColor", "CopyNormalDuplexColor");
            }

            if (printerinfo.CopyMonoLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.CopyMonoLarge,
                    printerinfo.CopyLargeSimplexMono, printerinfo.CopyLargeDuplexMono, "CopyMonoLarge", "CopyLargeSimplexMono",
                    "CopyLargeDuplexMono");
            }

            if (printerinfo.CopyColorLarge.value > 0)
            {
                ManipulateMeters(printerinfo.DuplexSupport.value, "Yes", printerinfo.CopyColorLarge,
                    printerinfo.CopyLargeSimplexColor, printerinfo.CopyLargeDuplexColor, "CopyColorLarge",
                    "CopyLargeSimplexColor", "CopyLargeDuplexColor");
            }

            // The side-level copy parents are passed against their size and colour pairs.
            if (printerinfo.SimplexCopy.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.SimplexCopy, printerinfo.CopySimplexNormal,
                    printerinfo.CopySimplexLarge, "SimplexCopy", "CopySimplexNormal", "CopySimplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.SimplexCopy, printerinfo.CopySimplexMono,
                    printerinfo.CopySimplexColor, "SimplexCopy", "CopySimplexMono", "CopySimplexColor");
            }

            if (printerinfo.DuplexCopy.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.DuplexCopy, printerinfo.CopyDuplexNormal,
                    printerinfo.CopyDuplexLarge, "DuplexCopy", "CopyDuplexNormal", "CopyDuplexLarge");
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.DuplexCopy, printerinfo.CopyDuplexMono,
                    printerinfo.CopyDuplexColor, "DuplexCopy", "CopyDuplexMono", "CopyDuplexColor");
            }

            // Each side-and-colour copy parent is paired with its normal and large leaves under
            // LargeSupport.
            if (printerinfo.CopySimplexMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.CopySimplexMono, printerinfo.CopyNormalSimplexMono,
                    printerinfo.CopyLargeSimplexMono, "CopySimplexMono", "CopyNormalSimplexMono", "CopyLargeSimplexMono");
            }

            if (printerinfo.CopySimplexColor.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.CopySimplexColor,
                    printerinfo.CopyNormalSimplexColor, printerinfo.CopyLargeSimplexColor, "CopySimplexColor",
                    "CopyNormalSimplexColor", "CopyLargeSimplexColor");
            }

            // Each side-and-size copy parent is paired with its mono and colour leaves under
            // ColorSupport, the last calls of the top-down stage.
            if (printerinfo.CopySimplexNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.CopySimplexNormal,
                    printerinfo.CopyNormalSimplexMono, printerinfo.CopyNormalSimplexColor, "CopySimplexNormal",
                    "CopyNormalSimplexMono", "CopyNormalSimplexColor");
            }

            if (printerinfo.CopySimplexLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.CopySimplexLarge,
                    printerinfo.CopyLargeSimplexMono, printerinfo.CopyLargeSimplexColor, "CopySimplexLarge",
                    "CopyLargeSimplexMono", "CopyLargeSimplexColor");
            }

            if (printerinfo.CopyDuplexMono.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.CopyDuplexMono,
                    printerinfo.CopyNormalDuplexMono, printerinfo.CopyLargeDuplexMono, "CopyDuplexMono", "CopyNormalDuplexMono",
                    "CopyLargeDuplexMono");
            }

            if (printerinfo.CopyDuplexColor.value > 0)
            {
                ManipulateMeters(printerinfo.LargeSupport.value, "Yes", printerinfo.CopyDuplexColor,
                    printerinfo.CopyNormalDuplexColor, printerinfo.CopyLargeDuplexColor, "CopyDuplexColor",
                    "CopyNormalDuplexColor", "CopyLargeDuplexColor");
            }

            if (printerinfo.CopyDuplexNormal.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.CopyDuplexNormal,
                    printerinfo.CopyNormalDuplexMono, printerinfo.CopyNormalDuplexColor, "CopyDuplexNormal",
                    "CopyNormalDuplexMono", "CopyNormalDuplexColor");
            }

            if (printerinfo.CopyDuplexLarge.value > 0)
            {
                ManipulateMeters(printerinfo.ColorSupport.value, "Yes", printerinfo.CopyDuplexLarge,
                    printerinfo.CopyLargeDuplexMono, printerinfo.CopyLargeDuplexColor, "CopyDuplexLarge", "CopyLargeDuplexMono",
                    "CopyLargeDuplexColor");
            }
        }

        // The location step runs last, after all counters are settled, and whether or not
        // applyCalcArray was set. AnalyzeAreaContent receives the cleaned location text together
        // with the whole record, and its result replaces the location value.
        printerinfo.PrinterLocation.value = AnalyzeAreaContent(printerinfo.PrinterLocation.value, printerinfo);
    }
}
