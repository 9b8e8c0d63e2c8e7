/*
 * Finds staple units in an SNMP table and records a percentage on the staple field of AuditInfo.
 * SetParts walks indices 1 up to the table's highest index and reads each description. For staple
 * descriptions it reads the level at the same index, and SetStapleUnit writes that level only when
 * TryComputePercentage succeeds.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Parts;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Katun.Parts;

internal class StapleParser
{
    private const string BasePartIndexOid = "1.3.6.1.2.1.43.31.1.1.2.1";
    private const string BasePartDescriptionsOid = "1.3.6.1.2.1.43.31.1.1.5.1";
    private const string BasePartLevelsOid = "1.3.6.1.2.1.43.31.1.1.8.1";

    private readonly MibLeafWalker _mibLeafWalker = new();

    private readonly FujiFilm.ThresholdParser _thresholdParser = new();
    private readonly PartLabelInterpreter _labelInterpreter = new();

    public void SetParts(IApi api, AuditInfo printerinfo)
    {
        var maxIndex =
            _mibLeafWalker.GetMaxDefinedOidIndexInTable(api, BasePartIndexOid); // in this table, the index shows parts
        for (var i = 1; i <= maxIndex; i++)
        {
            var currentoid = $"{BasePartDescriptionsOid}.{i}";
            var partDescription = api.GetOid(currentoid, string.Empty, out _);

            // Rows whose description is not a staple unit are skipped before any level is read.
            if (!_labelInterpreter.IsStapleUnit(partDescription)) continue;

            var partLevelOid = $"{BasePartLevelsOid}.{i}";

            var partLevel = api.GetOidNumber(partLevelOid);

            SetStapleUnit(printerinfo, partLevel);
        }
    }

    private void SetStapleUnit(AuditInfo printerinfo, int partLevel)
    {
        // No capacity is read, so only threshold-coded levels can be converted. Any other level
        // leaves PartStapleUnit untouched, and with several staple rows the last convertible one
        // wins.
        if (TryComputePercentage(partLevel, out var partLevelPercentage, out var origin))
        {
            printerinfo.PartStapleUnit.value = partLevelPercentage;
            printerinfo.PartStapleUnit.origin = origin;
        }
    }

    private bool TryComputePercentage(int partLevel, out int partLevelPercentage, out Origin origin)
    {
        if (_thresholdParser.IsThresholdLevel(partLevel))
        {
            partLevelPercentage = _thresholdParser.ConvertThresholdToPercentageLevel(partLevel);
            origin = Origin.SetCalcOrigin(partLevel.ToString());
            return true;
        }

        // The zero and null outputs are placeholders that the caller ignores when the method
        // returns false.
        partLevelPercentage = 0;
        origin = null;
        return false;
    }
}
