/*
 * Reads part levels over SNMP into AuditInfo. SetParts walks the part-index table, reads each
 * part's description, level and capacity from sibling tables, and passes them to one setter per
 * part kind. PartLabelInterpreter decides from the description whether a row counts and which
 * setter applies, ColorParser picks the colour for drums and developers, and levels that
 * ThresholdParser recognises are converted by it instead of being scaled by capacity. Each setter
 * checks the label itself, so one row can reach several setters, and a later row of the same kind
 * overwrites an earlier result.
 */
using System.Text;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Parts
{
    internal class PartsParser
    {
        /// <summary>
        /// Base OIDs of columns in one part table; each part's row index is rebased onto them to
        /// find its description, level and capacity.
        /// </summary>
        private const string basePartIndexesOid = "1.3.6.1.2.1.43.11.1.1.1.1";
        private const string basePartDescriptionsOid = "1.3.6.1.2.1.43.11.1.1.6.1";
        private const string basePartLevelsOid = "1.3.6.1.2.1.43.11.1.1.9.1";
        private const string basePartCapacitiesOid = "1.3.6.1.2.1.43.11.1.1.8.1";
        private readonly ThresholdParser thresholdParser = new ThresholdParser();
        private readonly ColorParser colorParser = new ColorParser();
        private readonly PartLabelInterpreter labelInterpreter = new PartLabelInterpreter();

        /// <summary>
        /// With a charset, the description is decoded from raw bytes in that encoding; without one,
        /// it is read as a plain string.
        /// </summary>
        public void SetParts(IApi api, AuditInfo printerinfo, Encoding charset = null)
        {
            List<CSnmp.Vb> parts = api.GetOidChildren(basePartIndexesOid);
            foreach (CSnmp.Vb sub in parts)
            {
                string partIndex = sub.Oid.ToString();
                string partDescriptionOid = SnmpHelper.RebaseOid(basePartDescriptionsOid, partIndex);
                string partDescription = GetPartDescription(api, partDescriptionOid, charset);
                // Toner rows, other than waste containers, are dropped here before any level is
                // read.
                if (!labelInterpreter.IsPartDescription(partDescription))
                {
                    continue; // we skip some parts that are not in our interest
                }

                string partLevelOid = SnmpHelper.RebaseOid(basePartLevelsOid, partIndex);
                string partCapacityOid = SnmpHelper.RebaseOid(basePartCapacitiesOid, partIndex);
                int partLevel = api.GetOidNumber(partLevelOid);
                int partCapacity = api.GetOidNumber(partCapacityOid);
                // A row needs a positive capacity unless ThresholdParser recognises its level,
                // because ComputePercentage divides by the capacity only for levels that are not
                // thresholds, and that division must not see zero or a negative capacity.
                if (partCapacity <= 0 && !thresholdParser.IsThresholdLevel(partLevel))
                {
                    continue; // no usable capacity to scale the level against
                }

                // Every setter returns at once unless its own label test matches. Example:
                // "Transfer Belt Cleaning Unit" passes both the belt test and the cleaning-unit
                // test, so it fills PartTransfertBelt and PartCleaningUnit.
                SetWasteTonerContainer(printerinfo, partDescription, partLevel, partCapacity);
                SetDrum(printerinfo, partDescription, partLevel, partCapacity);
                SetDeveloper(printerinfo, partDescription, partLevel, partCapacity);
                SetTransferParts(printerinfo, partDescription, partLevel, partCapacity);
                SetFusingKit(printerinfo, partDescription, partLevel, partCapacity);
                SetCleaningUnit(printerinfo, partDescription, partLevel, partCapacity);
            }
        }

        /// <summary>
        /// Threshold levels are converted by ThresholdParser, and the origin records only the raw
        /// level. Other levels are scaled by integer division: level 3000 of capacity 12000 gives
        /// 25 with origin "(3000 * 100) / 12000", and 2999 gives 24 because the remainder is
        /// dropped.
        /// </summary>
        private void ComputePercentage(int partLevel, int partCapacity, out int partLevelPercentage, out Origin origin)
        {
            if (thresholdParser.IsThresholdLevel(partLevel))
            {
                partLevelPercentage = thresholdParser.ConvertThresholdToPercentageLevel(partLevel);
                origin = Origin.SetCalcOrigin($"{partLevel}");
            }
            else
            {
                partLevelPercentage = (partLevel * 100) / partCapacity;
                origin = Origin.SetCalcOrigin($"({partLevel} * 100) / {partCapacity}");
            }
        }

        private void SetWasteTonerContainer(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
        {
            if (!labelInterpreter.IsWasteTonerContainer(partDescription))
            {
                return;
            }

            ComputePercentage(partLevel, partCapacity, out int percentageLevel, out Origin origin);
            // Every waste container row writes this same black field, so with several such rows
            // the last one read wins.
            printerinfo.PartWastBlack.value = percentageLevel;
            printerinfo.PartWastBlack.origin = origin;
        }

        private void SetDrum(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
        {
            if (!labelInterpreter.IsDrum(partDescription))
            {
                return;
            }

            colorParser.ParseColorLabel(partDescription, out string color);
            ComputePercentage(partLevel, partCapacity, out int percentageLevel, out Origin origin);
            // Any colour other than yellow, magenta or cyan, including one ColorParser cannot
            // find, is stored as the black drum.
            switch (color)
            {
                case "yellow":
                    printerinfo.PartDrumYellow.value = percentageLevel;
                    printerinfo.PartDrumYellow.origin = origin;
                    break;

                case "magenta":
                    printerinfo.PartDrumMagenta.value = percentageLevel;
                    printerinfo.PartDrumMagenta.origin = origin;
                    break;

                case "cyan":
                    printerinfo.PartDrumCyan.value = percentageLevel;
                    printerinfo.PartDrumCyan.origin = origin;
                    break;

                default:
                    printerinfo.PartDrumBlack.value = percentageLevel;
                    printerinfo.PartDrumBlack.origin = origin;
                    break;
            }
        }

        private void SetDeveloper(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
        {
            if (!labelInterpreter.IsDeveloper(partDescription))
            {
                return;
            }

            colorParser.ParseColorLabel(partDescription, out string color);
            ComputePercentage(partLevel, partCapacity, out int percentageLevel, out Origin origin);
            // Unlike drums, a developer whose colour is not one of the four names writes nothing.
            switch (color)
            {
                case "yellow":
                    printerinfo.PartDevYellow.value = percentageLevel;
                    printerinfo.PartDevYellow.origin = origin;
                    break;

                case "magenta":
                    printerinfo.PartDevMagenta.value = percentageLevel;
                    printerinfo.PartDevMagenta.origin = origin;
                    break;

                case "cyan":
                    printerinfo.PartDevCyan.value = percentageLevel;
                    printerinfo.PartDevCyan.origin = origin;
                    break;

                case "black":
                    printerinfo.PartDevBlack.value = percentageLevel;
                    printerinfo.PartDevBlack.origin = origin;
                    break;
            }
        }

        private void SetTransferParts(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
        {
            if (!labelInterpreter.IsTransfer(partDescription))
            {
                return;
            }

            ComputePercentage(partLevel, partCapacity, out int percentageLevel, out Origin origin);
            // Belt is tested before kit, so a label containing Transfer, Belt and Module fills
            // only the belt. Other transfer labels, such as rollers, get a percentage computed but
            // stored nowhere.
            if (labelInterpreter.IsTransferBelt(partDescription))
            {
                printerinfo.PartTransfertBelt.value = percentageLevel;
                printerinfo.PartTransfertBelt.origin = origin;
            }
            else if (labelInterpreter.IsTransferKit(partDescription))
            {
                printerinfo.PartTransferKit.value = percentageLevel;
                printerinfo.PartTransferKit.origin = origin;
            }
        }

        private void SetFusingKit(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
        {
            if (!labelInterpreter.IsFusingKit(partDescription))
            {
                return;
            }

            ComputePercentage(partLevel, partCapacity, out int percentageLevel, out Origin origin);
            printerinfo.PartFuserKit.value = percentageLevel;
            printerinfo.PartFuserKit.origin = origin;
        }

        private void SetCleaningUnit(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
        {
            if (!labelInterpreter.IsCleaningUnit(partDescription))
            {
                return;
            }

            ComputePercentage(partLevel, partCapacity, out int percentageLevel, out Origin origin);
            printerinfo.PartCleaningUnit.value = percentageLevel;
            printerinfo.PartCleaningUnit.origin = origin;
        }

        /// <summary>
        /// The charset path reads the value as a hex string, turns it into bytes and decodes them
        /// with that encoding. This lets text stored in that encoding, such as the Japanese labels
        /// PartLabelInterpreter looks for, be decoded rather than read as a plain string.
        /// </summary>
        private string GetPartDescription(IApi api, string partDescriptionOid, Encoding charset = null)
        {
            if (charset != null)
            {
                byte[] hexaContent = Functions.Functions.HexStringToByteArray(api.GetOidHexString(partDescriptionOid), true);
                return Functions.Functions.ByteArrayToStringWithSpecificEncoding(hexaContent, charset);
            }

            return api.GetOid(partDescriptionOid, string.Empty, out _);
        }
    }
}
