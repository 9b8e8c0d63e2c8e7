/*
 * Maps an integer status index to a text label.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    internal class FrontPanelIndexConverter
    {
        public string ConvertIndex(int index)
        {
                switch (index)
                {
                    case 1:
                        return "Unknown";
                    case 2:
                        return "Running";
                    case 3:
                        return "Warning";
                    case 4:
                        return "Testing";
                    case 5:
                        return "Down";
                    // Only indexes 1 to 5 have labels; any other number, including 0 and
                    // negatives, yields an empty string rather than an error, so callers must
                    // treat "" as no status.
                    default:
                        return "";
                }
        }
    }
}
