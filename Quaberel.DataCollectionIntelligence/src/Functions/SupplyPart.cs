/*
 * Supplies color name constants in lowercase and capitalized sets, plus keyword lists that
 * classify a free-text supply description by color. Each Check method upper-cases its input and
 * returns true on the first keyword found anywhere in it. One string can therefore match several
 * colors. The private list builders create a fresh list on every call.
 */
using System.Collections.Generic;

namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class SupplyPart
    {
        //HP,Lexmark
        public const string black = "black";
        public const string cyan = "cyan";
        public const string magenta = "magenta";
        public const string yellow = "yellow";

        //Epson,Sharp,Okidata,Pantum
        public const string Black = "Black";
        public const string Cyan = "Cyan";
        public const string Magenta = "Magenta";
        public const string Yellow = "Yellow";

        //Konica,Lexmark
        public const string drum_cyan = "drum_cyan";
        public const string drum_magenta = "drum_magenta";
        public const string drum_yellow = "drum_yellow";
        public const string drum_black = "drum_black";

        //Jalrovik
        //mono
        public const string waste = "waste";
        public const string belt = "belt";

        /// <summary>
        /// Keywords are upper case so they match the upper-cased input. The parenthesized letters
        /// catch labels such as "Toner (K)".
        /// </summary>
        private static List<string> BlackWord()
        {
            return new List<string>()
            {
                "BLACK",
                "NERO",
                "NOIR",
                "PRETO",
                "(K)",
            };
        }

        private static List<string> MagentaWord()
        {
            return new List<string>()
            {
                "MAGENTA",
                "(M)",
            };
        }

        private static List<string> CyanWord()
        {
            return new List<string>()
            {
                "CYAN",
                "CIANO",
                "(C)",
            };
        }

        private static List<string> YellowWord()
        {
            return new List<string>()
            {
                "YELLOW",
                "JAUNE",
                "GIALLO",
                "AMARELO",
                "(Y)",
            };
        }

        public static bool BlackCheck(string stringToCheck)
        {
            bool flag = false;

            // A null input throws at ToUpper before the loop runs. An empty string matches nothing
            // and returns false.
            var supToPrepare = stringToCheck.ToUpper();
            foreach (string black in BlackWord())
            {
                // Contains is a substring test. For example, "Toner Nero (K)" becomes "TONER NERO
                // (K)", and the loop stops at NERO before reaching "(K)".
                if (supToPrepare.Contains(black))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public static bool MagentaCheck(string stringToCheck)
        {
            bool flag = false;

            var supToPrepare = stringToCheck.ToUpper();
            foreach (string magenta in MagentaWord())
            {
                if (supToPrepare.Contains(magenta))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public static bool CyanCheck(string stringToCheck)
        {
            bool flag = false;

            var supToPrepare = stringToCheck.ToUpper();
            foreach (string cyan in CyanWord())
            {
                if (supToPrepare.Contains(cyan))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public static bool YellowCheck(string stringToCheck)
        {
            bool flag = false;

            var supToPrepare = stringToCheck.ToUpper();
            foreach (string yellow in YellowWord())
            {
                if (supToPrepare.Contains(yellow))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }
    }
}
