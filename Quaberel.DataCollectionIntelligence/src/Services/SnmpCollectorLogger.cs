using CSnmp;

namespace Quaberel.DataCollectionIntelligence.Services
{
    /// <summary>
    /// Telemetry of one collection run of the SnmpCollector: the requests sent by PDU type, the
    /// OIDs asked for, the reads answered from the cache and the bulk walks.
    /// </summary>
    public class SnmpCollectorLogger
    {
        public int BulkMaxRepetitions { get; set; }
        public int RequestCount { get; private set; }
        public int RequestReadFromCacheCount { get; private set; }
        public int BulkRequestDoneCount { get; private set; }
        public Dictionary<PduType, int> RequestCountByType { get; } = new Dictionary<PduType, int>();
        public List<string> RequestedOids { get; private set; } = new List<string>();
        /// <summary>
        /// The parent nodes of the requested OIDs, most requested first, filled by
        /// GetMostUsedsOidNodes.
        /// </summary>
        public List<KeyValuePair<string, int>> MostUsedOidNodes { get; private set; } = new List<KeyValuePair<string, int>>();

        public void Collect(Pdu pdu)
        {
            if (pdu == null)
                return;
            RequestCount++;
            RequestCountByType.TryGetValue(pdu.Type, out int count);
            RequestCountByType[pdu.Type] = count + 1;
        }

        public void AddRequestedOid(string oid)
        {
            RequestedOids.Add(oid);
        }

        public void CountRequestReadFromCache()
        {
            RequestReadFromCacheCount++;
        }

        public void CountBulkRequestDone()
        {
            BulkRequestDoneCount++;
        }

        /// <summary>
        /// Orders the requested OIDs by their numeric arcs, so "1.3.6.1.2.1.43.5" comes before
        /// "1.3.6.1.2.1.43.10".
        /// </summary>
        public void SortRequestedOids()
        {
            RequestedOids = RequestedOids.OrderBy(o => o, Comparer<string>.Create(CompareOids)).ToList();
        }

        /// <summary>
        /// Counts the requested OIDs under each parent node (the OID without its last arc) and
        /// keeps the nodes most requested first.
        /// </summary>
        public List<KeyValuePair<string, int>> GetMostUsedsOidNodes()
        {
            MostUsedOidNodes = RequestedOids
                .Where(o => !string.IsNullOrEmpty(o))
                .GroupBy(o => o.LastIndexOf('.') > 0 ? o.Substring(0, o.LastIndexOf('.')) : o)
                .Select(g => new KeyValuePair<string, int>(g.Key, g.Count()))
                .OrderByDescending(p => p.Value)
                .ThenBy(p => p.Key, Comparer<string>.Create(CompareOids))
                .ToList();
            return MostUsedOidNodes;
        }

        private static int CompareOids(string a, string b)
        {
            string[] arcsA = (a ?? "").Split('.');
            string[] arcsB = (b ?? "").Split('.');
            for (int i = 0; i < Math.Min(arcsA.Length, arcsB.Length); i++)
            {
                long.TryParse(arcsA[i], out long x);
                long.TryParse(arcsB[i], out long y);
                if (x != y)
                    return x.CompareTo(y);
            }
            return arcsA.Length.CompareTo(arcsB.Length);
        }
    }
}
