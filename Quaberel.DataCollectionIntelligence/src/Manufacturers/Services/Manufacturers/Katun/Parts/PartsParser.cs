/*
 * Reads consumable-part rows from an SNMP table and turns each recognised row into a percentage on
 * the matching AuditInfo part field. SetParts finds the highest index of the table and walks
 * indices 1 up to it, reading the description at each one. For descriptions the label interpreter
 * accepts, it reads the level and capacity at the same index. Each row is then offered to every
 * Set method, and each of them applies its own label test, so one description can fill more than
 * one field. All of them share ComputePercentage, which either converts a threshold level or
 * divides level by capacity.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Parts;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Katun.Parts;

internal class PartsParser
{
    private const string BasePartIndexOid = "1.3.6.1.2.1.43.11.1.1.1.1";
    private const string BasePartDescriptionsOid = "1.3.6.1.2.1.43.11.1.1.6.1";
    private const string BasePartLevelsOid = "1.3.6.1.2.1.43.11.1.1.9.1";
    private const string BasePartCapacitiesOid = "1.3.6.1.2.1.43.11.1.1.8.1";
    
    private readonly MibLeafWalker mibLeafWalker = new();
    
    private readonly FujiFilm.ThresholdParser thresholdParser = new();
    private readonly FujiFilm.ColorParser colorParser = new();
    private readonly PartLabelInterpreter labelInterpreter = new();

    public void SetParts(IApi api, AuditInfo printerinfo)
    {
        // The walker's result bounds the loop, and a value of zero or less means no rows are read.
        var maxIndex = mibLeafWalker.GetMaxDefinedOidIndexInTable(api, BasePartIndexOid);

        // For two specific models the walked maximum is replaced by a fixed count; if a model
        // matched both checks, the second would win because it runs last.
        if(ModelMatcher.ModelContains(printerinfo, "Arivia M3135"))
        {
            maxIndex = 12;
        }

        if(ModelMatcher.ModelContains(printerinfo, "Arivia M4155"))
        {
            maxIndex = 6;
        }

        for(var i = 1; i <= maxIndex; i++)
        {
            var currentoid = $"{BasePartDescriptionsOid}.{i}";
            var partDescription = api.GetOid(currentoid, string.Empty, out var status);

            if (labelInterpreter.IsPartDescription(partDescription))
            {
                var partLevelOid = $"{BasePartLevelsOid}.{i}";
                var partCapacityOid = $"{BasePartCapacitiesOid}.{i}";

                var partLevel = api.GetOidNumber(partLevelOid);
                var partCapacity = api.GetOidNumber(partCapacityOid);

                // A zero capacity with a non-threshold level is skipped, because ComputePercentage
                // would otherwise divide by zero.
                if (partCapacity == 0 && !thresholdParser.IsThresholdLevel(partLevel))
                {
                    continue;
                }

                // Every setter receives every accepted row and returns early when its own label
                // test fails, and no two of them write the same field.
                SetWasteTonerContainer(printerinfo, partDescription, partLevel, partCapacity);
                SetDrum(printerinfo, partDescription, partLevel, partCapacity);
                SetDeveloper(printerinfo, partDescription, partLevel, partCapacity);
                SetTransferParts(printerinfo, partDescription, partLevel, partCapacity);
                SetFusingKit(printerinfo, partDescription, partLevel, partCapacity);
                SetCleaningUnit(printerinfo, partDescription, partLevel, partCapacity);
            }
        }
    }

    /// <summary>
    /// Threshold levels are converted by the threshold parser and keep the raw level as their
    /// origin. Any other level becomes level * 100 / capacity with integer division, so 350 of 1000
    /// gives 35 and 999 of 1000 gives 99. Callers must make sure capacity is nonzero before this
    /// branch.
    /// </summary>
    private void ComputePercentage(int partLevel, int partCapacity, out int partLevelPercentage, out Origin origin)
    {
        if(thresholdParser.IsThresholdLevel(partLevel))
        {
            partLevelPercentage = thresholdParser.ConvertThresholdToPercentageLevel(partLevel);
            origin = Origin.SetCalcOrigin(partLevel.ToString());
            return;
        }

        partLevelPercentage = (partLevel * 100) / partCapacity;
        origin = Origin.SetCalcOrigin($"({partLevel.ToString()} * 100) / {partCapacity.ToString()}");
    }

    private void SetWasteTonerContainer(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
    {
        // Waste toner goes only to the black waste field, and no color is parsed for it.
        if(!labelInterpreter.IsWasteTonerContainer(partDescription))
        {
            return;
        }

        ComputePercentage(partLevel, partCapacity, out int partLevelPercentage, out Origin origin);
        printerinfo.PartWastBlack.value = partLevelPercentage;
        printerinfo.PartWastBlack.origin = origin;
    }

    private void SetDrum(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
    {
        if(!labelInterpreter.IsDrum(partDescription))
        {
            return;
        }

        colorParser.ParseColorLabel(partDescription, out string partColor);
        ComputePercentage(partLevel, partCapacity, out int partLevelPercentage, out Origin origin);

        // The color parsed from the description picks the field, and any color other than yellow,
        // magenta or cyan, including one that was not parsed, lands on the black drum.
        switch(partColor)
        {
            case "yellow":
            {
                printerinfo.PartDrumYellow.value = partLevelPercentage;
                printerinfo.PartDrumYellow.origin = origin;
                return;
            }
            case "magenta":
            {
                printerinfo.PartDrumMagenta.value = partLevelPercentage;
                printerinfo.PartDrumMagenta.origin = origin;
                return;
            }
            case "cyan":
            {
                printerinfo.PartDrumCyan.value = partLevelPercentage;
                printerinfo.PartDrumCyan.origin = origin;
                return;
            }
            case "black":
            default:
            {
                printerinfo.PartDrumBlack.value = partLevelPercentage;
                printerinfo.PartDrumBlack.origin = origin;
                return;
            }
        }
    }

    private void SetDeveloper(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
    {
        if(!labelInterpreter.IsDeveloper(partDescription))
        {
            return;
        }

        colorParser.ParseColorLabel(partDescription, out string partColor);
        ComputePercentage(partLevel, partCapacity, out int partLevelPercentage, out Origin origin);

        // Unlike SetDrum there is no default branch, so a developer with an unrecognised color
        // writes nothing even though its percentage was computed.
        switch(partColor)
        {
            case "yellow":
            {
                printerinfo.PartDevYellow.value = partLevelPercentage;
                printerinfo.PartDevYellow.origin = origin;
                return;
            }
            case "magenta":
            {
                printerinfo.PartDevMagenta.value = partLevelPercentage;
                printerinfo.PartDevMagenta.origin = origin;
                return;
            }
            case "cyan":
            {
                printerinfo.PartDevCyan.value = partLevelPercentage;
                printerinfo.PartDevCyan.origin = origin;
                return;
            }
            case "black":
            {
                printerinfo.PartDevBlack.value = partLevelPercentage;
                printerinfo.PartDevBlack.origin = origin;
                return;
            }
        }
    }

    private void SetTransferParts(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
    {
        if(!labelInterpreter.IsTransfer(partDescription))
        {
            return;
        }

        // The percentage is computed before the subtype is known, so a transfer description that
        // matches no subtype computes it and writes nothing.
        ComputePercentage(partLevel, partCapacity, out int partLevelPercentage, out Origin origin);

        // A belt match returns at once, while kit and roller are checked independently, so one
        // description can fill both of those fields.
        if(labelInterpreter.IsTransferBelt(partDescription))
        {
            printerinfo.PartTransfertBelt.value = partLevelPercentage;
            printerinfo.PartTransfertBelt.origin = origin;
            return;
        }

        if(labelInterpreter.IsTransferKit(partDescription))
        {
            printerinfo.PartTransferKit.value = partLevelPercentage;
            printerinfo.PartTransferKit.origin = origin;
        }

        if(labelInterpreter.IsTransferRoller(partDescription))
        {
            printerinfo.PartTransfertRoller.value = partLevelPercentage;
            printerinfo.PartTransfertRoller.origin = origin;
        }
    }

    private void SetFusingKit(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
    {
        if(!labelInterpreter.IsFusingKit(partDescription))
        {
            return;
        }

        ComputePercentage(partLevel, partCapacity, out int partLevelPercentage, out Origin origin);
        printerinfo.PartFuserKit.value = partLevelPercentage;
        printerinfo.PartFuserKit.origin = origin;
    }

    private void SetCleaningUnit(AuditInfo printerinfo, string partDescription, int partLevel, int partCapacity)
    {
        if(!labelInterpreter.IsCleaningUnit(partDescription))
        {
            return;
        }

        ComputePercentage(partLevel, partCapacity, out int partLevelPercentage, out Origin origin);
        printerinfo.PartCleaningUnit.value = partLevelPercentage;
        printerinfo.PartCleaningUnit.origin = origin;
    }
}
