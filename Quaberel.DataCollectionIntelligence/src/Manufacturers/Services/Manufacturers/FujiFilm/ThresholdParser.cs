/*
 * Treats any negative supply level as a threshold code: -3 becomes 100 percent, and every other
 * negative becomes -1.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm
{
    public class ThresholdParser
    {
        public bool IsThresholdLevel(int level)
        {
            return level < 0;
        }

        public int ConvertThresholdToPercentageLevel(int thresholdLevel)
        {
            if (thresholdLevel == -3)
                return 100;

            return -1;
        }
    }
}
