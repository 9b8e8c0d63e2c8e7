/*
 * String utilities. One cleans a string of line breaks, control characters and pipes; the others
 * find the first of several candidate substrings or regex captures in a string. The search methods
 * return null or false on a null or empty input or a null candidate list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    /*
    *   Class to handle string operations.
    */
    public static class StringHelper
    {
        public static string SanitizeString(string rawString)
        {
            if (string.IsNullOrEmpty(rawString))
            {
                return rawString;
            }

            // Pipes become hyphens rather than being dropped, and any other control character is
            // removed below. For example, "A|B\r\n\tC" becomes "A-BC".
            var characters = rawString
                            .Replace(Environment.NewLine, "")
                            .Replace("\n", "")
                            .Replace("|", "-")
                            .ToCharArray();

            List<char> goodCharacters = new List<char>();
            foreach (var character in characters)
            {
                if (!Char.IsControl(character))
                {
                    goodCharacters.Add(character);
                }
            }
            return new string(goodCharacters.ToArray());
        }

        public static bool ContainsAny(string refString, IEnumerable<string> containsStrings)
        {
            if (string.IsNullOrEmpty(refString) || containsStrings == null)
            {
                return false;
            }
            return GetFirstMatchingString(refString, containsStrings) != null;
        }

        public static string GetFirstMatchingString(string refString, IEnumerable<string> matchingStrings)
        {
            if (string.IsNullOrEmpty(refString) || matchingStrings == null)
            {
                return null;
            }

            // The reference is upper-cased once, while each candidate is upper-cased per
            // comparison and returned in its original casing. For example, "black toner" with {
            // "Cyan", "Black" } returns "Black".
            refString = refString.ToUpperInvariant();
            foreach (var containsString in matchingStrings)
            {
                if (refString.Contains(containsString.ToUpperInvariant()))
                {
                    return containsString;
                }
            }
            return null;
        }

        public static string GetFirstMatchingStringByRegex(string refString, IEnumerable<string> matchingPatterns)
        {
            if (string.IsNullOrEmpty(refString) || matchingPatterns == null)
            {
                return null;
            }

            foreach (var regexPattern in matchingPatterns)
            {
                var supplyValueRegex = new Regex(regexPattern, RegexOptions.IgnoreCase);
                var supplyValueMatch = supplyValueRegex.Match(refString);
                // A Groups.Count of 2 means the whole match plus exactly one capture group, so
                // only single-group patterns can succeed. For example, "(\d+)%" on "Toner 45%"
                // returns "45". Patterns are tried in order and rebuilt on each call.
                if (supplyValueMatch.Success && supplyValueMatch.Groups.Count == 2)
                {
                    return supplyValueMatch.Groups[1].Value;
                }
            }
            
            return null;
        }
    }
}
