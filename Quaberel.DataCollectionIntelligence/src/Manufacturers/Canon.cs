/*
 * Decides whether a device belongs to this Canon handler, by vendor text or by an SNMP OID prefix,
 * and exposes a fixed priority and an upper-cased type name.
 */
using System;
using System.Linq;
using System.Net.Http;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Canon
    {
        public Functions.AppTrace TTrace = null;
        public bool withFullTrace = false;

        public int Priority { get { return 2000; } }
        public string Name { get { return (this.GetType().Name).ToUpper(); } }
        public bool IsHandler(string Vendor, string obj)
        {

            // The vendor string is rewritten to "Canon" here, so the CANON prefix test below also
            // accepts vendor strings that contain this model name anywhere.
            if (Vendor.ToUpper().Contains("RUNNER ADVANCE C9070".ToUpper()))
            {
                Vendor = "Canon";
            }
            // The OID prefix comparison uses the exact case of the text as given.
            return Vendor.ToUpper().StartsWith("CANON") || obj.StartsWith("1.3.6.1.4.1.1602.");
        }
    }
}
