/*
 * Walks the suppliesList array of a Dune supplies document and sends each entry, by its colour
 * code, to the matching AuditInfo level and JsonSupplyRoot part and serial setters. The supply URL
 * is built once from the device address and the fetch path, and it goes into the origin of every
 * level set. Entries are handled in array order, so a later entry with the same colour overwrites
 * an earlier one.
 */
using Newtonsoft.Json.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies.Dune
{
    /// <summary>
    /// Turns the supplies document of an HP Dune device into the colour levels of AuditInfo and
    /// the supplies of JsonSupplyRoot.
    /// </summary>
    public class HpDuneSuppliesConverter
    {
        private readonly IApi api;
        private readonly AppTrace trace;
        private readonly bool withFullTrace;

        public HpDuneSuppliesConverter(IApi api, AppTrace trace, bool withFullTrace)
        {
            this.api = api;
            this.trace = trace;
            // Tracing needs both the flag and a trace, so later checks of withFullTrace need no
            // null test.
            this.withFullTrace = withFullTrace && trace != null;
        }

        /// <summary>
        /// Each entry of suppliesList is matched to a colour by its colorCode (K, C, M, Y); its
        /// percentLeft sets the level, its productNumber and serialNumber the supply details.
        /// </summary>
        public void Convert(JObject supplies, AuditInfo printerinfo, JsonSupplyRoot jsonSupplyRoot)
        {
            // A null document, or one without a suppliesList array, leaves everything unchanged.
            JArray list = supplies?["suppliesList"] as JArray;
            if (list == null) return;
            string url = "https://" + api.printerip + HpDuneApiClient.SuppliesUrl;
            foreach (JToken supply in list)
            {
                // A missing colorCode becomes empty and falls to the default case, so the entry is
                // skipped.
                string colorCode = (string)supply["colorCode"] ?? "";
                string partNumber = (string)supply["productNumber"];
                string serial = (string)supply["serialNumber"];
                int level;
                // "75" gives level 75. A missing value or a non-integer such as "75.5" leaves
                // hasLevel false and level 0.
                bool hasLevel = int.TryParse((string)supply["percentLeft"], out level);
                Info_Int target;
                // Upper-casing lets "k" match "K". The original casing is kept in the origin text
                // and in the trace.
                switch (colorCode.ToUpper())
                {
                    case "K":
                        target = printerinfo.Black;
                        // Empty part numbers and serials are never passed to the setters.
                        if (!string.IsNullOrEmpty(partNumber)) jsonSupplyRoot.SetBlackPartNumber(partNumber);
                        if (!string.IsNullOrEmpty(serial)) jsonSupplyRoot.SetBlackSerial(serial);
                        break;
                    case "C":
                        target = printerinfo.Cyan;
                        if (!string.IsNullOrEmpty(partNumber)) jsonSupplyRoot.SetCyanPartNumber(partNumber);
                        if (!string.IsNullOrEmpty(serial)) jsonSupplyRoot.SetCyanSerial(serial);
                        break;
                    case "M":
                        target = printerinfo.Magenta;
                        if (!string.IsNullOrEmpty(partNumber)) jsonSupplyRoot.SetMagentaPartNumber(partNumber);
                        if (!string.IsNullOrEmpty(serial)) jsonSupplyRoot.SetMagentaSerial(serial);
                        break;
                    case "Y":
                        target = printerinfo.Yellow;
                        if (!string.IsNullOrEmpty(partNumber)) jsonSupplyRoot.SetYellowPartNumber(partNumber);
                        if (!string.IsNullOrEmpty(serial)) jsonSupplyRoot.SetYellowSerial(serial);
                        break;
                    // Any other code skips the whole entry, including its trace line.
                    default:
                        continue;
                }
                // Without a parsed level, the colour keeps its previous value and origin.
                if (hasLevel)
                {
                    target.value = level;
                    // The query names the entry by colour, for example
                    // suppliesList[colorCode=K].percentLeft.
                    target.origin = Origin.SetWSOrigin("suppliesList[colorCode=" + colorCode + "].percentLeft", url);
                }
                // Logs 0 when no level was parsed.
                if (withFullTrace) trace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", api.ipIndex, "HP", "Dune supply " + colorCode, level));
            }
        }
    }
}
