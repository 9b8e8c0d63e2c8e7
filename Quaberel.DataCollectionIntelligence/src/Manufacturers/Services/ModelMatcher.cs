/*
 * Tests the printer's reported model against model-family strings by prefix, substring or exact
 * equality. Each test ignores case by upper-casing both sides. The single-string forms of
 * ModelStartsWith and ModelContains wrap their argument in an array and defer to the params
 * versions. Those versions skip null or empty entries and return true at the first match, so an
 * empty list gives false.
 */
using System;

using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    /*
    *   Class to handle all operations for checking a printer model among many gammes. It could be use all minimum model matching strategies.
    */
    public class ModelMatcher
    {
        public static bool ModelStartsWith(AuditInfo printerinfo, string gamme)
        {
            return ModelStartsWith(printerinfo, new[] { gamme });
        }

        public static bool ModelStartsWith(AuditInfo printerInfo, params string[] gammes)
        {
            var model = printerInfo.PrinterModel.value.ToUpper();
            foreach (var currentGamme in gammes)
            {
                // Skipping empty entries matters because every string starts with and contains "",
                // so an empty family would otherwise match any model.
                if (!string.IsNullOrEmpty(currentGamme) && model.StartsWith(currentGamme.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ModelContains(AuditInfo printerInfo, string gamme)
        {
            return ModelContains(printerInfo, new[] { gamme });
        }

        public static bool ModelContains(AuditInfo printerInfo, params string[] gammes)
        {
            var model = printerInfo.PrinterModel.value.ToUpper();
            foreach (var currentGamme in gammes)
            {
                if (!string.IsNullOrEmpty(currentGamme) && model.Contains(currentGamme.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the params overload, this form compares directly without skipping an empty
        /// argument, so "" matches only an empty model.
        /// </summary>
        public static bool ModelEquals(AuditInfo printerInfo, string model)
        {
            return printerInfo.PrinterModel.value.ToUpper() == model.ToUpper();
        }

        public static bool ModelEquals(AuditInfo printerInfo, params string[] gammes)
        {
            var model = printerInfo.PrinterModel.value.ToUpper();
            foreach (var currentGamme in gammes)
            {
                if (!string.IsNullOrEmpty(currentGamme) && model == currentGamme.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
