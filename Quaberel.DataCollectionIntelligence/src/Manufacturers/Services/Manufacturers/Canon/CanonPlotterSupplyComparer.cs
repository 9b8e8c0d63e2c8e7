/*
 * Orders supply items for sorting: null items first, then by colour, and within one colour by a
 * description rank in which names containing PHOTO come before those containing MATTE, and both
 * come before the rest.
 */
using Quaberel.DataCollectionIntelligence.Enums;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Canon
{
    public class CanonPlotterSupplyComparer : IComparer<SupplyItem>
    {
        public int Compare(SupplyItem x, SupplyItem y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            // A null item sorts before any non-null one, and a null y gives the mirror result.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            if (x.Color != y.Color)
            {
                // A missing colour sorts first; otherwise the cast to byte orders by
                // the enum's underlying value.
                if (!x.Color.HasValue)
                {
                    return -1;
                }

                if (!y.Color.HasValue)
                {
                    return 1;
                }

                return ((byte)x.Color.Value).CompareTo((byte)y.Color.Value);
            }

            // Reached only when both colours are equal, including both missing, and Description
            // must be non-null here. Example: "Photo Black" and "Matte Black" upper-case to ranks
            // 1 and 2, so the photo item sorts first; a name containing both words ranks 1 because
            // PHOTO is tested first.
            int xPriority = GetDescriptionPriority(x.Description.ToUpper());
            int yPriority = GetDescriptionPriority(y.Description.ToUpper());
            return xPriority.CompareTo(yPriority);
        }

        /// <summary>
        /// Photo has highest priority with 1.
        /// Matte comes second with 2.
        /// Other descriptions are ordered last.
        /// </summary>
        private static int GetDescriptionPriority(string description)
        {
            int priority;
            if (description.Contains("PHOTO"))
            {
                priority = 1;
            }
            else if (description.Contains("MATTE"))
            {
                priority = 2;
            }
            else
            {
                priority = 3;
            }

            return priority;
        }
    }
}
