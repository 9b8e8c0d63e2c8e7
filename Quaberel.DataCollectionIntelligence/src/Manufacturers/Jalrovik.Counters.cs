/*
 * Sums the numbers read over SNMP from several OIDs, each made from one base OID plus an index,
 * and records the OIDs read as the sum's origin.
 */
using Quaberel.DataCollectionIntelligence.Models;
using System.Collections.Generic;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Jalrovik
    {
        public int ipIndex = -1;
        SnmpStatus snmpStatus = SnmpStatus.None;
        private string logManufacturer = "Jalrovik";
        private string[] taskalfaModels = { "TASKALFA", "CS " };
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// The index is appended to baseOid with no separator, so baseOid must end with its own
        /// dot: base "A." with indexes 1 and 3 reads "A.1" and "A.3" and adds their values. An
        /// empty list returns 0 with no origins.
        /// </summary>
        private Info_Int AddOidValuesForCounter(IApi api, string baseOid, List<int> indexes)
        {
            int counter = 0;
            List<string> originList = new List<string>();

            foreach (int index in indexes)
            {
                string oid = baseOid + index.ToString();
                counter += api.GetOidNumber(oid);
                originList.Add(oid);
            }

            return new Info_Int { value = counter, origin = Origin.SetSnmpOrigin(originList.ToArray()) };
        }
    }
}
