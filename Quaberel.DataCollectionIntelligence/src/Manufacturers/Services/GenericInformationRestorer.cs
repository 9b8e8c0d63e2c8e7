/*
 * Runs only when both MIB strings are non-empty and the MIB manufacturer starts with "GENERIC" in
 * any case. It then overwrites the manufacturer with "Generic" and the model with the MIB model
 * stripped of "generic "; otherwise the AuditInfo is untouched.
 */
using System;
using System.Text.RegularExpressions;

using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    internal class GenericInformationRestorer
    {
        public static void RestoreGenericInformation(AuditInfo printerinfo)
        {
            if (!string.IsNullOrEmpty(printerinfo.ManufacturerFromMib) && !string.IsNullOrEmpty(printerinfo.PrinterModelFromMib) && printerinfo.ManufacturerFromMib.ToUpper().StartsWith("GENERIC"))
            {
                printerinfo.PrinterManufacturer.value = "Generic";
                printerinfo.PrinterModel.value = GetModelFromMibPurged(printerinfo.PrinterModelFromMib);
            }
        }

        private static string GetModelFromMibPurged(string model)
        {
            if (model.ToUpper().StartsWith("GENERIC "))
            {
                // Removes every occurrence of "generic " regardless of case, so "GENERIC Laser 40"
                // becomes "Laser 40".
                model = Regex.Replace(model, "generic ", "", RegexOptions.IgnoreCase);
            }

            return model;
        }
    }
}
