/*
 * Maps a numeric billing counter type read from the device to the AuditInfo counter that receives
 * its value, returning the existing Info_Int object so the caller can fill it in place.
 */
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Counters
{
    internal class BillingCounterTypeInterpreter
    {
        public Info_Int GetCounterFromTypeIndex(AuditInfo printerinfo, int counterType)
        {
            Info_Int counter = null;
            // Types not listed here, such as 3, 6, 7 or anything above 11, give null, which
            // StandardBillingCounterParser skips.
            switch (counterType)
            {
                case 1: // 1: Total Color
                    counter = printerinfo.TotalColor;
                    break;
                case 2: // 2: Total Mono
                    counter = printerinfo.TotalMono;
                    break;
                case 4:
                    counter = printerinfo.LargeColor;
                    break;
                case 5:
                    counter = printerinfo.LargeMono;
                    break;
                case 8:
                    counter = printerinfo.EngineCount;
                    break;
                case 9:
                    counter = printerinfo.TotalCopyMono;
                    break;
                case 10:
                    counter = printerinfo.TotalPrintMono;
                    break;
                case 11:
                    counter = printerinfo.TotalFaxMono;
                    break;
            }

            return counter;
        }
    }
}
