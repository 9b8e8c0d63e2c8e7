/*
 * Reads toner levels from the supplies table over SNMP and stores them on AuditInfo as percentages
 * per color. Raw measured values are also recorded in the JSON supply root. SetSupplies walks the
 * rows of the table, keeps only toner rows, derives a color with ColorParser and routes each row
 * to a per-color setter. Each setter converts the level through GetSupplyPercentageAndOrigin,
 * which uses ThresholdParser for negative levels and integer division otherwise. Rows of the same
 * color are processed in table order, so a later row overwrites an earlier one.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm
{
    internal class SuppliesParser
    {
        /// <summary>
        /// Neither helper holds any state, so one instance of each serves every call.
        /// </summary>
        private readonly ThresholdParser thresholdParser = new ThresholdParser();
        private readonly ColorParser colorParser = new ColorParser();

        /// <summary>
        /// When charset is given, descriptions are decoded from raw bytes; otherwise they are read
        /// as plain strings.
        /// </summary>
        public void SetSupplies(IApi api, AuditInfo printerinfo, JsonSupplyRoot jsonSupplyRoot, System.Text.Encoding charset = null)
        {
            //SupplyDescription
            var supplyDescriptionOid = "1.3.6.1.2.1.43.11.1.1.1.1";
            //Capacity
            var capacityOid = "1.3.6.1.2.1.43.11.1.1.8.1";
            //Level
            var levelOid = "1.3.6.1.2.1.43.11.1.1.9.1";
            //Supplies Life Color
            var supplies_life_color_oid = "1.3.6.1.2.1.43.11.1.1.6.1";
            
            // The children of the description column define the rows. Each child's OID string is
            // passed with another column OID to SnmpHelper.RebaseOid to address the same row's
            // text, capacity and level.
            var supplyDescriptionOidList = api.GetOidChildren(supplyDescriptionOid);
            foreach (var oid in supplyDescriptionOidList)
            {
                var oidString = oid.Oid.ToString();

                var supplies_life_color_oid_childrens = SnmpHelper.RebaseOid(supplies_life_color_oid, oidString);
                var capacityOidChilds = SnmpHelper.RebaseOid(capacityOid, oidString);
                var levelOidChilds = SnmpHelper.RebaseOid(levelOid, oidString);

                // The text tested for toner and color comes from the column in
                // supplies_life_color_oid at this row, not from the column that was enumerated.
                var description = GetSupplyDescription(api, supplies_life_color_oid_childrens, charset);

                if (IsTonerDescription(description))
                {
                    colorParser.ParseColorLabel(description, out var color);

                    // Reads the current level and capacity
                    var supplyLevel = api.GetOidNumber(levelOidChilds);
                    var supplyCapacity = api.GetOidNumber(capacityOidChilds);
                    // A measured level cannot be turned into a percentage without a capacity.
                    if (supplyCapacity == 0 && !thresholdParser.IsThresholdLevel(supplyLevel))
                        continue;
                    // A row without a color word counts as black only on devices whose
                    // ColorSupport is 'No'. Otherwise no switch case matches and the row is
                    // dropped.
                    if (string.IsNullOrEmpty(color))
                    {
                        if (printerinfo.ColorSupport.value == "No")
                            color = "black";
                    }

                    switch (color)
                    {
                        case "black":
                            SetBlackLevel(printerinfo, supplyCapacity, supplyLevel, jsonSupplyRoot);
                            break;
                        case "yellow":
                            SetYellowLevel(printerinfo, supplyCapacity, supplyLevel, jsonSupplyRoot);
                            break;
                        case "magenta":
                            SetMagentaLevel(printerinfo, supplyCapacity, supplyLevel, jsonSupplyRoot);
                            break;
                        case "cyan":
                            SetCyanLevel(printerinfo, supplyCapacity, supplyLevel, jsonSupplyRoot);
                            break;
                    }
                }
            }
        }

        private bool IsTonerDescription(string description)
        {
            if (string.IsNullOrEmpty(description))
                return false;

            // && binds tighter than ||, so this means an English toner description without
            // 'Waste', or a Japanese toner description without the collection-bottle word.
            return (description.Contains("Toner") && !description.Contains("Waste") || (description.Contains("トナ") && !description.Contains("回収ボトル")));
        }

        private void GetSupplyPercentageAndOrigin(int supplyLevel, int supplyCapacity, out int supplyLevelPercentage, out Origin origin)
        {
            // A negative level is a threshold code. Its converted value is stored and the origin
            // records only the raw code; for example, -3 gives 100 with origin '-3'.
            if (thresholdParser.IsThresholdLevel(supplyLevel))
            {
                supplyLevelPercentage = thresholdParser.ConvertThresholdToPercentageLevel(supplyLevel);
                origin = Origin.SetCalcOrigin(supplyLevel.ToString());
            }
            else
            {
                // Integer division truncates, so level 37 with capacity 120 gives 30. A capacity
                // of 0 is skipped by the caller before reaching this division.
                supplyLevelPercentage = (supplyLevel * 100) / supplyCapacity;
                // The origin spells out the formula, for example '(37 * 100) / 120'.
                origin = Origin.SetCalcOrigin("(" + supplyLevel.ToString() + " * 100) / " + supplyCapacity.ToString());
            }
        }

        private void SetBlackLevel(AuditInfo printerinfo, int supplyCapacity, int supplyLevel, JsonSupplyRoot jsonSupplyRoot)
        {
            GetSupplyPercentageAndOrigin(supplyLevel, supplyCapacity, out int supplyLevelPercentage, out Origin origin);
            SetSupplyAttribute(printerinfo.Black, supplyLevelPercentage, origin);

            // Threshold codes are stored on AuditInfo but never written to the JSON root, which
            // only receives a measured capacity, level and percentage.
            if (thresholdParser.IsThresholdLevel(supplyLevel))
                return;

            jsonSupplyRoot.SetBlackTonelLevel(supplyCapacity.ToString(), supplyLevel.ToString(), supplyLevelPercentage.ToString());
        }

        private void SetYellowLevel(AuditInfo printerinfo, int supplyCapacity, int supplyLevel, JsonSupplyRoot jsonSupplyRoot)
        {
            GetSupplyPercentageAndOrigin(supplyLevel, supplyCapacity, out int supplyLevelPercentage, out Origin origin);
            SetSupplyAttribute(printerinfo.Yellow, supplyLevelPercentage, origin);

            if (thresholdParser.IsThresholdLevel(supplyLevel))
                return;

            jsonSupplyRoot.SetYellowTonelLevel(supplyCapacity.ToString(), supplyLevel.ToString(), supplyLevelPercentage.ToString());
        }

        private void SetMagentaLevel(AuditInfo printerinfo, int supplyCapacity, int supplyLevel, JsonSupplyRoot jsonSupplyRoot)
        {
            GetSupplyPercentageAndOrigin(supplyLevel, supplyCapacity, out int supplyLevelPercentage, out Origin origin);
            SetSupplyAttribute(printerinfo.Magenta, supplyLevelPercentage, origin);

            if (thresholdParser.IsThresholdLevel(supplyLevel))
                return;

            jsonSupplyRoot.SetMagentaTonelLevel(supplyCapacity.ToString(), supplyLevel.ToString(), supplyLevelPercentage.ToString());
        }

        private void SetCyanLevel(AuditInfo printerinfo, int supplyCapacity, int supplyLevel, JsonSupplyRoot jsonSupplyRoot)
        {
            GetSupplyPercentageAndOrigin(supplyLevel, supplyCapacity, out int supplyLevelPercentage, out Origin origin);
            SetSupplyAttribute(printerinfo.Cyan, supplyLevelPercentage, origin);

            if (thresholdParser.IsThresholdLevel(supplyLevel))
                return;

            jsonSupplyRoot.SetCyanTonelLevel(supplyCapacity.ToString(), supplyLevel.ToString(), supplyLevelPercentage.ToString());
        }

        private void SetSupplyAttribute(Info_Int supplyAttribute, int value, Origin origin)
        {
            supplyAttribute.value = value;
            supplyAttribute.origin = origin;
        }

        private string GetSupplyDescription(IApi api, string supplyDescriptionOid, System.Text.Encoding charset = null)
        {
            SnmpStatus status;
            // The hex form is turned into bytes and decoded with the given encoding instead of
            // being read as a ready-made string.
            if (charset != null)
            {
                var hexString = api.GetOidHexString(supplyDescriptionOid);
                var byteArray = Functions.Functions.HexStringToByteArray(hexString, true);
                return Functions.Functions.ByteArrayToStringWithSpecificEncoding(byteArray, charset);
            }
            else
            {
                var description = api.GetOid(supplyDescriptionOid, "", out status);
                return description;
            }
        }
    }
}
