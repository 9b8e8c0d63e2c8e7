using System.Collections.Generic;

namespace Quaberel.DataCollectionIntelligence.Functions
{
    /// <summary>
    /// Provides methods to check and match manufacturer names from a predefined list.
    /// </summary>
    public class Manufacturers
    {
        /// <summary>
        /// Returns the list of supported manufacturer names.
        /// </summary>
        /// <returns>A list of manufacturer names.</returns>
        private static List<string> ManufacturerList()
        {
            // Entries are compared by prefix, so "FUJI" also matches strings starting with
            // "FujiFilm". Duplicates only cost an extra comparison.
            return new List<string>()
            {
                "Brother",
                "Canon",
                "Datamax",
                "Dell",
                "Develop",
                "Elite",
                "Epson",
                "Fiery",
                "FUJI",
                "HP",
                "IBM",
                "Konica",
                "Jalrovik",
                "Lexmark",
                "Monarch",
                "Oce",
                "Oki",
                "Olivetti",
                "Panasonic",
                "Pantum",
                "Ricoh",
                "Riso",
                "Samsung",
                "Sato",
                "Sharp",
                "Toshiba",
                "Triumph",
                "Xerox",
                "Zebra",
                "Pantum",
                "FujiFilm",
                "Katun"
            };
        }

        /// <summary>
        /// Checks if the input string starts with any manufacturer name in the list (case-insensitive).
        /// </summary>
        /// <param name="stringToCheck">The string to check.</param>
        /// <returns>True if a manufacturer is found; otherwise, false.</returns>
        public static bool Check(string stringToCheck)
        {
            bool flag = false;

            var supToPrepare = stringToCheck.ToUpper();
            foreach (string manufacturer in ManufacturerList())
            {
                // Both sides are upper-cased, so the casing of list entries does not matter.
                if (supToPrepare.StartsWith(manufacturer.ToUpper()))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Checks if the input string does not start with a specific item and also starts with any manufacturer name.
        /// </summary>
        /// <param name="stringToCheck">The string to check.</param>
        /// <param name="saufItem">The item to exclude at the start.</param>
        /// <returns>True if a manufacturer is found and the string does not start with the excluded item; otherwise, false.</returns>
        public static bool Check(string stringToCheck, string saufItem)
        {
            var supToPrepare = stringToCheck.ToUpper();
            // An empty excluded item matches every string and makes the result always false.
            if (supToPrepare.StartsWith(saufItem.ToUpper()))
                return false;

            return Manufacturers.Check(stringToCheck);
        }

        /// <summary>
        /// Checks if the input string does not start with any of the specified items and also starts with any manufacturer name.
        /// </summary>
        /// <param name="stringToCheck">The string to check.</param>
        /// <param name="saufList">The items to exclude at the start.</param>
        /// <returns>True if a manufacturer is found and the string does not start with any excluded item; otherwise, false.</returns>
        public static bool Check(string stringToCheck, params string[] saufList)
        {
            var supToPrepare = stringToCheck.ToUpper();
            foreach (string saufItem in saufList)
            {
                if (supToPrepare.StartsWith(saufItem.ToUpper()))
                    return false;
            }

            return Manufacturers.Check(stringToCheck);
        }
    }
}
