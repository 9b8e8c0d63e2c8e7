/*
 * Checks whether a sequence of enum values holds a given value using Enumerable.Contains, and
 * throws ArgumentNullException when the sequence is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    public static class EnumHelper
    {
        public static bool ContainsEnum<T>(IEnumerable<T> enums, T enumItem) where T : struct
        {
            if (enums == null)
            {
                throw new ArgumentNullException(nameof(enums));
            }

            return enums.Contains(enumItem);
        }
    }
}
