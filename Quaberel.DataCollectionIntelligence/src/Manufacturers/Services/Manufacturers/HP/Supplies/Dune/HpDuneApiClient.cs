using System;
using Newtonsoft.Json.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies.Dune
{
    /// <summary>
    /// Reads the web API of HP devices of the Dune platform over HTTPS.
    /// </summary>
    public class HpDuneApiClient
    {
        public const string SuppliesUrl = "/cdm/supply/v1/suppliesPublic";

        private readonly IApi api;
        private readonly AppTrace trace;
        private readonly bool withFullTrace;

        public HpDuneApiClient(IApi api, AppTrace trace, bool withFullTrace)
        {
            this.api = api;
            this.trace = trace;
            this.withFullTrace = withFullTrace && trace != null;
        }

        /// <summary>
        /// The supplies document, or null when the page is empty or not JSON.
        /// </summary>
        public JObject GetSupplies()
        {
            string page = api.GetHTTPSURI(api.printerip, SuppliesUrl);
            if (withFullTrace) trace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", api.ipIndex, "HP", "Dune supplies", page));
            if (string.IsNullOrEmpty(page)) return null;
            try
            {
                return JObject.Parse(page);
            }
            catch (Exception ex)
            {
                if (withFullTrace) trace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", api.ipIndex, "HP", "Dune supplies", ex.Message));
                return null;
            }
        }
    }
}
