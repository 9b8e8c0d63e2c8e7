using System.Linq;

using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    /*
    *   Class to handle all operations about counting. Some printers could not report a part of our total or print value.
    *   Depending on other values from the same printer, it could be calculate these values with subtractions, adds, multiplyings and other calculations.
    *   If a total or print value exists, never overwrite the value to avoid wrong results.
    */
    internal class CounterCalculator
    {
        /* 
        *  The first checker is the Total Counter to print. If it doesn't exist, then add Mono to Color.
        *  It will be calculated by add Mono and Color only when total counter doesn't come from the printer.
        */
        public void SetTotalCounterByColorAdd(AuditInfo printerinfo, Info_Int monoCounter, Info_Int totalCounter, Info_Int colorCounter, string calcOrigin)
        {
            // Zero is taken as "not reported by the printer", so a real total of zero is also
            // rebuilt here; any non-zero total is never overwritten.
            if (totalCounter.value == 0)
            {
                totalCounter.value = monoCounter.value;
                totalCounter.origin = monoCounter.origin;
                // Only an exact "Yes" adds color; for other printers the total is just the mono
                // count, keeping the mono origin.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    totalCounter.value += colorCounter.value;
                    totalCounter.origin = Origin.SetCalcOrigin(calcOrigin);
                }
            }
        }

        /* 
        *  The first checker is the Print Counter. If it doesn't exist, then gets General Counter.
        *  It will be calculated by subtract Copy from General only when Print Counter doesn't come from the printer.
        */
        public void SetPrintCounterByCopySub(AuditInfo printerinfo, Info_Int printCounter, Info_Int generalCounter, Info_Int copyCounter, string calcOrigin)
        {
            // Zero means the printer gave no print counter; a reported value is kept as is.
            if (printCounter.value == 0)
            {
                printCounter.value = generalCounter.value;
                printCounter.origin = generalCounter.origin;
                // Only an exact "Mfp" subtracts copies; e.g. general 1500, copy 400 gives print
                // 1100. Nothing stops a negative result when copy exceeds general.
                if (printerinfo.DeviceType.value == "Mfp")
                {
                    printCounter.value = generalCounter.value - copyCounter.value;
                    printCounter.origin = Origin.SetCalcOrigin(calcOrigin);
                }
            }
        }
    }
}
