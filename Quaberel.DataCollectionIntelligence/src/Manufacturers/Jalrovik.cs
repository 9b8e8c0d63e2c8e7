/*
 * Decides whether a device belongs to this handler by vendor-name prefix or object-identifier
 * prefix, exposing a fixed priority and an upper-cased type name.
 */
using System;
using Quaberel.DataCollectionIntelligence.Functions;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Jalrovik
    {
        public int Priority { get { return 300; } }

        public string Name { get { return GetType().Name.ToUpper(); } }

        public AppTrace TTrace;
        public bool withFullTrace;



        public bool IsHandler(string Vendor, string obj)
        {
            // Vendor is compared upper-cased, so "utax x" matches; the obj prefix check is
            // case-sensitive.
            return Vendor.ToUpper().StartsWith("JALROVIK") || Vendor.ToUpper().StartsWith("UTAX") || obj.StartsWith("1.3.6.1.4.1.1347.");
        }
    }
}
