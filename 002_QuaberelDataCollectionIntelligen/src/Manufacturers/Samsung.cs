using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;
using Quaberel.DataCollectionIntelligence.Functions;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Samsung
    {
        public AppTrace TTrace;
        public bool withFullTrace = false;

        /// <summary>
        /// Priority value used when ranking handlers.
        /// </summary>
        public int Priority => 1000;
        public string Name { get => GetType().Name.ToUpper(); }
        /// <summary>
        /// Matches a vendor name starting "SAMSUNG", or the enterprise OID prefix unless the vendor
        /// starts "HP"; null arguments throw.
        /// </summary>
        public bool IsHandler(string Vendor, string obj) =>
            Vendor.ToUpper().StartsWith("SAMSUNG") ||
            (obj.StartsWith("1.3.6.1.4.1.236.") && !Vendor.ToUpper().StartsWith("HP"));
    }
}
