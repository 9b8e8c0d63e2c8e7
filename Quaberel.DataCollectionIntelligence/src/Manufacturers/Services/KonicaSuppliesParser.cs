/*
 * Builds supply items from a private SNMP table. It walks the description column, skips excluded
 * parts, and keeps rows whose text names black, magenta, cyan or yellow. It then fills serial and
 * part numbers by querying the same row index under the serial and part columns. Each SupplyItem
 * carries the OID of its description row, and the later lookups depend on that link. The
 * constructor stores the IApi that every query goes through.
 */
using System;
using System.Collections.Generic;

using CSnmp;

using Quaberel.DataCollectionIntelligence.Enums;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    /*
    *   Class to handle snmp operations about work with supplies stored new konica snmp format.
    */
    public class KonicaSuppliesParser
    {
        private readonly IApi api;

        /// <summary>
        /// The three roots differ only in their last part, so RebaseOid can move a row from the
        /// description column to the serial or part column by keeping the trailing index parts.
        /// </summary>
        private const string konicaSuppliesDescriptionOid = "1.3.6.1.4.1.641.6.4.4.1.1.5";
        private const string konicaSuppliesSerialNumberOid = "1.3.6.1.4.1.641.6.4.4.1.1.6";
        private const string konicaSuppliesPartNumberOid = "1.3.6.1.4.1.641.6.4.4.1.1.7";

        private static readonly string[] defaultBlackSupplyWords = { "BLACK" };
        private static readonly string[] defaultMagentaSupplyWords = { "MAGENTA" };
        private static readonly string[] defaultCyanSupplyWords = { "CYAN" };
        private static readonly string[] defaultYellowSupplyWords = { "YELLOW" };
        /// <summary>
        /// These are checked before any colour word, so a description such as "BLACK IMAGING UNIT"
        /// yields no supply at all.
        /// </summary>
        private static readonly string[] defaultSupplyExclusionWords = { "IMAGING UNIT", "MAINTENANCE KIT" };

        public KonicaSuppliesParser(IApi api)
        {
            this.api = api;
        }

        public List<SupplyItem> GetSuppliesInfoFromKonicaPrivateOids(AuditInfo printerInfo)
        {
            if (printerInfo == null)
            {
                throw new ArgumentNullException(nameof(printerInfo));
            }

            var supplies = InitSuppliesFromDescriptions(konicaSuppliesDescriptionOid);

            // Serial and part lookups run only when at least one colour supply was found, so a
            // printer without this table costs a single walk and no per-row queries.
            if (supplies.Count > 0)
            {
                SetSuppliesSerialNumber(konicaSuppliesSerialNumberOid, ref supplies);
                SetSuppliesPartNumber(konicaSuppliesPartNumberOid, ref supplies);
            }

            return supplies;
        }

        private List<SupplyItem> InitSuppliesFromDescriptions(string suppliesDescriptionRootOid)
        {
            List<SupplyItem> supplies = new List<SupplyItem>();
            // Each returned binding is one row of the description column; rows whose value is null
            // or empty are skipped below.
            List<Vb> suppliesDescriptions = api.GetOidChildren(suppliesDescriptionRootOid);
            foreach (var currentSupplyDescription in suppliesDescriptions)
            {
                string currentDescription = currentSupplyDescription.Value?.ToString();
                if (!String.IsNullOrEmpty(currentDescription))
                {
                    if (StringHelper.ContainsAny(currentDescription, defaultSupplyExclusionWords))
                    {
                        continue;
                    }

                    // Colour words are matched as case-insensitive substrings, so "Toner Cartridge
                    // black" counts as black.
                    if (StringHelper.ContainsAny(currentDescription, defaultBlackSupplyWords))
                    {
                        supplies.Add(new SupplyItem
                        {
                            Color = Colors.Black,
                            Oid = currentSupplyDescription.Oid.ToString(),
                            Description = currentDescription
                        });
                    }

                    if (StringHelper.ContainsAny(currentDescription, defaultMagentaSupplyWords))
                    {
                        supplies.Add(new SupplyItem
                        {
                            Color = Colors.Magenta,
                            Oid = currentSupplyDescription.Oid.ToString(),
                            Description = currentDescription
                        });
                        continue;
                    }

                    if (StringHelper.ContainsAny(currentDescription, defaultCyanSupplyWords))
                    {
                        supplies.Add(new SupplyItem
                        {
                            Color = Colors.Cyan,
                            Oid = currentSupplyDescription.Oid.ToString(),
                            Description = currentDescription
                        });
                        continue;
                    }

                    if (StringHelper.ContainsAny(currentDescription, defaultYellowSupplyWords))
                    {
                        supplies.Add(new SupplyItem
                        {
                            Color = Colors.Yellow,
                            Oid = currentSupplyDescription.Oid.ToString(),
                            Description = currentDescription
                        });
                    }
                }
            }
            return supplies;
        }

        private void SetSuppliesSerialNumber(string suppliesSerialNumberRootOid, ref List<SupplyItem> supplies)
        {
            foreach (var supply in supplies)
            {
                // The root's parts are dropped from the row OID and the rest is appended to the
                // serial root. For example, "1.3.6.1.4.1.641.6.4.4.1.1.5.1.2" loses its first 13
                // parts and becomes "1.3.6.1.4.1.641.6.4.4.1.1.6.1.2".
                var oid = SnmpHelper.RebaseOid(suppliesSerialNumberRootOid, supply.Oid);
                var currentSupplySerial = api.GetOid(oid);
                // An empty reply leaves SerialNumber as it was.
                if (!string.IsNullOrEmpty(currentSupplySerial))
                {
                    supply.SerialNumber = currentSupplySerial;
                }
            }
        }

        private void SetSuppliesPartNumber(string suppliesPartNumberRootOid, ref List<SupplyItem> supplies)
        {
            foreach (var supply in supplies)
            {
                var oid = SnmpHelper.RebaseOid(suppliesPartNumberRootOid, supply.Oid);
                var currentSupplyPart = api.GetOid(oid).Trim(); // Konica specify an extra space after some part numbers, trimming to prevent. 
                if (!string.IsNullOrEmpty(currentSupplyPart))
                {
                    supply.PartNumber = currentSupplyPart;
                }
            }
        }
    }
}
