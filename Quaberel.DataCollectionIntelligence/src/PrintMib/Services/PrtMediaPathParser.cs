using CSnmp;
using Quaberel.DataCollectionIntelligence.Models.Origins;
using Quaberel.DataCollectionIntelligence.PrintMib.Enums;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.PrintMib.Services;

/// <summary>
/// Whether a media path can feed large (A3 or Ledger) sheets, and the OID that told it.
/// </summary>
public class MediaPathLargeSupport : SnmpOriginResult
{
    public bool IsLargeSupport { get; set; }
}

/// <summary>
/// Reads the Printer-MIB media path table (prtMediaPathTable, RFC 3805).
/// </summary>
public class PrtMediaPathParser
{
    private const string OidPrtMediaPathMediaSizeUnit = "1.3.6.1.2.1.43.13.4.1.2";
    private const string OidPrtMediaPathMaxMediaFeedDir = "1.3.6.1.2.1.43.13.4.1.7";
    /// <summary>
    /// A sheet whose feed-direction length exceeds Legal (14 in, 355.6 mm) is A3 or Ledger.
    /// </summary>
    private const double LargeFeedLengthMillimeters = 356;

    private readonly IApi api;

    public PrtMediaPathParser(IApi api)
    {
        this.api = api;
    }

    /// <summary>
    /// Returns null when no media path reports a maximum feed length (absent table, or only the
    /// -1 other / -2 unknown values); otherwise large support is true as soon as one path takes
    /// sheets longer than Legal.
    /// </summary>
    public MediaPathLargeSupport IsLargeSupportFromMediaPath()
    {
        MediaPathLargeSupport result = null;
        foreach (Vb vb in api.GetOidChildren(OidPrtMediaPathMaxMediaFeedDir))
        {
            if (!int.TryParse(vb.Value.ToString(), out int maxFeed) || maxFeed <= 0)
                continue;

            string entryIndex = vb.Oid.ToString().Substring(OidPrtMediaPathMaxMediaFeedDir.Length);
            int unit = api.GetOidNumber(OidPrtMediaPathMediaSizeUnit + entryIndex);
            double millimeters = unit == (int)PrtMediaPathMediaSizeUnits.micrometers
                ? maxFeed / 1000.0
                : maxFeed * 25.4 / 10000.0;

            bool isLarge = millimeters > LargeFeedLengthMillimeters;
            if (result == null || (isLarge && !result.IsLargeSupport))
            {
                result = new MediaPathLargeSupport { IsLargeSupport = isLarge, Oid = vb.Oid.ToString() };
            }
        }
        return result;
    }
}
