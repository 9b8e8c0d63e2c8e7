/*
 * Copies colour supply items into two targets: a JSON supply root, field by field, and the
 * per-colour level fields of an AuditInfo. Both methods walk the list in order, skip items with no
 * colour, and handle only black, magenta, cyan and yellow. Neither overwrites a value already
 * present, so the first item of a colour wins and data set earlier takes priority. Levels come
 * from ConvertToPrinterInfo, which turns remaining and capacity into a percentage or takes
 * remaining as one directly.
 */
using System;
using System.Collections.Generic;

using Quaberel.DataCollectionIntelligence.Enums;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    public class SuppliesMapper
    {
        /// <summary>
        /// Throws ArgumentNullException when either argument is null; an empty list leaves the root
        /// unchanged.
        /// </summary>
        public void MapToJsonSupply(List<SupplyItem> supplies, JsonSupplyRoot jsonSupplyRoot)
        {
            if (supplies == null)
            {
                throw new ArgumentNullException(nameof(supplies));
            }

            if (jsonSupplyRoot == null)
            {
                throw new ArgumentNullException(nameof(jsonSupplyRoot));
            }

            foreach (var supply in supplies)
            {
                // An item with no colour has no slot to go to, so it is ignored; colours outside
                // the four cases also pass through the switch untouched.
                if (supply.Color == null)
                {
                    continue;
                }

                switch (supply.Color.Value)
                {
                    case Colors.Black:
                        // Each field is filled only when the root reports it empty, and the check
                        // is made per field. Description, serial and part number are passed even
                        // when null, but capacity and remaining are set only when present. So a
                        // capacity missing on the first black item but present on a later one is
                        // taken from the later item.
                        if (!jsonSupplyRoot.HasBlackDescription())
                        {
                            jsonSupplyRoot.SetBlackDescription(supply.Description);
                        }

                        if (!jsonSupplyRoot.HasBlackSerial())
                        {
                            jsonSupplyRoot.SetBlackSerial(supply.SerialNumber);
                        }

                        if (!jsonSupplyRoot.HasBlackPartNumber())
                        {
                            jsonSupplyRoot.SetBlackPartNumber(supply.PartNumber);
                        }

                        if (!jsonSupplyRoot.HasBlackCapacity())
                        {
                            if (supply.Capacity.HasValue)
                            {
                                // The nullable value is written as its plain number, so a capacity
                                // of 3000 is stored as "3000".
                                jsonSupplyRoot.SetBlackCapacity(supply.Capacity.ToString());
                            }
                        }

                        if (!jsonSupplyRoot.HasBlackPagesRemaining())
                        {
                            if (supply.Remaining.HasValue)
                            {
                                jsonSupplyRoot.SetBlackPagesRemaining(supply.Remaining.ToString());
                            }
                        }
                        break;
                    // Magenta follows the same per-field, first-wins rules as black.
                    case Colors.Magenta:
                        if (!jsonSupplyRoot.HasMagentaDescription())
                        {
                            jsonSupplyRoot.SetMagentaDescription(supply.Description);
                        }

                        if (!jsonSupplyRoot.HasMagentaSerial())
                        {
                            jsonSupplyRoot.SetMagentaSerial(supply.SerialNumber);
                        }

                        if (!jsonSupplyRoot.HasMagentaPartNumber())
                        {
                            jsonSupplyRoot.SetMagentaPartNumber(supply.PartNumber);
                        }

                        if (!jsonSupplyRoot.HasMagentaCapacity())
                        {
                            if (supply.Capacity.HasValue)
                            {
                                jsonSupplyRoot.SetMagentaCapacity(supply.Capacity.ToString());
                            }
                        }

                        if (!jsonSupplyRoot.HasMagentaPagesRemaining())
                        {
                            if (supply.Remaining.HasValue)
                            {
                                jsonSupplyRoot.SetMagentaPagesRemaining(supply.Remaining.ToString());
                            }
                        }
                        break;
                    // Cyan follows the same per-field, first-wins rules as black.
                    case Colors.Cyan:
                        if (!jsonSupplyRoot.HasCyanDescription())
                        {
                            jsonSupplyRoot.SetCyanDescription(supply.Description);
                        }

                        if (!jsonSupplyRoot.HasCyanSerial())
                        {
                            jsonSupplyRoot.SetCyanSerial(supply.SerialNumber);
                        }

                        if (!jsonSupplyRoot.HasCyanPartNumber())
                        {
                            jsonSupplyRoot.SetCyanPartNumber(supply.PartNumber);
                        }

                        if (!jsonSupplyRoot.HasCyanCapacity())
                        {
                            if (supply.Capacity.HasValue)
                            {
                                jsonSupplyRoot.SetCyanCapacity(supply.Capacity.ToString());
                            }
                        }

                        if (!jsonSupplyRoot.HasCyanPagesRemaining())
                        {
                            if (supply.Remaining.HasValue)
                            {
                                jsonSupplyRoot.SetCyanPagesRemaining(supply.Remaining.ToString());
                            }
                        }
                        break;
                    // Yellow follows the same per-field, first-wins rules as black.
                    case Colors.Yellow:
                        if (!jsonSupplyRoot.HasYellowDescription())
                        {
                            jsonSupplyRoot.SetYellowDescription(supply.Description);
                        }

                        if (!jsonSupplyRoot.HasYellowSerial())
                        {
                            jsonSupplyRoot.SetYellowSerial(supply.SerialNumber);
                        }

                        if (!jsonSupplyRoot.HasYellowPartNumber())
                        {
                            jsonSupplyRoot.SetYellowPartNumber(supply.PartNumber);
                        }

                        if (!jsonSupplyRoot.HasYellowCapacity())
                        {
                            if (supply.Capacity.HasValue)
                            {
                                jsonSupplyRoot.SetYellowCapacity(supply.Capacity.ToString());
                            }
                        }

                        if (!jsonSupplyRoot.HasYellowPagesRemaining())
                        {
                            if (supply.Remaining.HasValue)
                            {
                                jsonSupplyRoot.SetYellowPagesRemaining(supply.Remaining.ToString());
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Throws ArgumentNullException on a null list or AuditInfo, and changes only the Black,
        /// Magenta, Cyan and Yellow fields.
        /// </summary>
        public void MapToPrinterInfo(List<SupplyItem> supplies, AuditInfo printerinfo)
        {
            if (supplies == null)
            {
                throw new ArgumentNullException(nameof(supplies));
            }

            if (printerinfo == null)
            {
                throw new ArgumentNullException(nameof(printerinfo));
            }

            foreach (var supply in supplies)
            {
                if (supply.Color == null)
                {
                    continue;
                }

                switch (supply.Color.Value)
                {
                    case Colors.Black:
                        // A level above 0 counts as already known, and this continue moves to the
                        // next supply item, not just out of the switch. A level of 0 is treated as
                        // unset and may be replaced.
                        if (printerinfo.Black.value > 0)
                        {
                            continue;
                        }
                        // Assigning the result back stores the converted level and its origin on
                        // the AuditInfo.
                        printerinfo.Black = ConvertToPrinterInfo(printerinfo.Black, supply);
                        break;
                    case Colors.Magenta:
                        if (printerinfo.Magenta.value > 0)
                        {
                            continue;
                        }
                        printerinfo.Magenta = ConvertToPrinterInfo(printerinfo.Magenta, supply);
                        break;
                    case Colors.Cyan:
                        if (printerinfo.Cyan.value > 0)
                        {
                            continue;
                        }
                        printerinfo.Cyan = ConvertToPrinterInfo(printerinfo.Cyan, supply);
                        break;
                    case Colors.Yellow:
                        if (printerinfo.Yellow.value > 0)
                        {
                            continue;
                        }
                        printerinfo.Yellow = ConvertToPrinterInfo(printerinfo.Yellow, supply);
                        break;
                }
            }
        }

        /// <summary>
        /// Works out a percentage level for one supply and records the supply's OID as the origin
        /// when it succeeds. If neither rule below applies, the Info_Int is returned with its value
        /// and origin unchanged.
        /// </summary>
        private static Info_Int ConvertToPrinterInfo(Info_Int supplyInfo, SupplyItem supply)
        {
            bool supplyResolved = false;

            // Percentage from remaining and capacity; e.g. 1200 of 3000 gives 40. Integer division
            // truncates, and a result over 100 is discarded.
            if (supply.Remaining > 0 && supply.Capacity > 0)
            {
                // Multiplying before dividing keeps small ratios: 1 of 3 gives 100 / 3 = 33, where
                // dividing first would give 0.
                int supplyValue = (supply.Remaining.Value * 100) / supply.Capacity.Value;

                if (supplyValue >= 0 && supplyValue <= 100)
                {
                    supplyInfo.value = supplyValue;
                    supplyResolved = true;
                }
            }
            
            // This fallback is used when the ratio is unusable or capacity is missing or 0, and it
            // takes a remaining value of 0 to 100 as the percentage itself. Remaining 40 with no
            // capacity gives 40, and remaining 0 with capacity 3000 skips the ratio and sets 0
            // here. Remaining 5000 with capacity 3000 gives 166 above and fails here too, and a
            // null Remaining fails both tests.
            if (!supplyResolved && (supply.Remaining >= 0 && supply.Remaining <= 100))
            {
                supplyInfo.value = supply.Remaining.Value;
                supplyResolved = true;
            }

            if (supplyResolved)
            {
                // The origin is set only together with a resolved value, so a supply that changed
                // nothing does not claim an SNMP source.
                supplyInfo.origin = Origin.SetSnmpOrigin(supply.Oid);
            }
            return supplyInfo;
        }
    }
}
