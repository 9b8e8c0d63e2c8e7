/*
 * Fills supplies from an HP Dune device's web API in one step. HpDuneApiClient fetches the
 * supplies document, and the document, even when null, goes straight to HpDuneSuppliesConverter.
 * The converter writes levels into the given AuditInfo and part numbers and serials into the given
 * JsonSupplyRoot.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Alerts.Dune;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies.Dune
{
    /// <summary>
    /// Fills AuditInfo from the web API of HP devices of the Dune platform.
    /// </summary>
    public class HpDuneSetter
    {
        private readonly HpDuneApiClient fetcher;
        private readonly HpDuneSuppliesConverter suppliesConverter;
        private readonly HpDuneAlertsConverter alertsConverter;

        public HpDuneSetter(HpDuneApiClient fetcher, HpDuneSuppliesConverter suppliesConverter, HpDuneAlertsConverter alertsConverter)
        {
            this.fetcher = fetcher;
            this.suppliesConverter = suppliesConverter;
            this.alertsConverter = alertsConverter;
        }

        public void SetSuppliesInfo(AuditInfo printerinfo, JsonSupplyRoot jsonSupplyRoot)
        {
            // An empty or unparsable page comes back as null, and Convert then returns without
            // changing anything.
            suppliesConverter.Convert(fetcher.GetSupplies(), printerinfo, jsonSupplyRoot);
        }
    }
}
